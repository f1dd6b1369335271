/*
 * Binds one scope's configuration. The "Sampling" attributes, the "CaptureData" attributes and the
 * channels are resolved at construction. The trigger conditions are looked up again on every read
 * of FirstTriggerConditions, so they follow the display selected at that moment. Child names are
 * built from the scope name, so the configuration of scope "Fast" must hold "FastChannels" and
 * "FastTriggers" sub-configurations.
 */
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
            this.SelectedRateAttr = configuration.GetSubConfiguration("Sampling").GetAttribute("SelectedRate");
            IConfiguration captureData = configuration.GetSubConfiguration("CaptureData");
            this.CaptureDataEnabledAttr = captureData.GetAttribute("CaptureDataEnable") as BooleanAttribute;
            this.CaptureDataDeviceNamesAttr = captureData.GetAttribute("ParameterDeviceNamesList") as ListOfStringsAttribute;
            this.CaptureDataPathsAttr = captureData.GetAttribute("ParametersList") as ListOfStringsAttribute;
            this.CaptureDataValuesAttr = captureData.GetAttribute("ParametersValues") as ListOfStringsAttribute;
            this.ChannelsConfig = new ScopeChannelsConfigAttributes(configuration.GetSubConfiguration(scopeName + "Channels"));
            this.TriggersConfig = configuration.GetSubConfiguration(scopeName + "Triggers");
            this.ScopeName = scopeName;
        }

        public string ScopeName { get; private set; }

        /// <summary>
        /// The conditions of the first trigger of the display selected ("Standard" or "Expert"): parameters with
        /// ParameterPath, Selected, Type and Value1 (the level).
        /// </summary>
        public IList<IParameter> FirstTriggerConditions
        {
            get
            {
                // SelectedDisplay is read on each call, so switching the display changes the
                // conditions returned without rebuilding this object.
                string display = this.TriggersConfig.GetAttribute("SelectedDisplay").AsString();
                // Worked path: ScopeName "Slow" with display "Expert" goes from "SlowTriggers" to
                // "SlowExpertTriggers", then to "SlowExpertTrigger1", and that configuration's
                // parameters are returned.
                return this.TriggersConfig.GetSubConfiguration(this.ScopeName + display + "Triggers")
                    .GetSubConfiguration(this.ScopeName + display + "Trigger1").GetParameters();
            }
        }

        /// <summary>
        /// Holds the scope's "…Triggers" sub-configuration itself, so FirstTriggerConditions can
        /// resolve the path that depends on the display at each read.
        /// </summary>
        private IConfiguration TriggersConfig { get; set; }

        public IExtendedAttribute SelectedDurationAttr { get; private set; }

        /// <summary>The sampling rate chosen, in µs.</summary>
        public IExtendedAttribute SelectedRateAttr { get; private set; }

        public BooleanAttribute CaptureDataEnabledAttr { get; private set; }

        public ListOfStringsAttribute CaptureDataDeviceNamesAttr { get; private set; }

        public ListOfStringsAttribute CaptureDataPathsAttr { get; private set; }

        public ListOfStringsAttribute CaptureDataValuesAttr { get; private set; }

        public ScopeChannelsConfigAttributes ChannelsConfig { get; private set; }
    }
}
