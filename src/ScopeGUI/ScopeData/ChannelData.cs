namespace ScopeGUI.ScopeData
{
    using System.Collections.Generic;

    using ScopeCommon;
    using ScopeGUI.Services;

    /// <summary>
    /// Class containing all channel related properties
    /// </summary>
    public class ChannelData : WidgetData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelData"/> class.
        /// </summary>
        /// <param name="serviceManager">
        /// service of different communication interface to device
        /// </param>
        public ChannelData(ServiceManager serviceManager)
            : base(serviceManager)
        {
        }

        #region Properties

        /// <summary>
        /// Gets list of all durations supported by the device
        /// </summary>
        public List<RateDuration> SupportedDurations
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.SupportedDurations;
                }

                return new List<RateDuration>();
            }
        }

        /// <summary>
        /// Gets the maximum number of channels supported by the device.
        /// </summary>
        public int ScopeMaxParameters
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.MaxSupportedChannels;
                }

                return 0;
            }
        }

        /// <summary>
        /// Gets list of all rates supported by the device
        /// </summary>
        public List<RateDuration> SupportedRates
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.SupportedRates;
                }

                return new List<RateDuration>();
            }
        }

        /// <summary>
        /// Gets list of all Preset rates supported by the device
        /// </summary>
        public List<Preset> SupportedPresetRates
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.SupportedPresetRates;
                }

                return new List<Preset>();
            }
        }

        /// <summary>
        /// Gets list of all resolutions supported by the device.
        /// </summary>
        public List<Rdc> SupportedRdc
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.SupportedRdc;
                }

                return new List<Rdc>();
            }
        }

        #endregion
    }
}
