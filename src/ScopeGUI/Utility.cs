/*
 * Connects the parameters manager's device models to the scope GUI. It finds parameter infos in a
 * tree of device models, turns groups and attributes into rates, durations, presets and enum
 * items, and builds the tooltips shown for parameters. Paths are strings of segments split on '|',
 * and the helpers cut them apart at their PRM#, ATB# and CFG# markers. SaveScopeConfiguration
 * writes the slow and fast scope settings plus the user preferences to an XML file.
 * IsFileOpenOrReadOnly checks a target file, and GetFileOfTypeDialog repeats the file dialog until
 * an extension matching the filter is picked or the user gives up.
 */
namespace ScopeGUI
{
    #region using directives

    using ScopeCommon;

    using RENLAVO.FM.Architecture;

    using GUILibraryInterfaces.DialogBox;

    using ParametersManager.Valorizations;
    using ParametersManager.Architecture;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Attributes.Enum;
    using ParametersManager.Valorizations.Model;
    using ParametersManager.Valorizations.Groups;
    using ParametersManager.Valorizations.Parameters;


    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    using ArchitectureLayer.Architecture;

    using ScopeGUI.Architecture;
    using ScopeGUI.Architecture.ScopeModel;
    using ScopeGUI.Services;
    #endregion

    /// <summary>
    /// Utility
    /// </summary>
    public static class Utility
    {
        #region constants and readonly

        /// <summary>
        /// Markers inside model paths: the id of an attribute path ends before ATB, and the id of a
        /// parameter path starts after PRM.
        /// </summary>
        private const string ATB = "|ATB#";
        private const string PRM = "|PRM#";

        /// <summary>
        /// A path segment split on SEPERATOR counts as a configuration segment when it contains
        /// CFG, and its first four characters are dropped for the tooltip.
        /// </summary>
        private const string CFG = "CFG";

        private const char SEPERATOR = '|';

        /// <summary>
        /// Attribute names looked up on groups: ScopeLabel gives a displayed title and ScopeValue a
        /// number parsed as double.
        /// </summary>
        private const string _AttributeDescription = "Description";
        private const string _AttributeLabel = "ScopeLabel";
        private const string _AttributeValue = "ScopeValue";

        /// <summary>
        /// A preset subgroup whose id contains this text supplies the rate; every other subgroup
        /// supplies the duration.
        /// </summary>
        private const string _GroupRate = "Rate";

        private const string _UserSamplingSet = "UserSamplingSet";

        /// <summary>
        /// Tooltip fields in order are device name, configuration string, caption 0 and caption 1;
        /// TOOLTIP_SEPERATOR instead joins the parts of the configuration string.
        /// </summary>
        private const string TOOLTIP_FORMAT = "{0} : {1} : {2} : {3}";
        private const string TOOLTIP_SEPERATOR = ":";
        #endregion

        #region internal methods

        /// <summary>
        /// Gets the id from model attribute path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>ID</returns>
        internal static string _GetIdFromModelAttributePath(string path)
        {
            // Keeps the text before the first ATB marker, e.g. "X|ATB#VAL" gives "X". A path
            // without the marker makes IndexOf return -1, and Substring then throws
            // ArgumentOutOfRangeException.
            int i = path.IndexOf(ATB);
            return path.Substring(0, i);
        }

        /// <summary>
        /// Gets the id from parameter path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>ID</returns>
        internal static string _GetIdFromModelParameterPath(string path)
        {
            // Starts just past the first PRM marker and takes the rest, e.g. for "A|PRM#B" i = 1 +
            // 5 = 6 and l = 7 - 6 = 1, giving "B". Without the marker IndexOf gives -1, so i
            // becomes 4 and the text from index 4 on is returned, or Substring throws when the
            // path is shorter than 4 characters.
            int i = path.IndexOf(PRM) + PRM.Length;
            int l = path.Length - i;

            return path.Substring(i, l);
        }
        #endregion

        #region public methods

