namespace DtmCommonShared.Commands
{
    /// <summary>
    /// Commands written to the protection reset command register (protRstCmd) of an avatar: reset of the trip or of the warning counters.
    /// Its values are those of the data type RstCmd of the device's register table (src/AladdinSystemServices/data/Models/Avatar.PM.xml).
    /// </summary>
    public enum RstCmd : ushort
    {
        TRP = 1,
        WRN = 2
    }
}
