/*
 * Builds and keeps the scope view's state from the "ScopeDataPM" model of the parameters manager.
 * This state covers the trigger enum option lists, the DtmId, UsedDevices and SelectedScopeType
 * attributes, the slow and fast ScopeInformation, a list of channel links and a fixed pool of
 * TraceData slots. Each slot's Type (Free, Active or Import) records who holds it: GetFreeTrace
 * and ImportTrace claim slots, and the SetFree methods, SetTraceDataToFree and ActiveScopeType
 * release them. LoadModel has to run before most other members, because it assigns the attributes,
 * scopes and lists they use. Events from every TraceData are raised again through this object, and
 * traces saved to XML can be read back into Import slots.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using ScopeCommon;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Services;
using ArchitectureLayer.Architecture;
using ParametersManager.Valorizations.Groups;

namespace ScopeGUI.Architecture.ScopeModel
{
    /// <summary>
    /// Provides extended properties for user interface (UI) configuration to a scope.
    /// </summary>
    /// <remarks>It is the main orchestrator used throughout the scope view. Upon any changes
    /// it initiates actions and distributes them among the relevant class objects.</remarks>
    public sealed class ScopeConfiguration : IScopeConfiguration, IDisposable
    {
        /// <summary>
        /// Relative path; the constructor combines it with dataFolderPath to give
        /// scopeConfigurationFileSchemaPath.
        /// </summary>
        private const string _ScopeTraceDataSchemaPath = @".\data\Schemas\DtmFmk\DeviceDomain\ScopeGUI\TraceData.xsd";
        private readonly IParametersManagerPort scopeParameter;
        private ScopeAcquisition acquisition;
        private ScopeCommon.TraceDisplayType activeDisplayType;
        private ScopeCommon.ScopeType activeScopeType;
        /// <summary>
        /// Starts empty with room for 40 entries; LoadModel appends one ChannelData per parameter
        /// of the "ScopeTraceChannelLinks" configuration.
        /// </summary>
        private List<ChannelData> channelLinkList = new List<ChannelData>(40);
        private string dtmId;
        private ScopeInformation fastScope;
        private ScopeCommon.FftSettings fftSetting;
        private bool keepTrace;
        /// <summary>
        /// The SelectedScopeType attribute; the ActiveScopeType setter writes each change back
        /// through it.
        /// </summary>
        private IAttribute selectedScope;
        private ScopeInformation slowScope;
        /// <summary>
        /// Pool of trace slots, one per parameter of the "ScopeTraces" configuration; slots are
        /// reused by changing their Type and are not added or removed one by one.
        /// </summary>
        private List<TraceData> traceDataList = new List<TraceData>(40);
        private string usedDevices;
        private readonly string scopeConfigurationFileSchemaPath;
        private readonly ServiceManager servicesManager;
        private IAttribute dtmIdAttribute;
        private IAttribute usedDeviceAttribute;
        private IKernel kernel;
        private UInt32EnumAttribute fmkTriggerViews;
        private List<EnumDataObject> fmkTriggerViewsList;
        private UInt32EnumAttribute fmkTriggerConditionType;
        private List<EnumDataObject> fmkTriggerConditionTypeList;
        private UInt32EnumAttribute fmkTriggerMultiConditionLinks;
        private List<EnumDataObject> fmkTriggerMultiConditionLinksList;
        private UInt32EnumAttribute fmkTriggerMode;
        /// <summary>
        /// The four trigger enum attributes and their option lists are rebuilt together in
        /// LoadModel and ReLoadModel(bool); ReLoadModel() rebuilds all but the trigger views.
        /// </summary>
        private List<EnumDataObject> fmkTriggerModeList;

        /// <summary>
        /// Signals the <see cref="KeepTrace"/> status change.
        /// </summary>
        public event EventHandler<KeepTraceChangedEventArgs> KeepTraceChanged = delegate {};

        /// <summary>
        /// Signals the <see cref="Trace"/> is imported.
        /// </summary>
        public event EventHandler TraceImported = delegate { };

        /// <summary>
        /// Raised again from every TraceData subscribed in LoadModel or ReLoadModel(bool), with
        /// that TraceData as sender, while lockObject is held.
        /// </summary>
        public event EventHandler<TraceDataUpdateEventArgs> TraceDataUpdated = delegate { };
        /// <summary>
        /// Raised again from every subscribed TraceData, keeping the original sender and arguments.
        /// </summary>
        public event EventHandler TraceDataPointsCleared = delegate { };
        /// <summary>
        /// Raised by GetFreeTrace when it takes over an imported trace's slot, carrying the Id of
        /// that slot.
        /// </summary>
        public event EventHandler<TraceRemovedEventArgs> TraceRemoved = delegate { };

        /// <summary>
        /// Only stores its dependencies and the schema path; no model data is read until LoadModel
        /// is called.
        /// </summary>
        public ScopeConfiguration(IParametersManagerPort scopeParameter, string dataFolderPath, ServiceManager servicesManager, IKernel kernel)
        {
            this.servicesManager = servicesManager;

            Stopwatch bt = new Stopwatch();
            bt.Start();

            this.kernel = kernel;

            // Path.Combine appends the relative schema path, so the schema is looked up under
            // dataFolderPath.
            scopeConfigurationFileSchemaPath = Path.Combine(dataFolderPath, _ScopeTraceDataSchemaPath);
            this.scopeParameter = scopeParameter;
        }

        /// <summary>
        /// Assigned in LoadModel and the ReLoadModel overloads; the setter only stores the value
        /// and doesn't rebuild channel links.
        /// </summary>
        public ScopeInformation FastScope
        {
            get
            {
                return fastScope;
            }
            set
            {
                fastScope = value;
            }
        }

        public ScopeInformation SlowScope
        {
            get
            {
                return slowScope;
            }
            set
            {
                slowScope = value;
            }
        }

        /// <summary>
        /// The setter writes through to dtmIdAttribute, which LoadModel or ReLoadModel(bool) must
        /// have assigned from the ScopeConfig configuration first.
        /// </summary>
        public string DtmId
        {
            get
            {
                return dtmId;
            }
            set
            {
                dtmId = value;
                dtmIdAttribute.ChangeFrom(this, dtmId);
            }
        }

        /// <summary>
        /// Holds a comma-separated device list, kept up to date by AddToUsedDevices and
        /// RemovedFromUsedDevices; like DtmId, the setter needs the attribute from LoadModel.
        /// </summary>
        public string UsedDevices
        {
            get
            {
                return usedDevices;
            }
            set
            {
                usedDevices = value;
                usedDeviceAttribute.ChangeFrom(this, usedDevices);
            }
        }

        /// <summary>
        /// Side effects run only on a real change: the new value is written to the
        /// SelectedScopeType attribute, every channel link's ActiveTrace goes back to 0 and every
        /// trace slot becomes Free. Links are not rebuilt here, so RelinkChannels has to follow
        /// before the channels show traces again.
        /// </summary>
        public ScopeCommon.ScopeType ActiveScopeType
        {
            get
            {
                return activeScopeType;
            }
            set
            {
                if (activeScopeType != value)
                {
                    activeScopeType = value;
                    selectedScope.ChangeFrom(this, activeScopeType);
                    for (int i = 0; i < ChannelLinkList.Count; i++)
                    {
                        ChannelLinkList[i].ActiveTrace = 0;
                    }
                    foreach (TraceData traceData in traceDataList)
                    {
                        if (traceData != null)
                        {
                            traceData.Type = ScopeCommon.TraceType.Free;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any scope type other than Slow selects the fast scope; both scopes are null until
        /// LoadModel has run.
        /// </summary>
        public ScopeInformation ActiveScope
        {
            get
            {
                if (activeScopeType != ScopeCommon.ScopeType.Slow)
                {
                    return fastScope;
                }
                return slowScope;
            }
        }

        /// <summary>
        /// Replacing the list doesn't subscribe to the new TraceData events, which only LoadModel
        /// and ReLoadModel(bool) do.
        /// </summary>
        public List<TraceData> TraceDataList
        {
            get
            {
                return traceDataList;
            }
            set
            {
                traceDataList = value;
            }
        }

        public List<ChannelData> ChannelLinkList
        {
            get
            {
                return channelLinkList;
            }
            set
            {
                channelLinkList = value;
            }
        }

        public ScopeAcquisition Acquisition
        {
            get
            {
                return acquisition;
            }
        }

        /// <summary>
        /// Serializes the raising of TraceDataUpdated in traceData_TraceDataUpdated, so subscribers
        /// get one update at a time even when several traces raise at once.
        /// </summary>
        private readonly object lockObject = new Object();

        /// <summary>
        /// Enabling claims three extra slots per channel that has parameter info, at trace
        /// positions 2, 3 and 4, next to the live trace at position 1. Disabling tells listeners
        /// and then makes each such channel drop those traces. An unchanged value returns at once,
        /// so neither branch runs twice.
        /// </summary>
        public bool KeepTrace
        {
            get
            {
                return keepTrace;
            }
            set
            {
                if (keepTrace == value)
                {
                    return;
                }
                keepTrace = value;
                if (keepTrace)
                {
                    foreach (ChannelData item in ChannelLinkList)
                    {
                        if (item.ChannelParamInfo == null)
                        {
                            continue;
                        }

                        // GetFreeTrace returns null once the pool is used up, and that null is
                        // passed on as it is. For example, 5 linked channels need 15 free or
                        // import slots on top of their live traces.
                        item.AddTraceData(2, GetFreeTrace(), this);
                        item.AddTraceData(3, GetFreeTrace(), this);
                        item.AddTraceData(4, GetFreeTrace(), this);

                        KeepTraceChanged(this, new KeepTraceChangedEventArgs(item, keepTrace));
                    }
                }
                else
                {
                    foreach (ChannelData item in ChannelLinkList)
                    {
                        if (item.ChannelParamInfo == null)
                        {
                            continue;
                        }

                        // Listeners are notified before RemoveKeepTraceData runs on the channel.
                        if (KeepTraceChanged != null)
                        {
                            KeepTraceChanged(this, new KeepTraceChangedEventArgs(item, keepTrace));
                        }

                        item.RemoveKeepTraceData();

                    }
                }
            }
        }

        /// <summary>
        /// Does the same work as setting KeepTrace to true but skips the unchanged-value check. It
        /// can therefore claim the keep traces again while KeepTrace is already true, for example
        /// after ActiveScopeType has freed every slot. When KeepTrace is false it does nothing.
        /// </summary>
        public void ReconfigureKeepTrace()
        {
            if (keepTrace)
            {
                foreach (ChannelData item in ChannelLinkList)
                {
                    if (item.ChannelParamInfo == null)
                    {
                        continue;
                    }

                    item.AddTraceData(2, GetFreeTrace(), this);
                    item.AddTraceData(3, GetFreeTrace(), this);
                    item.AddTraceData(4, GetFreeTrace(), this);

                    KeepTraceChanged(this, new KeepTraceChangedEventArgs(item, keepTrace));
                }
            }
        }

        /// <summary>
        /// The setter runs every time, even for an unchanged value, and pushes the display type to
        /// every slot, whatever its Type.
        /// </summary>
        public ScopeCommon.TraceDisplayType ActiveDisplayType
        {
            get
            {
                return activeDisplayType;
            }
            set
            {
                activeDisplayType = value;
                foreach (TraceData item in traceDataList)
                {
                    item.TraceDisplayType = activeDisplayType;
                }
            }
        }

        /// <summary>
        /// Created on first read with the arguments 0, 128 and FftDisplayMode.Rms when none was
        /// set; setting null makes the next read create it again.
        /// </summary>
        public ScopeCommon.FftSettings FftSetting
        {
            get
            {
                if (fftSetting == null)
                {
                    fftSetting = new ScopeCommon.FftSettings(0, 128, ScopeCommon.FftDisplayMode.Rms);
                }
                return fftSetting;
            }
            set
            {
                fftSetting = value;
            }
        }

        public List<EnumDataObject> FmkTriggerViewsList
        {
            get { return fmkTriggerViewsList; }
        }

        public UInt32EnumAttribute FmkTriggerConditionType
        {
            get
            {
                return fmkTriggerConditionType;
            }
        }

        public List<EnumDataObject> FmkTriggerConditionTypeList
        {
            get { return fmkTriggerConditionTypeList; }
        }

        public List<EnumDataObject> FmkTriggerMultiConditionLinksList
        {
            get { return fmkTriggerMultiConditionLinksList; }
        }

        public UInt32EnumAttribute FmkTriggerMultiConditionLinks
        {
            get
            {
                return fmkTriggerMultiConditionLinks;
            }
        }

        public List<EnumDataObject> FmkTriggerModeList
        {
            get { return fmkTriggerModeList; }
        }

        public UInt32EnumAttribute FmkTriggerMode
        {
            get
            {
                return fmkTriggerMode;
            }
        }

        /// <summary>
        /// Claims a slot for a channel. The first Free slot in list order becomes Active. If there
        /// is none, the first Import slot is taken over and TraceRemoved is raised for it. For
        /// example, types [Active, Import, Free] give the third slot, and [Active, Import, Active]
        /// give the second after the event. The result is null when no slot is Free or Import.
        /// </summary>
        public TraceData GetFreeTrace()
        {
            foreach (var traceItem in TraceDataList)
            {
                if (traceItem.Type == ScopeCommon.TraceType.Free)
                {
                    traceItem.Type = ScopeCommon.TraceType.Active;
                    return traceItem;
                }
            }

            //Couldn't find any free traces. Look for import traces and delete one, if any
            foreach (var traceItem in TraceDataList)
            {
                if (traceItem.Type == ScopeCommon.TraceType.Import)
                {
                    // The slot is marked Free before TraceRemoved is raised, so handlers see it as
                    // Free, and Active only after they have run.
                    traceItem.Type = ScopeCommon.TraceType.Free;
                    if (TraceRemoved != null)
                    {
                        TraceRemoved(this, new TraceRemovedEventArgs(traceItem.Id));
                    }
                    traceItem.Type = ScopeCommon.TraceType.Active;
                    return traceItem;
                }
            }

            //Still couldn't find any traces. It's completely used by Bak, Prev and Keep
            return null;
        }

        /// <summary>
        /// Loads the <see cref="Trace"/>s from file io to configurations.
        /// Call this method when the ScopeViewer initial is to import the imported traces from application shutdown.
        /// </summary>
        /// <param name="fileName">file name to import</param>
        /// <returns>true for success, false otherwise</returns>
        public bool ImportTrace(string fileName)
        {
            // An empty name throws ArgumentNullException as well, while a name for a missing file
            // only returns false.
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName", "Provide the valid file name");
            }

            if (!File.Exists(fileName))
            {
                return false;
            }

            // With XmlResolver set to null the reader doesn't fetch external resources such as
            // DTDs; the using block closes the file on every path, including exceptions.
            using (XmlReader reader = new XmlTextReader(fileName) { XmlResolver = null })
            {
                // A new reader has an empty Name before its first Read, so this moves the reader
                // onto the first ScopeTraces element.
                if (reader.Name != "ScopeTraces")
                {
                    reader.ReadToFollowing("ScopeTraces"); //file opened at the root node
                }
                // ReadSubtree keeps LoadTraces inside the ScopeTraces element, so content after it
                // is never read.
                return LoadTraces(reader.ReadSubtree());
            }
        }

        /// <summary>
        /// Loads the imported <see cref="Trace"/>s to GUI.
        /// </summary>
        /// <param name="reader">the reader to get the traceDatas</param>
        private bool LoadTraces(XmlReader reader)
        {
            // Each TraceDatas element gets its own Import slot. When the pool has no Free slot
            // left, the method returns false, and the traces loaded before that stay in their
            // Import slots.
            while (reader.ReadToFollowing("TraceDatas"))
            {
                // Unlike GetFreeTrace, this claims only Free slots and never takes over a trace
                // that is already imported.
                int index = ImportTrace();
                if (index != -1)
                {
                    LoadTrace(reader.ReadSubtree(), index);
                    
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the "value" attribute of each known element into the slot and ignores any other
        /// element. Fields the file doesn't contain keep whatever that slot held before it was
        /// freed.
        /// </summary>
        private void LoadTrace(XmlReader reader, int index)
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    switch (reader.Name)
                    {
                        case "ParameterDeviceName":
                            TraceDataList[index].ParameterDeviceName = reader.GetAttribute("value");
                            break;
                        case "ParameterPath":
                            TraceDataList[index].ParameterPath = reader.GetAttribute("value");
                            break;
                        case "Name":
                            TraceDataList[index].Name = reader.GetAttribute("value");
                            break;
                        case "Trace":
                            // GetDataPoints throws if the value is missing or has no parsable
                            // header, and the exception leaves the slot marked Import.
                            TraceDataList[index].RealData = GetDataPoints(reader.GetAttribute("value"));
                            break;
                        case "Comment":
                            TraceDataList[index].Comments = reader.GetAttribute("value");
                            break;
                        case "ConfigDescription":
                            TraceDataList[index].ConfigDescription = reader.GetAttribute("value");
                            break;
                        case "ParametersSettingsValues":
                            TraceDataList[index].ParametersSettingsValues = reader.GetAttribute("value");
                            break;
                        case "ParametersSettingsDeviceNames":
                            TraceDataList[index].ParametersSettingsDeviceNames = reader.GetAttribute("value");
                            break;
                        case "ParametersSettingsPath":
                            TraceDataList[index].ParametersSettingsPaths = reader.GetAttribute("value");
                            break;
                        case "UnitXLabel":
                            TraceDataList[index].AxisLabelX = reader.GetAttribute("value");
                            break;
                        case "UnitYLabel":
                            TraceDataList[index].AxisLabelY = reader.GetAttribute("value");
                            break;

                        default:
                            break;
                    }
                }
            }
            // The imported TraceData is passed as the event sender, and the event fires only after
            // the whole subtree has been read.
            TraceImported(traceDataList[index], EventArgs.Empty);
        }

        /// <summary>
        /// Reads a string of the form "[resolution]" followed by "(x;y)" pairs into a map from x to
        /// y. For example, "[0.5](1.0;2.0)(1.5;-3)" gives {1.0: 2.0, 1.5: -3}.
        /// </summary>
        private Dictionary<double, double> GetDataPoints(string dataPoints)
        {
            Dictionary<double, double> pointList = new Dictionary<double, double>();
            double resolution;
            // For "[0.5](...)", IndexOf("]") is 4 and Substring(1, 3) yields "0.5". This header is
            // parsed with the current culture, unlike the points, and a header that doesn't parse
            // throws InvalidDataException. A string with no ']' makes Substring throw
            // ArgumentOutOfRangeException instead.
            if (!double.TryParse(dataPoints.Substring(1, dataPoints.IndexOf("]") - 1), out resolution))
            {
                throw new InvalidDataException();
            }

            // X and Y each match an optional minus sign, digits, any one character and digits
            // again, so "(1.5;-2.25)" gives X "1.5" and Y "-2.25".
            Regex regExObj = new Regex(@"\(((?<X>-{0,1}\d*.\d*);(?<Y>-{0,1}\d*.\d*))\)");
            MatchCollection mathCol = regExObj.Matches(dataPoints);
            foreach (Match match in mathCol)
            {
                // if sucessfull then add to the datapoints for plotting
                if (match.Success)
                {
                    string strX = match.Groups["X"].Value;
                    string strY = match.Groups["Y"].Value;
                    double x;
                    // Points are parsed with the invariant culture, so a dot is the decimal
                    // separator whatever the system locale.
                    bool successX = double.TryParse(strX, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out x);
                    double y;
                    bool successY = double.TryParse(strY, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out y);

                    // A pair that fails to parse is skipped, and for a repeated x only the first y
                    // is kept.
                    if (successX && successY && !pointList.ContainsKey(x))
                    {
                        pointList.Add(x, y);
                    }
                }
            }
            return pointList;
        }

        /// <summary>
        /// Checks if the traceId has been active in the any of the channel links
        /// </summary>
        /// <param name="traceId">The id of the active trace</param>
        /// <returns>True if the traceid has been active</returns>
        public bool IsActiveTrace(string traceId, out ChannelData channelData)
        {
            bool found = false;
            channelData = null;
            // The loop doesn't stop at the first match, so when several channels show the same
            // trace, the last one is returned through channelData.
            foreach (ChannelData channel in channelLinkList)
            {
                if (channel != null)
                {
                    // Compares with the active trace's Id; channels with no active trace are
                    // passed over.
                    if (channel.ActiveTraceData != null && channel.ActiveTraceData.Id.Equals(traceId))
                    {
                        found = true;
                        channelData = channel;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Looks inside the Trace data list and sets the type to free for the given reference id (the trace counter id).
        /// </summary>
        /// <param name="traceId">the trace counter id</param>
        public void SetFreeTraceById(string traceId)
        {
            // Only the first slot with a matching Id is freed. The channel links are not changed,
            // and an unknown Id does nothing.
            foreach (TraceData traceData in TraceDataList)
            {
                if (traceData.Id.Equals(traceId))
                {
                    traceData.Type = ScopeCommon.TraceType.Free;
                    return;
                }
            }
        }

        /// <summary>
        /// Looks inside the Trace data list and sets the type to free for the given trace name.
        /// </summary>
        /// <param name="traceName">the trace name</param>
        public void SetFreeTraceByName(string traceName)
        {
            foreach (TraceData traceData in TraceDataList)
            {
                // Matches against each slot's TraceId, not its Name, and frees only the first
                // match.
                if (traceData.TraceId.Equals(traceName))
                {
                    traceData.Type = ScopeCommon.TraceType.Free;
                    return;
                }
            }
        }

        /// <summary>
        /// An index outside the list throws ArgumentOutOfRangeException; a null entry is ignored.
        /// </summary>
        public void SetFreeTrace(int traceIndex)
        {
            if (traceDataList[traceIndex] != null)
            {
                traceDataList[traceIndex].Type = ScopeCommon.TraceType.Free;
            }
        }

        /// <summary>
        /// Frees every slot the channel links hold and resets their ActiveTrace to 0. It then gives
        /// each active-scope channel that has parameter info a new live trace at position 1. Slots
        /// not held by any link, such as Import slots, keep their Type.
        /// </summary>
        public void RelinkChannels()
        {
            int channelIndex = 0;
            for (; channelIndex < ChannelLinkList.Count; channelIndex++)
            {
                ChannelLinkList[channelIndex].ActiveTrace = 0;
                foreach (TraceData item in ChannelLinkList[channelIndex].Traces)
                {
                    if (item != null)
                    {
                        item.Type = ScopeCommon.TraceType.Free;
                    }
                }
            }
            channelIndex = 0;

            // ActiveScope.Channels and ChannelLinkList are paired by position, so ChannelLinkList
            // needs at least as many entries as the active scope has channels.
            foreach (ChannelInfo channel in ActiveScope.Channels)
            {
                // The index still advances for skipped channels to keep the pairing. For example,
                // channels [A, no parameter, C] link traces to entries 0 and 2, and entry 1 keeps
                // ActiveTrace 0.
                if (channel.ChannelParamInfo == null) //Don't bother, no parameter attached to this extended channel info
                {
                    channelIndex++;
                    continue;
                }
                ChannelLinkList[channelIndex].ActiveTrace = 1;
                ChannelLinkList[channelIndex].AddTraceData(1, channel.ChannelParamInfo, GetFreeTrace(), this);
                channelIndex++;
            }
        }

        /// <summary>
        /// Imports the trace to the next available free trace
        /// </summary>
        /// <returns>The index of the free trace which is available</returns>
        private int ImportTrace()
        {
            // count follows the position in the list, so the returned value can index
            // TraceDataList directly in LoadTrace; -1 means that no slot is Free.
            int count = 0;
            foreach (TraceData traceData in TraceDataList)
            {
                if (traceData.Type == ScopeCommon.TraceType.Free)
                {
                    traceData.Type = ScopeCommon.TraceType.Import;
                    return count;
                }
                count++;
            }
            return -1;
        }

        /// <summary>
        /// Reads the whole configuration in a fixed order: trigger option lists, ScopeConfig
        /// attributes, both scopes, channel links, trace slots, live traces and acquisition. If the
        /// model is missing, nothing is set; if ScopeConfig is missing, only the trigger lists are
        /// set.
        /// </summary>
        public void LoadModel()
        {
            IModel sModel = scopeParameter.GetModel("ScopeDataPM");

            if (sModel == null)
            {
                return;
            }

            // get trigger enum attributes
            IGroup triggerGroup = sModel.GetGroup("TriggerSpecifications");

            // fmk Trigger Views
            fmkTriggerViews = triggerGroup.GetAttribute("TriggerViews") as UInt32EnumAttribute;

            // Only TriggerViews may be absent or of another type. The other three trigger
            // attributes must exist as UInt32EnumAttribute, because their methods are called on
            // the result of the cast.
            if (fmkTriggerViews != null)
            {
                IEnumerable<string> triggerViewsValueList = fmkTriggerViews.GetPossibleDisplayedValues();

                fmkTriggerViewsList = new List<EnumDataObject>();

                // fill properties fmk Trigger Views list
                foreach (string triggerViewsDisplayedValue in triggerViewsValueList)
                {
                    string triggerViewsValue = fmkTriggerViews.GetCodeValueFromDisplayedValue(triggerViewsDisplayedValue);

                    // The label address is built from the code value, for example code value V
                    // gives "...|ATB#V_Label"; a missing label attribute leaves the option with an
                    // empty label.
                    IAttribute triggerViews = scopeParameter.GetAttribute("MDL#ScopeDataPM|TYP#Enum_TriggerViews|ATB#" + triggerViewsValue + "_Label");

                    string triggerViewsLabel = triggerViews != null ? triggerViews.AsString() : string.Empty;

                    EnumDataObject triggerViewsItem = new EnumDataObject(triggerViewsValue, triggerViewsLabel);

                    fmkTriggerViewsList.Add(triggerViewsItem);
                }
            }

            // fmk Trigger condition types
            fmkTriggerConditionType = triggerGroup.GetAttribute("TriggerConditionType") as UInt32EnumAttribute;

            IEnumerable<string> triggerConditionTypeValueList = fmkTriggerConditionType.GetPossibleDisplayedValues();

            fmkTriggerConditionTypeList = new List<EnumDataObject>();

            // fill properties fmk Trigger Condition Types list
            foreach (string triggerConditionTypeDisplayedValue in triggerConditionTypeValueList)
            {
                string triggerConditionTypeValue = fmkTriggerConditionType.GetCodeValueFromDisplayedValue(triggerConditionTypeDisplayedValue);

                IAttribute triggerConditionType = scopeParameter.GetAttribute("MDL#ScopeDataPM|TYP#Enum_TriggerConditionsTypes|ATB#" + triggerConditionTypeValue + "_Label");

                string triggerConditionTypeLabel = triggerConditionType != null ? triggerConditionType.AsString() : string.Empty;

                EnumDataObject triggerConditionTypeItem = new EnumDataObject(triggerConditionTypeValue, triggerConditionTypeLabel);

                fmkTriggerConditionTypeList.Add(triggerConditionTypeItem);
            }

            // fmk Trigger condition multi condition links
            fmkTriggerMultiConditionLinks = triggerGroup.GetAttribute("MultiConditionLinks") as UInt32EnumAttribute;

            IEnumerable<string> triggerMulitConditionLinksValueList = fmkTriggerMultiConditionLinks.GetPossibleDisplayedValues();

            fmkTriggerMultiConditionLinksList = new List<EnumDataObject>();

            // fill properties fmk Trigger Multi Condition Links list
            foreach (string triggerMultiConditionLinksDisplayedValue in triggerMulitConditionLinksValueList)
            {
                string triggerMultiConditionLinksValue = fmkTriggerMultiConditionLinks.GetCodeValueFromDisplayedValue(triggerMultiConditionLinksDisplayedValue);

                IAttribute triggerMultiConditionLinks = scopeParameter.GetAttribute("MDL#ScopeDataPM|TYP#Enum_TriggerConditionsLinks|ATB#" + triggerMultiConditionLinksValue + "_Label");

                string triggerMultiConditionLinksLabel = triggerMultiConditionLinks != null ? triggerMultiConditionLinks.AsString() : string.Empty;

                EnumDataObject triggerMultiConditionLinksItem = new EnumDataObject(triggerMultiConditionLinksValue, triggerMultiConditionLinksLabel);

                fmkTriggerMultiConditionLinksList.Add(triggerMultiConditionLinksItem);
            }

            // fmk Trigger modes
            fmkTriggerMode = triggerGroup.GetAttribute("TriggerMode") as UInt32EnumAttribute;

            IEnumerable<string> triggerModeValueList = fmkTriggerMode.GetPossibleDisplayedValues();

            fmkTriggerModeList = new List<EnumDataObject>();

            // fill properties fmk Trigger Modes list
            foreach (string triggerModeDisplayedValue in triggerModeValueList)
            {
                string triggerModeValue = fmkTriggerMode.GetCodeValueFromDisplayedValue(triggerModeDisplayedValue);

                IAttribute triggerMode = scopeParameter.GetAttribute("MDL#ScopeDataPM|TYP#Enum_TriggerModes|ATB#" + triggerModeValue + "_Label");

                string triggerModeLabel = triggerMode != null ? triggerMode.AsString() : string.Empty;

                EnumDataObject triggerModeItem = new EnumDataObject(triggerModeValue, triggerModeLabel);

                FmkTriggerModeList.Add(triggerModeItem);
            }

            IConfiguration sConfiguration = sModel.GetConfiguration("ScopeConfig");

            if (sConfiguration == null)
            {
                return;
            }
            dtmIdAttribute = sConfiguration.GetAttribute("DtmId");
            dtmId = dtmIdAttribute.AsString();
            usedDeviceAttribute = sConfiguration.GetAttribute("UsedDevices");
            usedDevices = usedDeviceAttribute.AsString();
            selectedScope = sConfiguration.GetAttribute("SelectedScopeType");
            // Only the exact text of ScopeType.Fast selects Fast, and any other value gives Slow.
            // The field is set directly, so the ActiveScopeType setter's write-back and slot
            // freeing don't run here.
            activeScopeType = selectedScope.AsString().Equals(ScopeCommon.ScopeType.Fast.ToString()) ? ScopeCommon.ScopeType.Fast : ScopeCommon.ScopeType.Slow;

            // Both scopes must exist before the live-trace loop below, which reads
            // ActiveScope.Channels.
            SlowScope = new ScopeInformation(ScopeCommon.ScopeType.Slow, scopeParameter, servicesManager);
            FastScope = new ScopeInformation(ScopeCommon.ScopeType.Fast, scopeParameter, servicesManager);
            // The ScopeTraces and ScopeTraceChannelLinks configurations must exist, because
            // GetParameters is called on them directly.
            IList<IParameter> traceDataSourceList = sModel.GetConfiguration("ScopeTraces").GetParameters();
            IList<IParameter> traceChannelLinkSourceList = sModel.GetConfiguration("ScopeTraceChannelLinks").GetParameters();

            // Entries are appended to the current list without clearing it, so calling LoadModel a
            // second time adds a second set. ReLoadModel(bool) clears the list first.
            for (int channelCounter = 0; channelCounter < traceChannelLinkSourceList.Count; channelCounter++)
            {
                ChannelData channelItem = new ChannelData(traceChannelLinkSourceList[channelCounter]);
                ChannelLinkList.Add(channelItem);
            }

            for (int traceCounter = 0; traceCounter < traceDataSourceList.Count; traceCounter++)
            {
                TraceData traceItem = new TraceData(traceDataSourceList[traceCounter], this.servicesManager);
                TraceDataList.Add(traceItem);
                // Subscribing here is what makes TraceDataUpdated and TraceDataPointsCleared on
                // this object carry the events of each slot.
                traceItem.TraceDataUpdated += traceData_TraceDataUpdated;
                traceItem.TraceDataPointsCleared += traceData_TraceDataPointsCleared;
            }

            int index = 0;
            // Gives the first live traces in the same way as the second loop of RelinkChannels:
            // position 1 of each linked channel takes the next free slot.
            foreach (ChannelInfo item in ActiveScope.Channels)
            {
                if (item.ChannelParamInfo == null) //Don't bother, no parameter attached to this extended channel info
                {
                    index++;
                    continue;
                }
                ChannelLinkList[index].ActiveTrace = 1;

                ChannelLinkList[index].AddTraceData(1, item.ChannelParamInfo, GetFreeTrace(), this);
                index++;
            }

            // Acquisition is created only here; neither ReLoadModel overload replaces it.
            acquisition = new ScopeAcquisition(sModel.GetConfiguration("ScopeAcquisition"));
        }


        /// <summary>
        /// Flushes the trace data and sets them free again
        /// </summary>
        public void SetTraceDataToFree()
        {
            // Every slot becomes Free, including Import slots, but TraceRemoved is not raised and
            // channel links keep their references.
            foreach (TraceData traceData in TraceDataList)
            {
                traceData.Type = ScopeCommon.TraceType.Free;
            }
        }

        /// <summary>
        /// Repeats LoadModel, but unsubscribes from the old trace slots and clears both lists
        /// before filling them again, and keeps the existing acquisition. It also sets
        /// ActiveScopeType through the property, so a changed scope type is written back and resets
        /// the old links and slots before they are cleared.
        /// </summary>
        public void ReLoadModel(bool complete)
        {
            IModel sModel = scopeParameter.GetModel("ScopeDataPM");

            if (sModel == null)
            {
                return;
            }

            // get trigger enum attributes
            IGroup triggerGroup = sModel.GetGroup("TriggerSpecifications");

            // fmk Trigger Views
            fmkTriggerViews = triggerGroup.GetAttribute("TriggerViews") as UInt32EnumAttribute;

            if (fmkTriggerViews != null)
            {
                IEnumerable<string> triggerViewsValueList = fmkTriggerViews.GetPossibleDisplayedValues();

                fmkTriggerViewsList = new List<EnumDataObject>();

                // fill properties fmk Trigger Views list
                foreach (string triggerViewsDisplayedValue in triggerViewsValueList)
                {
                    string triggerViewsValue = fmkTriggerViews.GetCodeValueFromDisplayedValue(triggerViewsDisplayedValue);

                    IAttribute triggerViews = scopeParameter.GetAttribute("MDL#ScopeDataPM|TYP#Enum_TriggerViews|ATB#" + triggerViewsValue + "_Label");

                    string triggerViewsLabel = triggerViews != null ? triggerViews.AsString() : string.Empty;

                    EnumDataObject triggerViewsItem = new EnumDataObject(triggerViewsValue, triggerViewsLabel);

                    fmkTriggerViewsList.Add(triggerViewsItem);
                }
            }

            // fmk Trigger condition types
            fmkTriggerConditionType = triggerGroup.GetAttribute("TriggerConditionType") as UInt32EnumAttribute;

            IEnumerable<string> triggerConditionTypeValueList = fmkTriggerConditionType.GetPossibleDisplayedValues();

            fmkTriggerConditionTypeList = new List<EnumDataObject>();

            // fill properties fmk Trigger Condition Types list
            foreach (string triggerConditionTypeDisplayedValue in triggerConditionTypeValueList)
            {
                string triggerConditionTypeValue = fmkTriggerConditionType.GetCodeValueFromDisplayedValue(triggerConditionTypeDisplayedValue);

                IAttribute triggerConditionType = scopeParameter.GetAttribute("MDL#ScopeDataPM|TYP#Enum_TriggerConditionsTypes|ATB#" + triggerConditionTypeValue + "_Label");

                string triggerConditionTypeLabel = triggerConditionType != null ? triggerConditionType.AsString() : string.Empty;

                EnumDataObject triggerConditionTypeItem = new EnumDataObject(triggerConditionTypeValue, triggerConditionTypeLabel);

                fmkTriggerConditionTypeList.Add(triggerConditionTypeItem);
            }

            // fmk Trigger condition multi condition links
            fmkTriggerMultiConditionLinks = triggerGroup.GetAttribute("MultiConditionLinks") as UInt32EnumAttribute;

            IEnumerable<string> triggerMulitConditionLinksValueList = fmkTriggerMultiConditionLinks.GetPossibleDisplayedValues();

            fmkTriggerMultiConditionLinksList = new List<EnumDataObject>();

            // fill properties fmk Trigger Multi Condition Links list
            foreach (string triggerMultiConditionLinksDisplayedValue in triggerMulitConditionLinksValueList)
            {
                string triggerMultiConditionLinksValue = fmkTriggerMultiConditionLinks.GetCodeValueFromDisplayedValue(triggerMultiConditionLinksDisplayedValue);

                IAttribute triggerMultiConditionLinks = scopeParameter.GetAttribute("MDL#ScopeDataPM|TYP#Enum_TriggerConditionsLinks|ATB#" + triggerMultiConditionLinksValue + "_Label");

                string triggerMultiConditionLinksLabel = triggerMultiConditionLinks != null ? triggerMultiConditionLinks.AsString() : string.Empty;

                EnumDataObject triggerMultiConditionLinksItem = new EnumDataObject(triggerMultiConditionLinksValue, triggerMultiConditionLinksLabel);

                fmkTriggerMultiConditionLinksList.Add(triggerMultiConditionLinksItem);
            }

            // fmk Trigger modes
            fmkTriggerMode = triggerGroup.GetAttribute("TriggerMode") as UInt32EnumAttribute;

            IEnumerable<string> triggerModeValueList = fmkTriggerMode.GetPossibleDisplayedValues();

            fmkTriggerModeList = new List<EnumDataObject>();

            // fill properties fmk Trigger Modes list
            foreach (string triggerModeDisplayedValue in triggerModeValueList)
            {
                string triggerModeValue = fmkTriggerMode.GetCodeValueFromDisplayedValue(triggerModeDisplayedValue);

                IAttribute triggerMode = scopeParameter.GetAttribute("MDL#ScopeDataPM|TYP#Enum_TriggerModes|ATB#" + triggerModeValue + "_Label");

                string triggerModeLabel = triggerMode != null ? triggerMode.AsString() : string.Empty;

                EnumDataObject triggerModeItem = new EnumDataObject(triggerModeValue, triggerModeLabel);

                FmkTriggerModeList.Add(triggerModeItem);
            }

            IConfiguration sConfiguration = sModel.GetConfiguration("ScopeConfig");

            if (sConfiguration == null)
            {
                return;
            }

            dtmIdAttribute= sConfiguration.GetAttribute("DtmId");
            dtmId = dtmIdAttribute.AsString();
            usedDeviceAttribute = sConfiguration.GetAttribute("UsedDevices");
            usedDevices = usedDeviceAttribute.AsString();
            selectedScope = sConfiguration.GetAttribute("SelectedScopeType");
            // Going through the property writes to selectedScope only when the value differs; for
            // the new SelectedScopeType attribute read just above, that write only repeats what
            // was read.
            ActiveScopeType = selectedScope.AsString().Equals(ScopeCommon.ScopeType.Fast.ToString()) ? ScopeCommon.ScopeType.Fast : ScopeCommon.ScopeType.Slow;

            SlowScope = new ScopeInformation(ScopeCommon.ScopeType.Slow, scopeParameter, servicesManager);
            FastScope = new ScopeInformation(ScopeCommon.ScopeType.Fast, scopeParameter, servicesManager);
            IList<IParameter> traceDataSourceList = sModel.GetConfiguration("ScopeTraces").GetParameters();
            IList<IParameter> traceChannelLinkSourceList = sModel.GetConfiguration("ScopeTraceChannelLinks").GetParameters();

            // Reloaded, the model's channel links and traces replace those read before (not added after them).
            foreach (TraceData previousTrace in TraceDataList)
            {
                previousTrace.TraceDataUpdated -= traceData_TraceDataUpdated;
                previousTrace.TraceDataPointsCleared -= traceData_TraceDataPointsCleared;
            }
            TraceDataList.Clear();
            ChannelLinkList.Clear();

            for (int channelCounter = 0; channelCounter < traceChannelLinkSourceList.Count; channelCounter++)
            {
                ChannelData channelItem = new ChannelData(traceChannelLinkSourceList[channelCounter]);
                ChannelLinkList.Add(channelItem);
            }

            for (int traceCounter = 0; traceCounter < traceDataSourceList.Count; traceCounter++)
            {
                TraceData traceItem = new TraceData(traceDataSourceList[traceCounter], this.servicesManager);
                TraceDataList.Add(traceItem);
                traceItem.TraceDataUpdated += traceData_TraceDataUpdated;
                traceItem.TraceDataPointsCleared += traceData_TraceDataPointsCleared;
            }

            // The channel links were just rebuilt, so every linked channel starts with a live
            // trace taken from the new pool.
            int index = 0;
            foreach (ChannelInfo item in ActiveScope.Channels)
            {
                if (item.ChannelParamInfo == null) //Don't bother, no parameter attached to this extended channel info
                {
                    index++;
                    continue;
                }
                ChannelLinkList[index].ActiveTrace = 1;

                ChannelLinkList[index].AddTraceData(1, item.ChannelParamInfo, GetFreeTrace(), this);
                index++;
            }
        }

       
        /// <summary>
        /// A lighter reload: only the condition type, multi-condition link and mode lists and
        /// FastScope are rebuilt. Trigger views, SlowScope, the ScopeConfig attributes, channel
        /// links and trace slots stay as they were.
        /// </summary>
        public void ReLoadModel()
        {
            IModel sModel = scopeParameter.GetModel("ScopeDataPM");

            if (sModel == null)
            {
                return;
            }

            // get trigger enum attributes
            IGroup triggerGroup = sModel.GetGroup("TriggerSpecifications");

            // fmk Trigger condition types
            fmkTriggerConditionType = triggerGroup.GetAttribute("TriggerConditionType") as UInt32EnumAttribute;

            IEnumerable<string> triggerConditionTypeValueList = fmkTriggerConditionType.GetPossibleDisplayedValues();

            fmkTriggerConditionTypeList = new List<EnumDataObject>();

            // fill properties fmk Trigger Condition Types list
            foreach (string triggerConditionTypeDisplayedValue in triggerConditionTypeValueList)
            {
                string triggerConditionTypeValue = fmkTriggerConditionType.GetCodeValueFromDisplayedValue(triggerConditionTypeDisplayedValue);

                IAttribute triggerConditionType = scopeParameter.GetAttribute("MDL#ScopeDataPM|TYP#Enum_TriggerConditionsTypes|ATB#" + triggerConditionTypeValue + "_Label");

                string triggerConditionTypeLabel = triggerConditionType != null ? triggerConditionType.AsString() : string.Empty;

                EnumDataObject triggerConditionTypeItem = new EnumDataObject(triggerConditionTypeValue, triggerConditionTypeLabel);

                fmkTriggerConditionTypeList.Add(triggerConditionTypeItem);
            }

            // fmk Trigger condition multi condition links
            fmkTriggerMultiConditionLinks = triggerGroup.GetAttribute("MultiConditionLinks") as UInt32EnumAttribute;

            IEnumerable<string> triggerMulitConditionLinksValueList = fmkTriggerMultiConditionLinks.GetPossibleDisplayedValues();

            fmkTriggerMultiConditionLinksList = new List<EnumDataObject>();

            // fill properties fmk Trigger Multi Condition Links list
            foreach (string triggerMultiConditionLinksDisplayedValue in triggerMulitConditionLinksValueList)
            {
                string triggerMultiConditionLinksValue = fmkTriggerMultiConditionLinks.GetCodeValueFromDisplayedValue(triggerMultiConditionLinksDisplayedValue);

                IAttribute triggerMultiConditionLinks = scopeParameter.GetAttribute("MDL#ScopeDataPM|TYP#Enum_TriggerConditionsLinks|ATB#" + triggerMultiConditionLinksValue + "_Label");

                string triggerMultiConditionLinksLabel = triggerMultiConditionLinks != null ? triggerMultiConditionLinks.AsString() : string.Empty;

                EnumDataObject triggerMultiConditionLinksItem = new EnumDataObject(triggerMultiConditionLinksValue, triggerMultiConditionLinksLabel);

                fmkTriggerMultiConditionLinksList.Add(triggerMultiConditionLinksItem);
            }

            // fmk Trigger modes
            fmkTriggerMode = triggerGroup.GetAttribute("TriggerMode") as UInt32EnumAttribute;

            IEnumerable<string> triggerModeValueList = fmkTriggerMode.GetPossibleDisplayedValues();

            fmkTriggerModeList = new List<EnumDataObject>();

            // fill properties fmk Trigger Modes list
            foreach (string triggerModeDisplayedValue in triggerModeValueList)
            {
                string triggerModeValue = fmkTriggerMode.GetCodeValueFromDisplayedValue(triggerModeDisplayedValue);

                IAttribute triggerMode = scopeParameter.GetAttribute("MDL#ScopeDataPM|TYP#Enum_TriggerModes|ATB#" + triggerModeValue + "_Label");

                string triggerModeLabel = triggerMode != null ? triggerMode.AsString() : string.Empty;

                EnumDataObject triggerModeItem = new EnumDataObject(triggerModeValue, triggerModeLabel);

                FmkTriggerModeList.Add(triggerModeItem);
            }

            IConfiguration sConfiguration = sModel.GetConfiguration("ScopeConfig");

            if (sConfiguration == null)
            {
                return;
            }

            // Only the fast scope is recreated, and only when ScopeConfig exists.
            FastScope = new ScopeInformation(ScopeCommon.ScopeType.Fast, scopeParameter, servicesManager);
        }

        /// <summary>
        /// Copies the active scope's parameter paths, device names and values into the live trace
        /// of each channel. Any exception is swallowed, so a failure partway leaves some traces
        /// updated and others not.
        /// </summary>
        public void UpdateTraceDataParameterSettings()
        {
            try
            {
                string parameterPathList = ActiveScope.SettingsData.ModelParametersList;
                string parameterDeviceNameList = ActiveScope.SettingsData.ModelParameterDeviceNamesList;
                string parameterValueList = ActiveScope.SettingsData.ModelParametersValues;

                foreach (ChannelData item in ChannelLinkList)
                {
                    // Skips channels with no live trace and those whose trace slot is no longer
                    // Active, such as a freed one.
                    if (item.ActiveTraceData == null || item.ActiveTraceData.Type != ScopeCommon.TraceType.Active)
                    {
                        continue;
                    }

                    item.ActiveTraceData.ParametersSettingsPaths = parameterPathList;
                    item.ActiveTraceData.ParametersSettingsDeviceNames = parameterDeviceNameList;
                    item.ActiveTraceData.ParametersSettingsValues = parameterValueList;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps the original TraceData as sender, so subscribers can tell which slot was cleared.
        /// </summary>
        private void traceData_TraceDataPointsCleared(object sender, EventArgs e)
        {
            TraceDataPointsCleared(sender, e);
        }

        private void traceData_TraceDataUpdated(object sender, TraceDataUpdateEventArgs e)
        {
            // Subscribers run inside the lock, so a handler that waits on another thread raising
            // TraceDataUpdated would block until this one returns.
            lock (lockObject)
            {
                TraceDataUpdated(sender, e);
            }
        }

        /// <summary>
        /// Returns the TraceData object based on the Trace data id
        /// </summary>
        /// <param name="traceId">the trace has to be searched</param>
        /// <returns>the trace data object for which the trace id is searched</returns>
        public TraceData GetTraceData(string traceId)
        {
            // Returns the first slot whose Id matches, or null; the slot's Type is not checked.
            foreach (TraceData traceItem in traceDataList)
            {
                if (traceItem.Id.Equals(traceId))
                {
                    return traceItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Adds the device name to the used devices
        /// </summary>
        /// <param name="deviceName">Device to be added</param>
        public void AddToUsedDevices(string deviceName)
        {
            // Empty names are ignored. usedDevices has to be set, which LoadModel does, before
            // Split can run.
            if (string.IsNullOrEmpty(deviceName))
            {
                return;
            }
            // The match is exact and case-sensitive. An empty list splits into one empty entry,
            // which never equals a non-empty name.
            string[] devices = usedDevices.Split(',');
            foreach (string item in devices)
            {
                if (item.Equals(deviceName))
                {
                    return;
                }
            }

            // Going through the property writes each change to the UsedDevices attribute. For
            // example, "" becomes "DevA", and "DevA" becomes "DevA,DevB".
            if (usedDevices.Length == 0) //first device name
            {
                UsedDevices += string.Format("{0}", deviceName);
            }
            else
            {
                UsedDevices += string.Format(",{0}", deviceName);
            }
        }

        /// <summary>
        /// Removes the device name from the used devices
        /// </summary>
        /// <param name="deviceName">Device to be removed</param>
        public void RemovedFromUsedDevices(string deviceName)
        {
            if (string.IsNullOrEmpty(deviceName))
            {
                return;
            }

            // Returns without writing when the name is absent, so the attribute is left unchanged.
            string[] devices = usedDevices.Split(',');
            //Check if the device name has been previously added
            bool isPreviouslyAdded = false;
            foreach (string item in devices)
            {
                if (item.Equals(deviceName))
                {
                    isPreviouslyAdded = true;
                    break;
                }
            }

            if (!isPreviouslyAdded)
            {
                return;
            }

            StringBuilder devicesList = new StringBuilder();

            // Every entry equal to the name is dropped, including repeats, and each kept entry is
            // followed by a comma.
            foreach (string item in devices)
            {
                if (!item.Equals(deviceName))
                {
                    devicesList.Append(string.Format("{0},", item));
                }
            }

            // For example, removing DevB from "DevA,DevB,DevC" builds "DevA,DevC," and the
            // trailing comma is cut to give "DevA,DevC". Removing the only device leaves an empty
            // string.
            if (devicesList.Length > 1)
            {
                devicesList.Remove(devicesList.Length - 1, 1); //remove the last ','
            }

            UsedDevices = devicesList.ToString();

            devicesList = null;
        }

        #region IDispose support

        /// <summary>
        /// Makes Dispose work only once; later calls do nothing.
        /// </summary>
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the references held here are dropped. Event subscriptions on the trace slots and
        /// the channel links are not touched.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    selectedScope = null;
                    // After disposal TraceDataList is null, so any member that walks it can no
                    // longer be used.
                    traceDataList.Clear();
                    traceDataList = null;

                    dtmIdAttribute = null;
                    usedDeviceAttribute = null;
                }
                disposed = true;
            }
        }

        #endregion IDispose support

        /// <summary>
        /// Reinitializes the channel properties
        /// </summary>
        /// <param name="scopeType">ScpeType based on which the channel properties are initialized</param>
        public void ReInitializeChannelProperties(ScopeCommon.ScopeType scopeType)
        {
            // Anything other than Slow clears the fast scope's channels.
            IList<ChannelInfo> channelInfo = new List<ChannelInfo>();
            if (scopeType == ScopeCommon.ScopeType.Slow)
            {
                channelInfo = slowScope.Channels;
            }
            else
            {
                channelInfo = fastScope.Channels;
            }

            // With ChannelParamInfo set to null, the live-trace loops in LoadModel and
            // RelinkChannels and the keep-trace loops skip these channels from then on.
            foreach (ChannelInfo info in channelInfo)
            {
                info.DeviceName = "";
                info.ChannelParamInfo = null;
                info.ParameterPath = "";
            }
        }

        /// <summary>
        /// Increments the NextActiveTrace counter
        /// </summary>
        public void IncrementNextActiveTrace()
        {
            // Cycles the counter through 1 to 4. For example, 2 becomes 3 and 4 becomes 1, and
            // nothing happens when the attribute doesn't exist.
            const string nextActiveTraceTrace = "MDL#ScopeDataPM|CFG#ScopeAcquisition|ATB#NextActiveTrace";

            IAttribute attribute = scopeParameter.GetAttribute(nextActiveTraceTrace);
            int activeTraceCounter = 0;
            if (attribute != null)
            {
                // AsObject must return a boxed int, because the cast is an unboxing conversion
                // that throws InvalidCastException for any other type.
                activeTraceCounter = (int)attribute.AsObject();

                activeTraceCounter++;

                // Any value above 4 after the increment wraps to 1, so a stored value outside 1 to
                // 4 is also brought back into range.
                if (activeTraceCounter > 4)
                {
                    activeTraceCounter = 1;
                }

                attribute.ChangeFrom(this, activeTraceCounter);
            }
        }

        /// <summary>
        /// Reset the NextActiveTrace counter
        /// </summary>
        public void ResetNextActiveTrace()
        {
            const string nextActiveTraceTrace = "MDL#ScopeDataPM|CFG#ScopeAcquisition|ATB#NextActiveTrace";

            IAttribute attribute = scopeParameter.GetAttribute(nextActiveTraceTrace);

            if (attribute != null)
            {
                // Sets the counter back to 1, the value at which IncrementNextActiveTrace's cycle
                // restarts; a missing attribute is ignored.
                attribute.ChangeFrom(this, 1);
            }
        }
    }
}
