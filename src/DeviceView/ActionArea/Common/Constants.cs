/*
 * Gathers the string constants shared by the action area: a model path to the system device, a
 * path to the editing-state attribute, service names for reading the supported and initial action
 * states and for setting the Apply, Cancel, OK and Help states, service names for running the
 * global and per-button actions, the id of the global action area, and a device wildcard.
 */
namespace DeviceView.ActionArea.Common
{
    public static class Constants
    {
        // Path to retreive System device
        public const string SystemDevicePath = "SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";

        // Path to editing state
        public const string IsEditingAttribuePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsEditing";

        // General service to get/set state
        public const string GetSupportedActions = "GetSupportedActions";
        public const string GetInitialStateOfActions = "GetInitialStateOfActions";
        public const string GetIsPS3FDT = "GetIsPS3FDT";
        public const string SetApplyActionState = "SetApplyActionState";
        public const string SetCancelActionState = "SetCancelActionState";
        public const string SetOkActionState = "SetOkActionState";
        public const string SetHelpActionState = "SetHelpActionState";

        //Executes an action
        public const string ExecuteGlobalAction = "ExecuteGlobalAction";
        public const string OKActionService = "OKActionService";
        public const string CancelActionService = "CancelActionService";
        public const string ApplyActionService = "ApplyActionService";
        public const string HelpActionService = "HelpActionService";

        public const string GlobalActionAreaId = "GlobalActions";
        /// <summary>
        /// A single asterisk is kept as the value that stands for every device instead of one
        /// device id.
        /// </summary>
        public const string AllDevices = "*";
    }
}
