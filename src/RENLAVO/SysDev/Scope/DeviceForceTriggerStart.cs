using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Scope.ScopeInterface;

namespace RENLAVO.SysDev.Scope
{
    /// <summary>
    /// The device starts its capture now, whatever the trigger.
    /// </summary>
    public class DeviceForceTriggerStart : DeviceScopeService
    {
        public DeviceForceTriggerStart(IDeviceBrick serviceOwner)
            : base("DeviceForceTriggerStart", serviceOwner)
        {
        }

        protected override string Run(ScopeInterfaceAttributes scope, ref string message)
        {
            return this.Capture.ForceTrigger();
        }
    }
}
