namespace ScopeCommon
{
    /// <summary>
    /// Data type a trigger level text box accepts.
    /// </summary>
    public enum TextBoxType
    {
        NEUTRAL = 0,
        INT16 = 1,
        INT32 = 2
    }
}
