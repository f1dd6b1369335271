namespace ScopeCommon
{
    /// <summary>
    /// Kind of scope: the slow scope (spelt Slow, Lent or Scope in the files) and the fast scope (Fast or FScope).
    /// The first name of each value is the one the scope model configurations are named after.
    /// </summary>
    public enum ScopeType
    {
        Slow = 0,
        Lent = Slow,
        Scope = Slow,
        Temporal = Slow,

        Fast = 1,
        FScope = Fast
    }
}
