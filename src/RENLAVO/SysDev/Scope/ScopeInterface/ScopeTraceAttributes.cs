using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace RENLAVO.SysDev.Scope.ScopeInterface
{
    /// <summary>
    /// One trace (a parameter of "ScopeTraces") and its points.
    /// </summary>
    public class ScopeTraceAttributes
    {
        public ScopeTraceAttributes(IParameter trace)
        {
            this.TraceAttr = trace.GetAttribute("Trace") as CircularQueueOfPairDoubleAttribute;
        }

        public CircularQueueOfPairDoubleAttribute TraceAttr { get; private set; }
    }
}
