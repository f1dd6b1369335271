using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using GUILibraryInterfaces.DialogBox;

namespace RENLAVO.FM.Architecture
{
    /// <summary>
    /// The port the functions manager brick provides ("FunctionsManager"): hands the calls on to the brick.
    /// </summary>
    public class FunctionsManagerPort : FunctionalPort, IFunctionsProvider
    {
        private readonly FunctionsManagerBrick functionsManager;

        public FunctionsManagerPort(FunctionsManagerBrick owner)
            : base(owner)
        {
            this.functionsManager = owner;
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
    }
}
