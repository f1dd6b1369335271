using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// The instance data of the DTM (the sub-service of GetInstanceData): the data of its modules, as the DTM saves them.
    /// </summary>
    public class GetCurrentInstanceData : SynchronousService
    {
        public GetCurrentInstanceData(IDeviceBrick serviceOwner)
            : base("GetCurrentInstanceData", serviceOwner)
        {
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            return new object[] { this.kernel.ModulesManager.SaveModulesData().OuterXml };
        }
    }
}
