namespace DtmCommonShared.Common
{
    /// <summary>
    /// Codes of the parameters a panel shows by code.
    /// </summary>
    public enum ParameterCodes
    {
        /// <summary> Total reactive energy </summary>
        D304,

        /// <summary> Total active energy </summary>
        D489,
    }
}
