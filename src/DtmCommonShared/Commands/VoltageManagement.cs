namespace DtmCommonShared.Commands
{
    /// <summary>
    /// Reset commands written to the voltage management command register of an avatar (one bit a command).
    /// Its values are those of the data type VoltageManagement of the device's register table (src/AladdinSystemServices/data/Models/Avatar.PM.xml).
    /// </summary>
    public enum VoltageManagement : ushort
    {
        RESET_MAX_RMS_VOLTAGE = 1,
        RESET_MAX_MAX_UNBALANCED_VOLTAGE = 2,
        VOLTAGE_FLUCTUATION_STS_RST_CMD = 4,
        VOLTAGE_DIP_COUNTER_RESET = 8,
        VOLT_MNTRG_CNTR_DIP_RESET_CMD = VOLTAGE_DIP_COUNTER_RESET,
        VOLTAGE_SWELL_COUNTER_RESET = 16,
        VOLT_MNTRG_CNTR_SWELL_RESET_CMD = VOLTAGE_SWELL_COUNTER_RESET,
        VOLT_MNTRG_CNTR_FLUCT_RESET_CMD = 32
    }
}
