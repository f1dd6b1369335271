namespace ScopeCommon
{
    /// <summary>
    /// Amplitude scale of the FFT display: RMS (linear) or logarithmic.
    /// </summary>
    public enum FftDisplayMode
    {
        Rms = 0,
        Log = 1
    }
}
