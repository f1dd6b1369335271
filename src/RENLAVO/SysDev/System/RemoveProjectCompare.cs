using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// This function remove the ProjectCompare.
    /// </summary>
    class RemoveProjectCompare : FunctionService
    {
        #region Constants

        public const string SERVICE_ID = "RemoveProjectCompare";

        private const string DTM_SERVICE_ID = "RemoveProjectCompare_DTM";

        #endregion Constants

        /// <summary>
        /// System device.
        /// </summary>
        private readonly SystemDeviceBrick systemDevice;

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="serviceOwner">Owner of the service.</param>
        public RemoveProjectCompare(IArchitectureElement serviceOwner)
            : base("SystemFunctions", "RemoveProjectCompare", serviceOwner)
        {
            this.systemDevice = serviceOwner as SystemDeviceBrick;
        }

        #endregion Constructor

        #region ExecutionControl

        
        /// <summary>
        /// Executes the function.
        /// </summary>
        /// <returns>
        /// Indicates whether the function terminates with success or not.
        /// If it returns false, the StartFunction method fails too.
        /// </returns>
        protected override bool ExecuteFunction()
        {
            IServicesManager servicesManager = this.kernel.ServicesManager;
            if (servicesManager.SynchronousServiceRegistered(DTM_SERVICE_ID))
            {
                servicesManager.ExecuteInternalService(DTM_SERVICE_ID);
            }

            this.systemDevice.functionManager.ChangeFunctionState("SystemFunctions", SERVICE_ID, "Status.enabled", "false");
            this.systemDevice.functionManager.ChangeFunctionState("SystemFunctions", SERVICE_ID, "Status.hidden", "true");
            return true;
        }

        #endregion ExecutionControl
    }
}
