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
    }
}
