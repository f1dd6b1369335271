using System.Collections.Generic;

namespace ScopeCommon
{
    /// <summary>
    /// The trigger choices the device offers and the active trigger's selection, sent to the scope panel.
    /// </summary>
    public class TriggerConfigData
    {
        public List<EnumDataObject> FmkTriggerViewsList { get; set; }

        public List<RateDuration> SupportedDelays { get; set; }

        public List<RateDuration> SupportedFilters { get; set; }

        public bool MultiTriggerSupported { get; set; }

        public List<EnumDataObject> SupportedModes { get; set; }

        public List<EnumDataObject> SupportedTypes { get; set; }

        public List<EnumDataObject> SupportedTriggerConditions { get; set; }

        public TriggerType SelectedDisplay { get; set; }

        public EnumDataObject Mode { get; set; }

        public double SelectedTriggerDelay { get; set; }

        public double SelectedTriggerFilter { get; set; }
    }
}
