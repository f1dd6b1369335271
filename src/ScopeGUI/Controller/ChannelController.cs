/*
 * Connects the scope's channel slots to device parameters and passes each resulting change to the
 * view as named SendInfoToHMI messages. A parameter tree built from the device model hierarchy
 * feeds the picker. AddParameter, ModifyParameter and RemoveParameter then fill, replace or clear
 * slots of iScopeConfiguration.ActiveScope.Channels, and allocate or free traces in the matching
 * entry of ChannelLinkList. Methods that walk ActiveScope.Channels keep a running index into
 * ChannelLinkList, so the two lists must stay in the same order. Sampling setters update the
 * active scope and push the derived time window to the view, while events from the scope
 * configuration become view messages.
 */
using System;
using System.Collections.Generic;
using RENLAVO.FM;

using ScopeCommon;
using ScopeGUI.Architecture;
using ScopeGUI.IView;
using ScopeGUI.Properties;
using ScopeGUI.Services;
using ScopeGUI.Architecture.ScopeModel;

namespace ScopeGUI.Controller
{
    /// <summary>
    /// Channels are identified throughout by the pair of parameter Path and DeviceName; two
    /// channels with the same pair cannot coexist, because AddParameter refuses duplicates.
    /// </summary>
    public class ChannelController : Controller<IChannelView>
    {

        readonly ScopeData.ChannelData channelData;
        readonly IDeviceParameterService iDeviceParameterService;
        readonly IScopeConfiguration iScopeConfiguration;

        /// <summary>
        /// Segment tags looked for in a parameter's Path when the tree is built; CFGMAIN must be
        /// tested before CFG because any segment containing "CFG#Main" also contains "CFG".
        /// </summary>
        const string CFG = "CFG";
        const string CFGMAIN = "CFG#Main";
        const string MDL = "MDL";
        const string PRM = "PRM";
        /// <summary>
        /// Separates the segments of a ChannelParameterInfo.Path.
        /// </summary>
        const char SPLITTER = '|';
        /// <summary>
        /// Starts at 180 but the constructor replaces it with the configured acquisition window;
        /// SetTraceSampling multiplies the sampling rate by it for non-temporal scopes.
        /// </summary>
        double windowPoints = 180;

        public ChannelController(ScopeData.ChannelData channelData, ServiceManager serviceManager)
            : base(serviceManager)
        {
            this.channelData = channelData;
            // servicesManager is read again later when AddParameter and ModifyParameter resolve a
            // parameter from the root device model.
            this.servicesManager = serviceManager;            

            this.iDeviceParameterService = serviceManager.GetService<IDeviceParameterService>();
            this.iScopeConfiguration = serviceManager.GetService<IScopeConfiguration>();
            // Read once here, so a later change to Acquisition.WindowPoints does not reach this
            // controller.
            windowPoints = iScopeConfiguration.Acquisition.WindowPoints;
            
            // These subscriptions are how trace changes made inside the scope configuration reach
            // the view; without them, imported, updated, cleared or removed traces would never be
            // redrawn.
            iScopeConfiguration.TraceDataUpdated += new EventHandler<TraceDataUpdateEventArgs>(iScopeConfiguration_TraceDataUpdated);
            iScopeConfiguration.TraceDataPointsCleared += new EventHandler(iScopeConfiguration_TraceDataPointsCleared);
            iScopeConfiguration.KeepTraceChanged += new EventHandler<KeepTraceChangedEventArgs>(iScopeConfiguration_KeepTraceChanged);
            iScopeConfiguration.TraceImported += new EventHandler(iScopeConfiguration_TraceImported);
            iScopeConfiguration.TraceRemoved += new EventHandler<TraceRemovedEventArgs>(iScopeConfiguration_TraceRemoved);
        } 

        /// <summary>
        /// Only the trace id is forwarded; the view is expected to find and drop the matching trace
        /// itself.
        /// </summary>
        void iScopeConfiguration_TraceRemoved(object sender, TraceRemovedEventArgs e)
        {
            SendInfoToHMI("RemoveChannelTrace", e.TraceId);
        }

        /// <summary>
        /// The imported trace arrives as the sender, not in the event args; a sender of any other
        /// type is ignored.
        /// </summary>
        void iScopeConfiguration_TraceImported(object sender, EventArgs e)
        {
            TraceData data = sender as TraceData;
            if (data != null)
            {
                TraceControlInfo showTraceData = new TraceControlInfo();
                // A single space, not an empty string, is sent when the trace has no Y axis label.
                string axisLabelY = " ";
                if (!string.IsNullOrEmpty(data.AxisLabelY))
                {
                    axisLabelY = data.AxisLabelY;
                }
                showTraceData.TraceId = data.Id;
                showTraceData.AxisLabelY = axisLabelY;
                // The trace's Name is preferred as caption; an imported trace with an empty name
                // is shown under its ParameterId instead.
                showTraceData.DisplayText = string.IsNullOrEmpty(data.Name) ? data.ParameterId : data.Name;
                showTraceData.Type = data.Type;
                showTraceData.Data = data.Data;
                SendInfoToHMI("AddChannelTrace", showTraceData);
            }            
        }

        void iScopeConfiguration_KeepTraceChanged(object sender, KeepTraceChangedEventArgs e)
        {
            // The view receives a two-element array: the channel id first, then the new keep-trace
            // flag.
            SendInfoToHMI("UpdateChannelOnKeepTraceChange", new object[] {e.ChannelInfoData.Id, e.KeepTraceActive});
        }

