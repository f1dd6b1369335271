using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using AladdinParametersManager;
using AladdinSystemServices.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using GUILibraryInterfaces.DialogBox;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Enums;
using ParametersManager.Services;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Parameters;
using RENLAVO.FM;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev.Architecture;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Common
{
    /// <summary>
    /// Base of the business presenters of the DTM common panels: answers the panel's GetInfo, SetInfo and
    /// PerformAction requests, links the panel's controls to the device parameters and pushes their values to the HMI.
    /// </summary>
    public abstract class DtmCommonBusinessPresenter : FunctionalBusinessPresenter
    {
        #region Constants

        protected const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

        protected const string SYSTEM_AVATAR_PARAMETER_BRICK_PATH = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel";

        protected const string SYSTEM_DEVICE_BRICK_PATH = "{0}#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";

        protected const string CONTEXT_FILE_EXISTS_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CONTEXT_FILE_EXISTS";

        protected const string IS_EDITING_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsEditing";

        protected const string APPLY_ACTION_SERVICE = "ApplyActionService";

        private const string SAVE_REQUIRED = "<SaveRequest saveNow = \"true\"/>";

        private const string SAVE_NOT_REQUIRED = "<SaveRequest saveNow = \"false\"/>";

        protected const string SYNCHRONIZED_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value";

        protected const string FUNCTIONS_MANAGER_BRICK_PATH = "{0}#FunctionModule#FunctionModule.DD.UserFunctions";

        /// <summary>Model id of the device parameters in a parameters manager brick</summary>
        protected readonly string DeviceParameters = "DeviceParameters";

        /// <summary>Attribute id of the image file of an avatar</summary>
        protected const string ImageFilePath = "ImageFilePath";

        /// <summary>Value of the synchronized attribute when the DTM is connected to the device</summary>
        protected readonly string SynchronizedYes = "YES";

        #endregion

        #region Attributes

        protected DeviceBrick systemDevice;

        protected IParametersManagerPort systExtraPMPort;

        protected IDtmCommonParametersManagerPort aladdinParameterManagerPort;

        /// <summary>The extra data attribute telling the user is editing the device's parameters</summary>
        protected IAttribute isEditingAttr;

        /// <summary>Linked device parameters, by full path</summary>
        protected Dictionary<string, IParameter> parameters = new Dictionary<string, IParameter>();

        /// <summary>Whether its panel has linked the presenter before</summary>
        private bool linked;

        /// <summary>The panel's controls, by control id</summary>
        protected Dictionary<string, ParameterControlInfo> SketchviewControlsInfo = new Dictionary<string, ParameterControlInfo>();

        protected bool modifySymbolRequired = true;

        private IAttribute synchronizedAttribute;

        private CommunicationProvider communicationProvider;

        private CommunicationProvider communicationProvider2;

        #endregion

        #region Properties

        protected ISystemDevice SystemDevice
        {
            get { return this.systemDevice as ISystemDevice; }
        }

        /// <summary>The parameters manager port of the system avatar (the drive)</summary>
        protected IDtmCommonParametersManagerPort AladdinParameterManagerPort
        {
            get
            {
                if (this.aladdinParameterManagerPort == null && this.kernel?.ElementsProvider != null
                    && this.kernel.ElementsProvider.ContainsElement(SYSTEM_AVATAR_PARAMETER_BRICK_PATH))
                {
                    this.aladdinParameterManagerPort = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(SYSTEM_AVATAR_PARAMETER_BRICK_PATH)
                        .parameterManagerPort as IDtmCommonParametersManagerPort;
                }

                return this.aladdinParameterManagerPort;
            }
        }

        protected IAttribute SynchronizedAttribute
        {
            get { return this.synchronizedAttribute; }
        }

        protected bool IsOnline
        {
            get { return this.synchronizedAttribute != null && SynchronizedYes.Equals(this.synchronizedAttribute.AsString()); }
        }

        protected AvatarTopology AvatarTopology
        {
            get
            {
                AvatarTopology topology = null;
                if (this.kernel?.ElementsProvider != null && this.kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                {
                    topology = this.kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                }

                return topology;
            }
        }

        protected CommunicationProvider CommunicationProvider
        {
            get
            {
                if (this.communicationProvider == null && this.systemDevice != null)
                {
                    this.communicationProvider = new CommunicationProvider(this.kernel, this.systemDevice.protocolsManager);
                }

                return this.communicationProvider;
            }
        }

        protected CommunicationProvider CommunicationProvider2
        {
            get
            {
                if (this.communicationProvider2 == null && this.systemDevice != null)
                {
                    this.communicationProvider2 = new CommunicationProvider(this.kernel, this.systemDevice.protocolsManager);
                }

                return this.communicationProvider2;
            }
        }

        #endregion

        #region Presenter life

        public override bool InitializePresenter(string id)
        {
            this.panelId = id;
            string systemDeviceId = string.Format(SYSTEM_DEVICE_BRICK_PATH, this.kernel?.DomainId);
            if (this.kernel?.ElementsProvider != null && this.kernel.ElementsProvider.ContainsElement(systemDeviceId))
            {
                this.systemDevice = this.kernel.ElementsProvider.GetElement<DeviceBrick>(systemDeviceId);
            }

            this.systExtraPMPort = this.systemDevice?.ExtraDataParametersManager;
            this.synchronizedAttribute = this.systExtraPMPort?.GetAttribute(SYNCHRONIZED_ATTR_PATH);
            this.isEditingAttr = this.systExtraPMPort?.GetAttribute(IS_EDITING_ATTR_PATH);
            if (this.synchronizedAttribute != null)
            {
                this.synchronizedAttribute.ValueChanged += this.SynchronizedAttributeValueChanged;
            }

            return true;
        }

        public override bool ReleasePresenter()
        {
            if (this.synchronizedAttribute != null)
            {
                this.synchronizedAttribute.ValueChanged -= this.SynchronizedAttributeValueChanged;
                this.synchronizedAttribute = null;
            }

            this.UnlinkDeviceParameters();
            this.linked = false;
            this.communicationProvider?.DisconnectAll();
            this.communicationProvider2?.DisconnectAll();
            this.communicationProvider = null;
            this.communicationProvider2 = null;
            this.systemDevice = null;
            this.systExtraPMPort = null;
            this.isEditingAttr = null;
            this.aladdinParameterManagerPort = null;
            return true;
        }

        /// <summary>
        /// Links the panel's controls to their device parameters and sends their values to the HMI
        /// </summary>
        public virtual bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            if (controlsInfo == null)
            {
                return false;
            }

            // Only the links this base made: what a presenter links before calling it (016 ControlPanelPresenter's status bits,
            // which its UnlinkDeviceParameters override drops) stays linked.
            this.UnlinkLinkedParameters();
            foreach (KeyValuePair<string, ParameterControlInfo> controlInfo in controlsInfo)
            {
                this.SketchviewControlsInfo[controlInfo.Key] = controlInfo.Value;
                IParameter parameter = this.GetParameterByPath(controlInfo.Value.FullPath);
                if (parameter != null)
                {
                    this.parameters[controlInfo.Value.FullPath] = parameter;
                    IAttribute valueAttribute = parameter.GetAttribute("Value");
                    if (valueAttribute != null)
                    {
                        valueAttribute.ValueChanged += this.LinkedAttributeValueChanged;
                    }

                    this.UpdateOnValueChange(controlInfo.Value);
                }
            }

            // The panel starts with the DTM's synchronized state (later changes follow SynchronizedAttributeValueChanged).
            this.SendInfoToHmi(MessageIds.Event.IsOnline, this.IsOnline);
            return true;
        }

        /// <summary>
        /// Stops listening to the linked device parameters
        /// </summary>
        protected virtual void UnlinkDeviceParameters()
        {
            this.UnlinkLinkedParameters();
        }

        /// <summary>
        /// Stops listening to the device parameters Initialize linked
        /// </summary>
        private void UnlinkLinkedParameters()
        {
            foreach (IParameter parameter in this.parameters.Values)
            {
                IAttribute valueAttribute = parameter.GetAttribute("Value");
                if (valueAttribute != null)
                {
                    valueAttribute.ValueChanged -= this.LinkedAttributeValueChanged;
                }
            }

            this.parameters.Clear();
            this.SketchviewControlsInfo.Clear();
        }

        #endregion

        #region Requests

        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage response = null;
            if (request is GetInfoRqst getInfoRqst)
            {
                response = this.GetInfoIdValue(getInfoRqst.InfoId);
            }
            else if (request is SetInfoRqst setInfoRqst)
            {
                response = this.SetInfoIdValue(setInfoRqst.InfoId, setInfoRqst.Value);
            }
            else if (request is PerformActionRqst performActionRqst)
            {
                response = this.PerformAction(performActionRqst.ActionId, performActionRqst.Arguments);
            }

            return response;
        }

        /// <summary>
        /// Answers a GetInfo request; an info the presenter does not know is answered with its property value
        /// </summary>
        protected virtual UiResponseMessage GetInfoIdValue(string infoId)
        {
            return new GetInfoRsp(this.panelId) { InfoId = infoId, Value = this.GetPropertyValue(infoId) };
        }

        /// <summary>
        /// Treats a SetInfo request; an info the presenter does not know becomes its property value (as the source ids the
        /// panel hands it, CLIENT_OWNER_ID and DATA_SOURCE_ID, which GetPropertyValue then gives)
        /// </summary>
        protected virtual UiResponseMessage SetInfoIdValue(string infoId, object newValue)
        {
            // Another owner handed: the presenter's links for the one shown go now, as 016 AvatarInfoPresenter links the next
            // one's (and fills its avatar) when its panel asks, before the panel's Initialize
            if ("CLIENT_OWNER_ID".Equals(infoId) && this.linked && !Equals(this.GetPropertyValue(infoId), newValue))
            {
                this.UnlinkDeviceParameters();
                this.linked = false;
            }

            this.GetPropertiesValues()[infoId] = newValue;
            return new SetInfoRsp(this.panelId) { InfoId = infoId, Success = true };
        }

        /// <summary>
        /// Performs an action of the panel (MessageIds.PerformAction); an action the presenter does not know is refused
        /// </summary>
        public virtual UiResponseMessage PerformAction(string actionId, object arguments)
        {
            PerformActionRspExt response = new PerformActionRspExt(this.panelId) { ActionId = actionId, Success = true };
            ParameterControlInfo controlInfo = arguments as ParameterControlInfo;
            switch (actionId)
            {
                case MessageIds.PerformAction.Initialize:
                    // Linked again: the presenter's links are dropped before it links again, those it makes before calling the base
                    // Initialize too; the first time, what it linked when its panel asked (a group's own parameters) stays linked
                    if (this.linked)
                    {
                        this.UnlinkDeviceParameters();
                    }

                    this.linked = true;
                    response.Success = this.Initialize(arguments as Dictionary<string, ParameterControlInfo>);
                    break;
                case MessageIds.PerformAction.UnregisterLinker:
                    // The panel closed: the base's links go; the presenter's own stay until it links again or is released (016
                    // ControlPanelPresenter's status bits name the drive's status D_SystemStatus while other screens are shown)
                    this.UnlinkLinkedParameters();
                    break;
                case MessageIds.PerformAction.GetDecrementedEditModeValue:
                    response.Result = this.GetDecrementedEditModeValue(controlInfo?.FullPath, controlInfo?.Value);
                    break;
                case MessageIds.PerformAction.WriteEditModeValue:
                    response.Result = this.WriteEditModeValue(controlInfo, false, true);
                    break;
                case "ExecuteService":
                    response.Result = this.ExecuteService(arguments as ExecuteServiceArgs);
                    break;
                case "ExecuteFunction":
                    response.Result = this.ExecuteFunction(arguments as string);
                    break;
                default:
                    response = this.ExecuteAction(actionId, arguments);
                    break;
            }

            return response;
        }

        public virtual PerformActionRspExt ExecuteAction(string actionId, object arguments)
        {
            return new PerformActionRspExt(this.panelId) { ActionId = actionId, Success = false };
        }

        #endregion

        #region HMI

        /// <summary>
        /// Sends a value (several values as an array) to the panel as an EventInfo
        /// </summary>
        protected void SendInfoToHmi(string infoId, object value, params object[] values)
        {
            value = values.Length == 0 ? value : new[] { value }.Concat(values).ToArray();
            this.NotifyHMIEventOccured(new UiEventMessage[] { new EventInfo(this.panelId) { InfoId = infoId, Value = value } });
        }

        /// <summary>
        /// Shows a message box through the functions manager, and returns the button pressed
        /// </summary>
        protected MsgBt DisplayMessageBox(string title, List<string> textLines, MsgIco icon, MsgStyle style, MsgBt defaultButton)
        {
            MsgBt result = MsgBt.None;
            string functionsManagerId = string.Format(FUNCTIONS_MANAGER_BRICK_PATH, this.kernel?.DomainId);
            if (this.kernel?.ElementsProvider != null && this.kernel.ElementsProvider.ContainsElement(functionsManagerId))
            {
                FunctionsManagerBrick functionsManager = this.kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(functionsManagerId);
                result = functionsManager.DisplayMessageDialogBox(new MsgConf(icon, style, defaultButton, title), textLines);
            }

            return result;
        }

        protected MsgBt DisplayInformationMessageBox(string title, List<string> textLines)
        {
            return this.DisplayInformationMessageBox(title, textLines, MsgStyle.Ok, MsgBt.Ok);
        }

        protected MsgBt DisplayInformationMessageBox(string title, List<string> textLines, MsgStyle style, MsgBt defaultButton)
        {
            return this.DisplayMessageBox(title, textLines, MsgIco.Information, style, defaultButton);
        }

        protected MsgBt DisplayErrorMessageBox(string title, List<string> textLines)
        {
            return this.DisplayMessageBox(title, textLines, MsgIco.Error, MsgStyle.Ok, MsgBt.Ok);
        }

        protected virtual void OnNotificationLinkedDataHasChanged(string controlId, object newValue)
        {
            // Handed an attribute of a control's parameter (003 MyIslandBusinessPresenter: the unit of D417, D416, D697 changed):
            // the control's value as shown now
            ParameterControlInfo controlInfo;
            if (newValue is IAttribute && controlId != null && this.SketchviewControlsInfo.TryGetValue(controlId, out controlInfo))
            {
                this.UpdateOnValueChange(controlInfo);
            }
            else
            {
                this.SendInfoToHmi(MessageIds.Event.SetControlValue, newValue);
            }
        }

        /// <summary>
        /// Sends the value of a control's parameter to the panel
        /// </summary>
        protected virtual void UpdateOnValueChange(ParameterControlInfo controlInfo)
        {
            IParameter parameter;
            if (controlInfo != null && controlInfo.FullPath != null && this.parameters.TryGetValue(controlInfo.FullPath, out parameter))
            {
                // Its possible values first: a presenter may name its values from them (016 SettingsGroupInfoPresenterPump).
                controlInfo.EnumItems = this.GetPossibleValuesOfEditionAttribute(parameter.GetAttribute("Value"));
                controlInfo.Value = this.GetDisplayModeValue(parameter.Id, controlInfo.FullPath, "Value");
                controlInfo.RawValue = RawValueOf(parameter.GetAttribute("Value"));
                controlInfo.LongLabel = parameter.GetAttribute("LongLabel")?.AsString();
                controlInfo.Unit = parameter.GetAttribute("Unit")?.AsString();
                string controlId = this.SketchviewControlsInfo.FirstOrDefault(item => item.Value == controlInfo).Key ?? controlInfo.Id;
                this.OnNotificationLinkedDataHasChanged(controlId, controlInfo);
            }
        }

        protected virtual void UpdateOnUnitChanged(object newValue, string id)
        {
            this.SendInfoToHmi(id, newValue);
        }

        protected virtual void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            this.SendInfoToHmi(MessageIds.Event.IsOnline, this.IsOnline);
        }

        private void LinkedAttributeValueChanged(object sender, IAttribute attribute)
        {
            foreach (ParameterControlInfo controlInfo in this.SketchviewControlsInfo.Values.ToList())
            {
                IParameter parameter;
                if (controlInfo.FullPath != null && this.parameters.TryGetValue(controlInfo.FullPath, out parameter)
                    && parameter.GetAttribute("Value") == attribute)
                {
                    this.UpdateOnValueChange(controlInfo);
                }
            }
        }

        /// <summary>
        /// Asks the FDT frame to save the project now (or tells it no save is needed)
        /// </summary>
        protected void NotifyToFDTSaveRequest(bool saveNow)
        {
            this.kernel?.ServicesManager.NotifyEvent("SaveRequest", saveNow ? SAVE_REQUIRED : SAVE_NOT_REQUIRED);
        }

        /// <summary>
        /// Applies the user's pending changes (the action area's Apply) before an avatar is added
        /// </summary>
        protected bool ExecuteApplyActionBeforeAddingAvatar()
        {
            object[] result = null;
            if (this.systemDevice != null && this.systemDevice.SynchronousServiceExists(APPLY_ACTION_SERVICE))
            {
                result = this.systemDevice.ExecuteSynchronousDeviceService(APPLY_ACTION_SERVICE, true);
            }

            return result != null && result.Length > 0 && true.Equals(result[0]);
        }

        protected string ShowSaveFileDialog(string defaultFileName = null)
        {
            string selectedPath = null;
            string functionsManagerId = string.Format(FUNCTIONS_MANAGER_BRICK_PATH, this.kernel?.DomainId);
            if (this.kernel?.ElementsProvider != null && this.kernel.ElementsProvider.ContainsElement(functionsManagerId))
            {
                object[] result = this.kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(functionsManagerId)
                    .DisplayFileDialogBox(new FileDialogSettings("SaveFileDialog", null, defaultFileName ?? string.Empty, null));
                if (result != null && result.Length > 1 && DialogBoxResult.FILEDLG_OK.Equals(result[0]))
                {
                    selectedPath = ((FileDialogSettings)result[1]).SelectedFile;
                }
            }

            return selectedPath;
        }

        #endregion

        #region Parameters

        /// <summary>
        /// Finds a parameter from its full path ("brick id|MDL#…|PRM#…")
        /// </summary>
        protected IParameter GetParameterByPath(string parameterFullPath)
        {
            return string.IsNullOrEmpty(parameterFullPath) ? null : this.Linker?.GetParameter(parameterFullPath);
        }

        /// <summary>
        /// Runs an internal service (force commands…) with its arguments
        /// </summary>
        protected object[] ExecuteService(ExecuteServiceArgs serviceArgs)
        {
            return this.kernel?.ServicesManager?.ExecuteInternalService(serviceArgs.ServiceId, serviceArgs);
        }

        /// <summary>
        /// Runs a function of the functions manager (the panel's ExecuteFunctionId)
        /// </summary>
        protected bool ExecuteFunction(string functionId)
        {
            string functionsManagerId = string.Format(FUNCTIONS_MANAGER_BRICK_PATH, this.kernel?.DomainId);
            bool launched = functionId != null && this.kernel?.ElementsProvider != null && this.kernel.ElementsProvider.ContainsElement(functionsManagerId);
            if (launched)
            {
                this.kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(functionsManagerId).ExecuteFunctionId(functionId, null);
            }

            return launched;
        }

        public virtual IList<ParameterControlInfo> GetParameterControlInfo(IList<IParameter> groupParameters)
        {
            IList<ParameterControlInfo> controlsInfo = new List<ParameterControlInfo>();
            foreach (IParameter parameter in groupParameters ?? new List<IParameter>())
            {
                controlsInfo.Add(this.GetParameterInfo(parameter));
            }

            return controlsInfo;
        }

        /// <summary>
        /// The control info of a parameter, which becomes one of the presenter's parameters
        /// </summary>
        protected ParameterControlInfo GetParameterInfo(IParameter parameter)
        {
            IAttribute valueAttribute = parameter.GetAttribute("Value");
            string fullPath = parameter.PMId + "|" + parameter.Path;
            this.parameters[fullPath] = parameter;
            return new ParameterControlInfo
            {
                Id = parameter.Id,
                ParameterCode = parameter.Id,
                FullPath = fullPath,
                Value = this.GetDisplayModeValue(parameter, "Value"),
                RawValue = RawValueOf(valueAttribute),
                LongLabel = parameter.GetAttribute("LongLabel")?.AsString(),
                Unit = parameter.GetAttribute("Unit")?.AsString(),
                ValueControlType = this.GetValueControlType(valueAttribute?.DataType),
                ValueControlVisible = true
            };
        }

        /// <summary>
        /// The raw value of a control's parameter: an enumeration's is its item, as the panels read it (015 FdrSettings, ProtocolSettings)
        /// </summary>
        private static object RawValueOf(IAttribute valueAttribute)
        {
            return valueAttribute is AbstractEnumAttribute ? valueAttribute.AsString() : valueAttribute?.AsObject();
        }

        public virtual ValueControlType GetValueControlType(IDataType dataType)
        {
            // A text of a string type a model declares (a predictive alarm's message, 015 PreditiveAlarmGroupInfoView): a multi-line text box;
            // a device's reference (D11 of its kind's type EDT_*REFERENCE), typed and taken on Enter, stays on one line
            if (dataType is StringType && dataType.Id != StringTypeConstants._Name && !dataType.Id.EndsWith("REFERENCE"))
                return ValueControlType.MultiLineTextBox;
            return dataType is AbstractEnumType ? ValueControlType.ComboBox : ValueControlType.TextBox;
        }

        protected string GetDisplayModeValue(IAttribute attribute)
        {
            return (IsConvertedByServices(attribute) ? this.kernel?.ServicesManager.ExecuteInternalService("ParametersManagerServices",
                PMServicesType.GetDisplayModeValueOfAttribute, attribute)?.FirstOrDefault() as string : null) ?? attribute?.AsDisplayedValue();
        }

        /// <summary>
        /// Whether the parameters manager services show and write a value: one of Scale 1, which they turn to and from the unit
        /// customization's length, weight or temperature (007: the parameter mapping's unit lists, D416, D417, D697, D629). Another
        /// Scale they would apply to the raw value the screens show and compute with (D755-D757, the process variables' thresholds),
        /// and an IP address (D682, D683) they would show dotted
        /// </summary>
        private static bool IsConvertedByServices(IAttribute attribute)
        {
            return "1".Equals((attribute?.Parent as IParameter)?.GetAttribute("Scale")?.AsString());
        }

        protected string GetDisplayModeValue(IParameter parameter, string attributeId)
        {
            // A parameter of a type of its own (018: a date, a trip record, an address) is displayed by the parameters manager services
            if (parameter is ICustomParameter)
                return this.kernel?.ServicesManager.ExecuteInternalService("ParametersManagerServices", PMServicesType.GetDisplayModeValueOfAttribute, parameter, attributeId)?.FirstOrDefault() as string;
            return this.GetDisplayModeValue(parameter?.GetAttribute(attributeId));
        }

        public virtual string GetDisplayModeValue(string parameterId, string parameterFullPath, string attributeId)
        {
            return this.GetDisplayModeValue(this.GetParameterByPath(parameterFullPath), attributeId);
        }

        /// <summary>
        /// Displayed value followed by the unit of its parameter
        /// </summary>
        protected string GetDisplayModeValueWithUnit(IAttribute attribute)
        {
            string value = this.GetDisplayModeValue(attribute);
            string unit = (attribute?.Parent as IParameter)?.GetAttribute("Unit")?.AsString();
            return string.IsNullOrEmpty(unit) ? value : value + " " + unit;
        }

        protected virtual Collection<string> GetPossibleValuesOfEditionAttribute(IAttribute editAttribute)
        {
            var enumAttribute = editAttribute as AbstractEnumAttribute;
            return enumAttribute == null ? new Collection<string>() : new Collection<string>(enumAttribute.GetPossibleDisplayedValues().ToList());
        }

        /// <summary>
        /// Writes the value edited in a control to its parameter
        /// </summary>
        public virtual object WriteEditModeValue(ParameterControlInfo controlInfo, bool forceWrite, bool isWritable)
        {
            object result = null;
            IAttribute valueAttribute = this.GetParameterByPath(controlInfo?.FullPath)?.GetAttribute("Value");
            if (valueAttribute != null && (isWritable || forceWrite)
                && (forceWrite || !string.Equals(this.GetDisplayModeValue(valueAttribute), controlInfo.Value)))
            {
                result = (IsConvertedByServices(valueAttribute) ? this.kernel?.ServicesManager.ExecuteInternalService("ParametersManagerServices",
                    PMServicesType.WriteEditModeValueToAttribute, valueAttribute, Convert.ToString(controlInfo.Value), this)?.FirstOrDefault() : null)
                    ?? valueAttribute.ChangeFromDisplayedString(this, Convert.ToString(controlInfo.Value));
            }

            // The value written, raw, as the presenter sends it to panels: its overrides read it (016 AvatarInfoPresenter's reference D11)
            if (valueAttribute != null)
            {
                controlInfo.RawValue = RawValueOf(valueAttribute);
            }

            return result;
        }

        /// <summary>
        /// The value before the current one in the possible values of an enumerated parameter
        /// </summary>
        public virtual object GetDecrementedEditModeValue(string parameterId, string currentValue)
        {
            IAttribute valueAttribute = null;
            IParameter parameter;
            if (this.parameters.TryGetValue(parameterId, out parameter))
            {
                valueAttribute = parameter.GetAttribute("Value");
            }

            List<string> possibleValues = this.GetPossibleValuesOfEditionAttribute(valueAttribute).ToList();
            int index = possibleValues.IndexOf(currentValue);
            return index > 0 ? possibleValues[index - 1] : currentValue;
        }

        #endregion
    }
}
