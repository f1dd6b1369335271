namespace RENLAVO.SysDev.Architecture
{
    /// <summary>
    /// Phase of the FDT context for which the devices say which functions to show or hide.
    /// </summary>
    public enum FdtDtmContextPhase
    {
        TopologyCreated,
        SwitchToConnectedMode,
        SwitchToDisconnectedMode
    }
}
