/*
 * Indexes every parameter of "ScopeTraces" by its id, so a trace id found in a channel's link slot
 * leads to that trace's points.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;

namespace RENLAVO.SysDev.Scope.ScopeInterface
{
    /// <summary>
    /// The traces (configuration "ScopeTraces"), found by trace id.
    /// </summary>
    public class ScopeTracesAttributes
    {
        public ScopeTracesAttributes(IConfiguration configuration)
        {
            this.TracesDic = new Dictionary<string, ScopeTraceAttributes>();
            foreach (IParameter trace in configuration.GetParameters())
            {
                // Assigning through the indexer means a repeated id keeps the last parameter
                // instead of throwing, as Add would.
                this.TracesDic[trace.Id] = new ScopeTraceAttributes(trace);
            }
        }

        public Dictionary<string, ScopeTraceAttributes> TracesDic { get; private set; }
    }
}
