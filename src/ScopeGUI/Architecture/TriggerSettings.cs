namespace ScopeGUI.Architecture
{
    #region Using Directives

    using global::ScopeCommon;

    using ScopeGUI.Architecture.ScopeModel;
    using ScopeGUI.Services;

    using ParametersManager.Architecture;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Attributes.Enum;
    using ParametersManager.Valorizations.Configurations;
    using ParametersManager.Valorizations.Model;

    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// Class to store the settings of the trigger parameters from the scope.
    /// </summary>
    public class TriggerSettings : IParameterModelAware
    {

        #region CONSTANTS AND STATIC FIELDS

        private const string _AttrCondition = "SupportedTriggerMultiConditions";

        private const string _AttrForceTrigger = "ForceTriggerSupported";

        private const string _AttrMode = "SupportedTriggerMode";

        private const string _AttrTriggerDisable = "IsTriggerDisableSupported";
        private const string _AttrMultiConditionSupported = "MultiConditionSupported";

        private const string _AttrType = "SupportedTriggerType";

        private const string _GrpFastDelay = "FastTriggerDelay";

        private const string _GrpFastFilter = "FastTriggerFilter";

        private const string _GrpFastTrigger = "FastTrigger";

        private const string _GrpFastTriggerParameters = "FastSupportedTriggerParameters";

        private const string _GrpSlowDelay = "SlowTriggerDelay";

        private const string _GrpSlowFilter = "SlowTriggerFilter";

        private const string _GrpSlowTrigger = "SlowTrigger";

        private const string _GrpSlowTriggerParameters = "SlowSupportedTriggerParameters";

        #endregion
        #region Fields

        private readonly string deviceName;

        private readonly List<RateDuration> supportedDelayList;

        private readonly List<RateDuration> supportedFilters;

        private readonly ScopeType scopeType;

        private readonly IList<IParameterInfo> triggerParameters;

        private bool isForceTriggerSupported;

        private bool isTriggerDisableSupported;

        private List<EnumDataObject> supportedConditions;

        private List<EnumDataObject> supportedModes;

        private List<EnumDataObject> supportedTypes;

        private bool multiConditionSupported;

        private DeviceScopeAttributeMapping scopeMapping;

        #endregion

        #region Constructors and destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="TriggerSettings"/> class.
        /// </summary> 
        /// <param name="scopeType">The type of Scope.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="scopeMapping"> The scope mapping.</param>
        public TriggerSettings(ScopeType scopeType, string deviceName, DeviceScopeAttributeMapping scopeMapping)
        {
            this.scopeType = scopeType;
            this.deviceName = deviceName;
            this.scopeMapping = scopeMapping;
            this.supportedConditions = new List<EnumDataObject>();
            this.supportedDelayList = new List<RateDuration>();
            this.supportedFilters = new List<RateDuration>();
            this.supportedModes = new List<EnumDataObject>();
            this.supportedTypes = new List<EnumDataObject>();
            this.triggerParameters = new List<IParameterInfo>();
        }
        #endregion


        #region SupportedTypes

        /// <summary>
        /// Gets the supported types.
        /// </summary>
        /// <value> The supported types. </value>
        public List<EnumDataObject> SupportedTypes
        {
            get
            {
                return this.supportedTypes;
            }
        }
        #endregion

        #region SupportedConditions

        /// <summary>
        ///  Gets the supported conditions.
        /// </summary>
        /// <value> The supported Conditions. </value>
        public List<EnumDataObject> SupportedConditions
        {
            get
            {
                return this.supportedConditions;
            }
        }
        #endregion

        #region SupportedModes

        /// <summary>
        ///  Gets the supported modes.
        /// </summary>
        /// <value> The supported modes. </value>
        public List<EnumDataObject> SupportedModes
        {
            get
            {
                return this.supportedModes;
            }
        }

        #endregion

        #region LoadFromModel

        /// <summary>
        /// Loads the trigger settings of the device: supported modes, types, conditions, delays and filters, the
        /// supported features and the parameters that can trigger.
        /// </summary>
        public bool LoadFromModel(IParametersManagerPort parametersManagerPort, ServiceManager servicesManager)
        {
            bool slow = this.scopeType == ScopeType.Slow;
            var triggerGroup = Utility._GetGroupFromModel(parametersManagerPort, slow ? _GrpSlowTrigger : _GrpFastTrigger);
            if (triggerGroup == null)
            {
                return false;
            }

            this.supportedModes = Utility._GetEnumDataObjects(triggerGroup.GetAttribute(_AttrMode));
            this.supportedTypes = Utility._GetEnumDataObjects(triggerGroup.GetAttribute(_AttrType));
            this.supportedConditions = Utility._GetEnumDataObjects(triggerGroup.GetAttribute(_AttrCondition));
            this.isForceTriggerSupported = GetBoolean(triggerGroup.GetAttribute(_AttrForceTrigger));
            this.isTriggerDisableSupported = GetBoolean(triggerGroup.GetAttribute(_AttrTriggerDisable));
            this.multiConditionSupported = GetBoolean(triggerGroup.GetAttribute(_AttrMultiConditionSupported));

            this.supportedDelayList.AddRange(Utility._GetRateDurationsFromGroup(Utility._GetGroupFromModel(parametersManagerPort, slow ? _GrpSlowDelay : _GrpFastDelay)));
            this.supportedFilters.AddRange(Utility._GetRateDurationsFromGroup(Utility._GetGroupFromModel(parametersManagerPort, slow ? _GrpSlowFilter : _GrpFastFilter)));
            Utility._AddParameterInfosFromGroup(
                this.triggerParameters,
                Utility._GetGroupFromModel(parametersManagerPort, slow ? _GrpSlowTriggerParameters : _GrpFastTriggerParameters),
                this.deviceName,
                this.scopeMapping,
                (id, parameter) => new TriggerParameterInfo(id, parameter, this.scopeMapping));
            return true;
        }

        private static bool GetBoolean(IAttribute attribute)
        {
            return attribute != null && attribute.AsBoolean();
        }

        #endregion

        #region SupportedDelays

        /// <summary>
        ///  Gets the supported delay list.
        /// </summary>
        public List<RateDuration> SupportedDelays
        {
            get
            {
                return this.supportedDelayList;
            }
        }

        #endregion

        #region SupportedFilters

        /// <summary>
        ///  Gets the supported filters.
        /// </summary>
        /// <value> The supported filters. </value>
        public List<RateDuration> SupportedFilters
        {
            get
            {
                return this.supportedFilters;
            }
        }

        #endregion

        #region TriggerParameters

        /// <summary>
        ///  Gets or sets the trigger parameters. Return list of IParameterInfo. its Value with setter.
        /// </summary>
        /// <value> The trigger parameters. </value>
        public IList<IParameterInfo> TriggerParameters
        {
            get
            {
                return this.triggerParameters;
            }
        }

        #endregion

        #region IsForceTriggerSupported

        /// <summary>
        ///  Gets a value indicating whether is supported.
        /// </summary>
        /// <value> <c> true </c> if is supported; otherwise, <c> false </c> . </value>
        public bool IsForceTriggerSupported
        {
            get
            {
                return this.isForceTriggerSupported;
            }
        }

        #endregion

        #region IsTriggerDisableSupported

        /// <summary>
        ///  Gets a value indicating whether is supported.
        /// </summary>
        /// <value> <c> true </c> if is supported; otherwise, <c> false </c> . </value>
        public bool IsTriggerDisableSupported
        {
            get
            {
                return this.isTriggerDisableSupported;
            }
        }

        #endregion
        #region MultiConditionSupported

        /// <summary>
        /// Gets a value indicating whether [multi condition supported].
        /// </summary>
        /// <value> <c> true </c> if [multi condition supported]; otherwise, <c> false </c> . </value>
        public bool MultiConditionSupported
        {
            get
            {
                return this.multiConditionSupported;
            }
        }
        #endregion
    }
}
