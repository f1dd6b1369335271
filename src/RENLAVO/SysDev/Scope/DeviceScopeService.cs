using System.Linq;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Scope.ScopeInterface;

namespace RENLAVO.SysDev.Scope
{
    /// <summary>
    /// A device's side of a scope service (the system device's "System…" service calls "Device…" on each device supporting
    /// the scope, with the scope's attributes): acts on the device's capture and sets the new state of the scope;
    /// answers { ok, message }.
    /// </summary>
    public abstract class DeviceScopeService : SynchronousService
    {
        protected DeviceScopeService(string serviceId, IDeviceBrick serviceOwner)
            : base(serviceId, serviceOwner)
        {
            this.Capture = DeviceScopeCapture.Of(serviceOwner);
        }

        protected DeviceScopeCapture Capture { get; private set; }

        protected override object[] DoExecute(params object[] arguments)
        {
            ScopeInterfaceAttributes scope = arguments != null ? arguments.OfType<ScopeInterfaceAttributes>().FirstOrDefault() : null;
            if (scope == null)
            {
                return new object[] { false, this.id + ": no scope data." };
            }

            string message = null;
            string state = this.Run(scope, ref message);
            if (message != null)
            {
                return new object[] { false, message };
            }
            if (state != null)
            {
                scope.ScopeAcquisition.ScopeStateNewAttr.ChangeFromString(this, state);
            }
            return new object[] { true, string.Empty };
        }

        /// <summary>The scope's synchronization ends its services: the capture ends.</summary>
        public override void EndExecute()
        {
            this.Capture.Stop();
        }

        /// <summary>Acts on the capture: the new state of the scope (null when it stays), or a message when refused.</summary>
        protected abstract string Run(ScopeInterfaceAttributes scope, ref string message);
    }
}
