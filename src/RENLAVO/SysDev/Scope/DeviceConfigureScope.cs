using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Scope.ScopeInterface;

namespace RENLAVO.SysDev.Scope
{
    /// <summary>
    /// The device reads the channels and the trigger of the selected scope.
    /// </summary>
    public class DeviceConfigureScope : DeviceScopeService
    {
        public DeviceConfigureScope(IDeviceBrick serviceOwner)
            : base("DeviceConfigureScope", serviceOwner)
        {
        }

        protected override string Run(ScopeInterfaceAttributes scope, ref string message)
        {
            this.Capture.Configure(this.kernel, scope);
            return null;
        }
    }
}