        void iScopeConfiguration_TraceDataUpdated(object sender, TraceDataUpdateEventArgs e)
        {
            // Only the id and the new data points are sent, so labels, color and visibility
            // already shown for that trace stay as they are.
            SendInfoToHMI("UpdateTrace", new TraceControlInfo { TraceId = e.TraceId, Data = e.Data });
        }

        void iScopeConfiguration_TraceDataPointsCleared(object sender, EventArgs e)
        {
            // As with imports, the cleared trace is identified by the sender; other senders are
            // ignored.
            TraceData data = sender as TraceData;

            if (data != null)
                SendInfoToHMI("ClearDataPoints", data.Id);
        }

        /// <summary>
        /// Each call rebuilds the whole tree from the device model, so the result reflects the
        /// current device hierarchy.
        /// </summary>
        public ParameterTreeInfo GetParameterList()
        {
            return GetParameterListFromDevice();
        }

        ParameterTreeInfo GetParameterListFromDevice()
        {
            // The root node gets its label from the root device inside LoadSupportedParameters.
            ParameterTreeInfo root = new ParameterTreeInfo();            
            LoadSupportedParameters(iDeviceParameterService.RootDeviceModel, root);
            return root;
        }

        /// <summary>
        /// Recursively fills parent with one device's parameters grouped by configuration, then
        /// adds a node for each child device and recurses into it. For every channel parameter, the
        /// Path is split on '|' and read left to right: a MDL segment names the device node, a CFG
        /// segment selects or creates a configuration group, and a PRM segment adds the parameter
        /// as a leaf under the group selected so far. For example,
        /// "MDL#Pump|CFG#Main|CFG#Speed|PRM#Set" gives device node "Pump", skips "Main" and puts
        /// the parameter under group "Speed".
        /// </summary>
        static void LoadSupportedParameters(IDeviceModel iDeviceModel, ParameterTreeInfo parent)
        {
            parent.Label = iDeviceModel.DeviceLabel;
            // One device node is shared by all parameters of this device; its label ends up as the
            // last MDL segment seen across all paths.
            ParameterTreeInfo deviceParameterNode = new ParameterTreeInfo();

            foreach (ChannelParameterInfo parameter in iDeviceModel.ActiveScopeSettings.Channels.ChannelParameters)
            {
                // A fresh, unattached node per parameter: a PRM segment that appears before any
                // CFG segment in its path is added to this node, which is never linked into the
                // tree.
                ParameterTreeInfo configurationListItems = new ParameterTreeInfo();

                foreach (string item in parameter.Path.Split(SPLITTER))
                {
                    if (item.Contains(MDL))
                        deviceParameterNode.Label = item.Substring(4, item.Length - 4);

                    else if (item.Contains(CFGMAIN))
                        continue;

                    else if (item.Contains(CFG))
                        configurationListItems = AddConfig(deviceParameterNode, item.Substring(4, item.Length - 4));

                    else if (item.Contains(PRM))
                    {
                        // The label is caption 0, plus " : " and caption 1 when the second caption
                        // is non-empty; captions "Speed" and "Motor" give "Speed : Motor".
                        string longLabel = parameter.ParameterCaption(0);
                        longLabel += string.IsNullOrEmpty(parameter.ParameterCaption(1)) ? "" : " : " + parameter.ParameterCaption(1);

                        // Parameters with no caption at all are left out of the tree.
                        if (string.IsNullOrEmpty(longLabel))
                            continue;

                        ParameterTreeInfo parameterNode = new ParameterTreeInfo(parameter.Id, longLabel);
                        // The Tag carries everything the view later passes back to AddParameter,
                        // which matches channels by DeviceName and Path, so both must be copied
                        // from the parameter unchanged.
                        parameterNode.Tag = new ChannelParamControlInfo()
                                {
                                    Code = parameter.Id,
                                    LongLabel = longLabel,
                                    DeviceName = parameter.DeviceName,
                                    Path = parameter.Path,
                                    Enabled = true,
                                    Tooltip = Utility.GetToolTip(parameter)
                                };

                        configurationListItems.AddChild(parameterNode);
                    }
                }
            }

            // A device with no configuration groups gets no device-parameter node, which keeps
            // empty entries out of the picker.
            if (deviceParameterNode.ChildParameters != null && deviceParameterNode.ChildParameters.Count > 0)
            {
                parent.AddChild(deviceParameterNode);
            }

            // Child devices are always attached, even if neither they nor their descendants have
            // any parameters.
            foreach (IDeviceModel child in iDeviceModel.DeviceModels)
            {
                // The node is labelled here; the recursive call sets the same label again from the
                // child's DeviceLabel.
                ParameterTreeInfo parameterTreeNode = new ParameterTreeInfo(child.Id, child.DeviceLabel);
                parent.AddChild(parameterTreeNode);
                LoadSupportedParameters(child, parameterTreeNode);
            }
        }

