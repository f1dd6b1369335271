using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.Device;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// This function lauches edit topology.
    /// </summary>
    public class EditTopologyService : FunctionService
    {
        #region Constants
        public const string _FunctionModelId = "EditTopologyDialog";
        public const string _ServiceId = "EditTopologyDialogService";
        #endregion

        private readonly SystemDeviceBrick systemDeviceBrick;

        #region Construction

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="serviceOwner">Owner of the service.</param>
        public EditTopologyService(IArchitectureElement serviceOwner)
            : base(EditTopologyService._FunctionModelId, EditTopologyService._ServiceId, serviceOwner)
        {
            this.systemDeviceBrick = (SystemDeviceBrick)serviceOwner;
        }

        #endregion Construction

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
            this.systemDeviceBrick.functionManager.DisplayComplexDialogBox(EditTopologyService._FunctionModelId);
            return true;
        }

        #endregion ExecutionControl

    }
}
