namespace ScopeCommon
{
    /// <summary>
    /// A sampling rate, duration, trigger delay or filter the device supports: its label and its value.
    /// </summary>
    public class RateDuration
    {
        public RateDuration(string title, double value)
        {
            this.Title = title;
            this.Value = value;
        }

        public string Title { get; private set; }

        public double Value { get; private set; }

        public override string ToString()
        {
            return this.Title;
        }
    }
}
