namespace ScopeGUI.ScopeData
{
    using ScopeGUI.Services;

    /// <summary>
    /// Class containing all settings related properties
    /// </summary>
    public class SettingsData : WidgetData
    {
        /// <summary>
        /// Initializes a new instance of the SettingsData class.
        /// </summary>
        /// <param name="serviceManager">
        /// service of different communication interface to device
        /// </param>
        public SettingsData(ServiceManager serviceManager)
            : base(serviceManager)
        {
        }
    
        #region Properties

        /// <summary>
        /// Gets the maximum number of settings supported by the device.
        /// </summary>
        public int ScopeMaxParameters
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.MaxSupportedSettings;
                }

                return 0;
            }
        }
    
        #endregion
    }
}
