using System.Collections.Generic;
using System.Drawing;

namespace ScopeCommon
{
    /// <summary>
    /// A trace (of a channel parameter) as the scope panel shows it: its ids, channel, data points (time, value), labels, colour and state.
    /// </summary>
    public class TraceControlInfo : ParamControlInfo
    {
        public string Unit { get; set; }

        public string ChannelId { get; set; }

        public string TraceId { get; set; }

        public string TraceId1 { get; set; }

        public string TraceId2 { get; set; }

        public string TraceId3 { get; set; }

        public string TraceId4 { get; set; }

        public int Age { get; set; }

        public string AxisLabelX { get; set; }

        public string AxisLabelY { get; set; }

        public string DisplayText { get; set; }

        public TraceType Type { get; set; }

        public Dictionary<double, double> Data { get; set; }

        public Color Color { get; set; }

        public bool Enabled { get; set; }

        public bool Selected { get; set; }

        public int ActiveTrace { get; set; }

        public int OldActioveTrace { get; set; }
    }
}
