using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.Device
{
    /// <summary>
    /// Device service asked by the system device at each phase of the FDT context (topology created, switch to connected or
    /// disconnected mode): the ids of the DTM functions the device shows and those it hides, { string[] shown, string[] hidden }.
    /// Once the topology holds the device, its device view ("Configuration") is shown; the other phases change nothing.
    /// </summary>
    public class GetFunctionsIdToHideOrShow : SynchronousService
    {
        public GetFunctionsIdToHideOrShow(StandardDeviceBrick serviceOwner)
            : base("GetFunctionsIdToHideOrShow", serviceOwner)
        {
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            string[] shown = (FdtDtmContextPhase)arguments[0] == FdtDtmContextPhase.TopologyCreated
                ? new string[] { "Configuration" }
                : new string[0];
            return new object[] { shown, new string[0] };
        }
    }
}
