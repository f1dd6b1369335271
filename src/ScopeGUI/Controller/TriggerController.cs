/*
 * Builds the tree of trigger-capable device parameters shown by the trigger view, and turns the
 * view's edits into changes on the active scope's trigger lists. The tree comes from a recursive
 * walk of the root device model: each parameter path is split into model, configuration and
 * parameter segments, and each leaf carries a TriggerParamControlInfo that says which control,
 * value type and level values to use. Edits go to ActiveTrigger.TriggerList, where index 0 holds
 * the single/start conditions and index 1 the stop conditions. After each edit the controller
 * calls ConfigureScopeService. Value conversions look the parameter up again by device name and
 * path, then delegate to ScopeParameterManagerService.
 */
namespace ScopeGUI.Controller
{

    using System;
    using System.Collections.Generic;

    using ScopeCommon;

    using ParametersManager.Descriptors.DataTypes;
    using ParametersManager.Descriptors.DataTypes.Enums;
    using ParametersManager.Descriptors.DataTypes.Mixed;
    using ParametersManager.Valorizations.Attributes;

    using ScopeGUI.Architecture;
    using ScopeGUI.Architecture.ScopeModel;
    using ScopeGUI.Services;
    using ScopeGUI.ScopeData;
    using ScopeGUI.IView;

    /// <summary>
    /// Every public mutator ends with ConfigureScopeService. Reads go straight to
    /// iScopeConfiguration.ActiveScope.Triggers, so the view sees the current state and not a
    /// cached copy.
    /// </summary>
    public class TriggerController : Controller<ITriggerView>
    {
        #region Attributes

        /// <summary>
        /// Marks a path segment that names a configuration. Because "CFG#Main" also contains this
        /// text, the CFGMAIN test has to run before this one.
        /// </summary>
        private const string CFG = "CFG";

        /// <summary>
        /// A path segment containing this is skipped outright, so its parameters get no
        /// configuration node.
        /// </summary>
        private const string CFGMAIN = "CFG#Main";

        /// <summary>
        /// Marks the path segment that names the device model. Its text, minus the first four
        /// characters, becomes the label of the per-device group node.
        /// </summary>
        private const string MDL = "MDL";

        /// <summary>
        /// Marks the path segment of the parameter itself. This segment is what creates a leaf node
        /// in the tree.
        /// </summary>
        private const string PRM = "PRM";

        /// <summary>
        /// Separator between segments of ParameterInfo.Path.
        /// </summary>
        private const char SPLITTER = '|';

        /// <summary>
        /// Supplies RootDeviceModel, where both the tree walk and every lookup by device name and
        /// path begin.
        /// </summary>
        private readonly IDeviceParameterService iDeviceParameterService = null;

        private readonly IScopeConfiguration iScopeConfiguration = null;

        /// <summary>
        /// Holds the trigger capabilities (supported delays, filters, modes, types and conditions)
        /// that GetTriggerConfigData reports as they are.
        /// </summary>
        private readonly ScopeGUI.ScopeData.TriggerData triggerData = null;

        private readonly ScopeParameterManagerService parameterManagerService = null;

        #endregion Attributes

        #region Constructors

        /// <summary>
        /// The device parameter service comes from the argument, and the other two services come
        /// through the inherited servicesManager. The base constructor runs before this body, so
        /// servicesManager is available here.
        /// </summary>
        public TriggerController(ScopeGUI.ScopeData.TriggerData triggerData, ServiceManager serviceManager)
            : base(serviceManager)
        {
            this.triggerData = triggerData;
            this.iDeviceParameterService = serviceManager.GetService<IDeviceParameterService>();
            this.iScopeConfiguration = this.servicesManager.GetService<IScopeConfiguration>();
            this.parameterManagerService = this.servicesManager.GetService<ScopeParameterManagerService>();
        }

        #endregion Constructors

        #region Methodes

        #region API Methods

        /// <summary>
        /// Returns a freshly built tree on every call. Building it also overwrites
        /// HighLevel/LowLevel on the device's TriggerParameterInfo objects with their current raw
        /// values.
        /// </summary>
        public ParameterTreeInfo GetParameterList()
        {
            return this.GetParameterListFromDevice();
        }

        #endregion API Methods

        private ParameterTreeInfo GetParameterListFromDevice()
        {
            ParameterTreeInfo deviceParameterList = new ParameterTreeInfo();

            // The root node gets the root device's label inside LoadTriggerParameter. Child
            // devices then hang beneath it.
            this.LoadTriggerParameter(this.iDeviceParameterService.RootDeviceModel, deviceParameterList);

            return deviceParameterList;
        }

