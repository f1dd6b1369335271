/*
 * Keeps four trace slots for one scope channel and mirrors their state into attributes of a
 * channel link parameter: the active slot number goes to ActiveTrace and each slot's trace id goes
 * to Trace1 to Trace4. The constructor fills the slots with nulls and reads the stored active slot
 * from the parameter. AddTraceData then fills a slot, fills in the trace's labels and settings
 * from the channel parameter info and the active scope, and publishes its TraceId. ActiveTrace and
 * AddTraceData use 1-based slot numbers, but RemoveTraceData takes a 0-based list index.
 * RemoveKeepTraceData reduces the channel to the active trace by moving it into the first slot.
 */
namespace ScopeGUI.Architecture.ScopeModel
{
    using System;
    using System.Collections.Generic;

    using ParametersManager.Valorizations;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Parameters;

    using ScopeCommon;

    using ScopeGUI.Architecture.ScopeModel;
    using ScopeGUI.Services;


    /// <summary>
    /// The channel data.
    /// </summary>
    public class ChannelData
    {
        #region Fields

        /// <summary>
        /// The channel link parameter.
        /// </summary>
        private readonly IParameter channelLinkParameter;

        /// <summary>
        /// The id.
        /// </summary>
        private readonly string id;

        /// <summary>
        /// The trace list.
        /// </summary>
        private readonly List<TraceData> traceList = new List<TraceData>(4);

        /// <summary>
        /// The active trace.
        /// </summary>
        private int activeTrace;

        /// <summary>
        /// The channel link name.
        /// </summary>
        private string channelLinkName;

        /// <summary>
        /// The channel param info.
        /// </summary>
        private ChannelParameterInfo channelParamInfo;

        /// <summary>
        /// The model active trace.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.Int32Attribute modelActiveTrace;

        /// <summary>
        /// The model trace 1.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.StringAttribute modelTrace1;

        /// <summary>
        /// The model trace 2.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.StringAttribute modelTrace2;

        /// <summary>
        /// The model trace 3.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.StringAttribute modelTrace3;

        /// <summary>
        /// The model trace 4.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.StringAttribute modelTrace4;

        /// <summary>
        /// The config description format.
        /// </summary>
        private const string CONFIG_DESCRIPTION_FORMAT = "{0}${1}";

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelData"/> class.
        /// </summary>
        /// <param name="channelLinkParameter">
        /// The channel link parameter.
        /// </param>
        public ChannelData(IParameter channelLinkParameter)
        {
            // A new GUID string for each instance, so two channels bound to the same parameter
            // still get distinct ids.
            this.id = Guid.NewGuid().ToString();
            this.channelLinkParameter = channelLinkParameter;

            // Four null entries give the list a count of 4, so the slot indexers in AddTraceData
            // and ActiveTraceData work before any trace is added; a slot stays null until
            // AddTraceData fills it.
            this.traceList.Add(null);
            this.traceList.Add(null);
            this.traceList.Add(null);
            this.traceList.Add(null);

            // Runs after channelLinkParameter is assigned, because loading reads every attribute
            // from it.
            this.LoadModel();
        }

        #endregion Constructor

        #region Public Properties

        /// <summary>
        /// Gets Id.
        /// </summary>
        public string Id
        {
            get
            {
                return this.id;
            }
        }

        /// <summary>
        /// Gets Traces.
        /// </summary>
        public List<TraceData> Traces
        {
            get
            {
                // Returns the live list rather than a copy, so callers see and can change the same
                // slots this class writes.
                return this.traceList;
            }
        }

        /// <summary>
        /// Gets ActiveTraceData.
        /// </summary>
        public TraceData ActiveTraceData
        {
            get
            {
                // ActiveTrace is 1-based and 0 means no active trace; for example ActiveTrace 3
                // returns traceList[2], which can still be null if that slot was never filled.
                if (this.ActiveTrace <= 0)
                {
                    return null;
                }

                return this.traceList[this.ActiveTrace - 1];
            }
        }

        /// <summary>
        /// Gets ChannelLinkName.
        /// </summary>
        public string ChannelLinkName
        {
            get
            {
                return this.channelLinkName;
            }
        }

