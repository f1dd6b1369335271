/*
 * Binds one channel's trace links: its active trace number and the four trace slot attributes,
 * keyed 1 to 4 by the number in their names.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;

namespace RENLAVO.SysDev.Scope.ScopeInterface
{
    /// <summary>
    /// The traces linked to one channel ("Trace1" to "Trace4", holding trace ids) and the active one.
    /// </summary>
    public class ScopeTraceChannelLinkAttributes
    {
        public ScopeTraceChannelLinkAttributes(IParameter link)
        {
            this.ActiveTraceAttr = link.GetAttribute("ActiveTrace") as Int32Attribute;
            this.TracesAttrsDic = new Dictionary<int, IExtendedAttribute>();
            // The bounds are inclusive, so the dictionary always has keys 1, 2, 3 and 4; for
            // example, key 3 holds the attribute "Trace3".
            for (int index = 1; index <= 4; index++)
            {
                this.TracesAttrsDic[index] = link.GetAttribute("Trace" + index);
            }
        }

        public Int32Attribute ActiveTraceAttr { get; private set; }

        public Dictionary<int, IExtendedAttribute> TracesAttrsDic { get; private set; }
    }
}