        /// <summary>
        /// Finds a configuration group under the device node by exact, case-sensitive label match,
        /// or creates and attaches one, so parameters sharing a configuration segment land in one
        /// group.
        /// </summary>
        static ParameterTreeInfo AddConfig(ParameterTreeInfo deviceParameterNode, string configName)
        {
            if (deviceParameterNode.ChildParameters != null)
            {
                foreach (ParameterTreeInfo item in deviceParameterNode.ChildParameters)
                {
                    if (item.Label.Equals(configName))
                    {
                        return item;
                    }
                }
            }

            ParameterTreeInfo configurationNode = new ParameterTreeInfo();
            configurationNode.Label = configName;
            deviceParameterNode.AddChild(configurationNode);
            return configurationNode;
        }

        /// <summary>
        /// The list follows the order of the channel slots and leaves out empty slots, so its
        /// length can be smaller than the number of channels.
        /// </summary>
        public List<ParameterInfo> GetSelectedParameters()
        {
            List<ParameterInfo> selectedParams = new List<ParameterInfo>();

            foreach (ChannelInfo channel in iScopeConfiguration.ActiveScope.Channels)
            {
                if (channel.ChannelParamInfo != null)
                selectedParams.Add(channel.ChannelParamInfo);
            }

            return selectedParams;
        }

        /// <summary>
        /// Puts the parameter into the first free channel slot and returns true, or returns false
        /// when the parameter is already in use or no slot is free. A slot counts as free when both
        /// its DeviceName and ParameterPath are empty, which is the state RemoveParameter leaves
        /// behind. The slot's ChannelLinkList entry gets trace 1 bound to the parameter, plus
        /// traces 2 to 4 when keep-trace is on. The view is then sent an AddChannel message and the
        /// scope service is reconfigured.
        /// </summary>
        public bool AddParameter(ChannelParamControlInfo paramInfo)
        {
            if (paramInfo == null)
                throw new ArgumentNullException("paramInfo");
            int index = 0;
            // The duplicate check runs over every slot before any slot is changed, so a rejected
            // call leaves the configuration untouched.
            foreach (ChannelInfo channel in iScopeConfiguration.ActiveScope.Channels)
            {
                if (channel.ChannelParamInfo != null && channel.ChannelParamInfo.Path.Equals(paramInfo.Path) && channel.ChannelParamInfo.DeviceName.Equals(paramInfo.DeviceName))
                    return false;
            }

            // index counts slots in ActiveScope.Channels and is reused as the position in
            // ChannelLinkList, which relies on both lists being in the same order.
            foreach (ChannelInfo channel in iScopeConfiguration.ActiveScope.Channels)
            {
                if (string.IsNullOrEmpty(channel.DeviceName) && string.IsNullOrEmpty(channel.ParameterPath))
                {
                    channel.DeviceName = paramInfo.DeviceName;
                    channel.ParameterPath = paramInfo.Path;
                    // A fresh ChannelParameterInfo is resolved for the active scope type rather
                    // than reusing the picker's data, and the color and enabled flag chosen in the
                    // picker are copied onto it.
                    ChannelParameterInfo newChannelParamInfo = Utility.GetParameterInfoFromDeviceModel<ChannelParameterInfo>(servicesManager.GetService<IDeviceParameterService>().RootDeviceModel, iScopeConfiguration.ActiveScopeType, paramInfo.DeviceName, paramInfo.Path) as ChannelParameterInfo;
                    newChannelParamInfo.ChannelColor = paramInfo.Color;
                    newChannelParamInfo.ChannelEnabled = paramInfo.Enabled;
                    channel.ChannelParamInfo = newChannelParamInfo;
                    // Hooked so that unit changes on this parameter are passed to the view;
                    // RemoveParameter and ModifyParameter unhook it.
                    newChannelParamInfo.UnitChanged += new EventHandler<UnitChangedEventArgs>(channelParamInfo_UnitChanged);

                    // Trace slot 1 becomes the active trace before it is created, and it is the
                    // only slot bound to the parameter info.
                    iScopeConfiguration.ChannelLinkList[index].ActiveTrace = 1;
                    iScopeConfiguration.ChannelLinkList[index].AddTraceData(1, newChannelParamInfo, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);
                    // With keep-trace on, three more free traces are reserved in slots 2 to 4, so
                    // each added channel uses four traces instead of one.
                    if (iScopeConfiguration.Acquisition.KeepTrace)
                    {
                        iScopeConfiguration.ChannelLinkList[index].AddTraceData(2, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);
                        iScopeConfiguration.ChannelLinkList[index].AddTraceData(3, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);
                        iScopeConfiguration.ChannelLinkList[index].AddTraceData(4, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);
                    }

                    ChannelData tmpChannelData = iScopeConfiguration.ChannelLinkList[index];
                    TraceControlInfo showTraceData = new TraceControlInfo();
                    // Same fallbacks as for imported traces: a single space for a missing Y label,
                    // and the parameter Id when caption 0 is empty.
                    string axisLabelY = " ";
                    if (!string.IsNullOrEmpty(tmpChannelData.ActiveTraceData.AxisLabelY))
                    {
                        axisLabelY = tmpChannelData.ActiveTraceData.AxisLabelY;
                    }

                    string displayText = tmpChannelData.ChannelParamInfo.ParameterCaption(0);
                    if (string.IsNullOrEmpty(displayText))
                    {
                        displayText = tmpChannelData.ChannelParamInfo.Id;
                    }
                    showTraceData.ChannelId = tmpChannelData.Id;
                    showTraceData.DisplayText = displayText;
                    showTraceData.AxisLabelX = tmpChannelData.ActiveTraceData.AxisLabelX;
                    showTraceData.AxisLabelY = axisLabelY;
                    showTraceData.Color = tmpChannelData.ChannelParamInfo.ChannelColor;
                    showTraceData.Enabled = tmpChannelData.ChannelParamInfo.ChannelEnabled;
                    showTraceData.DeviceName = tmpChannelData.ChannelParamInfo.DeviceName;
                    showTraceData.Path = tmpChannelData.ChannelParamInfo.Path;
                    showTraceData.TraceId = tmpChannelData.ActiveTraceData.Id;
                    showTraceData.Type = tmpChannelData.ActiveTraceData.Type;
                    showTraceData.Data = tmpChannelData.ActiveTraceData.Data;
                    SendInfoToHMI("AddChannel", showTraceData);

                    // Reconfiguring the scope service after the view update makes acquisition pick
                    // up the new channel.
                    ConfigureScopeService();
                    return true;
                }
                index++;
            }
            return false;
        }
        /// <summary>
        /// Forwards the new unit together with DeviceName and Path, which is how the view finds the
        /// channel.
        /// </summary>
        void channelParamInfo_UnitChanged(object sender, UnitChangedEventArgs e)
        {
            SendInfoToHMI("ParameterUnitChanged", new TraceControlInfo { DeviceName = e.DeviceName, Path = e.Path, Unit = e.Unit });
        }

