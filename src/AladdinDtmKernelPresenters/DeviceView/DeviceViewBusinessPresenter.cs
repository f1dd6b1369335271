/*
 * Presents a device view panel. InitializePresenter looks up the system device brick and two
 * parameter-model ports through the kernel's elements provider, resolves several attributes by
 * path, subscribes to their changes and pushes their current values to the panel as HMI events.
 * TreatCurrentRequest dispatches incoming requests by type and, for SetInfoRqst, by InfoId to
 * function visibility, view visibility, avatar loading or tab enabling. The change handlers turn
 * model changes into HMI events addressed by panelId, and ReleasePresenter detaches them. Every
 * other member relies on fields that InitializePresenter fills, and several of them skip their
 * work while those fields are null.
 */
using System;
using RENLAVO.SysDev.Architecture;
using ParametersManager.Services;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace AladdinDtmKernelPresenters.DeviceView
{
    /// <summary>
    /// Business presenter that binds the device view panel to the system device, the functions
    /// parameter model and the extra-data parameter model.
    /// </summary>
    public class DeviceViewBusinessPresenter : GUILibraryInterfaces.UIPresenter.FunctionalBusinessPresenter
    {
        /// <summary>
        /// Resolved once in InitializePresenter and nulled in ReleasePresenter; request handlers
        /// test it before use.
        /// </summary>
        private SystemDeviceBrick _systemDevice;
        #region Private Constants

        /// <summary>
        /// Appended to kernel.DomainId to find the brick whose port supplies the DTM mode,
        /// close-application, view-visibility and DTM state attributes.
        /// </summary>
        private const string _EXTRA_DATA_PARAMETERS_MANAGER_PROVIDER_PATH = "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
        /// <summary>
        /// Compared against the DtmMode attribute's string value in DtmModeAttrValueChanged to
        /// choose the action area visibility.
        /// </summary>
        private const string _DTM_DIRECT_MODE = "DIRECT_MODE";
        private const string _DTM_BLOCKED_MODE = "BLOCKED_MODE";
        /// <summary>
        /// Pipe-separated model/configuration/attribute path, resolved through GetAttribute on the
        /// extra-data port.
        /// </summary>
        private const string _DTM_MODE_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmMode";
        private const string _DTM_VIEW_VISIBILITY_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmGuiVisible";
        private const string _CLOSE_APPLICATION_ATTR_PATH = "MDL#ExtraDataPM|CFG#ActionArea|ATB#CloseApplication";
        /// <summary>
        /// Port of the function module's parameter model; the source of both command-panel
        /// attributes.
        /// </summary>
        private ParametersManager.Architecture.IParametersManagerPort _functionsPM;
        /// <summary>
        /// Port of the extra-data parameter model, resolved after the functions port succeeds.
        /// </summary>
        private ParametersManager.Architecture.IParametersManagerPort _extraDataParameterModel;
        private ParametersManager.Valorizations.Attributes.IAttribute _commandDisplayFunctionHiddenAttribute;
        private ParametersManager.Valorizations.Attributes.IAttribute _oscilloscopeFunctionHiddenAttribute;
        private ParametersManager.Valorizations.Attributes.IAttribute _commandPanelShowHideAttribute;
        private ParametersManager.Valorizations.Attributes.IAttribute _dtmModeAttr;
        private ParametersManager.Valorizations.Attributes.IAttribute _dtmviewVisibilityAttr;
        private ParametersManager.Valorizations.Attributes.IAttribute _closeApplicationAttr;
        /// <summary>
        /// Filled lazily by ProcessParameterModAttr and kept once it is found.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.IAttribute processParameterModeAttr;

        /// <summary>
        /// The hidden and checked attributes at these two paths are mirrored to the panel as
        /// CommandPanelHidden and CommandPanelChecked events.
        /// </summary>
        private const string _COMMANDPANEL_STATE_HIDDEN = "MDL#SystemFunctions|CFG#SystemFunctions|CFG#SystemDeviceFunctions|CFG#CommandPanelDisplay|PRM#Status|ATB#hidden";
        private const string _COMMANDPANEL_STATE_CHECKED = "MDL#SystemFunctions|CFG#SystemFunctions|CFG#SystemDeviceFunctions|CFG#CommandPanelDisplay|PRM#Status|ATB#checked";
        /// <summary>
        /// Both module suffixes are prefixed with kernel.DomainId before lookup, so they resolve
        /// within the current domain only.
        /// </summary>
        private const string _SYSTEM_DEVICE_MODULE = "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";
        private const string _FUNCETION_MODULE = "#FunctionModule#FunctionModule.CD.ParameterModel";
        /// <summary>
        /// Its string value selects a tab layout in LoadTabControlStatus; nothing subscribes to it,
        /// so tabs change only on an explicit UpdateTabControlStatus request.
        /// </summary>
        private const string DTM_STATE_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DTM_STATE";
        /// <summary>
        /// Internal service name taking a tab group, a tab name and an enabled flag.
        /// </summary>
        private const string ENABLE_TAB = "DeviceView.TabsPanel.EnableTab";
        private const string DevicePMModelId = "DeviceParameters";
        /// <summary>
        /// Used without a DomainId prefix, unlike the module paths above, and only by
        /// GetIsVimPresent.
        /// </summary>
        private const string VimModulePath = "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel";
        /// <summary>
        /// Resolved on the system device's extraDataParametersManager, not on
        /// _extraDataParameterModel.
        /// </summary>
        private const string ProcessParameterModifiedAttributePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ProcessParameterModified";

        #endregion
        /// <summary>
        /// A response object is returned only for a topology state request; attribute value
        /// requests and every SetInfoRqst action return null, as does a null request.
        /// </summary>
        public override KernelInterfaces.Techno.UiResponseMessage TreatCurrentRequest(KernelInterfaces.Techno.UiRequestMessage request)
        {
            KernelInterfaces.Techno.UiResponseMessage returnMessage = null;
            if (request != null)
            {
                if (request is UIMessagesLibrary.UISpecificMessages.GetTopologyInitializationStateRequest)
                {
                    returnMessage = this.GetTopologyInitializationState();
                }
                else if (request is UIMessagesLibrary.UISpecificMessages.GetAttributeValueRequest)
                {
                    returnMessage = this.GetAttributeValue(request);
                }
                else if (request is UIMessagesLibrary.UISpecificMessages.SetInfoRqst)
                {
                    var infoReq = request as UIMessagesLibrary.UISpecificMessages.SetInfoRqst;
                    // An unrecognised InfoId lands in the default branch and changes nothing.
                    switch (infoReq.InfoId)
                    {
                        case "ShowFunction":
                            // Value goes through ToString, so any object works here as long as its
                            // string form matches a function name.
                            this.ShowFunction(infoReq.Value);
                            break;
                        case "HideFunction":
                            this.HideFunction(infoReq.Value);
                            break;
                        case "ChangeVisibility":
                            // SetDeviceViewVisibility unboxes Value as bool, so the sender must
                            // put a boolean in it.
                            this.SetDeviceViewVisibility(infoReq.Value);
                            break;
                        case "LOAD_SYSTEM_AVATAR":
                            this.UpdateAndLoadSystemAvatar();
                            break;
                        case "UpdateTabControlStatus":
                           // Re-reads the DTM state each time rather than caching a tab layout.
                           LoadTabControlStatus();
                            break;
                        default:
                            break;
                    }

                }

            }
            return returnMessage;
        }

        /// <summary>
        /// Returns true only when id is non-empty, the kernel has a domain id, the system device is
        /// found, both command-panel attributes resolve, the extra-data port exists and both the
        /// DTM mode and close-application attributes resolve.
        /// </summary>
        public override bool InitializePresenter(string id)
        {
            var retVal = false;
            if (!string.IsNullOrEmpty(id))
            {
                // Stored first because every HMI event built afterwards is addressed with panelId.
                this.panelId = id;
                if (this.kernel != null && !string.IsNullOrEmpty(this.kernel.DomainId))
                {
                    // The as-cast leaves the field null when the element is not a
                    // SystemDeviceBrick, and the whole setup is then skipped with a false result.
                    this._systemDevice = this.kernel.ElementsProvider.GetElement<RENLAVO.SysDev.Architecture.DeviceBrick>(this.kernel.DomainId + DeviceViewBusinessPresenter._SYSTEM_DEVICE_MODULE) as SystemDeviceBrick;
                    if (this._systemDevice != null)
                    {
                        this._functionsPM = this.kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(this.kernel.DomainId + DeviceViewBusinessPresenter._FUNCETION_MODULE).parameterManagerPort;
                        if (this._functionsPM != null)
                        {
                            this._commandDisplayFunctionHiddenAttribute = this._functionsPM.GetAttribute(DeviceViewBusinessPresenter._COMMANDPANEL_STATE_HIDDEN);
                            if (this._commandDisplayFunctionHiddenAttribute != null)
                            {
                                // This is the point where retVal first becomes true; every later
                                // step either keeps it or clears it.
                                this._commandDisplayFunctionHiddenAttribute.ValueChanged += new ParametersManager.Valorizations.Attributes.IAttributeValueChangedHandler(this.CommandDisplayFunctionHiddenAttributeValueChanged);
                                retVal = true;
                            }
                            else
                            {
                                // Returning here leaves the extra-data attributes unresolved, so
                                // the DTM mode and close handlers are never attached.
                                retVal = false;
                                return retVal;
                            }
                            this._commandPanelShowHideAttribute = this._functionsPM.GetAttribute(DeviceViewBusinessPresenter._COMMANDPANEL_STATE_CHECKED);
                            if (this._commandPanelShowHideAttribute != null)
                            {
                                this._commandPanelShowHideAttribute.ValueChanged += new ParametersManager.Valorizations.Attributes.IAttributeValueChangedHandler(this.CommandPanelShowHideAttributeValueChanged);
                                retVal = retVal;
                            }
                            else
                            {
                                // The hidden-attribute handler attached above stays subscribed
                                // even though initialization reports failure.
                                retVal = false;
                                return retVal;
                            }
                            if (retVal)
                            {
                                // Sends the current values once so the panel starts in sync before
                                // any change event arrives; Checked is sent before Hidden.
                                base.NotifyHMIEventOccured(new KernelInterfaces.Techno.UiEventMessage[]
                                {
                                    new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(id, "CommandPanelChecked", this._commandPanelShowHideAttribute.AsBoolean())
                                }, true);
                                base.NotifyHMIEventOccured(new KernelInterfaces.Techno.UiEventMessage[]
                                {
                                    new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(id, "CommandPanelHidden", this._commandDisplayFunctionHiddenAttribute.AsBoolean())
                                }, true);
                            }
                        }
                        else
                        {
                            retVal = false;
                            return retVal;
                        }
                        this._extraDataParameterModel = this.kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(this.kernel.DomainId + DeviceViewBusinessPresenter._EXTRA_DATA_PARAMETERS_MANAGER_PROVIDER_PATH).parameterManagerPort;
                        if (this._extraDataParameterModel != null)
                        {
                            // The visibility and DTM state attributes are read here but not
                            // required; a null result only disables SetDeviceViewVisibility or
                            // LoadTabControlStatus.
                            this._dtmModeAttr = this._extraDataParameterModel.GetAttribute(DeviceViewBusinessPresenter._DTM_MODE_ATTR_PATH);
                            this._closeApplicationAttr = this._extraDataParameterModel.GetAttribute(DeviceViewBusinessPresenter._CLOSE_APPLICATION_ATTR_PATH);
                            this._dtmviewVisibilityAttr = this._extraDataParameterModel.GetAttribute(DeviceViewBusinessPresenter._DTM_VIEW_VISIBILITY_ATTR_PATH);
                            dtmStateAttr = this._extraDataParameterModel.GetAttribute(DTM_STATE_ATTR_PATH);
                            if (this._dtmModeAttr != null && this._closeApplicationAttr != null)
                            {
                                this._dtmModeAttr.ValueChanged += this.DtmModeAttrValueChanged;
                                this._closeApplicationAttr.ValueChanged += this.CloseApplicationAttrValueChanged;
                                // Calls the handler directly to publish the current action area
                                // visibility at start-up rather than waiting for the first change.
                                DtmModeAttrValueChanged(this, _dtmModeAttr);
                                retVal = retVal;
                            }
                            else
                            {
                                // The command-panel subscriptions and initial events stay in
                                // place; only the returned flag reports the failure.
                                retVal = false;
                            }
                        }
                        else
                        {
                            retVal = false;
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Wraps the value's string form in a one-element array for the function manager; nothing
        /// happens without a system device or function manager.
        /// </summary>
        private void ShowFunction(object value)
        {
            if (this._systemDevice != null)
            {
                SystemDeviceBrick sd = this._systemDevice;
                string[] functions = new string[]
                {
                        value.ToString()
                };
                if (sd.functionManager != null)
                {
                    sd.functionManager.ShowFunctions(functions);
                    return;
                }
            }
        }
        /// <summary>
        /// Mirror of ShowFunction, asking the function manager to hide the single named function.
        /// </summary>
        private void HideFunction(object value)
        {
            if (this._systemDevice != null)
            {
                SystemDeviceBrick sd = this._systemDevice;
                string[] functions = new string[]
                {
                        value.ToString()
                };
                if (sd.functionManager != null)
                {
                    var functionManager = sd.FunctionManager;
                    sd.functionManager.HideFunctions(functions);
                }
            }
        }
        /// <summary>
        /// Writes the boolean into the DTM GUI visibility attribute, with this presenter as the
        /// change source.
        /// </summary>
        private void SetDeviceViewVisibility(object value)
        {
            if (this._dtmviewVisibilityAttr != null)
            {
                bool visibility = (bool)value;
                this._dtmviewVisibilityAttr.ChangeFrom(this, visibility);
            }
        }

        /// <summary>
        /// Acts only when the attribute turns true: it forwards a CloseApplication event, detaches
        /// itself and resets the attribute to false, so the close is forwarded at most once until
        /// InitializePresenter subscribes again.
        /// </summary>
        private void CloseApplicationAttrValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            if (attribute != null && attribute.AsBoolean())
            {
                var attrVal = attribute.AsBoolean();
                KernelInterfaces.Techno.UiEventMessage[] panelEvents = new KernelInterfaces.Techno.UiEventMessage[]
                {
                        new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(panelId, "CloseApplication", attrVal)
                };
                this.NotifyHMIEventOccured(panelEvents, true);
                // Detaching before the reset means the write of false below does not re-enter this
                // handler.
                _closeApplicationAttr.ValueChanged -= CloseApplicationAttrValueChanged;
                _closeApplicationAttr.ChangeFrom(this, false);
            }
        }
        /// <summary>
        /// Maps the DTM mode to action area visibility: BLOCKED_MODE gives true, while DIRECT_MODE,
        /// any other string or a null attribute gives false. An event is sent in every case.
        /// </summary>
        private void DtmModeAttrValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            var visible = false;
            if (attribute != null)
            {
                if (attribute.AsString() == _DTM_DIRECT_MODE)
                {
                    visible = false;
                }
                else if (attribute.AsString() == _DTM_BLOCKED_MODE)
                {
                    visible = true;
                }
            }
            KernelInterfaces.Techno.UiEventMessage[] panelEvents = new KernelInterfaces.Techno.UiEventMessage[]
            {
                    new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(panelId, "ActionAreaVisibilityStatus", visible)
            };
            this.NotifyHMIEventOccured(panelEvents, true);
        }
        /// <summary>
        /// Forwards the checked flag unchanged; the attribute argument is read without a null
        /// check.
        /// </summary>
        private void CommandPanelShowHideAttributeValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            this.NotifyHMIEventOccured(new KernelInterfaces.Techno.UiEventMessage[]
            {
                    new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(this.panelId, "CommandPanelChecked", attribute.AsBoolean())
            }, true);
        }
        /// <summary>
        /// Forwards the hidden flag unchanged to the panel as CommandPanelHidden.
        /// </summary>
        private void CommandDisplayFunctionHiddenAttributeValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute attribute)
        {
            this.NotifyHMIEventOccured(new KernelInterfaces.Techno.UiEventMessage[]
            {
                    new UIMessagesLibrary.UISpecificMessages.HMIEventMessage(this.panelId, "CommandPanelHidden", attribute.AsBoolean())
            }, true);
        }
        /// <summary>
        /// Detaches every handler attached in InitializePresenter and always returns true; the
        /// attribute and port fields other than _systemDevice keep their references.
        /// </summary>
        public override bool ReleasePresenter()
        {
            this._systemDevice = null;
            if (this._commandDisplayFunctionHiddenAttribute != null)
            {
                this._commandDisplayFunctionHiddenAttribute.ValueChanged -= new ParametersManager.Valorizations.Attributes.IAttributeValueChangedHandler(this.CommandDisplayFunctionHiddenAttributeValueChanged);
            }
            if (this._commandPanelShowHideAttribute != null)
            {
                this._commandPanelShowHideAttribute.ValueChanged -= new ParametersManager.Valorizations.Attributes.IAttributeValueChangedHandler(this.CommandPanelShowHideAttributeValueChanged);
            }
            if (this._oscilloscopeFunctionHiddenAttribute != null)
            {
                this._oscilloscopeFunctionHiddenAttribute.ChangeFrom(this, false);
            }
            if (this._dtmModeAttr != null)
            {
                _dtmModeAttr.ValueChanged -= DtmModeAttrValueChanged;
            }
            if (this._closeApplicationAttr != null)
            {
                this._closeApplicationAttr.ValueChanged -= this.CloseApplicationAttrValueChanged;
            }
            return true;
        }
        /// <summary>
        /// Always yields null, so a GetAttributeValue request receives no response object.
        /// </summary>
        private KernelInterfaces.Techno.UiResponseMessage GetAttributeValue(KernelInterfaces.Techno.UiRequestMessage request)
        {
            return null;
        }
        /// <summary>
        /// Reports not initialized when no system device is bound; otherwise it copies the device's
        /// IsTopologyInitialized flag.
        /// </summary>
        private KernelInterfaces.Techno.UiResponseMessage GetTopologyInitializationState()
        {
            var panelResponse = new UIMessagesLibrary.UISpecificMessages.GetTopologyInitializationStateResponse(this.panelId)
            {
                IsInitialized = false
            };
            if (this._systemDevice != null)
            {
                panelResponse.IsInitialized = this._systemDevice.IsTopologyInitialized;
            }
            return panelResponse;
        }

        /// <summary>
        /// Fills the temporary drive identification with fixed avatar values, applies the topology
        /// and updates the context file; it does nothing when either the system device or the
        /// identification parameter is missing.
        /// </summary>
        private void UpdateAndLoadSystemAvatar()
        {
            SystemDeviceBrick sd = this._systemDevice;
            if (sd != null)
            {
                var path = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|PRM#Drive_Identification";
                var driveIdentification = sd.ParametersManager.GetElement(path) as ParametersManager.Valorizations.Parameters.IParameter;
                if (driveIdentification != null)
                {
                    var referenceAttr = driveIdentification.GetAttribute("Drive_Reference");
                    var firmwareVersionAttr = driveIdentification.GetAttribute("Drive_Firmware Version");
                    var idAttr = driveIdentification.GetAttribute("Drive_ID");
                    var typeAttr = driveIdentification.GetAttribute("Drive_Type");
                    // Each write is guarded on its own, so a missing attribute skips only that
                    // value.
                    if (firmwareVersionAttr != null)
                    {
                        firmwareVersionAttr.ChangeFrom(this, "V1.0", true);
                    }
                    if (idAttr != null)
                    {
                        idAttr.ChangeFrom(this, "S001", true);
                    }
                    if (typeAttr != null)
                    {
                        typeAttr.ChangeFrom(this, "Avatar", true);
                    }
                    // Runs after the identification writes so the applied topology sees the avatar
                    // values, and before the context file update.
                    _systemDevice.ApplyTopology(true);
                    UpdateContextFile();
                }
            }
        }
        /// <summary>
        /// Marks process parameters as modified with the string "true", then asks the device's
        /// ParametersManagerServices service to update the context file for the extra-data
        /// parameter model; the service call is skipped if the device does not expose that service.
        /// </summary>
        private void UpdateContextFile()
        {
            ProcessParameterModAttr?.ChangeFrom(this, "true", true);
            var sd = this._systemDevice;
            // Same object as sd, cast to DeviceBrick to reach SynchronousServiceExists.
            var device = this._systemDevice as DeviceBrick;
            if (sd != null && device != null && device.SynchronousServiceExists("ParametersManagerServices"))
            {
                var arg = new object[] { PMServicesType.EXTRA_DATA_PARAMETER_MODEL, "UpdateContextFile" };
                sd.ExecuteSynchronousDeviceService("ParametersManagerServices", arg);
            }
        }

        /// <summary>
        /// Looks the attribute up on each access until one is found, then returns the cached one;
        /// it dereferences _systemDevice directly, so it needs a bound device.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.IAttribute ProcessParameterModAttr
        {
            get
            {
                if (processParameterModeAttr == null && this._systemDevice.extraDataParametersManager != null)
                {
                    processParameterModeAttr = this._systemDevice.extraDataParametersManager.GetAttribute(ProcessParameterModifiedAttributePath);
                }
                return processParameterModeAttr;
            }
        }
        /// <summary>
        /// Scans slots 1 through 49 for the first whose ID attribute exists and holds an empty
        /// string, returning its parent parameter and slot number. For example, with Slot1_ID "A"
        /// and Slot2_ID empty it returns Slot2's parameter with slotId 2; with no match it returns
        /// null and slotId 0.
        /// </summary>
        IParameter GetEmptySlot(out int slotId)
        {
            IParameter parameter = null;
            slotId = 0;
            for (int i = 1; i < 50; i++)
            {
                // Slot number i appears three times in the path, once per nested level.
                var path = $"MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{i}_Temp|PRM#Slot{i}_Identification|ATB#Slot{i}_ID";
                var element = this._systemDevice?.ParametersManager.GetElement(path) as ParametersManager.Valorizations.Attributes.IAttribute;
                if (element != null && string.IsNullOrEmpty(element.AsString()))
                {
                    slotId = i;
                    parameter = element.Parent as IParameter;
                    break;
                }
            }
            return parameter;
        }

        private ParametersManager.Valorizations.Attributes.IAttribute dtmStateAttr;
        /// <summary>
        /// Caches the VIM DevicePosition attribute once GetIsVimPresent finds it.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.IAttribute vimDeviceLocation;
        /// <summary>
        /// No-op while the DTM state attribute is unresolved; otherwise it applies the layout for
        /// its current value.
        /// </summary>
        private void LoadTabControlStatus()
        {
            if (dtmStateAttr != null)
            {
                var attrStr = dtmStateAttr.AsString();
                LoadTabControlStatus(attrStr);
            }
        }

        /// <summary>
        /// Sets all five System tabs for each known state; an unrecognised state leaves the tabs as
        /// they are. NONE and EDIT_ISLAND give the same layout, with only Topology enabled.
        /// </summary>
        private void LoadTabControlStatus(string dtmState)
        {
            switch (dtmState)
            {
                case "NONE":
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "TopologyTabPage", true);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "MyAvatarTab", false);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "DiagnosticsTab", false);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "SettingsTab", false);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "EnergyMonitoringTab", false);                    
                    break;
                case "EDIT_ISLAND":
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "TopologyTabPage", true);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "MyAvatarTab", false);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "DiagnosticsTab", false);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "SettingsTab", false);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "EnergyMonitoringTab", false);
                    break;
                case "ISLAND_CONFIGURED":
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "TopologyTabPage", true);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "MyAvatarTab", true);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "DiagnosticsTab", false);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "SettingsTab", false);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "EnergyMonitoringTab", false);
                    break;
                case "ISLAND_AVATAR_CONFIGURED":
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "TopologyTabPage", true);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "MyAvatarTab", true);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "DiagnosticsTab", true);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "SettingsTab", true);
                    // In the fully configured state the energy tab depends on the VIM check, while
                    // the other four tabs are all enabled.
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "EnergyMonitoringTab", GetIsVimPresent());
                    break;
                case "CONTEXT_FILE_NOT_EXISTS":
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "TopologyTabPage", false);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "MyAvatarTab", false);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "DiagnosticsTab", true);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "SettingsTab", false);
                    kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "EnergyMonitoringTab", false);
                    // Besides enabling only Diagnostics, this state also switches the panel to
                    // that tab.
                    kernel.ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "DiagnosticsTab");
                    break;
            }
        }

        /// <summary>
        /// Connected means the VIM DevicePosition attribute exists and is not "0"; a
        /// CONTEXT_FILE_EXISTS value of false then forces false. For example, position "2" with
        /// CONTEXT_FILE_EXISTS true gives true, and position "2" with it false gives false.
        /// </summary>
        private bool GetIsVimPresent()
        {
            // Eventhough VIM is connected, need initial setup to show the energy view
            // Know if the setup is done using attribute CONTEXT_FILE_EXISTS
            // Know if VIM is connected
            const string CONTEXT_FILE_EXISTS_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CONTEXT_FILE_EXISTS";
            // The lookup repeats on each call until the attribute is found, so a VIM module added
            // later is still picked up.
            if (vimDeviceLocation == null && kernel != null && kernel.ElementsProvider != null && kernel.ElementsProvider.ContainsElement(VimModulePath))
            {
                AladdinParametersManager.IDtmCommonParametersManagerPort vimPMPort = this.kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(VimModulePath)?.parameterManagerPort as AladdinParametersManager.IDtmCommonParametersManagerPort;
                vimDeviceLocation = vimPMPort?.GetModel(DevicePMModelId)?.GetConfiguration("DeviceModule")?.GetAttribute("DevicePosition");
            }
            var vimConnected = vimDeviceLocation != null && !vimDeviceLocation.AsString().Equals(("0"));
            // Holds the CONTEXT_FILE_EXISTS value, or null when the manager or attribute is
            // missing; null leaves vimConnected unchanged.
            var noInitialSetup = this._systemDevice?.extraDataParametersManager?.GetAttribute(CONTEXT_FILE_EXISTS_ATTR_PATH)?.AsBoolean();
            if (noInitialSetup.HasValue && !noInitialSetup.Value)
            {
                vimConnected = false;
            }
            return vimConnected;
        }
    }
}
