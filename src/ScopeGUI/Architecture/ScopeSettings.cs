namespace ScopeGUI.Architecture
{
    #region Using Directives

    using System.Collections.Generic;

    using global::ScopeCommon;

    using ScopeGUI.Architecture.ScopeModel;
    using ScopeGUI.Services;

    using ParametersManager.Architecture;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Attributes.Enum;
    using ParametersManager.Valorizations.Configurations;
    using ParametersManager.Valorizations.Model;

    #endregion

    /// <summary>
    /// Class to store the settings found in the scope.
    /// </summary>
    public partial class ScopeSettings : IParameterModelAware
    {
        #region Constants & STATIC FIELDS

        private const string _GrpFastSettingsParameter = "FastSupportedParametersSettings";

        private const string _GrpSlowSettingsParameter = "SlowSupportedParametersSettings";

        private const string _RamainingRecordingTimeType = "RemainingRecordingTimeType";

        private const string _RemainingRecordingTimeSupported = "SupportedRemainingRecordingTime";

        private const string _ScopeTypeSupported = "ScopeTypeSupported";

        #endregion // Constants & STATIC 

        #region Fields

        private readonly string deviceName;

        private readonly ScopeType scopeType;

        private ChannelSettings channels;

        private IList<IParameterInfo> configurableParameters;

        private CaptureSettings dataCapture;

        private DeviceScopeAttributeMapping scopeMapping;

        private bool remainingTimeSupported;

        private string remainingTimeUnit;

        private bool scopeTypeSupported;

        private TriggerSettings triggers;

        #endregion

        #region Constructors and destructors

        /// <summary>
        ///  Initializes a new instance of the <see cref="ScopeSettings"/> class.
        /// </summary>
        /// <param name="scopeType"> The scope type. </param> 
        /// <param name="servicesManager"> The services manager. </param>
        public ScopeSettings(ScopeType scopeType, ServiceManager servicesManager)
            : this(scopeType, null, null, servicesManager)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScopeSettings"/> class.
        /// </summary>
        /// <param name="scopeType">The type of Scope.</param>
        /// <param name="modelProvider">The model provider.</param>
        /// <param name="deviceName">Name of the device.</param> 
        /// <param name="servicesManager"> The services manager.</param>
        public ScopeSettings(ScopeType scopeType, IParametersManagerPort modelProvider, string deviceName, ServiceManager servicesManager)
        {
            this.scopeType = scopeType;
            this.configurableParameters = new List<IParameterInfo>();
            this.deviceName = deviceName;

            this.scopeMapping = servicesManager.GetService<DeviceScopeAttributeMapping>();

            if (modelProvider != null)
            {
                this.LoadFromModel(modelProvider, servicesManager);
            }
        }
        #endregion

        #region LoadFromModel

        /// <summary>
        /// Loads the scope settings of the device for the scope type: whether the scope type and the remaining
        /// recording time are supported, the configurable parameters, and the channel, capture and trigger settings.
        /// </summary>
        public bool LoadFromModel(IParametersManagerPort parametersManagerPort, ServiceManager servicesManager)
        {
            var settingsGroup = Utility._GetGroupFromModel(parametersManagerPort, this.scopeType == ScopeType.Slow ? _GrpSlowSettingsParameter : _GrpFastSettingsParameter);
            if (settingsGroup != null)
            {
                IAttribute typeSupported = settingsGroup.GetAttribute(_ScopeTypeSupported);
                this.scopeTypeSupported = typeSupported != null && typeSupported.AsBoolean();
                IAttribute timeSupported = settingsGroup.GetAttribute(_RemainingRecordingTimeSupported);
                this.remainingTimeSupported = timeSupported != null && timeSupported.AsBoolean();
                IAttribute timeUnit = settingsGroup.GetAttribute(_RamainingRecordingTimeType);
                this.remainingTimeUnit = timeUnit != null ? timeUnit.AsString() : null;
                Utility._AddParameterInfosFromGroup(this.configurableParameters, settingsGroup, this.deviceName, this.scopeMapping, (id, parameter) => new SettingParameterInfo(id, parameter, this.scopeMapping));
            }

            this.channels = new ChannelSettings(this.scopeType, this.deviceName, this.scopeMapping);
            this.dataCapture = new CaptureSettings(this.scopeType, this.deviceName, this.scopeMapping);
            this.triggers = new TriggerSettings(this.scopeType, this.deviceName, this.scopeMapping);
            bool channelsLoaded = this.channels.LoadFromModel(parametersManagerPort, servicesManager);
            this.dataCapture.LoadFromModel(parametersManagerPort, servicesManager);
            this.triggers.LoadFromModel(parametersManagerPort, servicesManager);
            return settingsGroup != null && channelsLoaded;
        }

        #endregion

        #region RemainingTimeSupported

        /// <summary>
        /// Gets or sets a value indicating whether do we support remaining time
        /// </summary>
        public bool RemainingTimeSupported
        {
            get
            {
                return this.remainingTimeSupported;
            }
            set
            {
                this.remainingTimeSupported = value;
            }
        }

        #endregion

        #region RemainingTimeUnit

        /// <summary>
        /// Gets or sets the remaining time unit.
        /// </summary>
        /// <value> The remaining time unit. </value>
        public string RemainingTimeUnit
        {
            get
            {
                return this.remainingTimeUnit;
            }
            set
            {
                this.remainingTimeUnit = value;
            }
        }
        #endregion

        #region ConfigurableParameters

        /// <summary>
        ///  Gets or sets the configurable parameters.
        /// </summary>
        /// <value> The configurable parameters. </value>
        public IList<IParameterInfo> ConfigurableParameters
        {
            get
            {
                return this.configurableParameters;
            }
            set
            {
                this.configurableParameters = value;
            }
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
                return this.scopeTypeSupported;
            }
            set
            {
                this.scopeTypeSupported = value;
            }
        }

        #endregion

        #region Channels

        /// <summary>
        ///  Gets or sets the channels.
        /// </summary>
        /// <value> The channels. </value>
        public ChannelSettings Channels
        {
            get
            {
                return this.channels;
            }
            set
            {
                this.channels = value;
            }
        }
        #endregion

        #region DataCapture

        /// <summary>
        ///  Gets or sets the data capture.
        /// </summary>
        /// <value> The data capture. </value>
        public CaptureSettings DataCapture
        {
            get
            {
                return this.dataCapture;
            }
            set
            {
                this.dataCapture = value;
            }
        }
        #endregion

        #region Triggers

        /// <summary>
        ///  Gets or sets the trigger
        /// </summary>
        public TriggerSettings Triggers
        {
            get
            {
                return this.triggers;
            }
            set
            {
                this.triggers = value;
            }
        }

        #endregion
    }
}
