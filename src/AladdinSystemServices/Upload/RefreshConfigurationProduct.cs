/*
 * Runs the per-device refresh service on the first direct sub-device that both offers it and
 * accepts its initialization. It remembers that device so AfterRun can end the service on it, and
 * reports whether the refresh returned true.
 */
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace AladdinSystemServices.Upload
{
    /// <summary>
    /// Default asynchronous service refreshing the configuration of the system from the device: runs
    /// "RefreshConfigurationDevice" on its sub-device that has it.
    /// </summary>
    [DefaultService(true)]
    public class RefreshConfigurationProduct : AsynchronousService
    {
        private const string RefreshDeviceServiceId = "RefreshConfigurationDevice";
        private const string RefreshSystemServiceId = "RefreshConfigurationSystem";

        private readonly IDeviceBrick systemDevice;
        private IDeviceBrick currentDevice;
        private bool refreshed;

        public RefreshConfigurationProduct(IDeviceBrick serviceOwner)
            : base(RefreshSystemServiceId, serviceOwner)
        {
            this.systemDevice = serviceOwner;
        }

        public override bool BeforeRun(params object[] arguments)
        {
            return true;
        }

        protected override void OnRun(params object[] arguments)
        {
            // Reset so that a run in which no sub-device qualifies reports false.
            this.refreshed = false;
            foreach (IDeviceBrick subDevice in this.systemDevice.SubDevices.Values)
            {
                // Init is attempted only on devices that expose the service; a device whose init
                // fails is skipped and the next one is tried.
                if (subDevice.SynchronousServiceExists(RefreshDeviceServiceId) && subDevice.InitSynchronousDeviceService(RefreshDeviceServiceId, arguments))
                {
                    this.currentDevice = subDevice;
                    object[] result = subDevice.ExecuteSynchronousDeviceService(RefreshDeviceServiceId, arguments);
                    // A null or empty result counts as not refreshed; otherwise the first element
                    // is read as a bool.
                    this.refreshed = result != null && result.Length > 0 && (bool)result[0];
                    // Stops after the first qualifying sub-device, so at most one device is
                    // refreshed per run.
                    return;
                }
            }
        }

        public override object[] AfterRun(bool interupted, params object[] arguments)
        {
            // Ends the service only on the device where it was started; if no device qualified,
            // nothing is ended.
            if (this.currentDevice != null)
            {
                this.currentDevice.EndSynchronousDeviceService(RefreshDeviceServiceId, null);
            }
            return new object[] { this.refreshed };
        }
    }
}
