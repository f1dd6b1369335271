namespace ScopeCommon
{
    /// <summary>
    /// Index of a trigger list of the active trigger (StandardExpertTrigger.TriggerList).
    /// </summary>
    public enum TriggersList
    {
        First = 0,
        Second = 1
    }
}