        /// <summary>
        /// Gets or sets ActiveTrace.
        /// </summary>
        public int ActiveTrace
        {
            get
            {
                return this.activeTrace;
            }

            set
            {
                // Setting the current value again does nothing, so no change is published to the
                // model.
                if (this.activeTrace != value)
                {
                    int selector = value;
                    // Slot numbers above 4 wrap to 1: setting 5 stores 1 and empties the data
                    // points of the trace in the first slot, which must hold a trace at that
                    // point.
                    if (selector > 4)
                    {
                        selector = 1;
                        this.traceList[0].ClearDataPoints();
                    }

                    this.activeTrace = selector;
                    // The stored number is passed to ChangeFrom on the ActiveTrace attribute, with
                    // this instance as the first argument, so the model follows the field.
                    this.modelActiveTrace.ChangeFrom(this, this.activeTrace);

                    // Zero means the channel has no active trace: all four published trace ids are
                    // blanked and the stored parameter info is dropped, so the second AddTraceData
                    // overload needs ChannelParamInfo set again first.
                    if (this.activeTrace == 0)
                    {
                        this.modelTrace1.ChangeFrom(this, string.Empty);
                        this.modelTrace2.ChangeFrom(this, string.Empty);
                        this.modelTrace3.ChangeFrom(this, string.Empty);
                        this.modelTrace4.ChangeFrom(this, string.Empty);
                        this.channelParamInfo = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets ChannelParamInfo.
        /// </summary>
        public ChannelParameterInfo ChannelParamInfo
        {
            get
            {
                return this.channelParamInfo;
            }

            set
            {
                this.channelParamInfo = value;
            }
        }

        #endregion

        /// <summary>
        /// Loads the model.
        /// </summary>
        private void LoadModel()
        {
            // The link parameter's Id serves as the channel's link name.
            this.channelLinkName = this.channelLinkParameter.Id;

            // Each attribute is cast to its expected type, so an attribute of another type throws
            // InvalidCastException here.
            this.modelActiveTrace = (Int32Attribute)this.channelLinkParameter.GetAttribute("ActiveTrace");
            this.modelTrace1 = (StringAttribute)this.channelLinkParameter.GetAttribute("Trace1");
            this.modelTrace2 = (StringAttribute)this.channelLinkParameter.GetAttribute("Trace2");
            this.modelTrace3 = (StringAttribute)this.channelLinkParameter.GetAttribute("Trace3");
            this.modelTrace4 = (StringAttribute)this.channelLinkParameter.GetAttribute("Trace4");

            // Assigns the field directly instead of using the ActiveTrace setter, so loading
            // publishes nothing back to the model and applies no wrap to 1.
            this.activeTrace = this.modelActiveTrace.Value;
        }

        /// <summary>
        /// Adds the trace data.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <param name="channelParameterInfo">
        /// The channel parameter info.
        /// </param>
        /// <param name="traceData">
        /// The trace data.
        /// </param>
        /// <param name="iScopeConfiguration">
        /// The service configuration interface.
        /// </param>
        internal void AddTraceData(int index, ChannelParameterInfo channelParameterInfo, TraceData traceData, IScopeConfiguration iScopeConfiguration)
        {
            // The non-short-circuit | evaluates all three tests, and any failure, a negative index
            // included, throws ArgumentNullException.
            if (traceData == null | channelParameterInfo == null | index < 0)
            {
                throw new ArgumentNullException();
            }

            // Stores the info as the channel's own; the other overload reads it later.
            this.channelParamInfo = channelParameterInfo;

            traceData.ParameterDeviceName = channelParameterInfo.DeviceName;
            traceData.ParameterPath = channelParameterInfo.Path;
            traceData.AxisLabelX = Properties.Resources.Label_AxisXUnit;
            traceData.AxisLabelY = channelParameterInfo.Unit;
            // Uses the first caption when it is non-empty, otherwise falls back to the parameter
            // info's Id.
            traceData.Name = string.IsNullOrEmpty(channelParameterInfo.ParameterCaption(0)) ? channelParameterInfo.Id : channelParameterInfo.ParameterCaption(0);

            // The trace takes the active scope's settings lists as they are at the moment of
            // adding.
            traceData.ParametersSettingsDeviceNames = iScopeConfiguration.ActiveScope.SettingsData.ModelParameterDeviceNamesList;
            traceData.ParametersSettingsPaths = iScopeConfiguration.ActiveScope.SettingsData.ModelParametersList;
            traceData.ParametersSettingsValues = iScopeConfiguration.ActiveScope.SettingsData.ModelParametersValues;

            // Joins duration and rate with a dollar sign; for example duration 10 and rate 1000
            // give "10$1000".
            traceData.ConfigDescription =
                string.Format(
                    CONFIG_DESCRIPTION_FORMAT, 
                    iScopeConfiguration.ActiveScope.Sampling.Duration, 
                    iScopeConfiguration.ActiveScope.Sampling.Rate);

            // index is a 1-based slot number: 1 fills traceList[0] and Trace1. Index 0 becomes -1
            // and index 5 becomes 4, both outside the four entries, so the indexer throws
            // ArgumentOutOfRangeException and the switch only ever sees 0 to 3.
            index--;
            this.traceList[index] = traceData;
            // Publishes the new trace's TraceId to the attribute for the same slot.
            switch (index)
            {
                case 0:
                    this.modelTrace1.ChangeFrom(this, traceData.TraceId);
                    break;
                case 1:
                    this.modelTrace2.ChangeFrom(this, traceData.TraceId);
                    break;
                case 2:
                    this.modelTrace3.ChangeFrom(this, traceData.TraceId);
                    break;
                case 3:
                    this.modelTrace4.ChangeFrom(this, traceData.TraceId);
                    break;
            }
        }

        /// <summary>
        /// Adds the trace data.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        /// <param name="traceData">
        /// The trace Data.
        /// </param>
        /// <param name="iScopeConfiguration">
        /// The service configuration interface.
        /// </param>
        internal void AddTraceData(int index, TraceData traceData, IScopeConfiguration iScopeConfiguration)
        {
            // Same checks as the other overload, but here the parameter info comes from the
            // instance rather than from an argument.
            if (traceData == null | iScopeConfiguration == null | index < 0)
            {
                throw new ArgumentNullException();
            }

            // Reuses the parameter info saved by the first overload or the ChannelParamInfo
            // setter; it is null before that and after ActiveTrace is set to 0, and then this line
            // throws NullReferenceException.
            traceData.ParameterDeviceName = this.channelParamInfo.DeviceName;
            traceData.ParameterPath = this.channelParamInfo.Path;
            traceData.AxisLabelX = Properties.Resources.Label_AxisXUnit;
            traceData.AxisLabelY = this.channelParamInfo.Unit;
            traceData.Name = string.IsNullOrEmpty(this.channelParamInfo.ParameterCaption(0)) ? this.channelParamInfo.Id : this.channelParamInfo.ParameterCaption(0);

            traceData.ParametersSettingsDeviceNames = iScopeConfiguration.ActiveScope.SettingsData.ModelParameterDeviceNamesList;
            traceData.ParametersSettingsPaths = iScopeConfiguration.ActiveScope.SettingsData.ModelParametersList;
            traceData.ParametersSettingsValues = iScopeConfiguration.ActiveScope.SettingsData.ModelParametersValues;

            traceData.ConfigDescription =
                string.Format(
                    CONFIG_DESCRIPTION_FORMAT, 
                    iScopeConfiguration.ActiveScope.Sampling.Duration, 
                    iScopeConfiguration.ActiveScope.Sampling.Rate);

            // Same 1-based slot mapping as the first overload: index 2 writes traceList[1] and
            // Trace2.
            index--;
            this.traceList[index] = traceData;
            switch (index)
            {
                case 0:
                    this.modelTrace1.ChangeFrom(this, traceData.TraceId);
                    break;
                case 1:
                    this.modelTrace2.ChangeFrom(this, traceData.TraceId);
                    break;
                case 2:
                    this.modelTrace3.ChangeFrom(this, traceData.TraceId);
                    break;
                case 3:
                    this.modelTrace4.ChangeFrom(this, traceData.TraceId);
                    break;
            }
        }

        /// <summary>
        /// Removes the trace data.
        /// </summary>
        /// <param name="index">
        /// The index.
        /// </param>
        internal void RemoveTraceData(int index)
        {
            // Unlike AddTraceData, index is a 0-based list index with no decrement, so 0 addresses
            // the first slot and values above 3 make the list indexer throw.
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (this.traceList[index] != null)
            {
                // The trace object stays in its slot and its published id is unchanged; only its
                // Type becomes None.
                this.traceList[index].Type = TraceType.None;
            }
        }

        /// <summary>
        /// The remove keep trace data.
        /// </summary>
        public void RemoveKeepTraceData()
        {
            // count walks the 1-based slot numbers alongside the list, so every non-null trace
            // except the active one gets Type None.
            var count = 1;
            foreach (var td in this.traceList)
            {
                if (td != null)
                {
                    if (count != this.ActiveTrace)
                    {
                        td.Type = TraceType.None;
                    }
                }

                count++;
            }

            // Holds the first slot's trace so it can be swapped into the active trace's old slot.
            var swap = this.traceList[0];
            TraceData tempTrace = null;
            // Moves the active trace into the first slot and copies its published id into Trace1.
            // For example ActiveTrace 3 puts traceList[2] into traceList[0], the old first trace
            // into traceList[2], and Trace3's value into Trace1. For 1, or any value outside 1 to
            // 4, nothing moves.
            switch (this.ActiveTrace)
            {
                case 2:
                    tempTrace = this.traceList[1];
                    this.traceList[0] = tempTrace;
                    this.traceList[1] = swap;
                    // Trace2 is read here before it is blanked at the end of the method; doing
                    // these steps in the other order would publish an empty id to Trace1.
                    this.modelTrace1.ChangeFrom(this, this.modelTrace2.Value);
                    break;
                case 3:
                    tempTrace = this.traceList[2];
                    this.traceList[0] = tempTrace;
                    this.traceList[2] = swap;
                    this.modelTrace1.ChangeFrom(this, this.modelTrace3.Value);
                    break;

                case 4:
                    tempTrace = this.traceList[3];
                    this.traceList[0] = tempTrace;
                    this.traceList[3] = swap;
                    this.modelTrace1.ChangeFrom(this, this.modelTrace4.Value);
                    break;
                case 1:
                    break;
            }

            // Goes through the setter, so the model receives 1 unless ActiveTrace was already 1.
            this.ActiveTrace = 1;

            // Slots 2 to 4 keep their TraceData objects, now of Type None, but their published ids
            // are blanked so the model lists only the kept trace.
            this.modelTrace2.ChangeFrom(this, string.Empty);
            this.modelTrace3.ChangeFrom(this, string.Empty);
            this.modelTrace4.ChangeFrom(this, string.Empty);
        }
    }
}
