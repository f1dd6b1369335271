using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using GUILibraryInterfaces.DialogBox;
using ParametersManager.Architecture;

namespace RENLAVO.FM.Architecture
{
    /// <summary>
    /// The port the functions manager brick provides ("FunctionsManager"): hands the calls on to the brick.
    /// </summary>
    public class FunctionsManagerPort : FunctionalPort, IFunctionsProvider
    {
        private readonly FunctionsManagerBrick functionsManager;

        /// <summary>
        /// The parameters manager of the functions' data (the brick's, once the brick is initialized), where the functions
        /// models are loaded; the simulator (033) reads it.
        /// </summary>
        private IParametersManagerPort parametersManager;

        public FunctionsManagerPort(FunctionsManagerBrick owner)
            : base(owner)
        {
            this.functionsManager = owner;
            this.Initialized += port => this.parametersManager = owner.parametersManager;
        }

        protected override void DoRelease()
        {
        }

        public void EnableFunctions(params string[] functionIds)
        {
            this.functionsManager.EnableFunctions(functionIds);
        }

        public void DisableFunctions(params string[] functionIds)
        {
            this.functionsManager.DisableFunctions(functionIds);
        }

        public void ChangeFunctionState(string functionGroupId, string functionId, string stateId, string stateValue)
        {
            this.functionsManager.ChangeFunctionState(functionGroupId, functionId, stateId, stateValue);
        }

        public object GetFunctionState(string functionGroupId, string functionId, string stateId)
        {
            return this.functionsManager.GetFunctionState(functionGroupId, functionId, stateId);
        }

        public bool ExecuteFunctionId(string functionId, IAsynchronousServiceLauncher launcher)
        {
            return this.functionsManager.ExecuteFunctionId(functionId, launcher);
        }

        public void EnableNotifications(bool enable)
        {
            this.functionsManager.EnableNotifications(enable);
        }

        public object[] DisplayFileDialogBox(FileDialogSettings settings)
        {
            return this.functionsManager.DisplayFileDialogBox(settings);
        }

        /// <summary>
        /// Loads a functions model (modelId, the functions' group) from its file into the parameters manager of the
        /// functions' data, with the model's data when given.
        /// </summary>
        public void LoadFunctionsModelFile(string modelId, string file, string modelData)
        {
            this.parametersManager.LoadModelsFromFiles(new List<string> { file }, modelData != null ? new List<string> { modelData } : null);
        }

        public void UnloadFunctionsModel(string modelId)
        {
            this.parametersManager.UnloadModel(modelId);
        }
    }
}
