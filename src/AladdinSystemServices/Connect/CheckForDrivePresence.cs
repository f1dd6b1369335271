using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Architecture.States;
using ArchitectureLayer.Services;
using AladdinSystemServices.Common;
using RENLAVO.SysDev.Architecture;

namespace AladdinSystemServices.Connect
{
    /// <summary>
    /// While the DTM is connected, checks every second that the drive still answers (its device identification); when it
    /// does not, the communication is in timeout and the check ends.
    /// </summary>
    [DefaultService(true)]
    public class CheckForDrivePresence : AsynchronousServiceLoop
    {
        private const string ServiceId = "CheckForDrivePresence";
        private const int CheckPeriod = 1000;

        private readonly IDeviceBrick systemDevice;

        public CheckForDrivePresence(IDeviceBrick serviceOwner)
            : base(ServiceId, serviceOwner)
        {
            this.systemDevice = serviceOwner;
            ChangeWaitTime(CheckPeriod);
        }

        public override bool BeforeRun(params object[] arguments)
        {
            return kernel.ElementsProvider.ContainsElement("CommunicationProvider");
        }

        protected override void DoOneStep()
        {
            CommunicationProvider communicationProvider = kernel.ElementsProvider.GetElement<CommunicationProvider>("CommunicationProvider");
            // While the kernel updates its topology (device modules loading), it holds back its exchanges with the frame: an
            // identification unanswered then never reached the drive.
            if (communicationProvider.IsInTimeout() || (communicationProvider.GetIdentification() == null
                && kernel.StatesManager.FunctionCanBeLaunched(Functions.IInternalServicesProvider_ExecuteInternalService)))
            {
                this.systemDevice.ProtocolsManager.SetTimeoutFlag(true);
                Stop();
            }
        }

        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            return new object[] { };
        }
    }
}
