using System.Collections.Generic;

namespace ScopeCommon
{
    /// <summary>
    /// A rate/duration compatibility of the device: a sampling rate and the durations allowed with it.
    /// </summary>
    public class Rdc
    {
        public Rdc(RateDuration rate, List<RateDuration> durations)
        {
            this.Rate = rate;
            this.Durations = durations;
        }

        public RateDuration Rate { get; private set; }

        public List<RateDuration> Durations { get; private set; }
    }
}
