namespace ScopeGUI.ScopeData
{
    using ScopeGUI.Services;

    /// <summary>
    /// Class containing all capture related properties
    /// </summary>
    public class CaptureData : WidgetData
    {
        /// <summary>
        /// Initializes a new instance of the CaptureData class.
        /// </summary>
        /// <param name="serviceManager">
        /// service of different communication interface to device
        /// </param>
        public CaptureData(ServiceManager serviceManager)
            : base(serviceManager)
        {
        }

        #region Properties

        /// <summary>
        /// Gets a value indicating whether device supports trace data or not
        /// </summary>
        public bool CaptureDataSupported
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.CaptureDataSupported;
                }

                return false;
            }
        }
    
        /// <summary>
        /// Gets the maximum number of capture supported by the device.
        /// </summary>
        public int ScopeMaxParameters
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.MaxSupportedCapturedData;
                }

                return 0;
            }
        }
    
        #endregion
    }
}
