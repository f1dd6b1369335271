using System.Drawing;

namespace ScopeCommon
{
    /// <summary>
    /// A parameter recorded on a scope channel, with the channel's colour and enabled state.
    /// </summary>
    public class ChannelParamControlInfo : ParamControlInfo
    {
        public Color Color { get; set; }

        public bool Enabled { get; set; }
    }
}
