namespace ScopeCommon
{
    /// <summary>
    /// A sampling preset of the device: its label, rate and duration, and whether the user sets the sampling himself.
    /// </summary>
    public class Preset
    {
        public Preset(string title, double rate, double duration, bool userSamplingSet)
        {
            this.Title = title;
            this.Rate = rate;
            this.Duration = duration;
            this.UserSamplingSet = userSamplingSet;
        }

        public string Title { get; private set; }

        public double Rate { get; private set; }

        public double Duration { get; private set; }

        public bool UserSamplingSet { get; private set; }

        public override string ToString()
        {
            return this.Title;
        }
    }
}
