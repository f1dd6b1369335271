namespace DtmCommonShared.Commands
{
    /// <summary>
    /// Commands written to the protection reset command register (protRstCmd) of an avatar: reset of the trip or of the warning counters.
    /// </summary>
    public enum RstCmd : ushort
    {
        TRP = 1,
        WRN = 2
    }
}
