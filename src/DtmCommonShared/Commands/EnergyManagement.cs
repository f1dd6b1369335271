namespace DtmCommonShared.Commands
{
    /// <summary>
    /// Reset commands written to the energy management command register of an avatar (one bit a command).
    /// </summary>
    public enum EnergyManagement : ushort
    {
        RESET_TOTAL_ACTIVE_ENERGY = 1,
        RESET_TOTAL_REACTIVE_ENERGY = 2
    }
}
