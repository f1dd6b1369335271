/*
 * Wraps every parameter of one scope's channels configuration in a ScopeChannelAttributes, in the
 * configuration's own order, so an index always names the same channel.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;

namespace RENLAVO.SysDev.Scope.ScopeInterface
{
    /// <summary>
    /// The channels of one scope (configuration "SlowChannels" or "FastChannels"), one parameter a channel.
    /// </summary>
    public class ScopeChannelsConfigAttributes
    {
        public ScopeChannelsConfigAttributes(IConfiguration configuration)
        {
            IList<IParameter> channels = configuration.GetParameters();
            // The array is sized from the parameter count, so a configuration with no parameters
            // gives an empty array, not null.
            this.ChannelsArray = new ScopeChannelAttributes[channels.Count];
            for (int i = 0; i < channels.Count; i++)
            {
                this.ChannelsArray[i] = new ScopeChannelAttributes(channels[i]);
            }
        }

        public ScopeChannelAttributes[] ChannelsArray { get; private set; }
    }
}