        /// <summary>
        /// Fills parent with one group node for this device's own trigger parameters, then one node
        /// per child device model, filled by recursion. Child nodes are added even when the child
        /// has no parameters. The group node is added only if it received at least one
        /// configuration.
        /// </summary>
        private void LoadTriggerParameter(IDeviceModel iDeviceModel, ParameterTreeInfo parent)
        {
            // Overwrites whatever label the caller set. For child devices that is the same
            // DeviceLabel the caller already passed in.
            parent.Label = iDeviceModel.DeviceLabel;
            // Shared by every parameter of this device. Its label ends up as the text of the last
            // MDL segment seen, and its children are the configuration nodes created by AddConfig.
            ParameterTreeInfo global = new ParameterTreeInfo();
            foreach (ParameterInfo deviceParameter in iDeviceModel.ActiveScopeSettings.Triggers.TriggerParameters)
            {
                var triggerDeviceParameter = deviceParameter as TriggerParameterInfo;
                // Starts as a detached node for each parameter. A PRM segment that comes before
                // any CFG segment, or a path with only a CFGMAIN segment, adds its leaf to this
                // node, which never joins the tree, so that parameter does not appear.
                ParameterTreeInfo physicalDeviceParameters = new ParameterTreeInfo();

                // Segments are handled in path order, so the CFG segment has to come before the
                // PRM segment for the leaf to land under its configuration.
                foreach (string path in deviceParameter.Path.Split(SPLITTER))
                {
                    // The tests are ordered: MDL first, then CFGMAIN ahead of CFG (its text
                    // contains CFG), then PRM. A segment matches only the first test that fits.
                    // Substring(4) removes a four-character prefix; for a segment "CFG#Motor" it
                    // gives "Motor".
                    if (path.Contains(MDL))
                    {
                        //Get Device Name
                        global.Label = path.Substring(4, path.Length - 4);
                    }
                    else if (path.Contains(CFGMAIN))
                    {
                    }
                    else if (path.Contains(CFG))
                    {
                        //Get Configuration Name
                        physicalDeviceParameters = this.AddConfig(global, path.Substring(4, path.Length - 4));
                    }
                    else if (path.Contains(PRM))
                    {
                        // Node Parameter
                        string labelOfInfo = deviceParameter.ParameterCaption(0);
                        // Caption 0 joined with caption 1 when the latter is non-empty. Captions
                        // "Speed" and "Ref" give "Speed : Ref", and "Speed" alone stays "Speed".
                        labelOfInfo += string.IsNullOrEmpty(deviceParameter.ParameterCaption(1)) ? "" : " : " + deviceParameter.ParameterCaption(1);
                        // A parameter whose captions are both empty gets no leaf at all.
                        if (!string.IsNullOrEmpty(labelOfInfo))
                        {
                            ParameterTreeInfo deviceParameterNode = new ParameterTreeInfo(deviceParameter.Id, labelOfInfo);

                            // Code, DeviceName and Path are copied from the device parameter. Path
                            // and DeviceName are later the keys for matching trigger conditions
                            // and for value lookups.
                            TriggerParamControlInfo parameter = new TriggerParamControlInfo()
                            {
                                Code = deviceParameter.Id,
                                LongLabel = labelOfInfo,
                                DeviceName = deviceParameter.DeviceName,
                                Path = deviceParameter.Path,
                                Tooltip = Utility.GetToolTip(deviceParameter)
                            };

                            // Passing true makes GetControlType also fill HighLevel and LowLevel,
                            // both with the parameter's current raw value.
                            this.GetControlType(triggerDeviceParameter, parameter, true);
                            // Copies the freshly read levels back onto the device's own parameter
                            // object. This object is shared with the device model, so later
                            // readers of it see these values.
                            if (triggerDeviceParameter != null)
                            {
                                triggerDeviceParameter.HighLevel = parameter.HighLevel;
                                triggerDeviceParameter.LowLevel = parameter.LowLevel;
                            }

                            deviceParameterNode.Tag = parameter;
                            physicalDeviceParameters.AddChild(deviceParameterNode);
                        }
                    }
                }
            }

            // ChildParameters may be null when nothing was added. Both cases leave the group node
            // out.
            if (global.ChildParameters != null && global.ChildParameters.Count > 0)
            {
                parent.AddChild(global);
            }

            // Each child device gets a node keyed by its Id and labelled with its DeviceLabel. The
            // recursion then fills it the same way, to any depth.
            foreach (IDeviceModel childDeviceModel in iDeviceModel.DeviceModels)
            {
                ParameterTreeInfo child = new ParameterTreeInfo(childDeviceModel.Id, childDeviceModel.DeviceLabel);
                parent.AddChild(child);
                this.LoadTriggerParameter(childDeviceModel, child);
            }
        }

        /// <summary>
        /// Reads the parameter's edition attribute, named by ScopeMapping.EditParamAttribName, and
        /// derives the control settings from its data type. When DataType is null, controlInfo is
        /// left untouched. With getLevelValues false, the stored HighLevel/LowLevel are kept, which
        /// callers restoring saved conditions rely on.
        /// </summary>
        private void GetControlType(TriggerParameterInfo parameter, TriggerParamControlInfo controlInfo, bool getLevelValues)
        {
            // Throws if parameter is null. LoadTriggerParameter can pass null when a ParameterInfo
            // is not a TriggerParameterInfo.
            IExtendedAttribute attribute = parameter.Parameter.GetAttribute(parameter.ScopeMapping.EditParamAttribName);

            IDataType dataType = attribute.DataType;
            if (dataType != null)
            {
                Type baseType = dataType.GetType().BaseType;
                // Enumerated types are recognised by their base class name starting with "Enum",
                // not by a type test. Any other data type gets a text box.
                if (baseType != null && baseType.Name.StartsWith("Enum"))
                {
                    controlInfo.ValueControlType = ValueControlType.COMBOBOX;
                    var possibleValues = new System.Collections.ObjectModel.Collection<string>(this.parameterManagerService.GetPossibleValues(attribute));
                    // The item collection is replaced only when its contents differ, so an
                    // unchanged list keeps the same instance.
                    if (!Utilities.AreEnumItemsEqual(controlInfo.EnumItems, possibleValues))
                    {
                        controlInfo.EnumItems = possibleValues;
                    }
                }
                else
                {
                    controlInfo.ValueControlType = ValueControlType.TEXTBOX;
                }

                // An empty display value leaves the existing Value in place instead of blanking
                // it.
                string valueData = this.parameterManagerService.GetDisplayModeValue(attribute);
                if (!string.IsNullOrEmpty(valueData))
                {
                    controlInfo.Value = valueData;
                }

                // To get the values for Level1 & Level2
                if (getLevelValues)
                {
                    // The edit-mode value is converted to raw. Both levels then start at that one
                    // value, so a new condition begins with equal high and low thresholds.
                    string editAttribData = this.parameterManagerService.GetEditModeValueOfEditionAttribute(attribute);
                    string raw = this.parameterManagerService.GetRawValueFromEditModeValue(attribute, editAttribData);

                    // HighLevel and LowLevel end up holding the same raw string.
                    controlInfo.HighLevel = raw;
                    controlInfo.LowLevel = raw;
                }
                
                // Get DataType
                controlInfo.DataType = this.GetDataType(dataType);
            }
        }

