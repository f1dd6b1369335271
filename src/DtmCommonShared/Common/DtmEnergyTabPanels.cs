namespace DtmCommonShared.Common
{
    /// <summary>
    /// Panels of the energy monitoring tabs.
    /// </summary>
    public enum DtmEnergyTabPanels
    {
        /// <summary> Power monitor </summary>
        PowerMonitorPanel,

        /// <summary> Time of use </summary>
        TimeofusePanel,
    }
}
