namespace DtmCommonShared.Commands
{
    /// <summary>
    /// Reset commands written to the power management command register of an avatar (one bit a command).
    /// </summary>
    public enum PowerManagement : ushort
    {
        RESET_MAX_TOTAL_ACTIVE_POWER = 1,
        RESET_MAX_TOTAL_REACTIVE_POWER = 2,
        RESET_MAX_TRUE_POWER_FACTOR = 4,
        RESET_MIN_TRUE_POWER_FACTOR = 8
    }
}
