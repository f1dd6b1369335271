namespace ScopeCommon
{
    /// <summary>
    /// In the "StartStop" trigger mode: the start trigger (first trigger list) or the stop trigger (second trigger list).
    /// </summary>
    public enum StartStop
    {
        START = 0,
        STOP = 1
    }
}
