/*
 * Stops the device's scope capture when the system relays a stop; the scope attributes passed in
 * are not used.
 */
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Scope.ScopeInterface;

namespace RENLAVO.SysDev.Scope
{
    /// <summary>
    /// The device stops its capture.
    /// </summary>
    public class DeviceStopAcquisition : DeviceScopeService
    {
        public DeviceStopAcquisition(IDeviceBrick serviceOwner)
            : base("DeviceStopAcquisition", serviceOwner)
        {
        }

        protected override string Run(ScopeInterfaceAttributes scope, ref string message)
        {
            // The state Stop returns is written as the scope's new state by DeviceScopeService,
            // unless it is null.
            return this.Capture.Stop();
        }
    }
}
