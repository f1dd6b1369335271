namespace ScopeGUI.ScopeData
{
    using System.Collections.Generic;

    using ScopeCommon;
    using ScopeGUI.Services;

    /// <summary>
    /// Class containing all trigger related properties
    /// </summary>
    public class TriggerData : WidgetData
    {
        /// <summary>
        /// Initializes a new instance of the TriggerData class.
        /// </summary>
        /// <param name="serviceManager">
        /// service of different communication interface to device
        /// </param>
        public TriggerData(ServiceManager serviceManager)
            : base(serviceManager)
        {
        }
    
        #region Properties

        /// <summary>
        /// Gets a value indicating whether device supports trigger modes like auto and single or not
        /// </summary>
        public List<EnumDataObject> SupportedModes
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.SupportedTriggerModes;
                }

                return new List<EnumDataObject>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether device supports trigger types like rising and falling or not
        /// </summary>
        public List<EnumDataObject> SupportedTypes
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.SupportedTriggerTypes;
                }

                return new List<EnumDataObject>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether device supports trigger conditions like and or not
        /// </summary>
        public List<EnumDataObject> SupportedTriggerConditions
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.SupportedTriggerConditions;
                }

                return new List<EnumDataObject>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether device supports trigger delay values like 1,2,3,4,5 or not
        /// </summary>
        public List<RateDuration> SupportedDelays
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.SupportedTriggerDelays;
                }

                return new List<RateDuration>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether device supports trigger filter values like 1,2,3,4,5 or not
        /// </summary>
        public List<RateDuration> SupportedFilters
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.SupportedTriggerFilters;
                }

                return new List<RateDuration>();
            }
        }

        /// <summary>
        /// Gets a value indicating whether device supports Force trigger or not
        /// </summary>
        public bool IsForceTriggerSupported
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.ForceTriggerSupported;
                }

                return false;
            }
        }    

        /// <summary>
        /// Gets a value indicating whether device supports disabling trigger or not
        /// </summary>
        public bool IsTriggerDisableSupported
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.TriggerDisableSupported;
                }

                return false;
            }
        }    

        /// <summary>
        /// Gets a value indicating whether device supports multi trigger
        /// </summary>
        public bool MultiTriggerSupported
        {
            get
            {
                if (DeviceParameterService.ActiveScopeCapabilities != null)
                {
                    return DeviceParameterService.ActiveScopeCapabilities.MultiTriggerSupported;
                }

                return false;
            }
        }
        #endregion
    }
}
