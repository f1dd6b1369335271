namespace DtmCommonShared
{
    /// <summary>
    /// Type of a device of an avatar.
    /// </summary>
    public enum DeviceType
    {
        /// <summary> Drive </summary>
        Drive,

        /// <summary> VIM </summary>
        VIM,

        /// <summary> SIM </summary>
        SIM,

        /// <summary> Master device of an avatar </summary>
        MASTER,

        /// <summary> Power device </summary>
        POWER,

        /// <summary> IO device </summary>
        IO,

        /// <summary> Safety device </summary>
        Safety,

        /// <summary> Device </summary>
        DEVICE,

        /// <summary> Circuit breaker </summary>
        CIRCUIT_BREAKER,

        /// <summary> Multifunction digital IO device </summary>
        MfdioDevice,

        /// <summary> Drive </summary>
        DeviceType_Drive = Drive,

        /// <summary> Power device </summary>
        Power = POWER,

        /// <summary> Power device </summary>
        PowerDevice = POWER,

        /// <summary> IO device </summary>
        IoDevice = IO,

        /// <summary> Device </summary>
        Device = DEVICE,
    }
}
