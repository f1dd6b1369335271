namespace ScopeCommon
{
    /// <summary>
    /// Window function applied to the samples before the FFT.
    /// </summary>
    public enum WindowType
    {
        Rectangular = 0,
        Hamming = 1,
        Hanning = 2,
        Blackman = 3
    }
}
