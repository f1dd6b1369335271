namespace DtmCommonShared.Common
{
    /// <summary>
    /// Command run by the test command service. The files name the same command in several ways: the aliases share the value.
    /// </summary>
    public enum CommandType
    {
        /// <summary> Opens or closes the coil (inspection) </summary>
        COIL,
        Inspect = COIL,

        /// <summary> Sets or resets the output 0 </summary>
        TEST,
        OutputCmd0 = TEST,

        /// <summary> Sets or resets the output 1 </summary>
        PAIRING,
        OutputCmd1 = PAIRING,
    }
}