        /// <summary>
        /// Gets the parameter info from device model.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="deviceModelRoot">The device model root.</param>
        /// <param name="scopeType">Type of the scope.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="pmPath">The path.</param>
        /// <returns>IParameterInfo</returns>
        public static IParameterInfo GetParameterInfoFromDeviceModel<T>(IDeviceModel deviceModelRoot, ScopeType scopeType, string deviceName, string pmPath)
        {
            IParameterInfo result = null;
            // A null or empty device name or path yields null without touching the model.
            if (!string.IsNullOrEmpty(deviceName) && !string.IsNullOrEmpty(pmPath))
            {
                // A matching node ends the search here: only its own list is searched and its
                // child models are not visited, even when the path is not found.
                if (deviceModelRoot.DeviceName.Equals(deviceName))
                {
                    // Slow picks SlowScopeSettings and any other scope type uses
                    // FastScopeSettings. A T outside the four types handled by
                    // _GetParameterInfoList gives a null list, and the foreach then throws
                    // NullReferenceException.
                    foreach (IParameterInfo pmInfo in _GetParameterInfoList<T>(scopeType == ScopeType.Slow? deviceModelRoot.SlowScopeSettings : deviceModelRoot.FastScopeSettings))
                    {
                        // The first info whose Path equals pmPath wins, and later duplicates are
                        // ignored.
                        if (pmInfo.Path == pmPath)
                        {
                            result = pmInfo;
                            break;
                        }
                    }
                }
                else
                {
                    // Depth-first over the child models in order; the first non-null result from a
                    // subtree stops the loop, so when the same device name appears in two subtrees
                    // the earlier one wins.
                    foreach (IDeviceModel dmModel in deviceModelRoot.DeviceModels)
                    {
                        result = GetParameterInfoFromDeviceModel<T>(dmModel, scopeType, deviceName, pmPath);
                        if (result != null)
                        {
                            break;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the parameter info list.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="scopeSettings">The scope settings.</param>
        /// <returns>IList&lt;IParameterInfo&gt;</returns>
        internal static IList<IParameterInfo> _GetParameterInfoList<T>(ScopeSettings scopeSettings)
        {
            IList<IParameterInfo> list = null;
            // T is compared by exact type, so a subclass of one of these four types falls through
            // every branch and the method returns null.
            if (typeof(T) == typeof(ChannelParameterInfo))
            {
                list = scopeSettings.Channels.ChannelParameters;
            }
            else if (typeof(T) == typeof(CaptureDataParameterInfo))
            {
                list = scopeSettings.DataCapture.CaptureDataParameters;
            }
            else if (typeof(T) == typeof(TriggerParameterInfo))
            {
                list = scopeSettings.Triggers.TriggerParameters;
            }
            else if (typeof(T) == typeof(SettingParameterInfo))
            {
                list = scopeSettings.ConfigurableParameters;
            }
            return list;
        }

        /// <summary>
        /// Gets the index of a parameter in the model lists of a scope setting, which also keep the parameters unknown to the device model.
        /// </summary>
        /// <param name="deviceNames">The model list of the device names.</param>
        /// <param name="paths">The model list of the paths.</param>
        /// <param name="deviceName">The device name.</param>
        /// <param name="path">The path.</param>
        /// <returns>the index, -1 if not found</returns>
        public static int ModelIndexOf(ListOfStringsAttribute deviceNames, ListOfStringsAttribute paths, string deviceName, string path)
        {
            // Walks the two parallel lists only up to the shorter count, so an entry present in
            // just one list is never matched.
            for (int index = 0; index < deviceNames.Count && index < paths.Count; index++)
            {
                // Device name and path must both match at the same index, e.g. names [A, A] and
                // paths [p, q] searched for (A, q) give 1.
                if (deviceNames.GetItem(index) == deviceName && paths.GetItem(index) == path)
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gets the rate duration from group.
        /// </summary>
        /// <param name="rateDuration">The rate duration.</param>
        /// <returns>RateDuration</returns>
        public static RateDuration GetRateDurationFromGroup(IGroup rateDuration)
        {
            RateDuration result = null;
            // A null group gives a null RateDuration instead of throwing.
            if (rateDuration != null)
            {
                string title = rateDuration.GetAttribute(_AttributeLabel).AsString();

                double value = double.Parse(rateDuration.GetAttribute(_AttributeValue).AsString());
                result = new RateDuration(title, value);
            }
            return result;
        }

        /// <summary>
        /// Gets the preset from group.
        /// </summary>
        /// <param name="preset">The preset.</param>
        /// <returns>Preset</returns>
        public static Preset GetPresetFromGroup(IGroup preset)
        {
            // A null preset throws here, because unlike GetRateDurationFromGroup there is no null
            // check.
            string title = preset.GetAttribute(_AttributeLabel).AsString();
            bool userSamplingSet = preset.GetAttribute(_UserSamplingSet).AsBoolean();
            // Rate and duration stay 0 when no subgroup supplies them.
            double duration = 0;
            double rate = 0;
            foreach (IGroup group in preset.GetSubgroups())
            {
                // Contains is case-sensitive, and when several subgroups match, the last one read
                // sets the value.
                if (group.Id.Contains(_GroupRate))
                {
                    rate = double.Parse(group.GetAttribute(_AttributeValue).AsString());
                }
                else
                {
                    // Any subgroup whose id lacks Rate is read as the duration, so a further
                    // subgroup of another kind would overwrite it.
                    duration = double.Parse(group.GetAttribute(_AttributeValue).AsString());
                }
            }
            return new Preset(title, rate, duration, userSamplingSet);
        }

        /// <summary>
        /// Gets the parameter info from model.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="info">The info.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="scopeMapping">The scope mapping.</param>
        /// <returns>T</returns>
        /// <summary>
        /// Gets a group of the device's parameter models by its id.
        /// </summary>
        /// <param name="deviceParameterProvider">The device's parameters manager.</param>
        /// <param name="groupId">The group id.</param>
        /// <returns>The group, null if no model of the device holds it.</returns>
        internal static IGroup _GetGroupFromModel(IParametersManagerPort deviceParameterProvider, string groupId)
        {
            // Searches the models in the order GetModels returns them and returns the first group
            // found, so a group id present in several models resolves to the earliest.
            foreach (IModel model in deviceParameterProvider.GetModels())
            {
                IGroup group = model.GetGroup(groupId);
                if (group != null)
                {
                    return group;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the items of a group of rates, durations, delays or filters.
        /// </summary>
        internal static List<RateDuration> _GetRateDurationsFromGroup(IGroup group)
        {
            List<RateDuration> list = new List<RateDuration>();
            // A null group gives an empty list, never null, so callers can iterate the result
            // directly.
            if (group != null)
            {
                // One item per subgroup, in subgroup order, each built by GetRateDurationFromGroup
                // and so parsed with the current culture.
                foreach (IGroup item in group.GetSubgroups())
                {
                    list.Add(GetRateDurationFromGroup(item));
                }
            }
            return list;
        }

        /// <summary>
        /// Gets the scope parameter information of the parameters of a group of the device.
        /// </summary>
        internal static void _AddParameterInfosFromGroup<T>(IList<IParameterInfo> list, IGroup group, string deviceName, DeviceScopeAttributeMapping scopeMapping, Func<string, IParameter, T> create) where T : ParameterInfo
        {
            // A missing group leaves the caller's list unchanged instead of throwing.
            if (group == null)
            {
                return;
            }
            foreach (IParameter parameter in group.GetParameters())
            {
                // Appends to the list passed in. The create delegate builds the typed info from
                // the parameter id and parameter, and _GetParameterInfoFromModel then fills in the
                // device name and tooltip.
                list.Add(_GetParameterInfoFromModel(create(parameter.Id, parameter), deviceName, parameter, scopeMapping));
            }
        }

        /// <summary>
        /// Gets the items of an enumerated attribute: code value and displayed value.
        /// </summary>
        internal static List<EnumDataObject> _GetEnumDataObjects(IAttribute attribute)
        {
            List<EnumDataObject> list = new List<EnumDataObject>();
            // Any attribute that is not a UInt32EnumAttribute, null included, yields an empty
            // list.
            UInt32EnumAttribute enumAttribute = attribute as UInt32EnumAttribute;
            if (enumAttribute != null)
            {
                foreach (string displayedValue in enumAttribute.GetPossibleDisplayedValues())
                {
                    // Each displayed value is paired with the code value mapped back from it,
                    // keeping the order of GetPossibleDisplayedValues.
                    list.Add(new EnumDataObject(enumAttribute.GetCodeValueFromDisplayedValue(displayedValue), displayedValue));
                }
            }
            return list;
        }

        internal static T _GetParameterInfoFromModel<T>(T info, string deviceName, IParameter parameter, DeviceScopeAttributeMapping scopeMapping) where T : ParameterInfo
        {
            // DeviceName must be set before the tooltip is built, because GetToolTip reads it;
            // swapping these two lines would format the tooltip from the old name. The instance
            // passed in is modified and returned.
            info.DeviceName = deviceName;
            info.Tooltip = GetToolTip(info);
            return info;
        }

        /// <summary>
        /// Exmple deviceName          = "ACQUISYS$SN : AC385_v4.0 "
        /// path2                      = "CFG#0I:PRM#(DEV#0$0:CFG#0A:ATB#USER_VALUE):NA"
        /// fomt result of the ToolTip = "ACQUISYS$SN : LDEC:Value 1'&'2:NA"
        /// </summary>
        /// <param name="info">The info.</param>
        /// <returns>string</returns>
        public static string GetToolTip(IParameterInfo info)
        {
            // Removes every DEV# and turns each '$' into a space in the device name, e.g.
            // "DEV#ACQ$SN" becomes "ACQ SN"; the captions come from ParameterCaption with indexes
            // 0 and 1. A null DeviceName or Path throws.
            return string.Format(TOOLTIP_FORMAT, info.DeviceName.Replace("$", " ").Replace("DEV#", ""),
                _GetConfigStringFromPath(info.Path), info.ParameterCaption(0), info.ParameterCaption(1));
        }
        /// <summary>
        /// Gets the configuration string from path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>string</returns>
        private static string _GetConfigStringFromPath(string path)
        {
            string configString = string.Empty;
            // Example: "DEV#1|CFG#0A|CFG#0B|PRM#X" splits into four segments, and the two CFG
            // segments give "0A" and "0B". The string grows to "0A:0B:", and the trailing
            // separator is cut to leave "0A:0B".
            string[] pathArray = path.Split(SEPERATOR);
            foreach (string str in pathArray)
            {
                if (str.Contains(CFG))
                {
                    // Drops the first four characters, which is the CFG# prefix when the segment
                    // starts with it; a segment that is exactly "CFG" makes Substring throw.
                    configString += str.Substring(4, str.Length - 4) + TOOLTIP_SEPERATOR;
                }
            }
            // Removes the last separator. When no segment contains CFG the string is empty, and
            // Substring(0, -1) throws ArgumentOutOfRangeException.
            configString = configString.Substring(0, configString.Length - 1);
            return configString;
        }

        /// <summary>
        /// Saves the scope configuration.
        /// </summary>
        /// <param name="iScopeConfiguration">The i scope configuration.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="userPreference">The user preference.</param>
        /// <returns>bool</returns>
        internal static bool SaveScopeConfiguration(IScopeConfiguration iScopeConfiguration, string fileName, UserPreference userPreference)
        {
           
            // The whole document is built in memory and written once at the end, so nothing
            // reaches the file if any step before Save throws.
            XmlDocument doc = new XmlDocument();

            //(1) the xml declaration is recommended, but not mandatory
            XmlDeclaration xmldecl;
            xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", null);

            //add body
            XmlElement root = doc.CreateElement("ScopeConfig");
            // DocumentElement is still null here because root is appended later, and InsertBefore
            // with a null reference node appends, so the declaration ends up ahead of ScopeConfig.
            doc.InsertBefore(xmldecl, doc.DocumentElement);

            doc.AppendChild(root);

            #region Root
            
            // Root children are written in this order: DtmId, UsedDevices, SelectedScopeType,
            // SlowScope, FastScope, UserPreference. Each scalar is stored in a value attribute.
            XmlElement firmwareVersion = doc.CreateElement("DtmId");
            firmwareVersion.SetAttribute("value", iScopeConfiguration.DtmId);
            doc.DocumentElement.AppendChild(firmwareVersion);

            //usedDevices
            XmlElement usedDevices = doc.CreateElement("UsedDevices");
            usedDevices.SetAttribute("value", iScopeConfiguration.UsedDevices);
            doc.DocumentElement.AppendChild(usedDevices);


            //selectedScopeType
            XmlElement selectedScopeType = doc.CreateElement("SelectedScopeType");
            selectedScopeType.SetAttribute("value", iScopeConfiguration.ActiveScopeType.ToString());
            doc.DocumentElement.AppendChild(selectedScopeType);


            //scope
            for (int i = 0; i < 2; i++)
            {
                XmlElement scopeParent;
                ScopeInformation scopeInformation;
                string expertXmlElementName, standardXmlElementName, channelsXmlElementName , triggersXmlElementName ;

                if (i == 0)
                {
                    scopeParent = doc.CreateElement("SlowScope");
                    scopeInformation = iScopeConfiguration.SlowScope;

                    expertXmlElementName =   "SlowExpertTriggers";
                    standardXmlElementName = "SlowStandardTriggers";
                    channelsXmlElementName = "SlowChannels";
                    triggersXmlElementName = "SlowTriggers";

                }
                else
                {
                    scopeParent = doc.CreateElement("FastScope");
                    scopeInformation = iScopeConfiguration.FastScope;

                    expertXmlElementName =   "FastExpertTriggers";
                    standardXmlElementName = "FastStandardTriggers";
                    channelsXmlElementName = "FastChannels";
                    triggersXmlElementName = "FastTriggers";
                }
                #region Sampling
                // The order of children inside a scope follows the append sequence: Sampling,
                // ParametersSetting, CaptureData, the channels element, then the triggers element.
                XmlElement sampling = doc.CreateElement("Sampling");
                scopeParent.AppendChild(sampling);

                XmlElement selectedDuration = doc.CreateElement("SelectedDuration");
                XmlElement selectedRate = doc.CreateElement("SelectedRate");
                XmlElement selectedPresetRate = doc.CreateElement("SelectedPresetRate");
                selectedDuration.SetAttribute("value", scopeInformation.Sampling.Duration.ToString());
                selectedRate.SetAttribute("value", scopeInformation.Sampling.Rate.ToString());
                selectedPresetRate.SetAttribute("value", scopeInformation.Sampling.PresetRate);

                sampling.AppendChild(selectedDuration);
                sampling.AppendChild(selectedRate);
                sampling.AppendChild(selectedPresetRate);
                #endregion
             

                #region Settings
                XmlElement settingsParent = doc.CreateElement("ParametersSetting");
                scopeParent.AppendChild(settingsParent);


                // These element names repeat under CaptureData, so a reader must tell the lists
                // apart by their parent element.
                XmlElement parameterDeviceNamesList = doc.CreateElement("ParameterDeviceNamesList");
                XmlElement parametersList = doc.CreateElement("ParametersList");
                XmlElement parametersValues = doc.CreateElement("ParametersValues");


                // The device names, paths and values are written as the model strings held by
                // SettingsData; nothing is split or joined here.
                parameterDeviceNamesList.SetAttribute("value", scopeInformation.SettingsData.ModelParameterDeviceNamesList);
                parametersList.SetAttribute("value", scopeInformation.SettingsData.ModelParametersList);
                parametersValues.SetAttribute("value", scopeInformation.SettingsData.ModelParametersValues);

                settingsParent.AppendChild(parameterDeviceNamesList);
                settingsParent.AppendChild(parametersList);
                settingsParent.AppendChild(parametersValues);

                #endregion

                #region Data capture

                XmlElement captureDataParent = doc.CreateElement("CaptureData");
                scopeParent.AppendChild(captureDataParent);

                XmlElement captureDataEnable = doc.CreateElement("CaptureDataEnable");

                XmlElement captureDataParameterDeviceNamesList = doc.CreateElement("ParameterDeviceNamesList");
                XmlElement captureDataParameters = doc.CreateElement("ParametersList");
                XmlElement captureDataParametersValues = doc.CreateElement("ParametersValues");


                captureDataEnable.SetAttribute("value", scopeInformation.Capture.CaptureEnable.ToString());
                captureDataParameterDeviceNamesList.SetAttribute("value", scopeInformation.Capture.ModelParameterDeviceNamesList);
                captureDataParameters.SetAttribute("value", scopeInformation.Capture.ModelParametersList);
                captureDataParametersValues.SetAttribute("value", scopeInformation.Capture.ModelParametersValues);

                captureDataParent.AppendChild(captureDataEnable);
                captureDataParent.AppendChild(captureDataParameterDeviceNamesList);
                captureDataParent.AppendChild(captureDataParameters);
                captureDataParent.AppendChild(captureDataParametersValues);

                #endregion


                #region Channel 

                // Each named channel becomes an element named after ChannelName, with its device
                // name and parameter path as attributes; a name that is not a valid XML name makes
                // CreateElement throw XmlException.
                XmlElement channelParent = doc.CreateElement(channelsXmlElementName);
                foreach (ChannelInfo channelinfo in scopeInformation.Channels)
                {
                      // Channels with a null or empty name are left out, so the file holds fewer
                      // entries than the list when some slots are unnamed.
                      if (!string.IsNullOrEmpty(channelinfo.ChannelName))
                    {
                        XmlElement xmlElement = doc.CreateElement(channelinfo.ChannelName);
                        xmlElement.SetAttribute("ParameterDeviceName", channelinfo.DeviceName);
                        xmlElement.SetAttribute("ParameterPath", channelinfo.ParameterPath);
                        channelParent.AppendChild(xmlElement);
                    }
                }

                scopeParent.AppendChild(channelParent);

                #endregion

                #region Trigger

                XmlElement triggersParent = doc.CreateElement(triggersXmlElementName);
                scopeParent.AppendChild(triggersParent);

                // SelectedDisplay comes first inside the triggers element, followed by the expert
                // block and then the standard block.
                XmlElement selectedDisplay = doc.CreateElement("SelectedDisplay");
                selectedDisplay.SetAttribute("value", scopeInformation.Triggers.SelectedDisplay.ToString());
                triggersParent.AppendChild(selectedDisplay);

                XmlElement expert = doc.CreateElement(expertXmlElementName);
                triggersParent.AppendChild(expert);
                   

                XmlElement selectedMode = doc.CreateElement("SelectedMode");
                // Mode.Id is read without a null check, so a null Mode throws
                // NullReferenceException.
                selectedMode.SetAttribute("value", scopeInformation.Triggers.Expert.Mode.Id);
                expert.AppendChild(selectedMode);

                foreach (TriggerData trigger in scopeInformation.Triggers.Expert.TriggerList)
                {
                    // Each trigger becomes an element named by TriggerId that holds SelectedDelay,
                    // SelectedFilter and then one element per condition named by its Id.
                    XmlElement xmlElement = doc.CreateElement(trigger.TriggerId);
                    expert.AppendChild(xmlElement);



                    XmlElement selectedDelay = doc.CreateElement("SelectedDelay");
                    selectedDelay.SetAttribute("value", trigger.Delay.ToString());

                    XmlElement selectedFilter = doc.CreateElement("SelectedFilter");
                    selectedFilter.SetAttribute("value", trigger.Filter.ToString());

                    xmlElement.AppendChild(selectedDelay);
                    xmlElement.AppendChild(selectedFilter);
                    
                    foreach (TriggerCondition tc in trigger.Conditions)
                    {
                        // Condition children are written in this order: ParameterDeviceName,
                        // ParameterPath, Selected, Type, LinkedWithCondition, Value1, Value2.
                        XmlElement tcXmlElement = doc.CreateElement(tc.Id);
                        xmlElement.AppendChild(tcXmlElement);

                        XmlElement parameterDeviceName = doc.CreateElement("ParameterDeviceName");
                        parameterDeviceName.SetAttribute("value", tc.ParameterDeviceName);

                        XmlElement parameterPath = doc.CreateElement("ParameterPath");
                        parameterPath.SetAttribute("value", tc.ParameterPath);

                        XmlElement selected = doc.CreateElement("Selected");
                        selected.SetAttribute("value", tc.Enabled.ToString());
                        XmlElement type = doc.CreateElement("Type");
                        type.SetAttribute("value", tc.Type.Id);
                        XmlElement LinkedWithCondition = doc.CreateElement("LinkedWithCondition");
                        // LinkedWithCondition holds the link type id only when the condition is
                        // linked and has a link type; otherwise an empty string is written.
                        LinkedWithCondition.SetAttribute("value", tc.Linked && tc.LinkType != null ? tc.LinkType.Id : string.Empty);
                        XmlElement value1 = doc.CreateElement("Value1");
                        value1.SetAttribute("value", tc.Value1);
                        XmlElement value2 = doc.CreateElement("Value2");
                        value2.SetAttribute("value", tc.Value2);

                        tcXmlElement.AppendChild(parameterDeviceName);
                        tcXmlElement.AppendChild(parameterPath);
                        tcXmlElement.AppendChild(selected);
                        tcXmlElement.AppendChild(type);
                        tcXmlElement.AppendChild(LinkedWithCondition);
                        tcXmlElement.AppendChild(value1);
                        tcXmlElement.AppendChild(value2);
                    }                   
                }


                // The standard block writes the same layout as the expert block, taking its data
                // from Triggers.Standard instead of Triggers.Expert.
                XmlElement standard = doc.CreateElement(standardXmlElementName);
                triggersParent.AppendChild(standard);

                XmlElement standardMode = doc.CreateElement("SelectedMode");
                standardMode.SetAttribute("value", scopeInformation.Triggers.Standard.Mode.Id);
                standard.AppendChild(standardMode);

                foreach (TriggerData trigger in scopeInformation.Triggers.Standard.TriggerList)
                {
                    XmlElement xmlElement = doc.CreateElement(trigger.TriggerId);
                    standard.AppendChild(xmlElement);



                    XmlElement selectedDelay = doc.CreateElement("SelectedDelay");
                    selectedDelay.SetAttribute("value", trigger.Delay.ToString());

                    XmlElement selectedFilter = doc.CreateElement("SelectedFilter");
                    selectedFilter.SetAttribute("value", trigger.Filter.ToString());

                    xmlElement.AppendChild(selectedDelay);
                    xmlElement.AppendChild(selectedFilter);

                    foreach (TriggerCondition tc in trigger.Conditions)
                    {
                        XmlElement tcXmlElement = doc.CreateElement(tc.Id);
                        xmlElement.AppendChild(tcXmlElement);

                        XmlElement parameterDeviceName = doc.CreateElement("ParameterDeviceName");
                        parameterDeviceName.SetAttribute("value", tc.ParameterDeviceName);

                        XmlElement parameterPath = doc.CreateElement("ParameterPath");
                        parameterPath.SetAttribute("value", tc.ParameterPath);

                        XmlElement selected = doc.CreateElement("Selected");
                        selected.SetAttribute("value", tc.Enabled.ToString());
                        XmlElement type = doc.CreateElement("Type");
                        type.SetAttribute("value", tc.Type.Id);
                        XmlElement LinkedWithCondition = doc.CreateElement("LinkedWithCondition");
                        LinkedWithCondition.SetAttribute("value", tc.Linked && tc.LinkType != null ? tc.LinkType.Id : string.Empty);
                        XmlElement value1 = doc.CreateElement("Value1");
                        value1.SetAttribute("value", tc.Value1);
                        XmlElement value2 = doc.CreateElement("Value2");
                        value2.SetAttribute("value", tc.Value2);

                        tcXmlElement.AppendChild(parameterDeviceName);
                        tcXmlElement.AppendChild(parameterPath);
                        tcXmlElement.AppendChild(selected);
                        tcXmlElement.AppendChild(type);
                        tcXmlElement.AppendChild(LinkedWithCondition);
                        tcXmlElement.AppendChild(value1);
                        tcXmlElement.AppendChild(value2);


                       
                    }


                }
                #endregion
                // The scope element is attached to the root only after all its children are built,
                // and the slow scope lands before the fast one.
                doc.DocumentElement.AppendChild(scopeParent);
            }
            #endregion
            // User preferences are written once, not per scope.
            XmlElement userPreferenceElement = doc.CreateElement("UserPreference");

            XmlElement settingPanel = doc.CreateElement("SettingPanel");
            settingPanel.SetAttribute("Width", userPreference.SettingPanelWidth.ToString());

            XmlElement channels = doc.CreateElement("Channels");
            channels.SetAttribute("Visible", userPreference.ChannelVisible.ToString());

            // Only the active scope's channels get display entries here, unlike the channel lists
            // written for both scopes above; unnamed channels are skipped as before.
            foreach (ChannelInfo xmlElementNames in iScopeConfiguration.ActiveScope.Channels)
            {
                if (string.IsNullOrEmpty(xmlElementNames.ChannelName))
                {
                    continue;
                }
                XmlElement xmlElement = doc.CreateElement(xmlElementNames.ChannelName);
                // A channel without ChannelParamInfo is written as disabled with an empty Color,
                // so Color may be empty in the file.
                if(xmlElementNames.ChannelParamInfo != null)
                {
                    xmlElement.SetAttribute("Enabled", xmlElementNames.ChannelParamInfo.ChannelEnabled.ToString());
                    // The color is stored as the decimal text of its ToArgb integer.
                    xmlElement.SetAttribute("Color", xmlElementNames.ChannelParamInfo.ChannelColor.ToArgb().ToString());
                }
                else
                {
                    xmlElement.SetAttribute("Enabled", "False");
                    xmlElement.SetAttribute("Color", string.Empty);
                }
                channels.AppendChild(xmlElement);
            }

            XmlElement triggerElement = doc.CreateElement("Trigger");
            triggerElement.SetAttribute("Visible", userPreference.TriggerVisible.ToString());

            XmlElement settings = doc.CreateElement("ParametersSetting");
            settings.SetAttribute("Visible", userPreference.SettingsVisible.ToString());

            XmlElement capture = doc.CreateElement("Capture");
            capture.SetAttribute("Visible", userPreference.CaptureVisible.ToString());

            userPreferenceElement.AppendChild(settingPanel);
            userPreferenceElement.AppendChild(channels);
            userPreferenceElement.AppendChild(triggerElement);
            userPreferenceElement.AppendChild(settings);
            userPreferenceElement.AppendChild(capture);

            doc.DocumentElement.AppendChild(userPreferenceElement);

            // Save creates or overwrites the file, and I/O and XML errors propagate to the caller.
            doc.Save(fileName);

            // Reaching this line means the file was written; failures surface as exceptions, so
            // false is never returned.
            return true;
        }

        /// <summary>
        /// Returns a two-item status. Element 0 is true when the file is read-only or cannot be
        /// opened exclusively, and element 1 then holds a message; otherwise element 0 is false and
        /// element 1 stays null. The ref argument is never reassigned.
        /// </summary>
        public static object[] IsFileOpenOrReadOnly(ref string file)
        {
            object[] fileStatus = new object[2];
            try
            {
                // A read-only file takes the else branch with a resource message and is never
                // opened. GetAttributes throws for a missing file or a bad path, and the outer
                // catch turns that into true plus the exception message.
                if ((File.GetAttributes(file) & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                {
                    // FileShare.None asks for exclusive access, so the constructor throws while
                    // another handle on the file is open, and that exception reaches the outer
                    // catch.
                    using (FileStream stream = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None))
                    {
                        try
                        {
                            // Reading one byte checks that the stream works; on an empty file
                            // ReadByte returns -1 without throwing, so the file still counts as
                            // free.
                            stream.ReadByte();

                            fileStatus[0] = false;

                        }
                        catch (Exception ex)
                        {
                            fileStatus[0] = true;
                            fileStatus[1] = ex.Message;
                        }
                        finally
                        {
                            stream.Close();
                            stream.Dispose();
                        }
                    }
                }
                else
                {
                    fileStatus[0] = true;
                    fileStatus[1] = Properties.Resources.Exception_SaveConfig_FileReadOnly;

                }
            }
            catch (Exception ex)
            {
                fileStatus[0] = true;
                fileStatus[1] = ex.Message;
            }
            return fileStatus;
        }

        /// <summary>
        /// Shows the file dialog and returns the selected path when its extension is among those in
        /// the filter, or when the filter lists none. Returns null when the dialog is not accepted,
        /// or when the user leaves the wrong-extension message with a button other than OK.
        /// </summary>
        public static string GetFileOfTypeDialog(IFunctionsProvider functionManager, IKernel kernel, FileDialogSettings filedialogsettings)
        {
            bool acknowledged;
            do
            {
                // Each pass starts acknowledged, and only an OK on the wrong-extension message
                // clears it and shows the dialog again.
                acknowledged = true;
                object[] userData = functionManager.DisplayFileDialogBox(filedialogsettings);

                // userData[0] must be a boxed int, with 1 meaning the dialog was accepted; a null
                // result or any other code leaves acknowledged true, and the method returns null.
                if (userData != null && userData[0] != null && ((int)userData[0]) == 1)
                {
                    // The selected file comes from the settings returned by the dialog, while the
                    // extensions are parsed from the settings passed in.
                    FileDialogSettings fileDialogSettings = ((FileDialogSettings)userData[1]);

                    List<string> allowedExtensions = null;
                    try
                    {
                        string extensionText = filedialogsettings.Filter;
                        if (extensionText != null)
                        {
                            allowedExtensions = new List<string>();
                            // Collects the text after each "|*" up to the next '|' or the end,
                            // keeping the leading dot, e.g. "A|*.xml|B|*.txt" gives ".xml" and
                            // then ".txt".
                            for (int si = 0, newsi = 0; si < extensionText.Length; si = newsi)
                            {
                                // A filter with no "|*" breaks at once and leaves an empty list,
                                // which later lets any file through.
                                si = extensionText.IndexOf("|*", si);
                                if (si == -1)
                                {
                                    break;
                                }
                                si += "|*".Length;
                                newsi = extensionText.IndexOf("|", si);
                                if (newsi == -1)
                                {
                                    allowedExtensions.Add(extensionText.Substring(si));
                                    break;
                                }
                                allowedExtensions.Add(extensionText.Substring(si, newsi - si));
                            }
                        }
                    }
                    catch (ArgumentNullException)
                    {
                        // No filter has been set
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // Filter is malformed
                    }

                    // A null list (no filter) or an empty one accepts the selection without
                    // checking its extension.
                    if (allowedExtensions != null && allowedExtensions.Count > 0)
                    {
                        foreach (string extension in allowedExtensions)
                        {
                            // EndsWith is case-sensitive, so "CONFIG.XML" does not match ".xml".
                            if (fileDialogSettings.SelectedFile.EndsWith(extension))
                            {
                                return fileDialogSettings.SelectedFile;
                            }
                        }
                    }
                    else
                    {
                        return fileDialogSettings.SelectedFile;
                    }

                    // Applies the kernel's UI culture before the resource strings below are read.
                    DialogService.SetResource(kernel);
                    List<string> messageLines = new List<string>();
                    // allowedExtensions is non-empty here, since the null and empty cases returned
                    // above; the extensions are joined with '/', e.g. ".xml/.cfg".
                    string msg = string.Format(Properties.Resources.Scope_WrongExtension, fileDialogSettings.SelectedFile, string.Join("/", allowedExtensions.ToArray()));
                    messageLines.Add(msg);
                    // OK reopens the file dialog, and any other result ends the loop and returns
                    // null.
                    if (DialogService.DisplayMessageDialogBox(new RENLAVO.FM.MsgConf(RENLAVO.FM.MsgIco.Error, RENLAVO.FM.MsgStyle.Single, RENLAVO.FM.MsgBt.OKButton, Properties.Resources.Message_Title_Info), kernel, messageLines) == RENLAVO.FM.MsgBt.OKButton)
                    {
                        acknowledged = false;
                    }
                }
            } while (!acknowledged);

            return null;
        }
        #endregion
    }
}
