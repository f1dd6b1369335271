/*
 * Stops the scope on the device by delegating to the Capture that its base service supplies,
 * returning the new scope state that Stop produces.
 */
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Scope.ScopeInterface;

namespace RENLAVO.SysDev.Scope
{
    /// <summary>
    /// The device ends its forced capture.
    /// </summary>
    public class DeviceForceTriggerStop : DeviceScopeService
    {
        public DeviceForceTriggerStop(IDeviceBrick serviceOwner)
            : base("DeviceForceTriggerStop", serviceOwner)
        {
        }

        protected override string Run(ScopeInterfaceAttributes scope, ref string message)
        {
            // DeviceScopeCapture.Stop always returns "STOPPED", even when no capture was waiting
            // or triggering, and closes the device connection only if Configure has run.
            return this.Capture.Stop();
        }
    }
}
