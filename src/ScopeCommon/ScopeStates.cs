namespace ScopeCommon
{
    /// <summary>
    /// State of the scope acquisition in the device (the scope model's ScopeStateCurrent).
    /// </summary>
    public enum ScopeStates
    {
        Unknown = 0,
        None = Unknown,
        Ready = 1,
        Waiting = 2,
        Triggering = 3,
        Stopped = 4
    }
}
