using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace AladdinProtocolServices.Identification
{
    [DefaultServiceAttribute(true)]
    class CheckPhysicalReference : SynchronousService
    {
        private const string SERVICE_ID = "CheckPhysicalReference";

        public CheckPhysicalReference(IDeviceBrick serviceOwner) : base("CheckPhysicalReference", serviceOwner)
        {
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            return new object[] { true };
        }
    }
}
