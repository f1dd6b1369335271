namespace ScopeCommon
{
    /// <summary>
    /// Settings of the FFT display: first sample used, number of points of the FFT and amplitude scale.
    /// </summary>
    public class FftSettings
    {
        public FftSettings(int startingPoint, int numberOfPoints, FftDisplayMode fftDisplayMode)
        {
            this.StartingPoint = startingPoint;
            this.NumberOfPoints = numberOfPoints;
            this.FftDisplayMode = fftDisplayMode;
        }

        public FftSettings(FftSettings other)
            : this(other.StartingPoint, other.NumberOfPoints, other.FftDisplayMode)
        {
        }

        public int StartingPoint { get; set; }

        public int NumberOfPoints { get; set; }

        public FftDisplayMode FftDisplayMode { get; set; }
    }
}