        /// <summary>
        /// Maps a data type to the numeric width the text box accepts. The 16-bit families (plain,
        /// enum, register and mixed, signed or unsigned) give INT16 and the 32-bit ones give INT32.
        /// Anything else, including null or an 8-bit or 64-bit type, stays NEUTRAL.
        /// </summary>
        private TextBoxType GetDataType(IDataType dataType)
        {
            var currentDataType = TextBoxType.NEUTRAL;

            if (dataType != null)
            {
                // These are exact generic instantiations, so for example EnumType<byte> matches
                // neither branch.
                if (dataType is Int16Type
                        || dataType is UInt16Type
                        || dataType is EnumType<ushort>
                        || dataType is EnumType<short>
                        || dataType is RegisterDataTypeTemplate<ushort>
                        || dataType is RegisterDataTypeTemplate<short>
                        || dataType is MixedType<ushort>
                        || dataType is MixedType<short>)
                {
                    currentDataType = TextBoxType.INT16;
                }
                else if (dataType is Int32Type
                        || dataType is UInt32Type
                        || dataType is EnumType<int>
                        || dataType is EnumType<uint>
                        || dataType is RegisterDataTypeTemplate<int>
                        || dataType is RegisterDataTypeTemplate<uint>
                        || dataType is MixedType<int>
                        || dataType is MixedType<uint>)
                {
                    currentDataType = TextBoxType.INT32;
                }
            }

            return currentDataType;
        }

        /// <summary>
        /// Returns the configuration node under deviceParameterNode whose label equals nodeName,
        /// creating and attaching it on first use. This is how parameters of one configuration
        /// share a single node.
        /// </summary>
        private ParameterTreeInfo AddConfig(ParameterTreeInfo deviceParameterNode, string nodeName)
        {
            if (deviceParameterNode.ChildParameters != null)
            {
                foreach (ParameterTreeInfo child in deviceParameterNode.ChildParameters)
                {
                    // Exact, case-sensitive comparison, so labels that differ only in case become
                    // separate nodes.
                    if (child.Label.Equals(nodeName))
                    {
                        return child;
                    }
                }
            }

            var configNode = new ParameterTreeInfo { Label = nodeName };
            deviceParameterNode.AddChild(configNode);

            return configNode;
        }

        /// <summary>
        /// Delegated entirely to the active scope's trigger settings.
        /// </summary>
        public IList<ParamControlInfo> GetSelectedParameters()
        {
            return this.iScopeConfiguration.ActiveScope.Triggers.GetSelectedParameterList();
        }

        public List<ParameterInfo> GetSelectedStartStopParameters()
        {
            return this.iScopeConfiguration.ActiveScope.Triggers.GetSelectedStartStopParameterList();
        }

        #region API Methods
        /// <summary>
        /// Active scope type, passed to every lookup of a parameter by device name and path.
        /// </summary>
        private ScopeType ScopeType
        {
            get
            {
                return this.iScopeConfiguration.ActiveScopeType;
            }
        }

        /// <summary>
        /// Adds to TriggerList[0] only, the list used outside start/stop mode, and returns that
        /// list's result.
        /// </summary>
        public bool AddParameter(TriggerParamControlInfo parameterInfo)
        {
            if (parameterInfo == null)
            {
                throw new ArgumentNullException("parameterInfo");
            }

            bool result = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].AddParameter(parameterInfo);
            this.ConfigureScopeService();
            return result;
        }

