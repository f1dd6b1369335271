using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace RENLAVO.SysDev.Scope.ScopeInterface
{
    /// <summary>
    /// One channel of a scope (a parameter of "SlowChannels" or "FastChannels").
    /// </summary>
    public class ScopeChannelAttributes
    {
        public ScopeChannelAttributes(IParameter channel)
        {
            this.ParameterDeviceNameAttr = channel.GetAttribute("ParameterDeviceName") as StringAttribute;
            this.ParameterPathAttr = channel.GetAttribute("ParameterPath") as StringAttribute;
        }

        public StringAttribute ParameterDeviceNameAttr { get; private set; }

        /// <summary>The path of the device parameter the channel records (empty when the channel is free).</summary>
        public StringAttribute ParameterPathAttr { get; private set; }
    }
}
