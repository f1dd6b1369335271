/*
 * Declares the contract for the scope model that channel and settings views receive in their
 * LoadData calls. It exposes the active scope next to separate fast and slow scope data, the trace
 * and linked-channel lists, acquisition, keep-trace, FFT and display settings, and trigger
 * enumeration values. Callers load or reload the model, pick traces through the free-trace
 * members, and subscribe to events that report trace updates, cleared points, removals, imports
 * and keep-trace changes.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes.Enum;
using ScopeCommon;

namespace ScopeGUI.Architecture.ScopeModel
{
    public interface IScopeConfiguration
    {
        /// <summary>
        /// Has no setter; among the scope members only ActiveScopeType can be assigned by callers.
        /// </summary>
        ScopeInformation ActiveScope
        {
            get;
        }

        /// <summary>
        /// Scope Type
        /// </summary>
        ScopeType ActiveScopeType
        {
            get;
            set;
        }

        string DtmId
        {
            get;
            set;
        }

        /// <summary>
        /// Held as one string, yet AddToUsedDevices and RemovedFromUsedDevices edit it one device
        /// name at a time, so callers can either replace it whole or change it by name.
        /// </summary>
        string UsedDevices
        {
            get;
            set;
        }

        /// <summary>
        /// FAST SYSTEM scope data
        /// </summary>
        ScopeInformation FastScope
        {
            get;
        }

        /// <summary>
        /// SLOW SYSTEM scope data
        /// </summary>
        ScopeInformation SlowScope
        {
            get;
        }

        List<TraceData> TraceDataList
        {
            get;
            set;
        }

        /// <summary>
        /// Lsit of Channels linked for display
        /// </summary>
        List<ChannelData> ChannelLinkList
        {
            get;
            set;
        }

        /// <summary>
        /// Last Setted Acquisition Values
        /// </summary>
        ScopeAcquisition Acquisition
        {
            get;
        }

        /// <summary>
        /// Keep Trace Enable\Disable Setting
        /// </summary>
        bool KeepTrace
        {
            get;
            set;
        }

        FftSettings FftSetting
        {
            get;
            set;
        }

        TraceDisplayType ActiveDisplayType
        {
            get;
            set;
        }

        /// <summary>
        /// The three SetFreeTrace members choose a trace by id, by name or by index.
        /// </summary>
        TraceData GetFreeTrace();

        void SetFreeTraceById(string traceId);

        void SetFreeTraceByName(string traceName);

        void SetFreeTrace(int traceIndex);

        /// <summary>
        /// Only this event and the removal and keep-trace events carry their own arguments;
        /// TraceDataPointsCleared and TraceImported use plain EventHandler, so their handlers must
        /// read the model again to see what changed.
        /// </summary>
        event EventHandler<TraceDataUpdateEventArgs> TraceDataUpdated;

        event EventHandler TraceDataPointsCleared;

        event EventHandler<TraceRemovedEventArgs> TraceRemoved;

        event EventHandler<KeepTraceChangedEventArgs> KeepTraceChanged;

        event EventHandler TraceImported;

        /// <summary>
        /// Callers learn whether the file was imported only from the bool result.
        /// </summary>
        bool ImportTrace(string fileName);

        /// <summary>
        /// Besides the bool answer, it returns a ChannelData through the out parameter, so callers
        /// get the channel without a second lookup.
        /// </summary>
        bool IsActiveTrace(string traceId, out ChannelData channelData);

        void RelinkChannels();

        TraceData GetTraceData(string traceId);

        void AddToUsedDevices(string deviceName);

        void RemovedFromUsedDevices(string deviceName);

        /// <summary>
        /// The trigger members come as a get-only UInt32EnumAttribute paired with a list of
        /// EnumDataObject choices for condition type, multi-condition links and mode; the views
        /// list has no paired attribute.
        /// </summary>
        List<EnumDataObject> FmkTriggerViewsList
        { get; }

        UInt32EnumAttribute FmkTriggerConditionType
        { get; }

        List<EnumDataObject> FmkTriggerConditionTypeList
        { get; }

        UInt32EnumAttribute FmkTriggerMultiConditionLinks
        { get; }

        List<EnumDataObject> FmkTriggerMultiConditionLinksList
        { get; }

        UInt32EnumAttribute FmkTriggerMode
        { get; }

        List<EnumDataObject> FmkTriggerModeList
        { get; }

        /// <summary>
        /// Load all Values
        /// </summary>
        void LoadModel();

        void UpdateTraceDataParameterSettings();

        /// <summary>
        /// Re-Load all Values
        /// </summary>
        void ReLoadModel();

        /// <summary>
        /// Overload of the parameterless ReLoadModel; the complete flag lets the caller choose the
        /// scope of the reload.
        /// </summary>
        void ReLoadModel(bool complete);

        void SetTraceDataToFree();

        /// <summary>
        /// Takes the scope type as an argument instead of reading ActiveScopeType, so callers pass
        /// the type explicitly.
        /// </summary>
        void ReInitializeChannelProperties(ScopeType scopeType);

        /// <summary>
        /// Paired with ResetNextActiveTrace: one advances the next active trace, the other resets
        /// it.
        /// </summary>
        void IncrementNextActiveTrace();

        void ResetNextActiveTrace();

        void ReconfigureKeepTrace();
    }
}
