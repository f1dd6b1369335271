using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    [DefaultService(true)]
    class SystemGetTopologyTableToPrint : GetTopologyTableToPrint
    {
        // this service is to distinguish services between Brick and Parameter, because of the same service
        public SystemGetTopologyTableToPrint(IDeviceBrick serviceOwner) :
            base(serviceOwner)
        {
            //nothing to do
        }
    }
}