        /// <summary>
        /// Swaps the parameter of the channel matching oldParamInfo for newParamInfo in place,
        /// keeping its slot and channel id. Every trace in the slot is freed and only trace 1 is
        /// created again, so keep-trace slots 2 to 4 are not restored here. Returns false when no
        /// channel holds the old parameter; the new parameter is not checked for duplicates.
        /// </summary>
        public bool ModifyParameter(ChannelParamControlInfo oldParamInfo, ChannelParamControlInfo newParamInfo)
        {
            if (oldParamInfo == null || newParamInfo == null)
                throw new ArgumentNullException("oldParamInfo");
            int index = 0;
            foreach (ChannelInfo channel in iScopeConfiguration.ActiveScope.Channels)
            {
                if (channel.ChannelParamInfo != null)
                {
                    if (channel.ChannelParamInfo.Path.Equals(oldParamInfo.Path) && channel.ChannelParamInfo.DeviceName.Equals(oldParamInfo.DeviceName))
                    {
                        // Unhooking with a new delegate works because delegates compare equal when
                        // target and method match; without it, the replaced parameter would keep
                        // sending unit changes for this channel.
                        channel.ChannelParamInfo.UnitChanged -= new EventHandler<UnitChangedEventArgs>(channelParamInfo_UnitChanged);
                        channel.DeviceName = newParamInfo.DeviceName;
                        channel.ParameterPath = newParamInfo.Path;
                        ChannelParameterInfo newChannelParamInfo = Utility.GetParameterInfoFromDeviceModel<ChannelParameterInfo>(servicesManager.GetService<IDeviceParameterService>().RootDeviceModel, iScopeConfiguration.ActiveScopeType, newParamInfo.DeviceName, newParamInfo.Path) as ChannelParameterInfo;
                        newChannelParamInfo.UnitChanged += new EventHandler<UnitChangedEventArgs>(channelParamInfo_UnitChanged);
                        newChannelParamInfo.ChannelColor = newParamInfo.Color;
                        newChannelParamInfo.ChannelEnabled = newParamInfo.Enabled;
                        channel.ChannelParamInfo = newChannelParamInfo;

                        // The view drops the old channel before the traces are freed and
                        // re-created, then gets a fresh AddChannel under the same channel id.
                        SendInfoToHMI("RemoveChannel", new TraceControlInfo { ChannelId = iScopeConfiguration.ChannelLinkList[index].Id });
                        // ActiveTrace is reset to 0 before the traces are returned to the free
                        // pool, as RemoveParameter does.
                        iScopeConfiguration.ChannelLinkList[index].ActiveTrace = 0;
                        foreach (TraceData tmpData in iScopeConfiguration.ChannelLinkList[index].Traces)
                        {
                            if (tmpData != null)
                            {
                                // Entries of Traces can be null for slots never filled, so only
                                // existing traces are returned to the free pool.
                                iScopeConfiguration.SetFreeTraceByName(tmpData.TraceId);
                            }
                        }

                        iScopeConfiguration.ChannelLinkList[index].ActiveTrace = 1;
                        iScopeConfiguration.ChannelLinkList[index].AddTraceData(1, newChannelParamInfo, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);

                        TraceControlInfo showTraceData = new TraceControlInfo();
                        ChannelData tmpChannelData = iScopeConfiguration.ChannelLinkList[index];
                        string axisLabelY = " ";
                        if (!string.IsNullOrEmpty(tmpChannelData.ActiveTraceData.AxisLabelY))
                        {
                            axisLabelY = tmpChannelData.ActiveTraceData.AxisLabelY;
                        }

                        string displayText = tmpChannelData.ChannelParamInfo.ParameterCaption(0);
                        if (string.IsNullOrEmpty(displayText))
                        {
                            displayText = tmpChannelData.ChannelParamInfo.Id;
                        }
                        showTraceData.ChannelId = tmpChannelData.Id;
                        showTraceData.DisplayText = displayText;
                        showTraceData.AxisLabelX = tmpChannelData.ActiveTraceData.AxisLabelX;
                        showTraceData.AxisLabelY = axisLabelY;
                        showTraceData.Color = tmpChannelData.ChannelParamInfo.ChannelColor;
                        showTraceData.Enabled = tmpChannelData.ChannelParamInfo.ChannelEnabled;
                        showTraceData.DeviceName = tmpChannelData.ChannelParamInfo.DeviceName;
                        showTraceData.Path = tmpChannelData.ChannelParamInfo.Path;
                        showTraceData.TraceId = tmpChannelData.ActiveTraceData.Id;
                        showTraceData.Type = tmpChannelData.ActiveTraceData.Type;
                        showTraceData.Data = tmpChannelData.ActiveTraceData.Data;
                        SendInfoToHMI("AddChannel", showTraceData);
                        ConfigureScopeService();

                        return true;
                    }
                }
                index++;
            }

            return false;
        }

