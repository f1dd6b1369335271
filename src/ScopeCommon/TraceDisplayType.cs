namespace ScopeCommon
{
    /// <summary>
    /// How the traces are displayed: as captured, derived (dy/dt) or as a spectrum (FFT, linear or logarithmic frequency axis).
    /// </summary>
    public enum TraceDisplayType
    {
        Normal = 0,
        DyDt = 1,
        Fft = 2,
        LogarithmicFrequency = 3
    }
}
