using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Scope.ScopeInterface;

namespace RENLAVO.SysDev.Scope
{
    /// <summary>
    /// One step of the device's capture: the trigger checked, or the channels sampled into their traces.
    /// </summary>
    public class DeviceGetScopeData : DeviceScopeService
    {
        public DeviceGetScopeData(IDeviceBrick serviceOwner)
            : base("DeviceGetScopeData", serviceOwner)
        {
        }

        protected override string Run(ScopeInterfaceAttributes scope, ref string message)
        {
            return this.Capture.Step();
        }
    }
}
