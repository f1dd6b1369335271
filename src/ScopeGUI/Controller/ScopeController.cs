/*
 * Coordinates the scope window: it creates four shared data objects and five sub-controllers in
 * the constructor, reacts to device-parameter changes, switches between slow and fast scope, and
 * loads, saves, imports and exports configurations and traces. Loading a configuration walks an
 * XML file node by node into the shared scope configuration. Each channel and trigger parameter is
 * looked up in the root device model, and any failure other than a device mismatch becomes an
 * invalid-file exception. Most user actions first call ValidateModification, then ask for
 * confirmation through DialogService, then update the configuration, and finally send a named
 * message such as ReloadData or ClearTraceHMI to the HMI. The scope type lives both in a cached
 * field and in the configuration, and the SelectedScopeType getter keeps the two in step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml;
using ScopeCommon;
using ScopeGUI.Properties;
using System.IO;
using GUILibraryInterfaces.DialogBox;
using ScopeGUI.Services;
using ParametersManager.Descriptors.DataTypes;
using ScopeGUI.Architecture.ScopeModel;
using ParametersManager.Services;
using ParametersManager.Valorizations.Attributes;
using KernelInterfaces.Techno;
using System.Globalization;
using System.Drawing;
using ScopeGUI.Architecture;
using RENLAVO.FM;

namespace ScopeGUI.Controller
{
    /// <summary>
    /// Brick Technology Provider which manage the Scope Business
    /// Its goal is to control the View on one hand, and manage the DeviceModel on the other hand.
    /// </summary>
    public class ScopeController : Controller<IView.IScopeView>
    {
        /// <summary>
        /// Resolved once in the constructor. It supplies the scope capabilities, the root device
        /// model used to look up channel and trigger parameters, and the OnChanged event this
        /// controller subscribes to.
        /// </summary>
        private readonly IDeviceParameterService iDeviceParameterService;
        /// <summary>
        /// Shared configuration that the load, save, import, export and display methods read and
        /// write. Its ActiveScope, ChannelLinkList and TraceDataList are the state that the HMI
        /// messages refer to.
        /// </summary>
        private readonly IScopeConfiguration scopeConfiguration;

        /// <summary>
        /// Stays null until assigned through UserPreferenceData. OpenScopeConfiguration replaces it
        /// with a new object built from the file's UserPreference section.
        /// </summary>
        private UserPreference userPreferenceData = null;
        private ScopeParameterManagerService parameterManagerService = null;
        /// <summary>
        /// Cached copy of scopeConfiguration.ActiveScopeType. The SelectedScopeType setter compares
        /// against this cache to decide whether a change is pushed to the device service.
        /// </summary>
        private ScopeType selectedScopeType;
        private readonly string scopeConfigurationFileSchemaPath;
        /// <summary>
        /// Relative path that the constructor appends to the kernel's absolute data path to form
        /// scopeConfigurationFileSchemaPath.
        /// </summary>
        private const string _ScopeConfigSchemaPath = @".\Schemas\DtmFmk\DeviceDomain\ScopeGUI\ScopeConfig.xsd";
        /// <summary>
        /// Gets the ChannelData.
        /// </summary>
        /// <value>The ChannelData.</value>
        public ScopeData.ChannelData ChannelData { get; private set; }
        /// <summary>
        /// Gets the CaptureData.
        /// </summary>
        /// <value>The CaptureData.</value>
        public ScopeData.CaptureData CaptureData { get; private set; }
        /// <summary>
        /// Gets the SettingsData.
        /// </summary>
        /// <value>The SettingsData.</value>
        public ScopeData.SettingsData SettingsData { get; private set; }
        /// <summary>
        /// Gets the TriggerData.
        /// </summary>
        /// <value>The TriggerData.</value>
        public ScopeData.TriggerData TriggerData { get; private set; }
        // Modified Dataset type flag
        private TypeOfDatasetChange _typeOfDataChanged = TypeOfDatasetChange.ModifiedValuesChange;

        /// <summary>
        /// Constructs a ScopeController object.
        /// </summary>
        /// <param name="scopeGUIBrick">The Host for Service manager</param>
        /// <param name="servicesManager">The service manager object of the host.</param>
        public ScopeController(ScopeGUIBrick scopeGUIBrick, ServiceManager servicesManager)
            : base(servicesManager)
        {
            // The brick must be non-null because its parameters port, kernel and function manager
            // are read below and in later methods.
            if (scopeGUIBrick == null) { throw new ArgumentNullException(Resources.Exception_NullArgs); }

            this.scopeGUIBrick = scopeGUIBrick;
            // funcModelId names this brick's function model; for example, a BrickId of X gives
            // XFunctions. It is the first argument of every ChangeFunctionState and
            // GetFunctionState call in this class.
            this.funcModelId = scopeGUIBrick.devicesTreeParametersManagerPort.BrickId + "Functions";
            // The kernel is set here, before the sub-controllers below are each handed
            // this.kernel.
            SetKernel(scopeGUIBrick.Kernel);

            iDeviceParameterService = servicesManager.GetService<IDeviceParameterService>();
            // From here on, every device-parameter change runs RemoveAnyStrayChannels followed by
            // an asynchronous ReloadData.
            iDeviceParameterService.OnChanged += DeviceParameterService_OnChanged;

            scopeConfiguration = servicesManager.GetService<IScopeConfiguration>();
            parameterManagerService = servicesManager.GetService<ScopeParameterManagerService>();

            // Each data object is created once and passed to its matching sub-controller, so this
            // controller and the sub-controller share the same instance. TraceController is given
            // no data object.
            this.ChannelData = new ScopeData.ChannelData(servicesManager);
            SettingsData = new ScopeData.SettingsData(servicesManager);
            TriggerData = new ScopeData.TriggerData(servicesManager);
            this.CaptureData = new ScopeData.CaptureData(servicesManager);

            // All five sub-controllers are built and given the kernel here. SetBusinessPresenter
            // and SetLoadingState later rely on every one of them being non-null.
            this.CaptureDataController = new CaptureDataController(CaptureData, servicesManager);
            this.CaptureDataController.SetKernel(this.kernel);
            this.SettingsController = new SettingsController(SettingsData, servicesManager);
            this.SettingsController.SetKernel(this.kernel);
            this.TraceController = new TraceController(servicesManager);
            this.TraceController.SetKernel(this.kernel);
            this.ChannelController = new ChannelController(ChannelData, servicesManager);
            this.ChannelController.SetKernel(this.kernel);
            this.TriggerController = new TriggerController(TriggerData, servicesManager);
            this.TriggerController.SetKernel(this.kernel);

            // Path.Combine appends the schema path to the kernel's data directory because the
            // second argument is not rooted.
            this.scopeConfigurationFileSchemaPath = Path.Combine(scopeGUIBrick.Kernel.GetFullAbsoluteDataPath(null, ""), _ScopeConfigSchemaPath);
        }

        /// <summary>
        /// Removes stray channels and reloads the HMI when device parameters change.
        /// </summary>
        private void DeviceParameterService_OnChanged(object sender)
        {
            // Stray channels are removed first, which can send synchronous RemoveChannel messages.
            // Only then is the asynchronous ReloadData queued, so the reload sees the cleaned
            // channel links.
            RemoveAnyStrayChannels();
            SendInfoToHMIAsync("ReloadData", true);
        }

        // If Parameter related to Channel does not exsist, remove corresponding Channel and Traces.
        private void RemoveAnyStrayChannels()
        {
            // configuredChannels holds the active scope's channels that still have a resolved
            // parameter.
            var configuredChannels = scopeConfiguration.ActiveScope.Channels.FindAll(delegate (ChannelInfo c)
            {
                if (c.ChannelParamInfo != null)
                {
                    return true;
                }
                return false;
            });
            // Each channel link that carries parameter info is matched against the configured
            // channels by device name and parameter path. A link with no match is treated as
            // stray.
            for (int i = 0; i < scopeConfiguration.ChannelLinkList.Count; i++)
            {
                if (scopeConfiguration.ChannelLinkList[i].ChannelParamInfo != null)
                {
                    if (configuredChannels.Find(c => c.ChannelParamInfo != null ? (c.DeviceName == scopeConfiguration.ChannelLinkList[i].ChannelParamInfo.DeviceName
                        && c.ParameterPath == scopeConfiguration.ChannelLinkList[i].ChannelParamInfo.Path) : true) == null)
                    {
                        for (int j = 0; j < scopeConfiguration.ChannelLinkList[i].Traces.Count; j++)
                        {
                            // A trace is reverted only when it is Measured and the link's first
                            // trace has no data points. For example, a link whose Traces[0] holds
                            // 500 points keeps all its measured traces even when its parameter is
                            // gone.
                            if (scopeConfiguration.ChannelLinkList[i].Traces[j] != null
                                && scopeConfiguration.ChannelLinkList[i].Traces[0].Data.Count == 0
                                && scopeConfiguration.ChannelLinkList[i].Traces[j].Type == TraceType.Measured)
                            {
                                //Stray Channel found. Revert it to a blank Trace
                                scopeConfiguration.ChannelLinkList[i].Traces[j].Type = TraceType.Blank;
                                // RemoveChannel is sent once per reverted trace with the link Id,
                                // so a link with two qualifying traces sends it twice.
                                SendInfoToHMI("RemoveChannel", scopeConfiguration.ChannelLinkList[i].Id);
                            }
                        }
                    }
                }
            }
        }
        #region Configuration and Preferences

        /// <summary>
        /// Gets the Fast Scope Support.
        /// </summary>
        /// <value>The Fast Scope Support.</value>
        public bool FastScopeSupported
        {
            get
            {
                // Independent of the active type: this reports the fast capability even while the
                // slow scope is selected.
                return iDeviceParameterService.FastScopeCapabilities.ScopeTypeSupported;
            }
        }

        /// <summary>
        /// Gets the Slow Scope Support.
        /// </summary>
        /// <value>The Slow Scope Support.</value>
        public bool SlowScopeSupported
        {
            get
            {
                // Independent of the active type: this reports the slow capability even while the
                // fast scope is selected.
                return iDeviceParameterService.SlowScopeCapabilities.ScopeTypeSupported;
            }
        }

        /// <summary>
        /// Gets the selected Scope Type.
        /// </summary>
        /// <value>The selected Scope Type.</value>
        public ScopeType SelectedScopeType
        {
            get
            {
                // Resynchronises the cache when the configuration's type was changed elsewhere,
                // for example by OpenScopeConfiguration. If the field holds Fast and the
                // configuration holds Slow, the field becomes Slow, so a later set to Slow counts
                // as no change.
                if (selectedScopeType != scopeConfiguration.ActiveScopeType)
                {
                    selectedScopeType = scopeConfiguration.ActiveScopeType;
                }
                return scopeConfiguration.ActiveScopeType; ;
            }

            private set
            {
                // Only a real change reaches the device service and the configuration; setting the
                // current type again does nothing. The device service is switched before the
                // configuration is updated.
                if (selectedScopeType != value)
                {
                    selectedScopeType = value;
                    iDeviceParameterService.SetActiveScope(selectedScopeType);
                    scopeConfiguration.ActiveScopeType = selectedScopeType;
                }
            }
        }

        /// <summary>
        /// Select Slow Scope menu handle.
        /// </summary>
        public void SelectSlowScope()
        {
            // Returns without asking anything when the pending parameter modification is rejected.
            if (!ValidateModification()) { return; }
            // The user is asked only when the type actually differs.
            // AskUserConfirmationOnTypeChange returns true without a dialog when no trace holds
            // data.
            if (SelectedScopeType != ScopeType.Slow && AskUserConfirmationOnTypeChange())
            {
                SelectedScopeType = ScopeType.Slow;
                // The HMI is notified after the type is stored. The menu is then updated: slow
                // checked, fast unchecked, and the capture entry set from CaptureSupported as
                // evaluated after the switch.
                SendInfoToHMIAsync("ScopeTypeChanged", selectedScopeType);
                SetMenuCheckedState("ScopeSlowService", true);
                SetMenuCheckedState("ScopeFastService", false);
                SetMenuCheckedState("ScopeCaptureDataService", CaptureSupported);
            }
        }

        /// <summary>
        /// Select Fast Scope menu handle.
        /// </summary>
        public void SelectFastScope()
        {
            if (!ValidateModification()) { return; }
            if (SelectedScopeType != ScopeType.Fast && AskUserConfirmationOnTypeChange())
            {
                SelectedScopeType = ScopeType.Fast;
                SendInfoToHMIAsync("ScopeTypeChanged", selectedScopeType);
                // Same flow as SelectSlowScope, but the function states are written directly as
                // strings. The capture entry's Status.enabled receives CaptureSupported formatted
                // with the invariant culture, which gives True or False.
                scopeGUIBrick.functionManager.ChangeFunctionState(funcModelId, "ScopeFastService", "Status.checked", "true");
                scopeGUIBrick.functionManager.ChangeFunctionState(funcModelId, "ScopeSlowService", "Status.checked", "false");
                scopeGUIBrick.functionManager.ChangeFunctionState(funcModelId, "ScopeCaptureDataService", "Status.enabled", CaptureSupported.ToString(CultureInfo.InvariantCulture));
            }
        }

        // Ask User for confirmation before when Scope Type Slow/Fast is being changed.
        private bool AskUserConfirmationOnTypeChange()
        {
            bool isUserConfirmed = true;
            // The dialog defaults to No, so accepting the default keeps the current scope type.
            // With no recorded trace data the switch goes ahead without a dialog.
            if (HasTrace)
            {
                DialogService.SetResource(kernel);
                List<string> listOfMessage = new List<string>();
                listOfMessage.Add(Resources.USER_CONFIRMATION_ON_TYPE_CHANGE);
                isUserConfirmed = DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Question, MsgStyle.Yes_No, MsgBt.No, Resources.USER_CONFIRMATION_ON_TYPE_CHANGE_TITLE), kernel, listOfMessage) == MsgBt.Yes;
            }
            return isUserConfirmed;
        }

        /// <summary>
        /// Gets the CaptureSupported.
        /// </summary>
        public bool CaptureSupported
        {
            get
            {
                // This and the next three capability properties return false while the device
                // service has no active scope capabilities.
                if (iDeviceParameterService.ActiveScopeCapabilities == null)
                {
                    return false;
                }
                return iDeviceParameterService.ActiveScopeCapabilities.CaptureDataSupported;
            }
        }

        /// <summary>
        /// Gets the ForceTriggerSupported.
        /// </summary>
        /// <value>The ForceTriggerSupported.</value>
        public bool ForceTriggerSupported
        {
            get
            {
                if (iDeviceParameterService.ActiveScopeCapabilities == null)
                {
                    return false;
                }
                return iDeviceParameterService.ActiveScopeCapabilities.ForceTriggerSupported;
            }
        }

        /// <summary>
        /// Gets the Trigger Disable Supported.
        /// </summary>
        /// <value>The Trigger Disable Supported.</value>
        public bool TriggerDisableSupported
        {
            get
            {
                if (iDeviceParameterService.ActiveScopeCapabilities == null)
                {
                    return false;
                }
                return iDeviceParameterService.ActiveScopeCapabilities.TriggerDisableSupported;
            }
        }
        /// <summary>
        /// Gets the Supported Remaining Recording Time.
        /// </summary>
        public bool SupportedRemainingRecordingTime
        {
            get
            {
                if (iDeviceParameterService.ActiveScopeCapabilities == null)
                {
                    return false;
                }
                return iDeviceParameterService.ActiveScopeCapabilities.RemainingTimeSupported;
            }
        }

        /// <summary>
        /// Gets / Sets User Preferences.
        /// </summary>
        public UserPreference UserPreferenceData
        {
            [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
            get
            {
                return userPreferenceData;
            }
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
            set
            {
                userPreferenceData = value;
            }
        }

        /// <summary>
        /// Gets the ChannelController.
        /// </summary>
        /// <value>The ChannelController.</value>
        public ChannelController ChannelController { get; private set; }

        /// <summary>
        /// Gets the TriggerController.
        /// </summary>
        /// <value>The TriggerController.</value>
        public TriggerController TriggerController { get; private set; }

        /// <summary>
        /// Gets the SettingsController.
        /// </summary>
        /// <value>The SettingsController.</value>
        public SettingsController SettingsController { get; private set; }

        /// <summary>
        /// Gets the CaptureDataController.
        /// </summary>
        /// <value>The CaptureDataController.</value>
        public CaptureDataController CaptureDataController { get; private set; }

        /// <summary>
        /// Gets the TraceController.
        /// </summary>
        /// <value>The TraceController.</value>
        public TraceController TraceController { get; private set; }

        /// <summary>
        /// Adds no behaviour beyond the base implementation.
        /// </summary>
        protected override void OnViewSet()
        {
            base.OnViewSet();
        }
        #endregion Configuration and Preferences

        #region Open and Save configuration

        /// <summary>
        /// Returns 0 for a missing or malformed number because TryParse zeroes its output on
        /// failure. For example, "abc" gives 0 and "42" gives 42.
        /// </summary>
        private static int GetInt(string value)
        {
            int outValue;
            Int32.TryParse(value, out outValue);
            return outValue;
        }

        /// <summary>
        /// The Slow and Fast variants of each trigger group go to the same Expert or Standard
        /// object; the caller chooses which scope's Triggers is passed in. Unknown child names are
        /// ignored. SelectedDisplay must name a TriggerType member exactly, because Enum.Parse is
        /// case-sensitive and throws otherwise.
        /// </summary>
        private void GetTriggers(Triggers triggers, XmlNode node, ScopeType scopeType)
        {
            foreach (XmlNode childNode in node)
            {
                switch (childNode.Name)
                {
                    case "SelectedDisplay":
                        triggers.SelectedDisplay = (TriggerType)GetEnumValue(typeof(TriggerType), childNode.Attributes["value"].Value); break;
                    case "SlowExpertTriggers":
                        GetExpertTrigger(triggers.Expert, childNode, scopeType); break;
                    case "SlowStandardTriggers":
                        GetStandardTrigger(triggers.Standard, childNode, scopeType); break;
                    case "FastExpertTriggers":
                        GetExpertTrigger(triggers.Expert, childNode, scopeType); break;
                    case "FastStandardTriggers":
                        GetStandardTrigger(triggers.Standard, childNode, scopeType); break;
                }
            }
        }

        /// <summary>
        /// Trigger 1 nodes fill TriggerList[0] and trigger 2 nodes fill TriggerList[1], so the list
        /// must already hold at least two entries. Inside a trigger node, SelectedDelay and
        /// SelectedFilter are parsed as doubles, and every other child name is treated as a
        /// condition Id.
        /// </summary>
        private void GetExpertTrigger(StandardExpertTrigger standardExpertTrigger, XmlNode triggerNode, ScopeType scopeType)
        {
            foreach (XmlNode childNode in triggerNode)
            {
                switch (childNode.Name)
                {
                    // An unknown mode Id gives a null Mode rather than an error, because
                    // GetEnumDataObject returns null when nothing matches.
                    case "SelectedMode": standardExpertTrigger.Mode = GetEnumDataObject(scopeConfiguration.FmkTriggerModeList, childNode.Attributes["value"].Value); break;
                    case "SlowExpertTrigger1":
                        {
                            foreach (XmlNode subNode in childNode)
                            {
                                switch (subNode.Name)
                                {
                                    case "SelectedDelay": standardExpertTrigger.TriggerList[0].Delay = GetDouble(subNode.Attributes["value"].Value); break;
                                    case "SelectedFilter": standardExpertTrigger.TriggerList[0].Filter = GetDouble(subNode.Attributes["value"].Value); break;
                                    default:
                                        // A child whose name matches no condition of this trigger
                                        // makes AddCondition throw
                                        // InvalidScopeConfigFileException.
                                        AddCondition(subNode.Name, subNode, standardExpertTrigger.TriggerList[0], scopeType); break;
                                }
                            }
                            break;
                        }
                    case "SlowExpertTrigger2":
                        {
                            foreach (XmlNode subNode in childNode)
                            {
                                switch (subNode.Name)
                                {
                                    case "SelectedDelay": standardExpertTrigger.TriggerList[1].Delay = GetDouble(subNode.Attributes["value"].Value); break;
                                    case "SelectedFilter": standardExpertTrigger.TriggerList[1].Filter = GetDouble(subNode.Attributes["value"].Value); break;
                                    default:
                                        AddCondition(subNode.Name, subNode, standardExpertTrigger.TriggerList[1], scopeType); break;
                                }
                            }
                            break;
                        }
                    case "FastExpertTrigger1":
                        {
                            foreach (XmlNode subNode in childNode)
                            {
                                switch (subNode.Name)
                                {
                                    case "SelectedDelay": standardExpertTrigger.TriggerList[0].Delay = GetDouble(subNode.Attributes["value"].Value); break;
                                    case "SelectedFilter": standardExpertTrigger.TriggerList[0].Filter = GetDouble(subNode.Attributes["value"].Value); break;
                                    default:
                                        AddCondition(subNode.Name, subNode, standardExpertTrigger.TriggerList[0], scopeType); break;
                                }
                            }
                            break;
                        }
                    case "FastExpertTrigger2":
                        {
                            foreach (XmlNode subNode in childNode)
                            {
                                switch (subNode.Name)
                                {
                                    case "SelectedDelay": standardExpertTrigger.TriggerList[1].Delay = GetDouble(subNode.Attributes["value"].Value); break;
                                    case "SelectedFilter": standardExpertTrigger.TriggerList[1].Filter = GetDouble(subNode.Attributes["value"].Value); break;
                                    default:
                                        AddCondition(subNode.Name, subNode, standardExpertTrigger.TriggerList[1], scopeType); break;
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Mirrors GetExpertTrigger for the standard trigger node names, with the same mapping of
        /// trigger 1 and 2 to list indexes 0 and 1, and the same condition handling.
        /// </summary>
        private void GetStandardTrigger(StandardExpertTrigger standardExpertTrigger, XmlNode triggerNode, ScopeType scopeType)
        {
            foreach (XmlNode childNode in triggerNode)
            {
                switch (childNode.Name)
                {
                    case "SelectedMode": standardExpertTrigger.Mode = GetEnumDataObject(scopeConfiguration.FmkTriggerModeList, childNode.Attributes["value"].Value); break;
                    case "SlowStandardTrigger1":
                        {
                            foreach (XmlNode subNode in childNode)
                            {
                                switch (subNode.Name)
                                {
                                    case "SelectedDelay": standardExpertTrigger.TriggerList[0].Delay = GetDouble(subNode.Attributes["value"].Value); break;
                                    case "SelectedFilter": standardExpertTrigger.TriggerList[0].Filter = GetDouble(subNode.Attributes["value"].Value); break;
                                    default:
                                        AddCondition(subNode.Name, subNode, standardExpertTrigger.TriggerList[0], scopeType); break;
                                }
                            }
                            break;
                        }
                    case "SlowStandardTrigger2":
                        {
                            foreach (XmlNode subNode in childNode)
                            {
                                switch (subNode.Name)
                                {
                                    case "SelectedDelay": standardExpertTrigger.TriggerList[1].Delay = GetDouble(subNode.Attributes["value"].Value); break;
                                    case "SelectedFilter": standardExpertTrigger.TriggerList[1].Filter = GetDouble(subNode.Attributes["value"].Value); break;
                                    default:
                                        AddCondition(subNode.Name, subNode, standardExpertTrigger.TriggerList[1], scopeType); break;
                                }
                            }
                            break;
                        }
                    case "FastStandardTrigger1":
                        {
                            foreach (XmlNode subNode in childNode)
                            {
                                switch (subNode.Name)
                                {
                                    case "SelectedDelay": standardExpertTrigger.TriggerList[0].Delay = GetDouble(subNode.Attributes["value"].Value); break;
                                    case "SelectedFilter": standardExpertTrigger.TriggerList[0].Filter = GetDouble(subNode.Attributes["value"].Value); break;
                                    default:
                                        AddCondition(subNode.Name, subNode, standardExpertTrigger.TriggerList[0], scopeType); break;
                                }
                            }
                            break;
                        }
                    case "FastStandardTrigger2":
                        {
                            foreach (XmlNode subNode in childNode)
                            {
                                switch (subNode.Name)
                                {
                                    case "SelectedDelay": standardExpertTrigger.TriggerList[1].Delay = GetDouble(subNode.Attributes["value"].Value); break;
                                    case "SelectedFilter": standardExpertTrigger.TriggerList[1].Filter = GetDouble(subNode.Attributes["value"].Value); break;
                                    default:
                                        AddCondition(subNode.Name, subNode, standardExpertTrigger.TriggerList[1], scopeType); break;
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Fills a condition that already exists in the trigger and never creates one; an unmatched
        /// Id is rejected as an invalid file. Child nodes are applied in document order, so a
        /// repeated node overwrites the earlier value.
        /// </summary>
        private void AddCondition(string triggerId, XmlNode conditionNode, TriggerData trigger, ScopeType scopeType)
        {
            TriggerCondition condition;
            condition = GetTriggerCondition(triggerId, trigger);
            if (condition == null)
            {
                throw new InvalidScopeConfigFileException();
            }
            foreach (XmlNode subNode in conditionNode)
            {
                switch (subNode.Name)
                {
                    case "ParameterDeviceName": condition.ParameterDeviceName = subNode.Attributes["value"].Value; break;
                    // The lookup uses ParameterDeviceName as it stands at this point, so it uses
                    // the file's device name only when that node comes before ParameterPath. An
                    // empty path or device name skips the lookup and leaves TriggerParameter
                    // unchanged.
                    case "ParameterPath":
                        condition.ParameterPath = subNode.Attributes["value"].Value;
                        if (string.IsNullOrEmpty(condition.ParameterPath) || string.IsNullOrEmpty(condition.ParameterDeviceName))
                        {
                            break;
                        }
                        // Looks up the saved path in the device model for the given scope type. A
                        // parameter that no longer exists throws ParameterNotFoundException, which
                        // OpenScopeConfiguration turns into InvalidScopeConfigFileException.
                        var parameter = (TriggerParameterInfo)Utility.GetParameterInfoFromDeviceModel<TriggerParameterInfo>(iDeviceParameterService.RootDeviceModel, scopeType, condition.ParameterDeviceName, condition.ParameterPath);
                        if (parameter != null)
                        {
                            // A new TriggerParameterInfo is built from the found parameter's Id,
                            // Parameter and ScopeMapping, with its DeviceName copied, rather than
                            // storing the lookup result itself.
                            var triggerParameter = new TriggerParameterInfo(parameter.Id, parameter.Parameter, parameter.ScopeMapping) { DeviceName = parameter.DeviceName };
                            condition.TriggerParameter = triggerParameter;
                        }
                        else
                        {
                            throw new ParameterNotFoundException(condition.ParameterPath);
                        }
                        break;
                    case "Selected": condition.Enabled = GetBoolean(subNode.Attributes["value"].Value); break;
                    case "Type": condition.Type = GetEnumDataObject(scopeConfiguration.FmkTriggerConditionTypeList, subNode.Attributes["value"].Value); break;
                    case "LinkedWithCondition":
                        // The link type is left unchanged when the configuration defines no
                        // multi-condition links or the saved value is empty.
                        if (scopeConfiguration.FmkTriggerMultiConditionLinksList.Count == 0 || String.IsNullOrEmpty(subNode.Attributes["value"].Value)) { break; }
                        condition.LinkType = GetEnumDataObject(scopeConfiguration.FmkTriggerMultiConditionLinksList, subNode.Attributes["value"].Value);
                        break;
                    // Both condition values are stored as raw strings without parsing.
                    case "Value1": condition.Value1 = subNode.Attributes["value"].Value; break;
                    case "Value2": condition.Value2 = subNode.Attributes["value"].Value; break;
                }
            }
        }

        /// <summary>
        /// Linear search by exact Id comparison; returns the first match, or null when none
        /// matches.
        /// </summary>
        private TriggerCondition GetTriggerCondition(string triggerId, TriggerData trigger)
        {
            foreach (var item in trigger.Conditions)
            {
                if (item.Id.Equals(triggerId))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Enum.Parse here is case-sensitive and throws for a name that is not a member, so one
        /// misspelled value fails the whole load.
        /// </summary>
        private object GetEnumValue(Type type, string value)
        {
            return Enum.Parse(type, value);
        }

        /// <summary>
        /// Each child node must carry ParameterPath and ParameterDeviceName attributes.
        /// channelIndex advances only for nodes with a non-empty path, and a node whose parameter
        /// is not found still uses up its slot, which keeps its old values. A node with an empty
        /// path clears ChannelParamInfo at the current index without advancing. For example, nodes
        /// A, empty, B put A in slot 0, clear slot 1, then fill slot 1 with B. More saved channels
        /// than slots throws.
        /// </summary>
        private void GetChannels(List<ChannelInfo> list, XmlNode nodes, ScopeType scopeType)
        {
            int channelIndex = 0;
            foreach (XmlNode subNode in nodes)
            {
                string channelPath = subNode.Attributes["ParameterPath"].Value;
                string channelDevice = subNode.Attributes["ParameterDeviceName"].Value;

                if (!string.IsNullOrEmpty(channelPath))
                {
                    var param = (ChannelParameterInfo)Utility.GetParameterInfoFromDeviceModel<ChannelParameterInfo>(iDeviceParameterService.RootDeviceModel, scopeType, channelDevice, channelPath);

                    if (param != null)
                    {
                        list[channelIndex].DeviceName = channelDevice;
                        list[channelIndex].ParameterPath = channelPath;
                        list[channelIndex].ChannelParamInfo = param;
                    }
                    channelIndex++;
                }
                else
                {
                    list[channelIndex].ChannelParamInfo = null;
                }
            }
        }

        /// <summary>
        /// Copies the enable flag and three raw list strings exactly as stored; they are not
        /// checked against the device model here.
        /// </summary>
        private void GetCaptureData(CaptureData capture, XmlNode nodes)
        {
            foreach (XmlNode subNode in nodes)
            {
                switch (subNode.Name)
                {
                    case "CaptureDataEnable":
                        capture.CaptureEnable = GetBoolean(subNode.Attributes["value"].Value); break;
                    case "ParameterDeviceNamesList":
                        capture.ModelParameterDeviceNamesList = subNode.Attributes["value"].Value; break;
                    case "ParametersList":
                        capture.ModelParametersList = subNode.Attributes["value"].Value; break;
                    case "ParametersValues":
                        capture.ModelParametersValues = subNode.Attributes["value"].Value; break;
                }
            }
        }

        /// <summary>
        /// Works like GetCaptureData for the parameter settings section, without an enable flag.
        /// </summary>
        private void GetSettingsData(ScopeParameterSettingsData scopeParameterSettingsData, XmlNode nodes)
        {
            foreach (XmlNode subNode in nodes)
            {
                switch (subNode.Name)
                {
                    case "ParameterDeviceNamesList":
                        scopeParameterSettingsData.ModelParameterDeviceNamesList = subNode.Attributes["value"].Value; break;
                    case "ParametersList":
                        scopeParameterSettingsData.ModelParametersList = subNode.Attributes["value"].Value; break;
                    case "ParametersValues":
                        scopeParameterSettingsData.ModelParametersValues = subNode.Attributes["value"].Value; break;
                }
            }
        }

        /// <summary>
        /// Duration and rate go through GetDouble, so an unreadable number becomes 0. The preset
        /// rate is kept as its text.
        /// </summary>
        private void GetSampling(SamplingData samplingData, XmlNode nodes, ScopeType scopeType)
        {
            foreach (XmlNode subNode in nodes)
            {
                switch (subNode.Name)
                {
                    case "SelectedDuration": samplingData.Duration = GetDouble(subNode.Attributes["value"].Value); break;
                    case "SelectedRate": samplingData.Rate = GetDouble(subNode.Attributes["value"].Value); break;
                    case "SelectedPresetRate": samplingData.PresetRate = subNode.Attributes["value"].Value; break;
                }
            }
        }

        /// <summary>
        /// Accepts True or False in any letter case; anything else, including an empty value, gives
        /// false.
        /// </summary>
        private static bool GetBoolean(string value)
        {
            bool outValue;
            bool.TryParse(value, out outValue);
            return outValue;
        }

        /// <summary>
        /// Method to GetDouble from a raw quantified string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static double GetDouble(string value)
        {
            // Parses with the current culture's number format. As with GetInt, a value that fails
            // to parse becomes 0.
            double outValue;
            double.TryParse(value, out outValue);
            return outValue;
        }

        /// <summary>
        /// Returns the first entry whose Id matches under invariant, case-insensitive rules, or
        /// null when none does. For example, a saved value abc matches an entry with Id ABC.
        /// </summary>
        private EnumDataObject GetEnumDataObject(IEnumerable<EnumDataObject> list, string value)
        {
            EnumDataObject dataObject = null;
            foreach (var item in list)
            {
                if (item.Id.Equals(value, StringComparison.InvariantCultureIgnoreCase))
                {
                    dataObject = item;
                    break;
                }
            }
            return dataObject;
        }

        /// <summary>
        /// Saves ScopeConfiguration.
        /// </summary>
        /// <returns>True, if ScopeConfugration saved successfully; False otherwise.</returns>
        public bool SaveScopeConfiguration()
        {
            bool isSuccess = false;
            // The dialog opens on the desktop with the untitled default name. A null result means
            // nothing was chosen, and false is returned without a message.
            string selectedFile = Utility.GetFileOfTypeDialog(scopeGUIBrick.functionManager, scopeGUIBrick.Kernel, new FileDialogSettings("SaveFileDialog", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), Resources.Setting_Untitled_FileName, Resources.ScopeConfig_FileFilter, false));
            // If user selects any file
            if (selectedFile != null)
            {
                try
                {
                    // Access-denied errors get a message that names the file. Any other exception
                    // during the save gets the generic failure message. Both leave the result
                    // false.
                    isSuccess = SaveScopeConfiguration(selectedFile);
                }
                catch (UnauthorizedAccessException)
                {
                    DialogService.SetResource(kernel);
                    List<string> listOfMessage = new List<string>();
                    listOfMessage.Add(string.Format(Resources.Exception_UnAuthorisedFileAccess, selectedFile));
                    DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Ok, MsgBt.Ok, Resources.Message_Title_Error), kernel, listOfMessage);
                }
                catch
                {
                    DialogService.SetResource(kernel);
                    List<string> listOfMessage = new List<string>();
                    listOfMessage.Add(Resources.Exception_SaveConfig_Failed);
                    DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Ok, MsgBt.Ok, Resources.Message_Title_Error), kernel, listOfMessage);
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Save Scope Configuration.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public bool SaveScopeConfiguration(string fileName)
        {
            // An empty name returns false without showing a dialog.
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            var userPreference = new UserPreference();
            // The four panel visibilities are read from the current menu check states, and the
            // casts require each state to be a boolean. The panel width is always written as 50.
            userPreference.CaptureVisible = (bool)scopeGUIBrick.FunctionManager.GetFunctionState(funcModelId, "ScopeCaptureDataService", "Status.checked");
            userPreference.TriggerVisible = (bool)scopeGUIBrick.FunctionManager.GetFunctionState(funcModelId, "ScopeTriggerService", "Status.checked");
            userPreference.ChannelVisible = (bool)scopeGUIBrick.FunctionManager.GetFunctionState(funcModelId, "ScopeChannelService", "Status.checked");
            userPreference.SettingsVisible = (bool)scopeGUIBrick.FunctionManager.GetFunctionState(funcModelId, "ScopeParameterSettingsService", "Status.checked");
            userPreference.SettingPanelWidth = 50;

            // IsFileOpenOrReadOnly can change fileName through ref, and it returns an array whose
            // first item is a flag and whose second is the message to show. The save is refused
            // only when the file already exists and the flag is true, so a new file always goes to
            // Utility.SaveScopeConfiguration.
            var resultof = Utility.IsFileOpenOrReadOnly(ref fileName);
            if (File.Exists(fileName) && (Boolean)resultof[0])
            {
                DialogService.SetResource(kernel);
                List<string> listOfMessage = new List<string>() { Resources.Exception_SaveConfig_Failed + "\n" + (string)resultof[1] };
                DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Ok, MsgBt.Ok, Resources.Message_Title_Error), scopeGUIBrick.Kernel, listOfMessage);
                return false;
            }
            else
            {
                return Utility.SaveScopeConfiguration(scopeConfiguration, fileName, userPreference);
            }
        }

        /// <summary>
        /// Open button click handle.
        /// Load the trace from a scope file.
        /// </summary>
        public bool OpenScopeConfiguration()
        {
            // Three gates come before any file is read: the pending modification must be accepted,
            // the user must confirm the overwrite (No is the default), and a file must be chosen.
            // Failing any of them returns false.
            if (!ValidateModification()) { return false; }
            DialogService.SetResource(kernel);
            if (DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Warning, MsgStyle.Yes_No, MsgBt.No, Resources.Message_Title_Warning), kernel, new List<string> { Resources.Message_ConfigOverwrite }) == MsgBt.No)
            {
                return false;
            }
            try
            {
                string selectedFile = Utility.GetFileOfTypeDialog(scopeGUIBrick.functionManager, scopeGUIBrick.Kernel, new FileDialogSettings("OpenFileDialog", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "", Resources.ScopeConfig_FileFilter, false));
                // If user selects any file
                if (selectedFile != null)
                {
                    // On success the HMI reloads before KeepTrace traces are reconfigured.
                    // ConfigureScopeService runs whether or not the load succeeded.
                    bool isSuccess = OpenScopeConfiguration(selectedFile);
                    if (isSuccess)
                    {
                        SendInfoToHMI("ReloadData", true);
                        if (scopeConfiguration.KeepTrace)
                        {
                            scopeConfiguration.ReconfigureKeepTrace();
                        }
                    }
                    ConfigureScopeService();
                    // When the load returns false, for example because the chosen file no longer
                    // exists, an error is shown, but the method still returns true because a file
                    // was chosen.
                    if (!isSuccess)
                    {
                        DialogService.SetResource(kernel);
                        List<string> listOfMessage = new List<string>();
                        listOfMessage.Add(Resources.Exception_OpenConfig_Failed);
                        DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Ok, MsgBt.Ok, Resources.Message_Title_Error), kernel, listOfMessage);

                    }
                    return true;
                }
            }
            catch (DeviceMismatchException)
            {
                // Device-mismatch and invalid-file errors each get their own message. Other
                // exception types are not caught here.
                DialogService.SetResource(kernel);
                List<string> listOfMessage = new List<string>();
                listOfMessage.Add(Resources.Exception_OpenConfig_DeviceMisMatch);
                DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Ok, MsgBt.Ok, Resources.Message_Title_Error), kernel, listOfMessage);
            }
            catch (InvalidScopeConfigFileException)
            {
                DialogService.SetResource(kernel);
                List<string> listOfMessage = new List<string>();
                listOfMessage.Add(Resources.Exception_OpenConfig_InvalidFile);
                DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Ok, MsgBt.Ok, Resources.Message_Title_Error), kernel, listOfMessage);
            }
            return false;
        }

        /// <summary>
        /// Open Scope Configuration.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        /// <exception cref="DeviceMismatchException">When DevicesTypeList does not matches.</exception>
        /// <exception cref="InvalidScopeConfigFileException">When the Configuration File cannot be read.</exception>
        public bool OpenScopeConfiguration(string fileName)
        {
            // Returns false, without throwing, for an empty name or a file that does not exist.
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            if (!File.Exists(fileName))
            {
                return false;
            }
            try
            {
                var document = new XmlDocument();
                // With XmlResolver set to null, the document does not resolve external resources
                // such as DTDs or external entities while loading.
                document.XmlResolver = null;
                document.Load(fileName);
                // Without a ScopeConfig root element nothing is read, but the traces are still
                // blanked below and true is returned.
                var node = document.SelectSingleNode("ScopeConfig");
                if (node != null)
                {
                    // The file's DtmId value must equal the current DtmId exactly, and each
                    // comma-separated part of it must also appear in UsedDevices. For example,
                    // with DtmId and the file value both D1, UsedDevices D1,D2 passes the check,
                    // while UsedDevices D2 alone fails it.
                    if (!scopeConfiguration.DtmId.Equals(node["DtmId"].Attributes["value"].Value))
                    {
                        throw new DeviceMismatchException(scopeConfiguration.DtmId, scopeConfiguration.UsedDevices);
                    }
                    string[] deviceList = scopeConfiguration.UsedDevices.Split(',');
                    var deviceLst = new List<string>(deviceList.Length);
                    foreach (var device in deviceList)
                    {
                        deviceLst.Add(device);
                    }
                    var devices = node["DtmId"].Attributes["value"].Value.ToString().Split(',');

                    bool isDtmIdMatched = true;
                    foreach (var itemDevice in devices)
                    {
                        if (!deviceLst.Contains(itemDevice))
                        {
                            isDtmIdMatched = false;
                        }
                    }
                    if (!isDtmIdMatched)
                    {
                        throw new DeviceMismatchException(scopeConfiguration.DtmId, scopeConfiguration.UsedDevices);
                    }

                    // Once the device check passes, UsedDevices is overwritten with the file's
                    // value. The saved scope type is then applied to the cache, the configuration
                    // and the device service, in that order, before any section is read.
                    scopeConfiguration.UsedDevices = node["UsedDevices"].Attributes["value"].Value;
                    selectedScopeType = (ScopeType)Enum.Parse(typeof(ScopeType), node["SelectedScopeType"].Attributes["value"].Value);
                    scopeConfiguration.ActiveScopeType = selectedScopeType;

                    iDeviceParameterService.SetActiveScope(selectedScopeType);

                    // Both the SlowScope and FastScope elements are required; a missing one throws
                    // NullReferenceException, which the catch below reports as an invalid file.
                    // ReInitializeChannelProperties resets the channel slots before GetChannels
                    // refills them.
                    foreach (XmlNode subNode in node["SlowScope"].ChildNodes)
                    {
                        switch (subNode.Name)
                        {
                            case "Sampling": GetSampling(scopeConfiguration.SlowScope.Sampling, subNode, ScopeType.Slow); break;
                            case "ParametersSetting": GetSettingsData(scopeConfiguration.SlowScope.SettingsData, subNode); break;
                            case "CaptureData": GetCaptureData(scopeConfiguration.SlowScope.Capture, subNode); break;
                            case "SlowChannels":
                                scopeConfiguration.ReInitializeChannelProperties(ScopeType.Slow);
                                GetChannels(scopeConfiguration.SlowScope.Channels, subNode, ScopeType.Slow); break;
                            case "SlowTriggers": GetTriggers(scopeConfiguration.SlowScope.Triggers, subNode, ScopeType.Slow); break;
                        }
                    }
                    foreach (XmlNode subNode in node["FastScope"].ChildNodes)
                    {
                        switch (subNode.Name)
                        {
                            case "Sampling": GetSampling(scopeConfiguration.FastScope.Sampling, subNode, ScopeType.Fast); break;
                            case "ParametersSetting": GetSettingsData(scopeConfiguration.FastScope.SettingsData, subNode); break;
                            case "CaptureData": GetCaptureData(scopeConfiguration.FastScope.Capture, subNode); break;
                            case "FastChannels":
                                scopeConfiguration.ReInitializeChannelProperties(ScopeType.Fast);
                                GetChannels(scopeConfiguration.FastScope.Channels, subNode, ScopeType.Fast); break;
                            case "FastTriggers": GetTriggers(scopeConfiguration.FastScope.Triggers, subNode, ScopeType.Fast); break;
                        }
                    }

                    // The UserPreference section is optional. When it is absent,
                    // UserPreferenceData becomes a new UserPreference with its default values.
                    var userPreference = new UserPreference();
                    var connectionGroups = node["UserPreference"];
                    if (connectionGroups != null)
                    {
                        foreach (XmlNode subNode in connectionGroups)
                        {
                            switch (subNode.Name)
                            {
                                case "SettingPanel":
                                    userPreference.SettingPanelWidth = GetInt(subNode.Attributes["Width"].Value); break;
                                case "Channels":
                                    userPreference.ChannelVisible = GetBoolean(subNode.Attributes["Visible"].Value);
                                    // Channel child i sets the enabled state and colour of the
                                    // active scope's channel i, skipping slots without a resolved
                                    // parameter. More children than channels throws and fails the
                                    // load. The colour is stored as a 32-bit ARGB integer, read
                                    // with GetInt and rebuilt with Color.FromArgb.
                                    int index = 0;
                                    foreach (XmlNode subSubNode in subNode)
                                    {
                                        if (scopeConfiguration.ActiveScope.Channels[index].ChannelParamInfo != null)
                                        {
                                            scopeConfiguration.ActiveScope.Channels[index].ChannelParamInfo.ChannelEnabled = GetBoolean(subSubNode.Attributes["Enabled"].Value);
                                            scopeConfiguration.ActiveScope.Channels[index].ChannelParamInfo.ChannelColor = Color.FromArgb(GetInt(subSubNode.Attributes["Color"].Value));
                                        }
                                        index++;
                                    }
                                    break;
                                case "Trigger": userPreference.TriggerVisible = GetBoolean(subNode.Attributes["Visible"].Value); break;
                                case "ParametersSetting": userPreference.SettingsVisible = GetBoolean(subNode.Attributes["Visible"].Value); break;
                                case "Capture": userPreference.CaptureVisible = GetBoolean(subNode.Attributes["Visible"].Value); break;
                            }
                        }
                    }
                    this.UserPreferenceData = userPreference;
                }
                // Whether or not the root was found, every channel link restarts at trace 0, every
                // trace becomes Blank, and the HMI is told to clear its traces, so previously
                // shown data is discarded.
                foreach (var item in scopeConfiguration.ChannelLinkList)
                {
                    if (item != null)
                    {
                        item.ActiveTrace = 0;
                    }
                }
                foreach (var item in scopeConfiguration.TraceDataList)
                {
                    if (item != null)
                    {
                        item.Type = TraceType.Blank;
                    }
                }
                SendInfoToHMI("ClearTraceHMI", "");
                return true;
            }
            catch (DeviceMismatchException)
            {
                // Rethrown unchanged so that callers can report a device mismatch with its own
                // message.
                throw;
            }
            catch (Exception)
            {
                // Every other exception, including ParameterNotFoundException, XML parse errors
                // and missing attributes, is reported as an invalid configuration file.
                throw new InvalidScopeConfigFileException();
            }
        }

        /// <summary>
        /// Import copied trace data.
        /// </summary>
        public bool ImportScopeTraces()
        {
            bool isSuccess = false;
            // The display mode is switched before the import is attempted, so it has already
            // changed even if the import fails. A false result shows the import-failed message,
            // while an exception shows the invalid-file message. Returns false when no file is
            // chosen.
            string imortFile = Utility.GetFileOfTypeDialog(scopeGUIBrick.FunctionManager, kernel, new FileDialogSettings("OpenFileDialog", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "", Resources.TraceImport_FileFilter, false));
            if (imortFile != null)
            {
                SendInfoToHMI("ChangeDisplayMode", true);
                try
                {
                    DialogService.SetResource(kernel);
                    isSuccess = ImportTrace(imortFile);
                    if (!isSuccess)
                    {
                        List<string> listOfMessage = new List<string>();
                        listOfMessage.Add(Resources.Exception_ImportTrace_Failed);
                        DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Ok, MsgBt.Ok, Resources.Message_Title_Error), kernel, listOfMessage);
                    }
                }
                catch
                {
                    List<string> listOfMessage = new List<string>();
                    listOfMessage.Add(Resources.Exception_ImportTrace_InvalidFile);
                    DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Ok, MsgBt.Ok, Resources.Message_Title_Error), kernel, listOfMessage);
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Import Trace from a file.
        /// </summary>
        /// <param name="fileName">name of file with trace data</param>
        /// <returns></returns>
        public bool ImportTrace(string fileName)
        {
            // Delegates entirely to the configuration; no HMI message is sent here.
            return scopeConfiguration.ImportTrace(fileName);
        }

        /// <summary>
        /// Export Scope Trace.
        /// </summary>
        public bool ExportScopeTraces()
        {
            // exportFile stays empty until a file is chosen, so the access-error message names the
            // chosen file. isSuccess becomes true once the dialog and any export finish without
            // throwing, which includes the case where no file was chosen.
            string exportFile = String.Empty;
            bool isSuccess = false;
            try
            {
                string selectedFile = Utility.GetFileOfTypeDialog(scopeGUIBrick.FunctionManager, kernel, new FileDialogSettings("SaveFileDialog", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), Resources.Setting_Untitled_TraceFileName, Resources.TraceExport_FileFilter, false));
                if (selectedFile != null)
                {
                    exportFile = selectedFile;
                    ExportTrace(kernel.DomainId, selectedFile);
                }
                isSuccess = true;
            }
            catch (UnauthorizedAccessException)
            {
                DialogService.SetResource(kernel);
                List<string> listOfMessage = new List<string>();
                listOfMessage.Add(string.Format(Resources.Exception_UnAuthorisedFileAccess, exportFile));
                DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Ok, MsgBt.Ok, Resources.Message_Title_Error), kernel, listOfMessage);
            }
            catch
            {
                DialogService.SetResource(kernel);
                List<string> listOfMessage = new List<string>();
                listOfMessage.Add(Resources.Exception_ExportTrace_Failed);
                DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Ok, MsgBt.Ok, Resources.Message_Title_Error), kernel, listOfMessage);
            }            
            return isSuccess;
        }

        /// <summary>
        /// Export Trace to a File.
        /// </summary>
        /// <param name="domainId"></param>
        /// <param name="fileName"></param>
        public void ExportTrace(string domainId, string fileName)
        {
            // Uses the same locked-file check as SaveScopeConfiguration. When the check refuses, a
            // message is shown and nothing is written, and no error reaches the caller. Otherwise
            // the domain Id, DtmId, used devices and all trace data are written to the file.
            var resultof = Utility.IsFileOpenOrReadOnly(ref fileName);
            if (File.Exists(fileName) && (Boolean)resultof[0])
            {
                List<string> listOfMessage = new List<string>() { Resources.Exception_SaveTraces_Failed + "\n" + (string)resultof[1] };
                DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Ok, MsgBt.Ok, Resources.Message_Title_Error), scopeGUIBrick.Kernel, listOfMessage);
            }
            else
            {
                ExportTraceData.WriteFile(domainId, scopeConfiguration.DtmId, scopeConfiguration.UsedDevices, scopeConfiguration.TraceDataList, fileName);
            }
        }

        #endregion

        #region Trace

        /// <summary>
        /// Save Scope Image.
        /// </summary>
        public bool SaveTraceImage()
        {
            // The file dialog returns an array whose first item is the result code and whose
            // second is the settings holding the chosen file and filter index. Any result other
            // than Ok returns false.
            bool isSuccess = false;
            FileDialogSettings fileDialogSettings = new FileDialogSettings("SaveFileDialog", Environment.GetFolderPath(Environment.SpecialFolder.Desktop), Resources.TraceImage_FileName, Resources.CopyTrace_Filter, false);
            object[] selectedFile = scopeGUIBrick.functionManager.DisplayFileDialogBox(fileDialogSettings);
            if (selectedFile != null && (int)selectedFile[0] == (int)FileDialogResult.Ok)
            {
                FileDialogSettings resultFileDialogSettings = (FileDialogSettings)selectedFile[1];
                System.Drawing.Imaging.ImageFormat imageFormat = null;
                System.Drawing.Imaging.ImageFormat givenImageFormat = null;
                var givenExtension = Path.GetExtension(resultFileDialogSettings.SelectedFile);
                bool givenformatNotSupported = false;
                // An extension typed by the user takes priority over the filter. Only .bmp, .jpeg
                // and .png, in any case, are recognised; any other extension, .jpg included, sets
                // givenformatNotSupported, and then nothing is saved.
                if (!string.IsNullOrEmpty(givenExtension))
                {
                    //Got the image format from user given file name
                    if (givenExtension.Equals(".bmp", StringComparison.CurrentCultureIgnoreCase))
                    {
                        givenImageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                    }
                    else if (givenExtension.Equals(".jpeg", StringComparison.CurrentCultureIgnoreCase))
                    {
                        givenImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                    }
                    else if (givenExtension.Equals(".png", StringComparison.CurrentCultureIgnoreCase))
                    {
                        givenImageFormat = System.Drawing.Imaging.ImageFormat.Png;
                    }
                    else
                    {
                        givenformatNotSupported = true;
                    }
                }
                //Got the image format from save as dialog box
                switch (resultFileDialogSettings.FilterIndex)
                {
                    // Filter index 0 maps to PNG, 1 to BMP and 2 to JPEG. Any other index leaves
                    // imageFormat null.
                    case 0:
                        imageFormat = System.Drawing.Imaging.ImageFormat.Png;
                        break;
                    case 1:
                        imageFormat = System.Drawing.Imaging.ImageFormat.Bmp;
                        break;
                    case 2:
                        imageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
                        break;
                }
                if (!givenformatNotSupported)
                {
                    string response = resultFileDialogSettings.SelectedFile;
                    System.Drawing.Imaging.ImageFormat retFormat = null;
                    // With no extension the filter's format is used; otherwise the extension's
                    // format is used. For example, trace.bmp saved with filter index 0 gives
                    // givenImageFormat Bmp and imageFormat Png, so BMP is sent.
                    if (givenImageFormat == imageFormat || string.IsNullOrEmpty(givenExtension))
                    {
                        retFormat = imageFormat;
                    }
                    else
                    {
                        retFormat = givenImageFormat;
                    }
                    // The HMI renders the image. This method only sends the path and format
                    // asynchronously, so true means the request was queued.
                    SendInfoToHMIAsync("SaveTraceImage", new TraceImage(response, retFormat));
                    isSuccess = true;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Add Comment menu click handle
        /// </summary>
        public void AddTraceComment()
        {
            // Only signals the HMI, with an empty payload.
            SendInfoToHMI("AddTraceComment", "");
        }
        #endregion

        #region "FFT"

        /// <summary>
        /// Get FFT Settings.
        /// </summary>
        public bool GetFftConfiguration()
        {
            bool isSuccess = false;
            try
            {
                // The dialog edits a new FftSettings built from the current settings, so
                // cancelling leaves scopeConfiguration.FftSetting untouched.
                FftSettings fftSetting = new FftSettings(scopeConfiguration.FftSetting);
                object[] result = DialogService.ShowDialog("FftConfiguration", scopeGUIBrick.Kernel, new object[] { fftSetting });
                // The result must have at least two items, and result[0] must be an object array
                // whose first item is the text OK and whose second is the new settings. Any other
                // shape returns false.
                if (result != null && result.Length > 1 && result[0] is object[])
                {
                    object[] dialogResult = result[0] as object[];
                    if (dialogResult != null && dialogResult.Length > 0 && ((string)dialogResult[0]).Equals("OK"))
                    {
                        // An unchanged setting returns true. A changed setting is always stored,
                        // but FFT is recomputed, and true returned, only when the
                        // logarithmic-frequency display is active and TraceController exists;
                        // otherwise the method returns false after storing it.
                        if (scopeConfiguration.FftSetting != (FftSettings)dialogResult[1])
                        {
                            scopeConfiguration.FftSetting = (FftSettings)dialogResult[1];
                            if (scopeConfiguration.ActiveDisplayType == TraceDisplayType.LogarithmicFrequency && TraceController != null)
                            {
                                SendInfoToHMI("ClearDataPoints", "");

                                // Data points are cleared first, then each non-blank trace
                                // recomputes its FFT and is resent, and finally the HMI autoscales
                                // to the new ranges.
                                foreach (TraceData item in scopeConfiguration.TraceDataList)
                                {
                                    if (item.Type != TraceType.Blank)
                                    {
                                        item.ApplyFFT();
                                        SendInfoToHMI("UpdateTraceData", new TraceControlInfo { TraceId = item.Id, Data = item.Data });
                                    }
                                }
                                SendInfoToHMI("AutoScale", "");
                                isSuccess = true;
                            }
                        }
                        else
                        {
                            isSuccess = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed cast of the dialog result, is shown with its
                // own message, and the method returns false.
                DialogService.SetResource(kernel);
                List<string> listOfMessage = new List<string>() { ex.Message };
                DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.Ok, MsgBt.Ok, Resources.Message_Title_Error), kernel, listOfMessage);
            }
            return isSuccess;
        }
        #endregion

        #region "Trigger"

        public void ReloadScopeHmi()
        {
            // Queues the same asynchronous ReloadData message that is sent after device-parameter
            // changes.
            SendInfoToHMIAsync("ReloadData", true);
        }
        /// <summary>
        /// Has Trace.
        /// </summary>
        public bool HasTrace
        {
            get
            {
                // True when any channel link has ActiveTrace above 0 and at least one point in its
                // first trace. For example, a link at ActiveTrace 1 whose Traces[0] is empty does
                // not count. Every link is visited, and links with ActiveTrace above 0 must have a
                // first trace.
                bool hasTrace = false;
                foreach (var item in scopeConfiguration.ChannelLinkList)
                {
                    if (item.ActiveTrace > 0 && item.Traces[0].Data.Count > 0)
                    {
                        hasTrace = true;
                    }
                }
                return hasTrace;
            }
        }
        #endregion

        /// <summary>
        /// Sets presenter to Controller and to all internal Controller.
        /// </summary>
        /// <param name="presenter">presenter instance</param>
        public override void SetBusinessPresenter(ScopeBusinessPresenter presenter)
        {
            // The base presenter is set first, then the same presenter is passed to all five
            // sub-controllers created in the constructor.
            base.SetBusinessPresenter(presenter);
            ChannelController.SetBusinessPresenter(presenter);
            TriggerController.SetBusinessPresenter(presenter);
            SettingsController.SetBusinessPresenter(presenter);
            CaptureDataController.SetBusinessPresenter(presenter);
            TraceController.SetBusinessPresenter(presenter);
        }

        /// <summary>
        /// Get Current Setting Parameters.
        /// </summary>
        /// <returns>List of Setting Parameter to display.</returns>
        public IList<SettingParamControlInfo> GetCurrentSettingsParameters()
        {
            // Builds one control description per settings parameter of the active scope, in list
            // order. The label appends the second caption after " : " when it is non-empty; for
            // example, captions Speed and Axis 1 give Speed : Axis 1, while an empty second
            // caption gives just Speed.
            var parameterList = scopeConfiguration.ActiveScope.SettingsData.ParameterList;
            var parameterCounts = parameterList.Count;
            var settingParameterList = new List<SettingParamControlInfo>(parameterCounts);
            // The foreach casts each entry to SettingParameterInfo, so the list must hold only
            // that type.
            foreach (SettingParameterInfo parameterInfo in parameterList)
            {
                string text = parameterInfo.ParameterCaption(0);
                text += (String.IsNullOrEmpty(parameterInfo.ParameterCaption(1))) ? "" : " : " + parameterInfo.ParameterCaption(1);
                var settingParamControlInfo = new SettingParamControlInfo
                {
                    Code = parameterInfo.Id,
                    LongLabel = text,
                    DeviceName = parameterInfo.DeviceName,
                    Path = parameterInfo.Path,
                    Tooltip = Utility.GetToolTip(parameterInfo)
                };
                GetControlType(parameterInfo, settingParamControlInfo);
                settingParameterList.Add(settingParamControlInfo);
            }

            return settingParameterList;
        }

        private void GetControlType(SettingParameterInfo parameter, SettingParamControlInfo controlInfo)
        {
            // The attribute examined is the one named by the parameter's
            // ScopeMapping.EditParamAttribName, and its data type decides which control is used.
            IExtendedAttribute settingParamAttribute = parameter.Parameter.GetAttribute((parameter.ScopeMapping.EditParamAttribName));
            IDataType dataType = (settingParamAttribute).DataType;

            if (dataType != null)
            {
                // Enum-like types are recognised by a base type whose name starts with Enum. They
                // become combo boxes whose items come from the parameter manager, and EnumItems is
                // replaced only when the values differ. Other types become text boxes. A null data
                // type leaves ValueControlType as it was.
                Type baseType = dataType.GetType().BaseType;
                if (baseType != null && baseType.Name.StartsWith("Enum"))
                {
                    controlInfo.ValueControlType = ValueControlType.ComboBox;
                    Collection<string> possibleValues = new Collection<string>(parameterManagerService.GetPossibleValues(settingParamAttribute));
                    if (!Utilities.AreEnumItemsEqual(controlInfo.EnumItems, possibleValues))
                    {
                        controlInfo.EnumItems = possibleValues;
                    }
                }
                else
                {
                    controlInfo.ValueControlType = ValueControlType.TextBox;
                }
            }

           // The display value is copied only when it is non-empty, so an empty result keeps any
           // earlier Value. Modified is taken from the attribute's ModifiedFS property when that
           // property exists.
           String value = parameterManagerService.GetDisplayModeValue(settingParamAttribute);
            if (!string.IsNullOrEmpty(value))
            {
                controlInfo.Value = value;
            }
            IAttribute modifiedAttribute = settingParamAttribute.GetProperty("ModifiedFS");
            if (null != modifiedAttribute)
            {
                controlInfo.Modified = modifiedAttribute.AsBoolean();
            }
        }
        /// <summary>
        /// Get Current Capture Parameters.
        /// </summary>
        /// <returns>List of Capture Paramter to display.</returns>
        public IList<ParamControlInfo> GetCurrentCaptureParameters()
        {
            // Uses the same label rule as the settings list. The value shown is the parameter's
            // stored CaptureValue, and no control type is computed.
            var parameterList = scopeConfiguration.ActiveScope.Capture.ParametersList;
            var parameterCounts = parameterList.Count;
            var parameters = new List<ParamControlInfo>(parameterCounts);
            foreach (CaptureDataParameterInfo parameterInfo in parameterList)
            {
                string text = parameterInfo.ParameterCaption(0);
                text += (String.IsNullOrEmpty(parameterInfo.ParameterCaption(1))) ? "" : " : " + parameterInfo.ParameterCaption(1);
                var parameterControlInfo = new ParamControlInfo
                {
                    Code = parameterInfo.Id,
                    LongLabel = text,
                    DeviceName = parameterInfo.DeviceName,
                    Path = parameterInfo.Path,
                    Value = parameterInfo.CaptureValue,
                    Tooltip = Utility.GetToolTip(parameterInfo)
                };
                parameters.Add(parameterControlInfo);
            }

            return parameters;
        }

        /// <summary>
        /// Get the Current channel Parameters.
        /// </summary>
        /// <returns>List of Current Channel Parameters.</returns>
        public IList<ChannelParamControlInfo> GetCurrentChannelParameters()
        {
            // Slots without a resolved parameter are skipped, so the returned list can be shorter
            // than the channel list, and its positions need not match slot indexes. Enabled is
            // always true here, whatever the channel's saved enabled state.
            var channelList = scopeConfiguration.ActiveScope.Channels;
            var channelCounts = channelList.Count;
            var channelParameterList = new List<ChannelParamControlInfo>(channelCounts);

            foreach (ChannelInfo channelParamInfo in channelList)
            {
                if (channelParamInfo.ChannelParamInfo != null)
                {
                    string text = channelParamInfo.ChannelParamInfo.ParameterCaption(0);
                    text += string.IsNullOrEmpty(channelParamInfo.ChannelParamInfo.ParameterCaption(1)) ? "" : " : " + channelParamInfo.ChannelParamInfo.ParameterCaption(1);
                    var channelParamControlInfo = new ChannelParamControlInfo
                    {
                        Code = channelParamInfo.ChannelParamInfo.Id,
                        LongLabel = text,
                        Enabled = true,
                        DeviceName = channelParamInfo.ChannelParamInfo.DeviceName,
                        Path = channelParamInfo.ChannelParamInfo.Path,
                        Tooltip = Utility.GetToolTip(channelParamInfo.ChannelParamInfo),
                    };
                    channelParameterList.Add(channelParamControlInfo);
                }
            }

            return channelParameterList;
        }

        /// <summary>
        /// Delete all traces.
        /// </summary>
        public bool DeleteAllTraces()
        {
            bool isSuccess = false;
            // Deletion runs only on an explicit Yes; No is the default. The traces are deleted
            // before the next active trace is reset.
            DialogService.SetResource(kernel);
            if (DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Question, MsgStyle.Yes_No, MsgBt.No, Resources.Message_Title_DeleteAllTrace), kernel, new List<string> { Resources.Message_DeleteAllTraces }) == MsgBt.Yes)
            {
                TraceController.DeleteAllTrace();
                scopeConfiguration.ResetNextActiveTrace();
                isSuccess = true;
            }
            return isSuccess;
        }

        internal void SetFunctions(FunctionState functionState)
        {
            // A null or empty function Id is ignored. Otherwise the state is applied to this
            // brick's function model, and notifications are switched on afterwards.
            if (!string.IsNullOrEmpty(functionState.FuntionId))
            {
                scopeGUIBrick.functionManager.ChangeFunctionState(funcModelId, functionState.FuntionId, functionState.FuntionName, functionState.State);
                scopeGUIBrick.functionManager.EnableNotifications(true);
            }
        }
        /// <summary>
        /// Sets the LoadingState and to all internal Controller.
        /// </summary>
        /// <param name="newValue"></param>
        public void SetLoadingState(bool newValue)
        {
            // The same flag is copied to this controller and all five sub-controllers, so they
            // enter and leave loading together.
            Loading = newValue;
            ChannelController.Loading = newValue;
            TriggerController.Loading = newValue;
            SettingsController.Loading = newValue;
            CaptureDataController.Loading = newValue;
            TraceController.Loading = newValue;
        }

        #region  Technology Provider APIs.

        /// <summary>
        /// To get or set the modified flag type.
        /// </summary>
        protected TypeOfDatasetChange TypeOfDataChanged
        {
            get
            {
                // Starts as ModifiedValuesChange, so ValidateModification consults the parameters
                // manager until the value is set to NoChange.
                return _typeOfDataChanged;
            }
            set
            {
                _typeOfDataChanged = value;
            }
        }

        /// <summary>
        /// Updates modified flag value.
        /// </summary>
        protected virtual void UpdateModifiedDataType()
        {
            // The base version always reports modified values; derived controllers can override
            // it.
            TypeOfDataChanged = TypeOfDatasetChange.ModifiedValuesChange;
        }

        /// <summary>
        /// Validate the modification.
        /// If Ok cannot modify, ask the user if he wants to cancel the modification.
        /// If no cancel the modification and return false.
        /// </summary>
        /// <returns>true is parameters modification is accepted</returns>
        protected bool ValidateModification()
        {
            // A modification is accepted by default. Only when a change type is pending and the
            // parameters manager service is registered is the in-progress value change applied
            // through that service. A boolean in the first result slot then decides the outcome,
            // and any other reply keeps true.
            bool isModificationValid = true;
            if (TypeOfDataChanged != TypeOfDatasetChange.NoChange)
            {
                // Check if indexable property value is modified
                String pmsName = "ParametersManagerServices";
                if (kernel.ServicesManager.SynchronousServiceRegistered(pmsName))
                {
                    object[] param = new object[] {
                       PMServicesType.ApplyInProgressPropertyValueChange,
                       TypeOfDataChanged
                    };
                    object[] result = kernel.ServicesManager.ExecuteInternalService(pmsName, param);
                    if ((null != result) && (0 != result.Length) && (result[0] is bool))
                    {
                        isModificationValid = (bool)result[0];
                    }
                }
            }
            return isModificationValid;
        }

        #endregion
    }
}
