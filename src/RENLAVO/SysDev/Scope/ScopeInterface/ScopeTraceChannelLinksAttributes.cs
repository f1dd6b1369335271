/*
 * Wraps each parameter of "ScopeTraceChannelLinks" in a ScopeTraceChannelLinkAttributes, in the
 * configuration's parameter order, one link per channel.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;

namespace RENLAVO.SysDev.Scope.ScopeInterface
{
    /// <summary>
    /// The links between channels and traces (configuration "ScopeTraceChannelLinks"), one parameter a channel.
    /// </summary>
    public class ScopeTraceChannelLinksAttributes
    {
        public ScopeTraceChannelLinksAttributes(IConfiguration configuration)
        {
            IList<IParameter> links = configuration.GetParameters();
            // The array is sized from the parameter count, so index i matches parameter i, and a
            // configuration with no parameters gives an empty array.
            this.ChannelsLinksArray = new ScopeTraceChannelLinkAttributes[links.Count];
            for (int i = 0; i < links.Count; i++)
            {
                this.ChannelsLinksArray[i] = new ScopeTraceChannelLinkAttributes(links[i]);
            }
        }

        public ScopeTraceChannelLinkAttributes[] ChannelsLinksArray { get; private set; }
    }
}
