using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using GUILibraryInterfaces.DialogBox;

namespace RENLAVO.FM.Architecture
{
    /// <summary>
    /// The port of the functions manager ("FunctionsManager"): the DTM functions (the frame's menu entries) as the
    /// bricks see them, their state by function group, function id and state name ("Status.enabled",
    /// "Status.hidden", "Status.checked"), and their execution.
    /// </summary>
    public interface IFunctionsProvider : IFunctionalPort
    {
        void EnableFunctions(params string[] functionIds);

        void DisableFunctions(params string[] functionIds);

        void ChangeFunctionState(string functionGroupId, string functionId, string stateId, string stateValue);

        object GetFunctionState(string functionGroupId, string functionId, string stateId);

        bool ExecuteFunctionId(string functionId, IAsynchronousServiceLauncher launcher);

        void EnableNotifications(bool enable);

        object[] DisplayFileDialogBox(FileDialogSettings settings);
    }
}
