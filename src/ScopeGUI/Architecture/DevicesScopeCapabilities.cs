namespace ScopeGUI.Architecture
{
    #region Using Directives

    using global::ScopeCommon;

    using System.Collections.Generic;

    #endregion

    public class DevicesScopeCapabilities : IDevicesScopeCapabilities
    {
        #region Fields

        private readonly ScopeType scopeType;

        private bool m_captureDataSupported;

        private bool m_forceTriggerSupported;

        private bool m_isReseted = true;

        private int m_maxSupportedCapturedData;

        private int m_maxSupportedChannels;

        private int m_maxSupportedSettings;

        private bool m_multiTriggerSupported;

        private bool m_remainingTimeSupported;

        private string m_remainingTimeUnit;

        private bool m_scopeTypeSupported;

        private bool m_triggerDisableSupported;

        private readonly List<RateDuration> m_supportedRates = new List<RateDuration>();

        private readonly List<Preset> m_supportedPresetRates = new List<Preset>();

        private readonly List<Rdc> m_supportedRdc = new List<Rdc>();

        private readonly List<EnumDataObject> m_supportedTriggerModes = new List<EnumDataObject>();

        private readonly List<EnumDataObject> m_supportedTriggerTypes = new List<EnumDataObject>();

        private readonly List<RateDuration> m_supportedTriggerDelays = new List<RateDuration>();

        private readonly List<RateDuration> m_supportedTriggerFilters = new List<RateDuration>();

        private readonly List<RateDuration> m_supportedDurations = new List<RateDuration>();

        private readonly List<EnumDataObject> m_supportedTriggerConditions = new List<EnumDataObject>();

        #endregion

        #region Constructors and destructors

        /// <summary>
        ///  Initializes a new instance of the <see cref="DevicesScopeCapabilities"/> class.
        /// </summary>
        /// <param name="scope"> The scope. </param>
        public DevicesScopeCapabilities(ScopeType scope)
        {
            this.scopeType = scope;
        }
        #endregion

        #region ScopeTypeSupported

        /// <summary>
        /// Gets or sets a value indicating whether do we support the scope type
        /// </summary>
        public bool ScopeTypeSupported
        {
            get
            {
                return this.m_scopeTypeSupported;
            }
            set
            {
                this.m_scopeTypeSupported = value;
            }
        }

        #endregion

        #region RemainingTimeSupported

        /// <summary>
        /// Gets or sets a value indicating whether we support remaining time
        /// </summary>
        public bool RemainingTimeSupported
        {
            get
            {
                return this.m_remainingTimeSupported;
            }
            set
            {
                this.m_remainingTimeSupported = value;
            }
        }

        #endregion

        #region CaptureDataSupported

        /// <summary>
        /// Gets the capture data supported.
        /// </summary>
        /// <value> The capture data supported. </value>
        public bool CaptureDataSupported
        {
            get
            {
                return this.m_captureDataSupported;
            }
            set
            {
                this.m_captureDataSupported = value;
            }
        }
        #endregion

        #region MaxSupportedCapturedData

        /// <summary>
        /// Gets the max supported captured data.
        /// </summary>
        /// <value> The max supported captured data. </value>
        public int MaxSupportedCapturedData
        {
            get
            {
                return this.m_maxSupportedCapturedData;
            }
            set
            {
                this.m_maxSupportedCapturedData = value;
            }
        }

        #endregion

        #region MaxSupportedChannels

        /// <summary>
        /// Gets the max number of channels
        /// </summary>
        public int MaxSupportedChannels
        {
            get
            {
                return this.m_maxSupportedChannels;
            }
            set
            {
                this.m_maxSupportedChannels = value;
            }
        }

        #endregion

        #region MaxSupportedSettings

        /// <summary>
        ///  Gets or sets the max supported settings.
        /// </summary>
        /// <value> The max supported settings. </value>
        public int MaxSupportedSettings
        {
            get
            {
                return this.m_maxSupportedSettings;
            }
            set
            {
                this.m_maxSupportedSettings = value;
            }
        }
        #endregion

        #region ForceTriggerSupported

        /// <summary>
        /// Gets or sets a value indicating whether force trigger supported.
        /// </summary>
        /// <value> <c> true </c> if force trigger supported; otherwise, <c> false </c> . </value>
        public bool ForceTriggerSupported
        {
            get
            {
                return this.m_forceTriggerSupported;
            }
            set
            {
                this.m_forceTriggerSupported = value;
            }
        }

        #endregion

        #region TriggerDisableSupported

        /// <summary>
        /// Gets or sets a value indicating whether trigger disable supported.
        /// </summary>
        /// <value> <c> true </c> if trigger disable supported; otherwise, <c> false </c> . </value>
        public bool TriggerDisableSupported
        {
            get
            {
                return this.m_triggerDisableSupported;
            }
            set
            {
                this.m_triggerDisableSupported = value;
            }
        }

        #endregion MultiTriggerSupported

        #region MultiTriggerSupported

        /// <summary>
        /// Gets or sets a value indicating whether multi trigger supported.
        /// </summary>
        /// <value> <c> true </c> if multi trigger supported; otherwise, <c> false </c> . </value>
        public bool MultiTriggerSupported
        {
            get
            {
                return this.m_multiTriggerSupported;
            }
            set
            {
                this.m_multiTriggerSupported = value;
            }
        }

        #endregion

        #region SupportedRates

        /// <summary>
        ///  Gets the settings supported sampling rates
        /// </summary>
        public List<RateDuration> SupportedRates
        {
            get
            {
                return this.m_supportedRates;
            }
        }
        #endregion

        #region SupportedPresetRates

        /// <summary>
        ///  Gets the presets supported sampling rates.
        /// </summary>
        /// <value> The supported preset rates. </value>
        public List<Preset> SupportedPresetRates
        {
            get
            {
                return this.m_supportedPresetRates;
            }
        }
        #endregion

        #region SupportedRdc

        /// <summary>
        /// Gets the supported rdc.
        /// </summary>
        /// <value> The supported rdc. </value>
        public List<Rdc> SupportedRdc
        {
            get
            {
                return this.m_supportedRdc;
            }
        }
        #endregion

        #region SupportedTriggerModes

        /// <summary>
        /// Gets the supported trigger modes.
        /// </summary>
        /// <value> The supported trigger modes. </value>
        public List<EnumDataObject> SupportedTriggerModes
        {
            get
            {
                return this.m_supportedTriggerModes;
            }
        }
        #endregion

        #region SupportedTriggerTypes

        /// <summary>
        /// Gets the supported trigger types.
        /// </summary>
        /// <value> The supported trigger types. </value>
        public List<EnumDataObject> SupportedTriggerTypes
        {
            get
            {
                return this.m_supportedTriggerTypes;
            }
        }
        #endregion

        #region SupportedTriggerDelays

        /// <summary>
        /// Gets the supported trigger delays.
        /// </summary>
        /// <value> The supported trigger delays. </value>
        public List<RateDuration> SupportedTriggerDelays
        {
            get
            {
                return this.m_supportedTriggerDelays;
            }
        }

        #endregion

        #region SupportedTriggerFilters

        /// <summary>
        /// Gets the  supported trigger filters.
        /// </summary>
        /// <value> The supported trigger filters. </value>
        public List<RateDuration> SupportedTriggerFilters
        {
            get
            {
                return this.m_supportedTriggerFilters;
            }
        }
        #endregion

        #region SupportedDurations

        /// <summary>
        /// Gets the supported capture duration.
        /// </summary>
        /// <value> The supported durations. </value>
        public List<RateDuration> SupportedDurations
        {
            get
            {
                return this.m_supportedDurations;
            }
        }
        #endregion

        #region SupportedTriggerConditions

        /// <summary>
        /// Gets the supported trigger conditions.
        /// </summary>
        /// <value> The supported trigger conditions. </value>
        public List<EnumDataObject> SupportedTriggerConditions
        {
            get
            {
                return this.m_supportedTriggerConditions;
            }
        }
        #endregion
        #region ScopeType

        /// <summary>
        /// Gets the type of the scope connected
        /// </summary>
        public ScopeType ScopeType
        {
            get
            {
                return this.scopeType;
            }
        }

        #endregion

        #region RemainingTimeUnit

        /// <summary>
        /// Gets the remaining time unit.
        /// </summary>
        /// <value> The remaining time unit. </value>
        public string RemainingTimeUnit
        {
            get
            {
                return this.m_remainingTimeUnit;
            }
            set
            {
                this.m_remainingTimeUnit = value;
            }
        }
        #endregion

        #region IsReseted

        /// <summary>
        ///  Gets or sets a value indicating whether is reset.
        /// </summary>
        /// <value> <c> true </c> if this instance is reset; otherwise, <c> false </c> . </value>
        public bool IsReseted
        {
            get
            {
                return this.m_isReseted;
            }
            set
            {
                this.m_isReseted = value;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        ///  Resets the all.
        /// </summary>
        public void ResetAll()
        {
            this.m_scopeTypeSupported = false;
            this.m_remainingTimeSupported = false;
            this.m_remainingTimeUnit = null;
            this.m_captureDataSupported = false;
            this.m_maxSupportedCapturedData = 0;
            this.m_maxSupportedChannels = 0;
            this.m_forceTriggerSupported = false;
            this.m_triggerDisableSupported = false;
            this.m_multiTriggerSupported = false;
            m_supportedRates.Clear();
            m_supportedPresetRates.Clear();
            m_supportedRdc.Clear();
            m_supportedTriggerModes.Clear();
            m_supportedTriggerTypes.Clear();
            m_supportedTriggerDelays.Clear();
            m_supportedTriggerFilters.Clear();
            m_supportedDurations.Clear();
            m_supportedTriggerConditions.Clear();
            this.m_isReseted = true;
        }
        #endregion
    }
}
