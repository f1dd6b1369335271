namespace DtmCommonShared.Commands
{
    /// <summary>
    /// Commands written to the event counters reset register (sysAppOpRunCountEvtsR1Cmd) of an avatar (one bit a counter).
    /// Its values are those of the data type CntrResetCmd of the device's register table (src/AladdinSystemServices/data/Models/Avatar.PM.xml).
    /// </summary>
    public enum CntrResetCmd : ushort
    {
        RESET_MINOR_FAULT = 1,
        RESET_FIELDBUS_COM_ERROR = 2,
        RESET_WARNING = 4
    }
}
