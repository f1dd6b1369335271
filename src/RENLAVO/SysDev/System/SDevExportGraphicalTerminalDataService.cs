/*
 * Handles the ExportGraphicalTerminalData service by forwarding each call to the owning device's
 * synchronous GetDataToExport service. The device's result is returned unchanged, and the
 * arguments passed to DoExecute are not used.
 */
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    [DefaultServiceAttribute(true)]
    public class ExportGraphicalTerminalData : SynchronousService
    {
        private const string _ServiceID = "ExportGraphicalTerminalData";

        private const string _GetExportData = "GetDataToExport";

        private readonly IDeviceBrick systemDevice;

        public ExportGraphicalTerminalData(IArchitectureElement serviceOwner)
            : base(_ServiceID, serviceOwner)
        {
            // The direct cast throws InvalidCastException at construction when the owner is not an
            // IDeviceBrick.
            systemDevice = (IDeviceBrick)serviceOwner;            
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            return systemDevice.ExecuteSynchronousDeviceService(_GetExportData);
        }

    }
}