        /// <summary>
        /// Empties the channel holding the parameter, tells the view to remove it and returns all
        /// its traces to the free pool. Returns false when no channel matches.
        /// </summary>
        public bool RemoveParameter(ChannelParamControlInfo paramInfo)
        {
            if (paramInfo == null)
                throw new ArgumentNullException("paramInfo");
            int index = 0;
            foreach (ChannelInfo channel in iScopeConfiguration.ActiveScope.Channels)
            {
                if (channel.ChannelParamInfo != null)
                {
                    if (channel.ChannelParamInfo.Path.Equals(paramInfo.Path) && channel.ChannelParamInfo.DeviceName.Equals(paramInfo.DeviceName))
                    {
                        channel.ChannelParamInfo.UnitChanged -= new EventHandler<UnitChangedEventArgs>(channelParamInfo_UnitChanged);
                        // Empty DeviceName and ParameterPath are exactly what AddParameter tests
                        // to find a free slot, so this makes the slot reusable.
                        channel.DeviceName = string.Empty;
                        channel.ParameterPath = string.Empty;
                        channel.ChannelParamInfo = null;
                        SendInfoToHMI("RemoveChannel", new TraceControlInfo { ChannelId = iScopeConfiguration.ChannelLinkList[index].Id });
                        iScopeConfiguration.ChannelLinkList[index].ActiveTrace = 0;

                        foreach (TraceData tmpData in iScopeConfiguration.ChannelLinkList[index].Traces)
                        {
                            if (tmpData != null)
                            {
                                iScopeConfiguration.SetFreeTraceByName(tmpData.TraceId);
                            }
                        }

                        ConfigureScopeService();
                        return true;
                    }
                }
                index++;
            }
            return false;
        }

        /// <summary>
        /// Walks ChannelLinkList directly rather than the active scope's channels, and sends a
        /// message for every matching channel without stopping at the first.
        /// </summary>
        public void ChangeTraceSelection(string path, string deviceName, bool isSelected)
        {
            foreach (ChannelData tmpChannel in iScopeConfiguration.ChannelLinkList)
            {
                if (tmpChannel.ChannelParamInfo != null && tmpChannel.ChannelParamInfo.Path.Equals(path) && tmpChannel.ChannelParamInfo.DeviceName.Equals(deviceName))
                {
                    SendInfoToHMI("ChangeTraceSelection", new TraceControlInfo { ChannelId = tmpChannel.Id, Selected = isSelected });
                }
            }
        }

        public double GetSamplingDuration()
        {
            return iScopeConfiguration.ActiveScope.Sampling.Duration;
        }

        /// <summary>
        /// The view's time window depends on both duration and rate, so each setter pushes the
        /// window again and refreshes the description of modulate traces.
        /// </summary>
        public void SetSamplingDuration(double selectedDuration)
        {
            iScopeConfiguration.ActiveScope.Sampling.Duration = selectedDuration;
            SetTraceSampling();
            SetTraceConfigDescription();
        }

        public string PresetRate
        {
            get { return iScopeConfiguration.ActiveScope.Sampling.PresetRate; }
        }

        public double GetSamplingRate()
        {
            return iScopeConfiguration.ActiveScope.Sampling.Rate;
        }

        public void SetSamplingRate(double selectedSamplingRate)
        {
            iScopeConfiguration.ActiveScope.Sampling.Rate = selectedSamplingRate;
            SetTraceSampling();
            SetTraceConfigDescription();
        }

        /// <summary>
        /// Writes duration and rate into every modulate trace as "duration$rate"; for duration 500
        /// and rate 2 this gives "500$2". The scope service is reconfigured once for each modulate
        /// trace found.
        /// </summary>
        private void SetTraceConfigDescription()
        {
            foreach (TraceData data in iScopeConfiguration.TraceDataList)
            {
                if (data != null && data.Type == TraceType.Modulate)
                {
                    // string.Format uses the current culture here, so a fractional value may be
                    // written with a comma as decimal separator.
                    data.ConfigDescription = string.Format("{0}${1}", iScopeConfiguration.ActiveScope.Sampling.Duration, iScopeConfiguration.ActiveScope.Sampling.Rate);
                    ConfigureScopeService();
                }
            }
        }

