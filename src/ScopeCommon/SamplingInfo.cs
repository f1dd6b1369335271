using System.Collections.Generic;

namespace ScopeCommon
{
    /// <summary>
    /// The sampling choices the device offers: durations, rates, presets and rate/duration compatibilities.
    /// </summary>
    public class SamplingInfo
    {
        public List<RateDuration> SupportedDurations { get; set; }

        public List<RateDuration> SupportedRates { get; set; }

        public List<Preset> SupportedPresetRates { get; set; }

        public List<Rdc> SupportedRdc { get; set; }
    }
}
