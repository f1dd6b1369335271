namespace DtmCommonShared
{
    /// <summary>
    /// Message identifiers
    /// </summary>
    public class MessageIds
    {
        /// <summary>
        /// Represents the constructor for the <see cref="MessageIds"/> class.
        /// </summary>
        public MessageIds()
        {
            // Do nothing.
        }

        /// <summary>
        /// Action ids to execute the expected action.
        /// </summary>
        public class PerformAction
        {
            /// <summary> Initialize </summary>
            public const string Initialize = nameof(Initialize);

            /// <summary> UnregisterLinker </summary>
            public const string UnregisterLinker = nameof(UnregisterLinker);

            /// <summary>
            /// Identifier of get incremented edit mode value.
            /// </summary>
            public const string GetIncrementedEditModeValue = nameof(GetIncrementedEditModeValue);

            /// <summary>
            /// Identifier of get DecrementedEditModeValue.
            /// </summary>
            public const string GetDecrementedEditModeValue = nameof(GetDecrementedEditModeValue);

            /// <summary>
            /// Gets Safety message .
            /// </summary>
            public const string GetSafetyMessage = nameof(GetSafetyMessage);

            /// <summary>
            /// Identifier of get edit mode value.
            /// </summary>
            public const string GetEditModeValue = nameof(GetEditModeValue);

            /// <summary>
            /// GetCurrentValue
            /// </summary>
            public const string GetCurrentValue = nameof(GetCurrentValue);

            /// <summary>
            /// Identifier of get default value.
            /// </summary>
            public const string GetDefaultValue = nameof(GetDefaultValue);

            /// <summary>
            /// Identifier of get short label.
            /// </summary>
            public const string GetShortLabel = nameof(GetShortLabel);

            /// <summary>
            /// Identifier of get maximum edit mode value.
            /// </summary>
            public const string GetMaximumEditModeValue = nameof(GetMaximumEditModeValue);

            /// <summary>
            /// Identifier of get minimum edit mode value.
            /// </summary>
            public const string GetMinimumEditModeValue = nameof(GetMinimumEditModeValue);

            /// <summary>
            /// Identifier of write edit mode value.
            /// </summary>
            public const string WriteEditModeValue = nameof(WriteEditModeValue);

            ///<summary>
            /// WriteParametersToDevice
            ///</summary>
            public const string WriteParametersToDevice = nameof(WriteParametersToDevice);

            /// <summary>
            /// Identifier of get code of enumeration.
            /// </summary>
            public const string GetCodeOfEnumeration = nameof(GetCodeOfEnumeration);

            /// <summary>
            /// Identifier of get displayed value of code.
            /// </summary>
            public const string GetDisplayedValueOfCode = nameof(GetDisplayedValueOfCode);
            /// <summary>
            /// Identifier of get displayed value.
            /// </summary>
            public const string GetDisplayedValue = nameof(GetDisplayedValue);

            /// <summary>
            /// DisplaySafetyDialog
            /// </summary>
            public const string SafetyDialog = "Safety_Dialog";

            /// <summary>
            /// ShowMessageDialog
            /// </summary>
            public const string MessageDialog = nameof(MessageDialog);

            /// <summary>
            /// DisplaySafetyDialogBox
            /// </summary>
            public const string DisplaySafetyDialogBox = nameof(DisplaySafetyDialogBox);

            /// <summary>
            /// ShowDialog
            /// </summary>
            public const string ShowDialog = nameof(ShowDialog);

            /// <summary>
            /// Reset History/LiveCounter
            /// </summary>
            public const string ResetCounter = nameof(ResetCounter);

            /// <summary> VoltageFluctuationStsRstCmd </summary>
            public const string VoltageFluctuationStsRstCmd = nameof(VoltageFluctuationStsRstCmd);

            /// <summary> VoltageDipCntrRstCmd </summary>
            public const string VoltageDipCntrRstCmd = nameof(VoltageDipCntrRstCmd);

            /// <summary> VoltageSwellCntrRstCmd </summary>
            public const string VoltageSwellCntrRstCmd = nameof(VoltageSwellCntrRstCmd);

            /// <summary>MessageId for Command View </summary>
            public const string DeviceTestCommand = nameof(DeviceTestCommand);

            /// <summary> DeviceOutputCommand </summary>
            public const string DeviceOutputCommand = nameof(DeviceOutputCommand);

            /// <summary>MessageId for Command View </summary>
            public const string TestModeExitCommand = nameof(TestModeExitCommand);

            /// <summary>MessageId for ForceMode Exit </summary>
            public const string ForceModeExitCommand = nameof(ForceModeExitCommand);

            /// <summary>MessageId for RESET TRIPS </summary>
            public const string RESET_TRIPS = nameof(RESET_TRIPS);

            /// <summary>MessageId for RESET SYSTEM </summary>
            public const string RESET_SYSTEM = nameof(RESET_SYSTEM);

            /// <summary>MessageId for SWITCH OFF ISLAND </summary>
            public const string SWITCH_OFF_ISLAND = nameof(SWITCH_OFF_ISLAND);

            /// <summary> Force Relay Status </summary>
            public const string ExecuteForceOutput0Command = nameof(ExecuteForceOutput0Command);

            /// <summary> Force Relay Status </summary>
            public const string ExecuteForceOutput1Command = nameof(ExecuteForceOutput1Command);

            /// <summary> Force Relay Status </summary>
            public const string ExecuteForceOutput2Command = nameof(ExecuteForceOutput2Command);

            /// <summary> Force Relay Input </summary>
            public const string ExecuteForceInput0Status = nameof(ExecuteForceInput0Status);

            /// <summary> Force Relay Input </summary>
            public const string ExecuteForceInput1Status = nameof(ExecuteForceInput1Status);

            /// <summary> Force Relay Input </summary>
            public const string ExecuteForceInput2Status = nameof(ExecuteForceInput2Status);

            /// <summary> Force Relay Input </summary>
            public const string ExecuteForceInput3Status = nameof(ExecuteForceInput3Status);

            /// <summary> Force Relay Output </summary>
            public const string ExecuteForceOutput1Status = nameof(ExecuteForceOutput1Status);

            /// <summary> Force Relay Output </summary>
            public const string ExecuteForceOutput2Status = nameof(ExecuteForceOutput2Status);

            public const string ExecuteForceForwardCommand = nameof(ExecuteForceForwardCommand);

            /// <summary> ForceForward </summary>
            public const string ExecuteForceForwardStatus = nameof(ExecuteForceForwardStatus);

            public const string ExecuteForceReverseCommand = nameof(ExecuteForceReverseCommand);

            /// <summary> ForceReverse </summary>
            public const string ExecuteForceReverseStatus = nameof(ExecuteForceReverseStatus);

            public const string ExecuteForceSwitch1Command = "ExecuteForceSwicth1Command";

            /// <summary> Force Switch </summary>
            public const string ExecuteForceSwitch1Status = "ExecuteForceSwicth1Status";

            public const string ExecuteForceSwitch2Command = "ExecuteForceSwicth2Command";

            /// <summary> Force Switch2 </summary>
            public const string ExecuteForceSwitch2Status = "ExecuteForceSwicth2Status";

            public const string ExecuteLineSwitchClosedCommand = nameof(ExecuteLineSwitchClosedCommand);

            public const string ExecuteYSwitchClosedCommand = nameof(ExecuteYSwitchClosedCommand);

            public const string ExecuteDSwitchClosedCommand = nameof(ExecuteDSwitchClosedCommand);

            /// <summary>MessageId for Force LowSpeed Command </summary>
            public const string ExecuteForceLowSpeedCommand = nameof(ExecuteForceLowSpeedCommand);

            /// <summary>MessageId for ForceLowSpeed Status </summary>
            public const string ExecuteForceLowSpeedStatus = nameof(ExecuteForceLowSpeedStatus);

            /// <summary>MessageId for Force HighSpeed Command </summary>
            public const string ExecuteForceHighSpeedCommand = nameof(ExecuteForceHighSpeedCommand);

            /// <summary>MessageId for ForceHighSpeed Status </summary>
            public const string ExecuteForceHighSpeedStatus = nameof(ExecuteForceHighSpeedStatus);

            /// <summary>
            /// Reset History/LiveCounter
            /// </summary>
            public const string SystemAvatarResetCounter = nameof(SystemAvatarResetCounter);

            public const string ExecuteForceForwardCommandSw1 = nameof(ExecuteForceForwardCommandSw1);

            /// <summary> ForceForwardSW1 </summary>
            public const string ExecuteForceForwardCommandSW1Status = nameof(ExecuteForceForwardCommandSW1Status);

            /// <summary> ForceForwardhs  </summary>
            public const string ExecuteForceForwardHSCommand = nameof(ExecuteForceForwardHSCommand);

            /// <summary> ForceForwardhs </summary>
            public const string ExecuteForceForwardHSStatus = nameof(ExecuteForceForwardHSStatus);

            public const string ExecuteForceReverseLSCommand = nameof(ExecuteForceReverseLSCommand);

            /// <summary> ForceReverseLS </summary>
            public const string ExecuteForceReverseLSStatus = nameof(ExecuteForceReverseLSStatus);

            public const string ExecuteForceReverseHSCommand = nameof(ExecuteForceReverseHSCommand);

            /// <summary> ForceReverseHS </summary>
            public const string ExecuteForceReverseHSStatus = nameof(ExecuteForceReverseHSStatus);

            public const string ExecuteForceForwardLSCommand = nameof(ExecuteForceForwardLSCommand);

            /// <summary>ForceForwardLS </summary>
            public const string ExecuteForceForwardLSStatus = nameof(ExecuteForceForwardLSStatus);

            /// <summary>ForcePVControlInput0Status </summary>
            public const string ExecuteForcePVControlInput0Status = "Execute_FM_PVControlInput0Status_Cmd";

            /// <summary>ForcePVControlInput1Status </summary>
            public const string ExecuteForcePVControlInput1Status = "Execute_FM_PVControlInput1Status_Cmd";

            /// <summary>MessageId for ResetMaximumTotalActivePower. </summary>
            public const string ResetMaxTotalActivePower = nameof(ResetMaxTotalActivePower);

            /// <summary>MessageId for ResetMaximumTotalReactivePower. </summary>
            public const string ResetMaxTotalReactivePower = nameof(ResetMaxTotalReactivePower);

            /// <summary>MessageId for ResetMinimumTruePowerFactor. </summary>
            public const string ResetMinTruePowerFactor = nameof(ResetMinTruePowerFactor);

            /// <summary>MessageId for ResetMaximumTruePowerFactor. </summary>
            public const string ResetMaxTruePowerFactor = nameof(ResetMaxTruePowerFactor);

            /// <summary>MessageId for ResetMaximumRMSVoltage. </summary>
            public const string ResetMaxRMSVoltage = nameof(ResetMaxRMSVoltage);

            /// <summary>MessageId for ResetMaximumMaximumUnbalancedVoltage. </summary>
            public const string ResetMaxMaxUnbalancedVoltage = nameof(ResetMaxMaxUnbalancedVoltage);

            /// <summary>MessageId for ResetTotalActiveEnergy. </summary>
            public const string ResetTotalActiveEnergy = nameof(ResetTotalActiveEnergy);

            /// <summary>MessageId for ResetTotalReactiveEnergy. </summary>
            public const string ResetTotalReactiveEnergy = nameof(ResetTotalReactiveEnergy);

            /// <summary> GetEventLogs </summary>
            public const string GetEventLogs = "GET_EVENT_LOGS";

            /// <summary>
            /// ShowSaveFileDialog
            /// </summary>
            public const string ShowSaveFileDialog = nameof(ShowSaveFileDialog);

            /// <summary>
            /// ShowOpenFileDialog
            /// </summary>
            public const string ShowOpenFileDialog = nameof(ShowOpenFileDialog);

            /// <summary> EventLogsExport </summary>
            public const string EventLogsExportCommand = "ExportToCSV";
        }

        /// <summary>
        /// Set information
        /// </summary>
        public static class SetInfo
        {
            /// <summary>
            /// Mark Parameter Validated Status
            /// </summary>
            public const string MarkParameterValidatedStatusChanged = nameof(MarkParameterValidatedStatusChanged);

            /// <summary>
            /// RestorePreviouslyValidatedNumericValue since MMI contains a text field .
            /// </summary>
            public const string RestorePreviouslyValidatedNumericValue = nameof(RestorePreviouslyValidatedNumericValue);

            /// <summary>
            /// IsApplyDiscard Message id
            /// </summary>
            public const string IsApplyDiscard = nameof(IsApplyDiscard);

            /// <summary>
            /// UpdateModifiedDataType
            /// </summary>
            public const string UpdateModifiedDataType = nameof(UpdateModifiedDataType);            
        }

        /// <summary>
        /// Get Info
        /// </summary>
        public static class GetInfo
        {
            /// <summary>
            /// Identifier for get observer.
            /// </summary>
            public const string UserIsObserver = nameof(UserIsObserver);

            /// <summary>
            /// GetSupportedSettingParameters
            /// </summary>
            public const string GetSupportedSettingParameters = nameof(GetSupportedSettingParameters);

            /// <summary>
            /// InitData
            /// </summary>
            public const string InitData = nameof(InitData);

            /// <summary>
            /// ValidateModification
            /// </summary>
            public const string ValidateModification = nameof(ValidateModification);

            /// <summary>
            /// VIM_CHARCTERISTIC
            /// </summary>
            public const string VIM_CHARCTERISTIC = nameof(VIM_CHARCTERISTIC);

            /// <summary>
            /// TestModeStatus
            /// </summary>
            public const string TestModeStatus = nameof(TestModeStatus);
        }
                

        /// <summary>
        /// Global actions.
        /// </summary>
        public static class Actions
        {
            /// <summary>
            /// GetActionAreaStatus 
            /// </summary>
            public const string GetActionAreaStatus = nameof(GetActionAreaStatus);

            /// <summary>
            /// SetActionAreaStatus 
            /// </summary>
            public const string SetActionAreaStatus = nameof(SetActionAreaStatus);

            /// <summary>
            /// SetApplyActionState 
            /// </summary>
            public const string SetApplyActionState = nameof(SetApplyActionState);

            /// <summary>
            /// SetOKActionState 
            /// </summary>
            public const string SetOkActionState = nameof(SetOkActionState);

            /// <summary>
            /// SetCancelActionState 
            /// </summary>
            public const string SetCancelActionState = nameof(SetCancelActionState);

            /// <summary>
            /// GetInitialStateOfActions 
            /// </summary>
            public const string GetInitialStateOfActions = nameof(GetInitialStateOfActions);

            /// <summary>
            /// ExecuteGlobalAction 
            /// </summary>
            public const string ExecuteGlobalAction = nameof(ExecuteGlobalAction);

            /// <summary>
            /// OK 
            /// </summary>
            public const string OKActionService = nameof(OKActionService);

            /// <summary>
            /// Cancel 
            /// </summary>
            public const string CancelActionService = nameof(CancelActionService);

            /// <summary>
            /// Apply 
            /// </summary>
            public const string ApplyActionService = nameof(ApplyActionService);

            /// <summary>
            /// Help 
            /// </summary>
            public const string HelpActionService = nameof(HelpActionService);

            /// <summary>
            /// DisplayInformationMessage
            /// </summary>
            public const string DisplayInformationMessage = nameof(DisplayInformationMessage);

            /// <summary>
            /// DisplayInformationMessageWithButtons
            /// </summary>
            public const string DisplayInformationMessageWithButtons = nameof(DisplayInformationMessageWithButtons);

            /// <summary>
            /// TestModeStatus
            /// </summary>
            public const string TestModeStatus = nameof(TestModeStatus);

            /// <summary>
            /// Global actions.
            /// </summary>
            public enum GlobalActions
            {
                /// <summary>
                /// No action in current region.
                /// </summary>
                None,

                /// <summary> OK </summary>
                OK,

                /// <summary> Cancel </summary>
                Cancel,

                /// <summary> Apply </summary>
                Apply,

                /// <summary> Help </summary>
                Help,

                /// <summary> ValidateImport </summary>
                ValidateImport,
            }
        }

        /// <summary>
        /// Event
        /// </summary>
        public static class Event
        {
            /// <summary>
            /// SetControlValue
            /// </summary>
            public const string SetControlValue = nameof(SetControlValue);

            /// <summary>
            /// SetMinMaxValue
            /// </summary>
            public const string SetMinMaxValue = nameof(SetMinMaxValue);

            /// <summary>
            /// SetControlWarning
            /// </summary>
            public const string SetControlWarning = nameof(SetControlWarning);

            /// <summary>
            /// IsOnline
            /// </summary>
            public const string IsOnline = nameof(IsOnline);

            /// <summary>
            /// SetControlUnit
            /// </summary>
            public const string SetControlUnit = nameof(SetControlUnit);
        }
    }
}
