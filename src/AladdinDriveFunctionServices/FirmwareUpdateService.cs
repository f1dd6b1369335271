using ArchitectureLayer.Architecture;
using RENLAVO.FM;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev.Device;
using RENLAVO.SysDev.Architecture;

namespace AladdinDriveFunctionServices
{
    /// <summary>
    /// Firmware update dialog service.
    /// </summary>
    public class FirmwareUpdateService : FunctionService
    {
        /// <summary>
        /// Gets the function manager brick path.
        /// This path is define according to xml configuration
        /// </summary>
        private const string functionManagerBrickPath = @"#FunctionModule#FunctionModule.DD.UserFunctions";

        private const string FunctionDialog = "FirmwareUpdateDialog";

        /// <summary>
        /// Function manager.
        /// </summary>
        private readonly FunctionsManagerBrick functionManager;

        /// <summary>
        /// Device brick.
        /// </summary>
        private readonly DeviceBrick deviceBrick;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FirmwareUpdateService(IArchitectureElement serviceOwner)
            : base("FirmwareUpdateService", "FirmwareUpdateService", serviceOwner)
        {
            deviceBrick = serviceOwner as DeviceBrick;

            if (deviceBrick != null && deviceBrick.Kernel != null && deviceBrick.Kernel.ElementsProvider != null)
            {
                functionManager = deviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(deviceBrick.Kernel.DomainId + functionManagerBrickPath);
            }
        }

        /// <summary>
        /// Function execution.
        /// </summary>
        /// <returns>True if function executed, false otherwise.</returns>
        protected override bool ExecuteFunction()
        {
            var result = false;

            if (functionManager != null)
            {
                object[] updateResult = functionManager.DisplayComplexDialogBox(FunctionDialog);

                if (updateResult != null && updateResult.Length > 0 && updateResult[0].ToString().Equals("1"))
                {
                    result = true;
                }
            }

            return result;
        }
    }
}
