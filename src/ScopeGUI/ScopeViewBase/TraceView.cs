/*
 * Keeps traces keyed by trace id, each tagged with its channel id and a colour and holding points
 * ordered by time, and paints every visible one into a single plot. Public methods add, remove,
 * recolour, select, hide or refill traces, then call Redraw, which invalidates only when no
 * BeginUpdate is pending, and OnPaint then does the drawing. The axes are fitted on each paint to
 * the visible points, widened to take in the negative delay and the sampling duration. Traces
 * added from TraceData have no channel id, so channel-wide operations skip them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using ScopeCommon;
using ScopeGUI.Architecture.ScopeModel;
using ScopeGUI.Controller;
using ScopeGUI.IView;

namespace ScopeGUI.ScopeViewBase
{
    /// <summary>
    /// The traces of the scope drawn as lines over time (value against time, scaled to the points shown), with a legend.
    /// </summary>
    public class TraceView : Control, ITraceView
    {
        /// <summary>
        /// Chosen by the number of traces already held, so when ten traces exist the next trace
        /// without a colour gets Blue again.
        /// </summary>
        private static readonly Color[] Palette = { Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple, Color.Brown, Color.Teal, Color.Magenta, Color.Olive, Color.Black };

        private sealed class Trace
        {
            public string ChannelId;
            public string Label;
            public Color Color;
            public bool Visible = true;
            public bool Selected;
            /// <summary>
            /// Sorted by time so DrawLines joins the points from left to right; a repeated time
            /// overwrites its value.
            /// </summary>
            public readonly SortedDictionary<double, double> Points = new SortedDictionary<double, double>();
        }

        private readonly Dictionary<string, Trace> traces = new Dictionary<string, Trace>();
        private double samplingDuration;
        private double delay;
        /// <summary>
        /// Nesting depth of BeginUpdate calls; painting is held back while it is above zero.
        /// </summary>
        private int updating;

        public TraceView()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
            ResizeRedraw = true;
        }

        public TraceController Presenter { private get; set; }

        public TraceDisplayType DisplayType { get; set; }

        public bool FirstRun { get; set; }

        public void LoadData(IScopeConfiguration iScopeConfiguration)
        {
            // Replaces every trace; channels lacking parameter info or an active trace are
            // skipped.
            traces.Clear();
            foreach (ChannelData channel in iScopeConfiguration.ChannelLinkList)
            {
                if (channel.ChannelParamInfo != null && channel.ActiveTraceData != null)
                {
                    // Falls back to the parameter id when there is no caption.
                    Add(channel.ActiveTraceData.Id, channel.Id, channel.ChannelParamInfo.ParameterCaption(0) ?? channel.ChannelParamInfo.Id, channel.ChannelParamInfo.ChannelColor, channel.ActiveTraceData.Data);
                }
            }
            Redraw();
        }

        private void Add(string traceId, string channelId, string label, Color color, IDictionary<double, double> data)
        {
            // A trace without an id is dropped.
            if (string.IsNullOrEmpty(traceId))
            {
                return;
            }
            var trace = new Trace { ChannelId = channelId, Label = string.IsNullOrEmpty(label) ? traceId : label };
            // An empty or fully transparent colour takes the palette colour; with three traces
            // held, index 3 gives DarkOrange.
            trace.Color = color.IsEmpty || color.A == 0 ? Palette[traces.Count % Palette.Length] : color;
            // The same id replaces the existing trace, together with its points, visibility and
            // selection.
            traces[traceId] = trace;
            Merge(trace, data);
        }

        private static void Merge(Trace trace, IDictionary<double, double> data)
        {
            if (data != null)
            {
                foreach (KeyValuePair<double, double> point in data)
                {
                    trace.Points[point.Key] = point.Value;
                }
            }
        }

        private IEnumerable<Trace> OfChannel(string channelId)
        {
            // Matches by channel id, so a null id matches the traces added without a channel.
            return traces.Values.Where(t => t.ChannelId == channelId).ToList();
        }

        public void ChangeTraceColor(string channelId, Color channelColor)
        {
            foreach (Trace trace in OfChannel(channelId))
            {
                trace.Color = channelColor;
            }
            Redraw();
        }

        public void ChangeTraceSelection(string id, bool isSelected)
        {
            // The id is tried both as a channel id and as a trace id, so one call selects either a
            // whole channel or a single trace.
            foreach (Trace trace in OfChannel(id).Concat(traces.Where(t => t.Key == id).Select(t => t.Value)))
            {
                trace.Selected = isSelected;
            }
            Redraw();
        }

        public void AddChannel(TraceControlInfo channelData)
        {
            Add(channelData.TraceId, channelData.ChannelId, channelData.DisplayText, channelData.Color, channelData.Data);
            Redraw();
        }

        public void AddChannel(TraceData traceData)
        {
            Add(traceData.Id, null, string.IsNullOrEmpty(traceData.Name) ? traceData.ParameterPath : traceData.Name, Color.Empty, traceData.Data);
            Redraw();
        }

        public void RemoveChannel(ChannelData channelData)
        {
            // The keys are copied first because a Dictionary cannot be changed while it is
            // enumerated.
            foreach (string traceId in traces.Where(t => t.Value.ChannelId == channelData.Id).Select(t => t.Key).ToList())
            {
                traces.Remove(traceId);
            }
            Redraw();
        }

        public void RemoveChannel(TraceControlInfo channelData)
        {
            // Removes by trace id, or by the channel id when there is none, then every trace of
            // that channel.
            RemoveChannel(channelData.TraceId ?? channelData.ChannelId);
            foreach (string traceId in traces.Where(t => t.Value.ChannelId != null && t.Value.ChannelId == channelData.ChannelId).Select(t => t.Key).ToList())
            {
                traces.Remove(traceId);
            }
            Redraw();
        }

        public void RemoveChannel(string traceId)
        {
            // Redraws only when something was removed.
            if (traceId != null && traces.Remove(traceId))
            {
                Redraw();
            }
        }

        /// <summary>The trace now holds these points.</summary>
        public void UpdateTrace(string traceId, Dictionary<double, double> data)
        {
            Trace trace;
            if (traceId != null && traces.TryGetValue(traceId, out trace))
            {
                // Unlike UpdateTraceData, the old points go first; unknown or null ids are
                // ignored.
                trace.Points.Clear();
                Merge(trace, data);
                Redraw();
            }
        }

        /// <summary>The trace gets these new points.</summary>
        public void UpdateTraceData(string traceId, Dictionary<double, double> data)
        {
            Trace trace;
            if (traceId != null && traces.TryGetValue(traceId, out trace))
            {
                // Points at existing times are overwritten and new times are added.
                Merge(trace, data);
                Redraw();
            }
        }

        public void ShowTrace(string channelId, bool showTrace)
        {
            foreach (Trace trace in OfChannel(channelId))
            {
                trace.Visible = showTrace;
            }
            Redraw();
        }

        public void UpdateChannel(ChannelData channelData, bool keepTraceActive)
        {
            if (channelData.ActiveTraceData != null && channelData.ChannelParamInfo != null)
            {
                // When false, the channel's traces are dropped before the active one is added;
                // when true, older traces stay alongside it.
                if (!keepTraceActive)
                {
                    RemoveChannel(channelData);
                }
                Add(channelData.ActiveTraceData.Id, channelData.Id, channelData.ChannelParamInfo.ParameterCaption(0), channelData.ChannelParamInfo.ChannelColor, channelData.ActiveTraceData.Data);
                Redraw();
            }
        }

        public void ClearDataPoints()
        {
            foreach (Trace trace in traces.Values)
            {
                trace.Points.Clear();
            }
            Redraw();
        }

        public void ClearDataPoints(string traceId)
        {
            Trace trace;
            if (traceId != null && traces.TryGetValue(traceId, out trace))
            {
                trace.Points.Clear();
                Redraw();
            }
        }

        public void AutoScale()
        {
            Redraw();
        }

        public void SetTraceSampling(double samplingDuration)
        {
            this.samplingDuration = samplingDuration;
            Redraw();
        }

        public void SetTraceSamplingWindow(double windowSize, double duration)
        {
            // Only the duration widens the time axis.
            samplingDuration = duration;
            Redraw();
        }

        public void SetTraceDelay(double tDelay)
        {
            // The time axis starts at minus this value at most; a delay of 5 with points from 0 to
            // 20 gives an axis from -5 to 20.
            delay = tDelay;
            Redraw();
        }

        public void ResetTraceAge(ChannelData channelData)
        {
            UpdateChannel(channelData, false);
        }

        public void BeginUpdate()
        {
            updating++;
        }

        public void EndUpdate()
        {
            // Clamped at zero so an extra EndUpdate cannot leave the counter negative and stop all
            // redraws.
            updating = Math.Max(0, updating - 1);
            Redraw();
        }

        private void Redraw()
        {
            if (updating == 0)
            {
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            // Leaves 50 pixels left for value labels and 50 below for time labels and the legend;
            // the 10-pixel minimum keeps the scale finite on a tiny control, e.g. 400x300 gives a
            // 340x240 plot at (50,10).
            Rectangle plot = new Rectangle(50, 10, Math.Max(10, Width - 60), Math.Max(10, Height - 60));
            List<Trace> shown = traces.Values.Where(t => t.Visible).ToList();
            List<KeyValuePair<double, double>> all = shown.SelectMany(t => t.Points).ToList();
            // Points from time 2 to 8 with delay 0 and sampling duration 10 give an axis from 0 to
            // 10.
            double xMin = all.Count > 0 ? Math.Min(all.Min(p => p.Key), -delay) : -delay;
            double xMax = Math.Max(all.Count > 0 ? all.Max(p => p.Key) : 0, samplingDuration > 0 ? samplingDuration : 0);
            double yMin = all.Count > 0 ? all.Min(p => p.Value) : 0;
            double yMax = all.Count > 0 ? all.Max(p => p.Value) : 1;
            // Avoids dividing by a zero span; a flat trace at value 3 gets a value axis from 2 to
            // 4.
            if (xMax <= xMin)
            {
                xMax = xMin + 1;
            }
            if (yMax <= yMin)
            {
                yMax = yMin + 1;
                yMin -= 1;
            }

            using (Pen grid = new Pen(Color.Gainsboro))
            {
                // Eleven lines each way, at every tenth of the plot.
                for (int i = 0; i <= 10; i++)
                {
                    int x = plot.Left + (plot.Width * i / 10);
                    int y = plot.Top + (plot.Height * i / 10);
                    graphics.DrawLine(grid, x, plot.Top, x, plot.Bottom);
                    graphics.DrawLine(grid, plot.Left, y, plot.Right, y);
                }
            }
            graphics.DrawRectangle(Pens.Gray, plot);
            graphics.DrawString(yMax.ToString("G4", CultureInfo.CurrentCulture), Font, Brushes.Black, 2, plot.Top);
            graphics.DrawString(yMin.ToString("G4", CultureInfo.CurrentCulture), Font, Brushes.Black, 2, plot.Bottom - Font.Height);
            graphics.DrawString(xMin.ToString("G4", CultureInfo.CurrentCulture), Font, Brushes.Black, plot.Left, plot.Bottom + 2);
            string end = xMax.ToString("G4", CultureInfo.CurrentCulture) + " ms";
            graphics.DrawString(end, Font, Brushes.Black, plot.Right - graphics.MeasureString(end, Font).Width, plot.Bottom + 2);

            int legend = plot.Left;
            foreach (Trace trace in shown)
            {
                using (Pen pen = new Pen(trace.Color, trace.Selected ? 3 : 1.5f))
                {
                    // Time maps left to right and value bottom to top: with a time axis from 0 to
                    // 10 and a 340-pixel plot, time 5 lands at x = 50 + 170 = 220.
                    PointF[] points = trace.Points.Select(p => new PointF(
                        plot.Left + (float)((p.Key - xMin) / (xMax - xMin) * plot.Width),
                        plot.Bottom - (float)((p.Value - yMin) / (yMax - yMin) * plot.Height))).ToArray();
                    // DrawLines needs two points, so a single point is drawn as a small circle; an
                    // empty trace draws nothing but still gets its legend entry.
                    if (points.Length > 1)
                    {
                        graphics.DrawLines(pen, points);
                    }
                    else if (points.Length == 1)
                    {
                        graphics.DrawEllipse(pen, points[0].X - 2, points[0].Y - 2, 4, 4);
                    }
                    // Legend entries run left to right along the bottom, each taking a 20-pixel
                    // swatch, a 4-pixel gap, the label and 10 pixels of spacing.
                    graphics.DrawLine(pen, legend, Height - 14, legend + 20, Height - 14);
                }
                graphics.DrawString(trace.Label, Font, Brushes.Black, legend + 24, Height - 14 - (Font.Height / 2));
                legend += 34 + (int)graphics.MeasureString(trace.Label, Font).Width;
            }
        }
    }
}
