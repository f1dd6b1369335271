using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;

namespace RENLAVO.SysDev.Scope.ScopeInterface
{
    /// <summary>
    /// Which attribute of a device parameter holds what the scope shows (configuration "DeviceScopeAttributeMapping").
    /// </summary>
    public class DeviceScopeAttributeMappingAttributes
    {
        public DeviceScopeAttributeMappingAttributes(IConfiguration configuration)
        {
            this.MappedDisplayedValueAttr = configuration.GetAttribute("MappedDisplayedValue") as StringAttribute;
        }

        public StringAttribute MappedDisplayedValueAttr { get; private set; }
    }
}
