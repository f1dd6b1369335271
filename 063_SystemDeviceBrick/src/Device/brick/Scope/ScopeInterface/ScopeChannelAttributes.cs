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
        }
    }
}
