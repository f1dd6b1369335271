/*
 * Declares what a trace display exposes so a controller can drive it. The controller is assigned
 * through a write-only property. The view adds, updates, removes and clears traces by channel
 * data, trace info or string id. It also takes sampling, window and delay settings, autoscales,
 * and brackets bulk data changes between BeginUpdate and EndUpdate.
 */
using System.Collections.Generic;
using ScopeGUI.Controller;
using ScopeGUI.Architecture.ScopeModel;
using System.Drawing;
using ScopeCommon;

namespace ScopeGUI.IView
{
    public interface ITraceView
    {
        /// <summary>
        /// Write-only, so the view cannot hand its controller back out.
        /// </summary>
        TraceController Presenter
        {
            set;
        }

        TraceDisplayType DisplayType
        {
            get;
            set;
        }

        bool FirstRun
        {
            get;
            set;
        }

        void ChangeTraceColor(string channelId, Color channelColor);
        void ChangeTraceSelection(string id, bool isSelected);
        void LoadData(IScopeConfiguration iScopeConfiguration);

        void AddChannel(TraceControlInfo channelData);
        /// <summary>
        /// These removal overloads and the one below let callers identify the trace by channel
        /// data, control info or string id.
        /// </summary>
        void RemoveChannel(ChannelData channelData);
        void RemoveChannel(TraceControlInfo channelData);

        void RemoveChannel(string traceId);
        /// <summary>
        /// Each point maps one double value to another.
        /// </summary>
        void UpdateTrace(string traceId, Dictionary<double, double> data);
        void ShowTrace(string channelId, bool showTrace);

        void UpdateChannel(ChannelData channelData, bool keepTraceActive);

        void AddChannel(TraceData traceData);
        void ClearDataPoints();

        void AutoScale();

        /// <summary>
        /// Clears points of one trace, unlike the parameterless overload that takes no trace id.
        /// </summary>
        void ClearDataPoints(string traceId);

        void SetTraceSampling(double samplingDuration);
        void SetTraceSamplingWindow(double windowSize, double duration);
        void SetTraceDelay(double tDelay);

        void ResetTraceAge(ChannelData channelData);

        void UpdateTraceData(string traceId, Dictionary<double, double> data);

        /// <summary>
        /// This method is called when the update of the Graph's data begins.
        /// </summary>
        void BeginUpdate();
        /// <summary>
        /// This method is called when the update of the Graph's data has ended.
        /// </summary>
        void EndUpdate();
    }
}
