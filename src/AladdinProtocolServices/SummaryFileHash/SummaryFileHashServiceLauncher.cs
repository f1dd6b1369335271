/*
 * Starts and stops the summary-file hash loop as a synchronous service call. DoExecute launches
 * the asynchronous SummaryFileHashService, and FirmwareCheckService alongside it when present,
 * passing itself as launcher. EndExecute stops whichever of the two exist.
 */
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace AladdinProtocolServices.SummaryFileHash
{
    public class SummaryFileHashServiceLauncher : SynchronousService, IAsynchronousServiceLauncher
    {
        public const string ServiceId = "SummaryFileHashServiceLauncher";
        #region Private Fields

        private const string SummaryFileHashServiceId = "SummaryFileHashService";

        private readonly IDeviceBrick deviceBrick;

        #endregion

        #region Constructors

        public SummaryFileHashServiceLauncher(string serviceId, IDeviceBrick serviceOwner)
            : base(serviceId, serviceOwner)
        {
            deviceBrick = serviceOwner;
        }

        public SummaryFileHashServiceLauncher(IDeviceBrick serviceOwner)
            : base("SummaryFileHashServiceLauncher", serviceOwner)
        {
            deviceBrick = serviceOwner;
        }

        #endregion

        #region service execution

        protected override object[] DoExecute(params object[] arguments)
        {
            // The result defaults to false and is replaced by the launch call's return value only
            // when the summary service exists. FirmwareCheckService starts only in that case, and
            // its return value is not reported.
            var res = new object[] { false };

            if (deviceBrick != null && deviceBrick.AsynchronousServiceExists(SummaryFileHashServiceId))
            {
                res[0] = deviceBrick.ExecuteAsynchronousDeviceService(SummaryFileHashServiceId, this);
                if (deviceBrick.AsynchronousServiceExists("FirmwareCheckService"))
                {
                    deviceBrick.ExecuteAsynchronousDeviceService("FirmwareCheckService", this);
                }
            }

            return res;
        }

        public override void EndExecute()
        {
            // Each service is stopped on its own check, so firmware checking is stopped even when
            // the summary service is absent.
            if (deviceBrick != null && deviceBrick.AsynchronousServiceExists(SummaryFileHashServiceId))
            {
                deviceBrick.StopAsynchronousDeviceService(SummaryFileHashServiceId);
            }

            if (deviceBrick != null && deviceBrick.AsynchronousServiceExists("FirmwareCheckService"))
            {
                deviceBrick.StopAsynchronousDeviceService("FirmwareCheckService");
            }
        }

        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, IServiceOwner serviceOwner, object[] result)
        { }

        #endregion
    }
}
