namespace ScopeCommon
{
    /// <summary>
    /// Trigger display selected: standard or expert.
    /// </summary>
    public enum TriggerType
    {
        Standard = 0,
        Expert = 1
    }
}
