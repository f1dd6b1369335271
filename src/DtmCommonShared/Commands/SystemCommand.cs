namespace DtmCommonShared.Commands
{
    /// <summary>
    /// Commands written to the system command register (8503) of the island.
    /// </summary>
    public enum SystemCommand : ushort
    {
        /// <summary> Restarts the system. </summary>
        ResetSystem = 1
    }
}
