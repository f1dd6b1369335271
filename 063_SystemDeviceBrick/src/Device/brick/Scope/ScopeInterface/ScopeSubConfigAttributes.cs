using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;

namespace RENLAVO.SysDev.Scope.ScopeInterface
{
    /// <summary>
    /// The configuration of one scope ("Slow" or "Fast"): sampling duration, capture data and channels.
    /// </summary>
    public class ScopeSubConfigAttributes
    {
        public ScopeSubConfigAttributes(IConfiguration configuration, string scopeName)
        {
            this.SelectedDurationAttr = configuration.GetSubConfiguration("Sampling").GetAttribute("SelectedDuration");
            IConfiguration captureData = configuration.GetSubConfiguration("CaptureData");
            this.CaptureDataEnabledAttr = captureData.GetAttribute("CaptureDataEnable") as BooleanAttribute;
            this.CaptureDataDeviceNamesAttr = captureData.GetAttribute("ParameterDeviceNamesList") as ListOfStringsAttribute;
            this.CaptureDataPathsAttr = captureData.GetAttribute("ParametersList") as ListOfStringsAttribute;
            this.CaptureDataValuesAttr = captureData.GetAttribute("ParametersValues") as ListOfStringsAttribute;
            this.ChannelsConfig = new ScopeChannelsConfigAttributes(configuration.GetSubConfiguration(scopeName + "Channels"));
        }

        public IExtendedAttribute SelectedDurationAttr { get; private set; }

        public BooleanAttribute CaptureDataEnabledAttr { get; private set; }

        public ListOfStringsAttribute CaptureDataDeviceNamesAttr { get; private set; }

        public ListOfStringsAttribute CaptureDataPathsAttr { get; private set; }

        public ListOfStringsAttribute CaptureDataValuesAttr { get; private set; }

        public ScopeChannelsConfigAttributes ChannelsConfig { get; private set; }
    }
}