        /// <summary>
        /// Works out the time span the view should show and sends it as one value for temporal
        /// scopes or as a pair for the others. A duration of -1 is replaced by 50 times the rate;
        /// for rate 2 that gives 100, which after division by 1000 becomes 0.1.
        /// </summary>
        private void SetTraceSampling()
        {
            double duration;
            if (iScopeConfiguration.ActiveScope.Sampling.Duration == -1)
            {
                duration = 50 * iScopeConfiguration.ActiveScope.Sampling.Rate;
            }
            else
            {
                duration = iScopeConfiguration.ActiveScope.Sampling.Duration;
            }

            // The computed duration is divided by 1000 before it is sent to the view.
            duration = duration / 1000;
            if (iScopeConfiguration.ActiveScopeType == ScopeCommon.ScopeType.Temporal)
            {
                SendInfoToHMI("SetTraceSampling", duration);
            }
            else
            {
                // For rate 2 and 180 window points this gives 2 / 1000 * 180 = 0.36, the span of
                // one window.
                double samplingDurationMS = iScopeConfiguration.ActiveScope.Sampling.Rate / 1000 * windowPoints;

                double totalDuration;
                // The second value is the whole duration, or the window span again when the
                // duration is -1.
                if (iScopeConfiguration.ActiveScope.Sampling.Duration == -1)
                {
                    totalDuration = samplingDurationMS;
                }
                else
                {
                    totalDuration = iScopeConfiguration.ActiveScope.Sampling.Duration / 1000;
                }

                SendInfoToHMI("SetTraceSamplingWindow", new object[] { samplingDurationMS, totalDuration });
            }
        }

        /// <summary>
        /// Unlike the duration and rate setters, changing the preset level only reconfigures the
        /// scope service and sends nothing to the view.
        /// </summary>
        public void SetSamplingLevel(string selectedSamplingLevel)
        {
            iScopeConfiguration.ActiveScope.Sampling.PresetRate = selectedSamplingLevel;
            ConfigureScopeService();
        }

        public void SetTraceDisplayMode(TraceDisplayType selectedDisplayMode)
        {
            // Returns early when the mode is unchanged, so the view is not redrawn for nothing.
            if (iScopeConfiguration.ActiveDisplayType == selectedDisplayMode)
                return;

            iScopeConfiguration.ActiveDisplayType = selectedDisplayMode;
            // This is the only message in the controller sent through the async variant.
            SendInfoToHMIAsync("SetTraceDisplayType", selectedDisplayMode);
        }

        /// <summary>
        /// Updates the color of the first channel matching the control info and tells the view; a
        /// parameter not in any channel is ignored.
        /// </summary>
        public void SetChannelColor(ChannelParamControlInfo controlInfo)
        {
            int index = 0;
            foreach (ChannelInfo channel in iScopeConfiguration.ActiveScope.Channels)
            {
                if (channel.ChannelParamInfo != null && channel.ChannelParamInfo.Path.Equals(controlInfo.Path) && channel.ChannelParamInfo.DeviceName.Equals(controlInfo.DeviceName))
                {
                    channel.ChannelParamInfo.ChannelColor = controlInfo.Color;
                    // The same color is written through ChannelLinkList at the same index, so both
                    // views of the channel agree.
                    iScopeConfiguration.ChannelLinkList[index].ChannelParamInfo.ChannelColor = controlInfo.Color;
                    SendInfoToHMI("ChangeTraceColor", new TraceControlInfo { ChannelId = iScopeConfiguration.ChannelLinkList[index].Id, Color = controlInfo.Color });
                    return;
                }
                index++;
            }
        }

        /// <summary>
        /// Same lookup as SetChannelColor, but for the enabled flag; the view is told through a
        /// ShowTrace message.
        /// </summary>
        public void SetChannelEnable(ChannelParamControlInfo controlInfo)
        {
            int index = 0;
            foreach (ChannelInfo channel in iScopeConfiguration.ActiveScope.Channels)
            {
                if (channel.ChannelParamInfo != null && channel.ChannelParamInfo.Path.Equals(controlInfo.Path) && channel.ChannelParamInfo.DeviceName.Equals(controlInfo.DeviceName))
                {
                    channel.ChannelParamInfo.ChannelEnabled = controlInfo.Enabled;
                    iScopeConfiguration.ChannelLinkList[index].ChannelParamInfo.ChannelEnabled = controlInfo.Enabled;
                    SendInfoToHMI("ShowTrace", new TraceControlInfo { ChannelId = iScopeConfiguration.ChannelLinkList[index].Id, Enabled = controlInfo.Enabled });
                    return;
                }
                index++;
            }
        }

        /// <summary>
        /// Returns a new control info built from the matching channel's parameter, or null if none
        /// matches; Color and Enabled are left at their defaults.
        /// </summary>
        public ChannelParamControlInfo GetParameter(string path, string deviceName)
        {
            foreach (ChannelInfo channel in iScopeConfiguration.ActiveScope.Channels)
            {
                if (channel.ChannelParamInfo != null && channel.ChannelParamInfo.Path.Equals(path) && channel.ChannelParamInfo.DeviceName.Equals(deviceName))
                {
                    return new ChannelParamControlInfo { Code = channel.ChannelParamInfo.Id, LongLabel = channel.ChannelParamInfo.LongLabel, DeviceName = channel.ChannelParamInfo.DeviceName, Path = channel.ChannelParamInfo.Path } ;
                }
            }

            return null;
        }