        /// <summary>
        /// Start/stop variant: the first parameter goes into list 0 and the second into list 1,
        /// each at position 0.
        /// </summary>
        public bool AddParameter(TriggerParamControlInfo parameterInfo1, TriggerParamControlInfo parameterInfo2)
        {
            if (parameterInfo1 == null || parameterInfo2 == null)
            {
                throw new ArgumentNullException("parameterInfo1");
            }

            this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].AddParameter(parameterInfo1, 0);
            this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[1].AddParameter(parameterInfo2, 0);
            this.ConfigureScopeService();
            // Returns true whatever the two AddParameter calls produced.
            return true;
        }

        /// <summary>
        /// The TriggersList value is cast straight to the list index, so its numeric values must
        /// match positions in TriggerList.
        /// </summary>
        public bool RemoveParameter(TriggerParamControlInfo parameterInfo, TriggersList triggerList)
        {
            if (parameterInfo == null)
            {
                throw new ArgumentNullException("parameterInfo");
            }

            bool result = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[(int)triggerList].RemoveParameter(parameterInfo);
            this.ConfigureScopeService();
            return result;
        }

        /// <summary>
        /// In "StartStop" mode every list is searched for oldParameter. Otherwise only list 0 is
        /// searched. The result is true if any list reports a change.
        /// </summary>
        public bool ModifyParameter(TriggerParamControlInfo oldParameter, TriggerParamControlInfo newParameter)
        {
            if (oldParameter == null || newParameter == null)
            {
                throw new ArgumentNullException("newParameter");
            }

            bool result = false;
            if (this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.Mode.Id == "StartStop")
            {
                foreach (var tlist in this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList)
                {
                    // The non-short-circuit |= makes sure each list is visited even after one has
                    // already returned true.
                    result |= tlist.ModifyParameter(oldParameter, newParameter);
                }
            }
            else
            {
                result = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].ModifyParameter(oldParameter, newParameter);
            }

            this.ConfigureScopeService();

            return result;
        }

        /// <summary>
        /// START picks list 0 and any other value picks list 1.
        /// </summary>
        public bool ModifyParameter(StartStop startStop, TriggerParamControlInfo oldParameter, TriggerParamControlInfo newParameter)
        {
            if (oldParameter == null || newParameter == null)
            {
                throw new ArgumentNullException("newParameter");
            }

            bool result;
            if (startStop == StartStop.START)
            {
                result = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].ModifyParameter(oldParameter, newParameter);
            }
            else
            {
                result = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[1].ModifyParameter(oldParameter, newParameter);
            }

            this.ConfigureScopeService();
            return result;
        }

        /// <summary>
        /// Changes which trigger display is selected, then calls ConfigureScopeService.
        /// </summary>
        public void SetTriggerView(TriggerType triggerType)
        {
            this.iScopeConfiguration.ActiveScope.Triggers.SelectedDisplay = triggerType;
            this.ConfigureScopeService();
        }

        public void SetTriggerMode(EnumDataObject mode)
        {
            this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.Mode = mode;
            this.ConfigureScopeService();
        }

        /// <summary>
        /// Sets only list 0's delay. Start/stop mode uses the StartStop overload to reach list 1.
        /// </summary>
        public void SetTriggerDelay(double selectedDelay)
        {
            this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Delay = selectedDelay;
            this.ConfigureScopeService();
        }

        public void SetTriggerFilter(double selectedFilter)
        {
            this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Filter = selectedFilter;
            this.ConfigureScopeService();
        }

        /// <summary>
        /// Gathers the distinct trigger parameters of the whole device tree in depth-first order
        /// and returns the first two. With exactly one found, GetRange(0, 0) returns an empty list,
        /// and with none the list is empty too, so callers get either two entries or none.
        /// </summary>
        public List<TriggerParameterInfo> GetStartStopTriggerParameter()
        {
            List<TriggerParameterInfo> list = new List<TriggerParameterInfo>();
            this.LoadTriggerParameter(this.iDeviceParameterService.RootDeviceModel, list);

            // GetRange returns a new list, so the caller may edit the result without affecting the
            // collected one.
            if (list.Count >= 2)
            {
                return list.GetRange(0, 2);
            }
            if (list.Count == 1)
            {
                return list.GetRange(0, 0);
            }
            return list;
        }

        /// <summary>
        /// Pre-order walk: this device's parameters come before those of its children, which sets
        /// which two parameters GetStartStopTriggerParameter picks.
        /// </summary>
        private void LoadTriggerParameter(IDeviceModel deviceModel, List<TriggerParameterInfo> list)
        {
            // The foreach casts each element to TriggerParameterInfo. An element of another
            // ParameterInfo type would throw InvalidCastException.
            foreach (TriggerParameterInfo deviceParameter in deviceModel.ActiveScopeSettings.Triggers.TriggerParameters)
            {
                // Contains uses the parameter's equality, so one parameter reachable from several
                // device models is listed only once, at its first position.
                if (!list.Contains(deviceParameter))
                {
                    list.Add(deviceParameter);
                }
            }

            // Recursion depth follows the nesting of device models.
            foreach (IDeviceModel child in deviceModel.DeviceModels)
            {
                this.LoadTriggerParameter(child, list);
            }
        }

        /// <summary>
        /// START writes list 0 and any other value writes list 1. The filter overload below uses
        /// the same rule.
        /// </summary>
        public void SetTriggerDelay(StartStop startStop, double delay)
        {
            if (startStop == StartStop.START)
            {
                this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Delay = delay;
            }
            else
            {
                this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[1].Delay = delay;
            }

            this.ConfigureScopeService();
        }

        public void SetTriggerFilter(StartStop startStop, double filter)
        {
            if (startStop == StartStop.START)
            {
                this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Filter = filter;
            }
            else
            {
                this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[1].Filter = filter;
            }

            this.ConfigureScopeService();
        }

        /// <summary>
        /// Finds every condition in the chosen list whose ParameterPath and ParameterDeviceName
        /// equal the parameter's. Each match gets the parameter's enabled flag, type and levels:
        /// HighLevel goes to Value1 and LowLevel to Value2. Conditions with an empty path or device
        /// name never match.
        /// </summary>
        public void UpdateTrigger(TriggerParamControlInfo parameter, TriggersList triggersList)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            // Every matching condition is updated, not just the first one.
            foreach (TriggerCondition triggerCondition in this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[(int)triggersList].Conditions)
            {
                // The emptiness checks come first, so a null ParameterPath or ParameterDeviceName
                // is skipped before Equals is called on it.
                if (!string.IsNullOrEmpty(triggerCondition.ParameterDeviceName)
                    && !string.IsNullOrEmpty(triggerCondition.ParameterPath)
                    && triggerCondition.ParameterPath.Equals(parameter.Path)
                    && triggerCondition.ParameterDeviceName.Equals(parameter.DeviceName))
                {
                    triggerCondition.Enabled = parameter.Enabled;
                    triggerCondition.Type = parameter.Type;
                    triggerCondition.Value1 = parameter.HighLevel;
                    triggerCondition.Value2 = parameter.LowLevel;

                    // Linking the Conditions
                    if (this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.Mode.Id == "StartStop"
                        || parameter.ConditionLinkWithNext == null)
                    {
                        // Start/stop conditions are never chained, and a null
                        // ConditionLinkWithNext also ends the chain at this condition. LinkType
                        // keeps its old value in this branch.
                        triggerCondition.Linked = false;
                    }
                    else
                    {
                        // Linked and LinkType are set together, so a linked condition always
                        // carries the link type from the view.
                        triggerCondition.Linked = true;
                        triggerCondition.LinkType = parameter.ConditionLinkWithNext;
                    }
                }
            }

            this.ConfigureScopeService();
        }

        /// <summary>
        /// Acts only when the active mode Id is "StartStop". In other modes nothing changes, but
        /// ConfigureScopeService is still called.
        /// </summary>
        public void UpdateTrigger(StartStop startStop, TriggerParamControlInfo parameter)
        {
            if (this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.Mode.Id == "StartStop")
            {
                if (startStop == StartStop.START)
                {
                    foreach (TriggerCondition triggerCondition in this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Conditions)
                    {
                        if (!string.IsNullOrEmpty(triggerCondition.ParameterDeviceName)
                            && !string.IsNullOrEmpty(triggerCondition.ParameterPath)
                            && triggerCondition.ParameterPath.Equals(parameter.Path)
                            && triggerCondition.ParameterDeviceName.Equals(parameter.DeviceName))
                        {
                            triggerCondition.Enabled = parameter.Enabled;
                            // Unlike the TriggersList overload, this copies LinkType without
                            // touching Linked.
                            triggerCondition.LinkType = parameter.ConditionLinkWithNext;
                            triggerCondition.Type = parameter.Type;
                            triggerCondition.Value1 = parameter.HighLevel;
                            triggerCondition.Value2 = parameter.LowLevel;
                        }
                    }
                }
                else
                {
                    foreach (TriggerCondition triggerCondition in this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[1].Conditions)
                    {
                        if (!string.IsNullOrEmpty(triggerCondition.ParameterDeviceName)
                            && !string.IsNullOrEmpty(triggerCondition.ParameterPath)
                            && triggerCondition.ParameterPath.Equals(parameter.Path)
                            && triggerCondition.ParameterDeviceName.Equals(parameter.DeviceName))
                        {
                            triggerCondition.Enabled = parameter.Enabled;
                            triggerCondition.LinkType = parameter.ConditionLinkWithNext;
                            triggerCondition.Type = parameter.Type;
                            triggerCondition.Value1 = parameter.HighLevel;
                            triggerCondition.Value2 = parameter.LowLevel;
                        }
                    }
                }
            }

            // Runs in every mode, including when no condition was touched.
            this.ConfigureScopeService();
        }

        /// <summary>
        /// Clears only ParameterPath on every condition of every list. Device name, levels and link
        /// state stay as they are. The matching in UpdateTrigger, and the start/stop fallback
        /// below, require a non-empty path, so they then skip these conditions.
        /// </summary>
        public void RemoveAllParameters()
        {
            foreach (ScopeGUI.Architecture.ScopeModel.TriggerData triggerList in this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList)
            {
                foreach (TriggerCondition triggerCondition in triggerList.Conditions)
                {
                    // The loop variable is Architecture.ScopeModel.TriggerData, which is a
                    // different type from the ScopeData.TriggerData field.
                    triggerCondition.ParameterPath = string.Empty;
                }
            }
        }

        /// <summary>
        /// Combines the fixed capabilities from triggerData with the current selections from the
        /// active scope. Delay and filter come from list 0 only.
        /// </summary>
        public TriggerConfigData GetTriggerConfigData()
        {
            return new TriggerConfigData
                    {
                        FmkTriggerViewsList = this.iScopeConfiguration.FmkTriggerViewsList,
                        SupportedDelays = this.triggerData.SupportedDelays,
                        SupportedFilters = this.triggerData.SupportedFilters,
                        MultiTriggerSupported = this.triggerData.MultiTriggerSupported,
                        SupportedModes = this.triggerData.SupportedModes,
                        SupportedTypes = this.triggerData.SupportedTypes,
                        SupportedTriggerConditions = this.triggerData.SupportedTriggerConditions,
                        SelectedDisplay = this.iScopeConfiguration.ActiveScope.Triggers.SelectedDisplay,
                        Mode = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.Mode,
                        SelectedTriggerDelay = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Delay,
                        SelectedTriggerFilter = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Filter
                    };
        }

        /// <summary>
        /// Rebuilds one TriggerParamControlInfo per condition of list 0 that has a device name or a
        /// path, in list order, so the view can show the saved single/auto-mode conditions again.
        /// The levels come from the stored Value1/Value2.
        /// </summary>
        public IList<TriggerParamControlInfo> RestoreTheLastParametersInSingleAutoModes()
        {
            List<TriggerParamControlInfo> list = new List<TriggerParamControlInfo>();
            int index = 0;
            // index counts only the conditions that passed the test, not their positions in
            // Conditions.
            foreach (TriggerCondition triggerCondition in this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Conditions)
            {
                // The test uses OR, so a condition with only a device name or only a path is
                // restored. Its TriggerParameter is then dereferenced, so it must be set.
                if (!string.IsNullOrEmpty(triggerCondition.ParameterDeviceName)
                    || !string.IsNullOrEmpty(triggerCondition.ParameterPath))
                {
                    var info = triggerCondition.TriggerParameter;
                    string labelOfInfo = info.ParameterCaption(0);
                    labelOfInfo += string.IsNullOrEmpty(info.ParameterCaption(1)) ? "" : " : " + info.ParameterCaption(1);

                    string toolTipInfo = Utility.GetToolTip(info);
                    TriggerParamControlInfo parameter = new TriggerParamControlInfo()
                    {
                        DeviceName = triggerCondition.ParameterDeviceName,
                        Path = triggerCondition.ParameterPath,
                        Code = triggerCondition.ParameterId,
                        LongLabel = labelOfInfo,
                        HighLevel = triggerCondition.Value1,
                        LowLevel = triggerCondition.Value2,
                        Enabled = triggerCondition.Enabled,
                        Type = triggerCondition.Type,
                        ConditionLinkWithNext = triggerCondition.LinkType,
                        Tooltip = toolTipInfo
                    };

                    // false keeps the stored HighLevel/LowLevel instead of replacing them with the
                    // device's current raw value.
                    this.GetControlType(info, parameter, false);
                    list.Add(parameter);
                    // From the second restored condition on, sets Linked on Conditions[index - 1].
                    // The third match, for example, has index 2 and marks Conditions[1].
                    if(index != 0)
                    {
                        this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Conditions[index - 1].Linked = true;
                    }
                    ++index;
                }
                }

            return list;
        }

        /// <summary>
        /// Returns the start and stop parameters, start first, as a two-item list, or an empty
        /// list. If both first conditions already carry a TriggerParameter, they are rebuilt with
        /// their saved levels. Otherwise defaults are taken from the device tree, replaced by any
        /// start/stop condition that is configured, and then written into the lists.
        /// </summary>
        public IList<TriggerParamControlInfo> GetExistingParamsForStartStop()
        {
            List<TriggerParamControlInfo> list = new List<TriggerParamControlInfo>();

            // Conditions[0] of both lists is read without a check, so each list needs at least one
            // condition.
            TriggerParameterInfo info = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Conditions[0].TriggerParameter;
            TriggerCondition conditionStart = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Conditions[0];

            TriggerParameterInfo info1 = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[1].Conditions[0].TriggerParameter;
            TriggerCondition conditionStop = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[1].Conditions[0];

            // Both parameters have to be present. If only one is, the fallback branch runs.
            if (info != null && info1 != null)
            {
                string labelOfInfo = info.ParameterCaption(0);
                labelOfInfo += string.IsNullOrEmpty(info.ParameterCaption(1)) ? "" : " : " + info.ParameterCaption(1);

                string toolTipInfo = Utility.GetToolTip(info);

                TriggerParamControlInfo parameter = new TriggerParamControlInfo()
                {
                    Code = conditionStart.ParameterId,
                    LongLabel = labelOfInfo,                                        
                    Enabled = conditionStart.Enabled,
                    Type = conditionStart.Type,
                    DeviceName = conditionStart.ParameterDeviceName,
                    Path = conditionStart.ParameterPath,
                    Tooltip = toolTipInfo,
                    HighLevel = conditionStart.Value1,
                    LowLevel = conditionStart.Value2
                };

                // false keeps the saved levels from the condition.
                this.GetControlType(info, parameter, false);

                string labelOfInfo1 = info1.ParameterCaption(0);
                labelOfInfo1 += string.IsNullOrEmpty(info1.ParameterCaption(1)) ? "" : " : " + info1.ParameterCaption(1);

                string toolTipInfo1 = Utility.GetToolTip(info1);

                TriggerParamControlInfo parameter1 = new TriggerParamControlInfo()
                    {
                        Code = conditionStop.ParameterId,
                        LongLabel = labelOfInfo1,                        
                        Enabled = conditionStop.Enabled,
                        Type = conditionStop.Type,
                        DeviceName = conditionStop.ParameterDeviceName,
                        Path = conditionStop.ParameterPath,
                        Tooltip = toolTipInfo1,
                        LowLevel = conditionStop.Value2,
                        HighLevel = conditionStop.Value1
                    };

                this.GetControlType(info1, parameter1, false);

                list.Add(parameter);
                list.Add(parameter1);
            }
            else
            {
                // Gives the first two distinct device trigger parameters, or none.
                List<TriggerParameterInfo> triggerParameterList = this.GetStartStopTriggerParameter();
                TriggerCondition start = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Conditions[0];
                TriggerCondition stop = this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[1].Conditions[0];
                // Configured start and stop parameters take the place of the defaults at positions
                // 0 and 1. With defaults [A, B] and a configured start C and no stop, the list
                // becomes [C, B].
                if (!string.IsNullOrEmpty(start.ParameterDeviceName) && !string.IsNullOrEmpty(start.ParameterPath))
                {
                    if (triggerParameterList.Count > 0)
                    {
                        // The Count guards leave an empty default list empty, so nothing is built
                        // from the configured conditions alone.
                        triggerParameterList.RemoveRange(0, 1);
                        triggerParameterList.Insert(0, start.TriggerParameter);
                    }
                }

                if (!string.IsNullOrEmpty(stop.ParameterDeviceName) && !string.IsNullOrEmpty(stop.ParameterPath))
                {
                    if (triggerParameterList.Count > 1)
                    {
                        triggerParameterList.RemoveRange(1, 1);
                        triggerParameterList.Insert(1, stop.TriggerParameter);
                    }
                }

                // Anything other than exactly two entries returns an empty list.
                if (triggerParameterList.Count == 2)
                {
                    // Start Parameter
                    string labelOfInfo = triggerParameterList[0].ParameterCaption(0);
                    labelOfInfo += string.IsNullOrEmpty(triggerParameterList[0].ParameterCaption(1)) ? "" : " : " + triggerParameterList[0].ParameterCaption(1);

                    string toolTipInfo = Utility.GetToolTip(triggerParameterList[0]);
                    TriggerParamControlInfo parameter = new TriggerParamControlInfo()
                    {
                        Code = triggerParameterList[0].Id,
                        LongLabel = labelOfInfo,
                        DeviceName = triggerParameterList[0].DeviceName,
                        Path = triggerParameterList[0].Path,
                        Tooltip = toolTipInfo
                    };

                    // true reads the current raw value into both levels, because these are new
                    // conditions with no saved thresholds.
                    this.GetControlType(triggerParameterList[0], parameter, true);

                    // Stop Parameter
                    string labelOfInfo1 = triggerParameterList[1].ParameterCaption(0);
                    labelOfInfo1 += string.IsNullOrEmpty(triggerParameterList[1].ParameterCaption(1)) ? "" : " : " + triggerParameterList[1].ParameterCaption(1);

                    string toolTipInfo1 = Utility.GetToolTip(triggerParameterList[1]);
                    TriggerParamControlInfo parameter1 = new TriggerParamControlInfo()
                    {
                        Code = triggerParameterList[1].Id,
                        LongLabel = labelOfInfo1,
                        DeviceName = triggerParameterList[1].DeviceName,
                        Path = triggerParameterList[1].Path,
                        Tooltip = toolTipInfo1
                    };

                    this.GetControlType(triggerParameterList[1], parameter1, true);
                    // Writes the pair into list 0 and list 1 and calls ConfigureScopeService, so
                    // getting the defaults also stores them.
                    this.AddParameter(parameter, parameter1);

                    list.Add(parameter);
                    list.Add(parameter1);
                }
            }

            return list;
        }

        public EnumDataObject GetTriggerMode()
        {
            return this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.Mode;
        }

        public double GetTriggerDelay()
        {
            return this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Delay;
        }

        public double GetTriggerFilter()
        {
            return this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Filter;
        }

        /// <summary>
        /// Order of the array: start delay, stop delay, start filter, stop filter. Each double is
        /// boxed.
        /// </summary>
        public object GetStartStopDelayFilter()
        {
            return new object[]{
                                this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Delay,
                                this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[1].Delay,
                                this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[0].Filter,
                                this.iScopeConfiguration.ActiveScope.Triggers.ActiveTrigger.TriggerList[1].Filter
                                };
        }

        /// <summary>
        /// Looks up the trigger parameter by device name and path under the root device for the
        /// active scope type. It returns the edit-mode value of its edition attribute, or an empty
        /// string when nothing is found. The methods below use the same lookup and the same
        /// empty-string result.
        /// </summary>
        public string GetEditModeValue(ParamControlInfo controlInfo)
        {
            // Return Edit Value
            string editModeValue = string.Empty;

            TriggerParameterInfo triggerParameterInfo =
                Utility.GetParameterInfoFromDeviceModel<TriggerParameterInfo>(
                    this.iDeviceParameterService.RootDeviceModel,
                    this.ScopeType,
                    controlInfo.DeviceName,
                    controlInfo.Path) as TriggerParameterInfo;

            if (triggerParameterInfo != null)
            {
                editModeValue = this.parameterManagerService.GetEditModeValueOfEditionAttribute(triggerParameterInfo.EditValueAttribute);
            }

            return editModeValue;
        }

        /// <summary>
        /// The direction flag true asks the service to step controlInfo.Value up. The decrement
        /// method passes false.
        /// </summary>
        internal string GetIncrementedEditModeValue(ParamControlInfo controlInfo)
        {
            // Return Edit Value
            string editModeValue = string.Empty;

            TriggerParameterInfo triggerParameterInfo =
                Utility.GetParameterInfoFromDeviceModel<TriggerParameterInfo>(
                    this.iDeviceParameterService.RootDeviceModel,
                    this.ScopeType,
                    controlInfo.DeviceName,
                    controlInfo.Path) as TriggerParameterInfo;

            if (triggerParameterInfo != null)
            {
                editModeValue = this.parameterManagerService.GetEditModeIncDecrementedValue(triggerParameterInfo.EditValueAttribute, controlInfo.Value, true);
            }

            return editModeValue;
        }

        internal string GetDecrementedEditModeValue(ParamControlInfo controlInfo)
        {
            // Return Edit Value
            string editModeValue = string.Empty;

            TriggerParameterInfo triggerParameterInfo =
                Utility.GetParameterInfoFromDeviceModel<TriggerParameterInfo>(
                    this.iDeviceParameterService.RootDeviceModel,
                    this.ScopeType,
                    controlInfo.DeviceName,
                    controlInfo.Path) as TriggerParameterInfo;

            if (triggerParameterInfo != null)
            {
                editModeValue = this.parameterManagerService.GetEditModeIncDecrementedValue(triggerParameterInfo.EditValueAttribute, controlInfo.Value, false);
            }

            return editModeValue;
        }

        /// <summary>
        /// Converts the view's display value to raw through DisplayValueAttribute.
        /// </summary>
        internal string GetRawFromDisplayValue(ParamControlInfo controlInfo)
        {
            // Return Raw Value
            string rawValue = string.Empty;

            TriggerParameterInfo triggerParameterInfo =
                Utility.GetParameterInfoFromDeviceModel<TriggerParameterInfo>(
                    this.iDeviceParameterService.RootDeviceModel,
                    this.ScopeType,
                    controlInfo.DeviceName,
                    controlInfo.Path) as TriggerParameterInfo;

            if (triggerParameterInfo != null)
            {
                rawValue = this.parameterManagerService.GetRawValueFromDisplayModeValue(triggerParameterInfo.DisplayValueAttribute, controlInfo.Value);
            }

            return rawValue;
        }

        /// <summary>
        /// Converts controlInfo.RawValue, not Value, into an edit-mode string, passing an empty
        /// string as the second argument.
        /// </summary>
        public string GetEditModeValueFromRawValue(ParamControlInfo controlInfo)
        {
            // Return Edit Value
            string raw = string.Empty;

            TriggerParameterInfo triggerParameterInfo =
                Utility.GetParameterInfoFromDeviceModel<TriggerParameterInfo>(
                    this.iDeviceParameterService.RootDeviceModel,
                    this.ScopeType,
                    controlInfo.DeviceName,
                    controlInfo.Path) as TriggerParameterInfo;

            if (triggerParameterInfo != null)
            {
                raw = this.parameterManagerService.GetEditModeValueFromRawValue(triggerParameterInfo.EditValueAttribute, string.Empty, controlInfo.RawValue);
            }

            return raw;
        }

        /// <summary>
        /// Formats RawValue through EditValueAttribute, not DisplayValueAttribute.
        /// </summary>
        internal string GetDisplayValueFromRawValue(ParamControlInfo controlInfo)
        {
            // Return Show Value
            string raw = string.Empty;

            TriggerParameterInfo triggerParameterInfo =
                Utility.GetParameterInfoFromDeviceModel<TriggerParameterInfo>(
                    this.iDeviceParameterService.RootDeviceModel,
                    this.ScopeType,
                    controlInfo.DeviceName,
                    controlInfo.Path) as TriggerParameterInfo;

            if (triggerParameterInfo != null)
            {
                raw = this.parameterManagerService.GetDisplayModeValueFromRawValue(triggerParameterInfo.EditValueAttribute, string.Empty, controlInfo.RawValue);
            }

            return raw;
        }

        /// <summary>
        /// Returns a two-slot array: slot 0 holds the raw value and slot 1 the display value
        /// rebuilt from that raw value. Both slots stay null when the parameter is not found or the
        /// value is out of range, so callers test for null to reject the input.
        /// </summary>
        internal object[] OnControlValidate(ParamControlInfo controlInfo)
        {
            object[] values = new object[2];

            TriggerParameterInfo triggerParameterInfo =
                Utility.GetParameterInfoFromDeviceModel<TriggerParameterInfo>(
                    this.iDeviceParameterService.RootDeviceModel,
                    this.ScopeType,
                    controlInfo.DeviceName,
                    controlInfo.Path) as TriggerParameterInfo;

            // The range check runs first, so conversion is attempted only on accepted values.
            if (triggerParameterInfo != null
                && this.parameterManagerService.IsValueInRangeOfEditionAttribute(triggerParameterInfo.DisplayValueAttribute, controlInfo.Value))
            {
                string rawvalue = this.parameterManagerService.GetRawValueFromDisplayModeValue(triggerParameterInfo.DisplayValueAttribute, controlInfo.Value);
                // Converting back from raw gives the display form of the stored value, which may
                // differ from what was typed.
                string editvalue = this.parameterManagerService.GetDisplayModeValueFromRawValue(triggerParameterInfo.EditValueAttribute, string.Empty, rawvalue);
                values[0] = rawvalue;
                values[1] = editvalue;
            }

            return values;
        }

        #endregion API Methods

        #endregion Methodes
    }
}
