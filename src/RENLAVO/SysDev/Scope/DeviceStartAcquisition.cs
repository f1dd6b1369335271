using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Scope.ScopeInterface;

namespace RENLAVO.SysDev.Scope
{
    /// <summary>
    /// The device arms its trigger; refused while no channel of the selected scope is one of its parameters.
    /// </summary>
    public class DeviceStartAcquisition : DeviceScopeService
    {
        public DeviceStartAcquisition(IDeviceBrick serviceOwner)
            : base("DeviceStartAcquisition", serviceOwner)
        {
        }

        protected override string Run(ScopeInterfaceAttributes scope, ref string message)
        {
            this.Capture.Configure(this.kernel, scope);
            if (this.Capture.ChannelCount == 0)
            {
                message = Properties.Resources.SCOPE_NO_CHANNEL;
                return null;
            }
            return this.Capture.Start();
        }
    }
}