        /// <summary>
        /// Stores the comment on the active trace of the first matching channel; a parameter not in
        /// any channel is ignored.
        /// </summary>
        public void AddComment(ChannelParameterInfo parameter, string comment)
        {
            foreach (ChannelData tmpChannel in iScopeConfiguration.ChannelLinkList)
            {
                if (tmpChannel.ChannelParamInfo != null && tmpChannel.ChannelParamInfo.Path.Equals(parameter.Path) && tmpChannel.ChannelParamInfo.DeviceName.Equals(parameter.DeviceName))
                {
                    tmpChannel.ActiveTraceData.Comments = comment;
                    return;
                }
            }
        }

        /// <summary>
        /// Matches on the trace Id across all traces, so it also reaches traces that are not the
        /// active one of a channel.
        /// </summary>
        public void AddComment(string traceId, string comment)
        {
            foreach (TraceData tmpData in iScopeConfiguration.TraceDataList)
            {
                if (tmpData != null && tmpData.Id.Equals(traceId))
                {
                    tmpData.Comments = comment;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the active trace of the first matching channel, or null; null entries of
        /// ChannelLinkList are skipped here.
        /// </summary>
        public TraceData GetTraceData(string path, string deviceName)
        {
            foreach (ChannelData tmpChannel in iScopeConfiguration.ChannelLinkList)
            {
                if (tmpChannel != null && tmpChannel.ChannelParamInfo != null && tmpChannel.ChannelParamInfo.Path.Equals(path) && tmpChannel.ChannelParamInfo.DeviceName.Equals(deviceName))
                {
                    return tmpChannel.ActiveTraceData;
                }
            }

            return null;
        }

        /// <summary>
        /// Creates traces again for a channel whose parameter is already set, activating trace 1
        /// and adding slots 2 to 4 when keep-trace is on. Each slot is created only while the
        /// active trace is missing or not a modulate trace, and that test is read again before
        /// every slot. Unlike the overload below, it sends nothing to the view. The loop does not
        /// stop at the first match.
        /// </summary>
        public void AddChannelInfoToTrace(ChannelInfo channel)
        {
            int index = 0;
            foreach (ChannelInfo tmpChannel in iScopeConfiguration.ActiveScope.Channels)
            {
                if (tmpChannel.ChannelParamInfo != null && tmpChannel.ChannelParamInfo.Path.Equals(channel.ChannelParamInfo.Path) && tmpChannel.ChannelParamInfo.DeviceName.Equals(channel.ChannelParamInfo.DeviceName))
                {
                    iScopeConfiguration.ChannelLinkList[index].ActiveTrace = 1;

                    // Skips re-creation when the active trace is a modulate trace, so such a trace
                    // and its settings are kept.
                    if(iScopeConfiguration.ChannelLinkList[index].ActiveTraceData == null || iScopeConfiguration.ChannelLinkList[index].ActiveTraceData.Type != TraceType.Modulate)
                        iScopeConfiguration.ChannelLinkList[index].AddTraceData(1, tmpChannel.ChannelParamInfo, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);
                    
                    if (iScopeConfiguration.Acquisition.KeepTrace)
                    {
                        if (iScopeConfiguration.ChannelLinkList[index].ActiveTraceData == null || iScopeConfiguration.ChannelLinkList[index].ActiveTraceData.Type != TraceType.Modulate)
                            iScopeConfiguration.ChannelLinkList[index].AddTraceData(2, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);

                        if (iScopeConfiguration.ChannelLinkList[index].ActiveTraceData == null || iScopeConfiguration.ChannelLinkList[index].ActiveTraceData.Type != TraceType.Modulate)
                            iScopeConfiguration.ChannelLinkList[index].AddTraceData(3, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);

                        if (iScopeConfiguration.ChannelLinkList[index].ActiveTraceData == null || iScopeConfiguration.ChannelLinkList[index].ActiveTraceData.Type != TraceType.Modulate)
                            iScopeConfiguration.ChannelLinkList[index].AddTraceData(4, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);
                    }

                    ConfigureScopeService();
                }
                index++;
            }
        }

        /// <summary>
        /// Same trace re-creation as the overload above, keyed by the control info's Path and
        /// DeviceName, followed by an AddChannel message to the view.
        /// </summary>
        public void AddChannelInfoToTrace(ChannelParamControlInfo channel)
        {
            int index = 0;
            foreach (ChannelInfo tmpChannel in iScopeConfiguration.ActiveScope.Channels)
            {
                if (tmpChannel.ChannelParamInfo != null && tmpChannel.ChannelParamInfo.Path.Equals(channel.Path) && tmpChannel.ChannelParamInfo.DeviceName.Equals(channel.DeviceName))
                {
                    iScopeConfiguration.ChannelLinkList[index].ActiveTrace = 1;

                    if (iScopeConfiguration.ChannelLinkList[index].ActiveTraceData == null || iScopeConfiguration.ChannelLinkList[index].ActiveTraceData.Type != TraceType.Modulate)
                        iScopeConfiguration.ChannelLinkList[index].AddTraceData(1, tmpChannel.ChannelParamInfo, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);

                    if (iScopeConfiguration.Acquisition.KeepTrace)
                    {
                        if (iScopeConfiguration.ChannelLinkList[index].ActiveTraceData == null || iScopeConfiguration.ChannelLinkList[index].ActiveTraceData.Type != TraceType.Modulate)
                            iScopeConfiguration.ChannelLinkList[index].AddTraceData(2, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);

                        if (iScopeConfiguration.ChannelLinkList[index].ActiveTraceData == null || iScopeConfiguration.ChannelLinkList[index].ActiveTraceData.Type != TraceType.Modulate)
                            iScopeConfiguration.ChannelLinkList[index].AddTraceData(3, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);

                        if (iScopeConfiguration.ChannelLinkList[index].ActiveTraceData == null || iScopeConfiguration.ChannelLinkList[index].ActiveTraceData.Type != TraceType.Modulate)
                            iScopeConfiguration.ChannelLinkList[index].AddTraceData(4, iScopeConfiguration.GetFreeTrace(), iScopeConfiguration);
                    }

                    ChannelData tmpChannelData = iScopeConfiguration.ChannelLinkList[index];
                    TraceControlInfo showTraceData = new TraceControlInfo();
                    string axisLabelY = " ";
                    // ActiveTraceData is dereferenced without a null test here, which assumes the
                    // step above left an active trace.
                    if (!string.IsNullOrEmpty(tmpChannelData.ActiveTraceData.AxisLabelY))
                    {
                        axisLabelY = tmpChannelData.ActiveTraceData.AxisLabelY;
                    }

                    string displayText = tmpChannelData.ChannelParamInfo.ParameterCaption(0);
                    if (string.IsNullOrEmpty(displayText))
                    {
                        displayText = tmpChannelData.ChannelParamInfo.Id;
                    }
                    showTraceData.ChannelId = tmpChannelData.Id;
                    showTraceData.DisplayText = displayText;
                    showTraceData.AxisLabelX = tmpChannelData.ActiveTraceData.AxisLabelX;
                    showTraceData.AxisLabelY = axisLabelY;
                    // Color and enabled state come from the caller's control info rather than from
                    // the stored parameter info, unlike AddParameter.
                    showTraceData.Color = channel.Color;
                    showTraceData.Enabled = channel.Enabled;
                    showTraceData.DeviceName = tmpChannelData.ChannelParamInfo.DeviceName;
                    showTraceData.Path = tmpChannelData.ChannelParamInfo.Path;
                    showTraceData.TraceId = tmpChannelData.ActiveTraceData.Id;
                    showTraceData.Type = tmpChannelData.ActiveTraceData.Type;
                    showTraceData.Data = tmpChannelData.ActiveTraceData.Data;
                    SendInfoToHMI("AddChannel", showTraceData);
                    
                    ConfigureScopeService();
                }
                index++;
            }
        }

        /// <summary>
        /// Opens the comment dialog for the active trace of the channel named by Path and
        /// DeviceName. Returns false only when no such trace exists; once a trace is found it
        /// returns true, whether the comment was saved, the dialog was cancelled or the dialog
        /// could not be shown.
        /// </summary>
        internal bool AddComment(TraceControlInfo traceControlInfo)
        {
            TraceData traceData = GetTraceData(traceControlInfo.Path, traceControlInfo.DeviceName);
            if (traceData != null)
            {
                // The current comment is passed in so the dialog opens prefilled.
                object[] result = DialogService.ShowDialog("AddTraceComment", kernel, traceData.Comments);
                // A null result means the dialog panel could not be shown; the user gets a warning
                // box instead, and the comment is left unchanged.
                if (result == null)
                {
                    DialogService.SetResource(kernel);
                    List<string> messages = new List<string>();
                    messages.Add(string.Format(Resources.Exception_DialogPanelNotDefined, "AddTraceComment"));
                    DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Warning, MsgStyle.ApplicationModal, MsgBt.OK, Resources.Message_Title_Error), kernel, messages);
                    return true;
                }
                // The dialog's answer is the first element of the result: an array whose first
                // item is the action and whose second is the edited text.
                object[] dialogAnswer = result[0] as object[];

                if (dialogAnswer == null)
                    return true;

                if (dialogAnswer.Length == 0)
                    return true;

                string action = dialogAnswer[0] as string;
                if (action != null)
                {
                    // Only "OK" saves the text; any other action leaves the comment unchanged.
                    if (action.Equals("OK"))
                    {
                        traceData.Comments = dialogAnswer[1] as string;
                    }
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same dialog flow as the AddComment overload above, but the trace is looked up by id in
        /// the scope configuration and nothing is returned.
        /// </summary>
        internal void AddCommentTrace(string traceId)
        {
            TraceData traceData = iScopeConfiguration.GetTraceData(traceId);

            if (traceData != null)
            {
                object[] result = DialogService.ShowDialog("AddTraceComment", kernel, traceData.Comments);
                if (result == null)
                {
                    DialogService.SetResource(kernel);
                    List<string> messages = new List<string>();
                    messages.Add(string.Format(Resources.Exception_DialogPanelNotDefined, "AddTraceComment"));
                    DialogService.DisplayMessageDialogBox(new MsgConf(MsgIco.Warning, MsgStyle.ApplicationModal, MsgBt.OK, Resources.Message_Title_Error), kernel, messages);
                    return;
                }

                object[] dialogAnswer = result[0] as object[];

                if (dialogAnswer == null)
                    return;

                if (dialogAnswer.Length == 0)
                    return;

                string action = dialogAnswer[0] as string;
                // Calling Equals on the literal means a null action simply counts as not "OK".
                if ("OK".Equals(action))
                {
                    traceData.Comments = dialogAnswer[1] as string;
                }
            }
        }
    }
}
