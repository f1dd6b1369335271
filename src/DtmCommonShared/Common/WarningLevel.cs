namespace DtmCommonShared.Common
{
    /// <summary>
    /// Level of the warning shown beside a parameter control.
    /// </summary>
    public enum WarningLevel
    {
        /// <summary> No warning </summary>
        None,
    }
}
