namespace DtmCommonShared.Common
{
    /// <summary>
    /// Warning shown beside a parameter control.
    /// </summary>
    public enum ParameterWarning
    {
        /// <summary> No warning </summary>
        None,
    }
}
