using System;

namespace ParametersManager.Services
{
    using System.Diagnostics;
    using System.Globalization;
    using System.Collections.Generic;
    using System.Collections.Specialized;

    using ArchitectureLayer.Services;

    using KernelInterfaces.Techno;

    using ParametersManager.Architecture;
    using ParametersManager.Descriptors.DataTypes.Enums;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Groups;
    using ParametersManager.Valorizations.Parameters;
    using ParametersManager.Valorizations.Configurations;
    using ParametersManager.Valorizations.Attributes.Ranges;
    using ParametersManager.Valorizations.Attributes.Enum;

    /// <summary>
    /// Enthält Methoden, um Parameterwerte in drei verschiedenen Zuständen auszulesen und zu setzen:
    ///   1. Der Live Ansicht des Geräts
    ///   2. Der davon abgeleiteten Bearbeitungsansicht
    ///   3. Der davon abgeleiteten Anzeigeansicht
    /// Es wird die Darstellung in drei verschiedenen Werten unterstützt.
    ///  - RawValue
    ///  - DisplayValue
    ///  - EditValue
    ///
    /// RawValue: Der Wert im Gerät
    /// DisplayValue: Abgeleitet von RawValue: Der Wert wie er im Anzeigemodus im FDT gezeigt wird
    /// EditValue: Abgeleitet von RawValue: Der Wert wie er im Editmodus im FDT sichtbar und editierbar ist.
    /// </summary>
    public class ParametersManagerServices : SynchronousService
    {
        private const string SERVICE_ID = "ParametersManagerServices";

        #region events definitions

        protected string dtmMode;
        private const string DIRECT_MODE = "DIRECT_MODE";

        private const string BLOCKED_MODE = "BLOCKED_MODE";

        private const string SAVE_REQUIRED = "<SaveRequest saveNow = \"true\"/>";
        private const string SAVE_NOT_REQUIRED = "<SaveRequest saveNow = \"false\"/>";

        private const string ON_PARAMETER_CHANGED_ROOT = "<OnParameterChanged/>";
        #endregion

        private const string WRITE_PARAMS_SERVICE_ID = "WriteSynchronizedParameters";

        private const string WRITE_PARAM_SERVICE_ID = "WriteSynchronizedParameter";

        /// <summary>
        /// Boolean to handle the parameter change event in blocked mode when an apply is done (multiple attributes modified in a single APPLY mode).
        /// This boolean will be activated when an apply is in action, and to avoid attributes recollection on each attribute apply, the attribute changes are collected when the
        /// apply mode is not activated.
        /// </summary>
        private bool applyInProgress = false;

        /// <summary>
        /// Boolean to handle the parameter change event in blocked mode when a cancel is done.
        /// </summary>
        private bool cancelInProgress = false;

        /// <summary>
        /// The list of the modified attributes.
        /// </summary>
        protected List<IAttribute> listOfModifiedAttributes;

        /// <summary>
        /// Defines the list of modified groups.
        /// </summary>
        private List<Group> listOfModifiedGroups;

        /// <summary>
        /// Defines the list of modified parameters.
        /// </summary>
        private List<ICustomParameter> listOfModifiedParameters;

        /// <summary>
        /// The synchro mode attribute.
        /// </summary>
        protected IAttribute synchroModeAttr;

        /// <summary>
        /// The dtm mode attribute.
        /// </summary>
        private IAttribute dtmModeAttr;

        /// <summary>
        /// The editing attribute.
        /// </summary>
        private IAttribute editingAttr;

        /// <summary>
        /// Defines whether the parameter changed event should be handled or not.
        /// This to handle the logic of multiple apply calls when multiple attributes are changed.
        /// Only when the last apply action id completed, the parameter changed event should be fired.
        /// </summary>
        private bool delayNotificationsToContainer;

        /// <summary>
        /// Ist initialisiert.
        /// </summary>
        private bool initialized = false;

        /// <summary>
        /// Gets or sets a value indicating whether notification should be send to the containers.
        /// </summary>
        /// <value><c>true</c> if notification to be delayed; otherwise, <c>false</c>.</value>
        protected bool DelayNotificationsToContainer
        {
            get
            {
                return this.delayNotificationsToContainer;
            }

            set
            {
                this.delayNotificationsToContainer = value;

                if (!this.delayNotificationsToContainer)
                {
                    if (this.valueChangedWhenNotificationDelayed)
                    {
                        this.NotifyToFDTParameterChanged();
                        this.valueChangedWhenNotificationDelayed = false;
                    }
                }
            }
        }

        /// <summary>
        /// Indicates that a persisted value changed while notifications to the container were delayed.
        /// </summary>
        protected bool valueChangedWhenNotificationDelayed = false;

        /// <summary>
        /// The string constant to hold the device brick id.
        /// </summary>
        private string deviceBrickId = "DeviceModule.DD.Device";

        /// <summary>
        /// The string constant to hold the system device brick id.
        /// </summary>
        private string systemDeviceBrickId = "SystemDeviceModule.DD.SystemDevice";

        /// <summary>
        /// Gets or sets the device brick id.
        /// </summary>
        protected string DeviceBrickId
        {
            get
            {
                return this.deviceBrickId;
            }

            set
            {
                this.deviceBrickId = value;
            }
        }

        /// <summary>
        /// Gets or sets the system device brick id.
        /// </summary>
        protected string SystemDeviceBrickId
        {
            get
            {
                return this.systemDeviceBrickId;
            }

            set
            {
                this.systemDeviceBrickId = value;
            }
        }

        public ParametersManagerServices(IServiceOwner serviceOwner)
            : base(SERVICE_ID, serviceOwner)
        {
            this.listOfModifiedAttributes = new List<IAttribute>();
            this.listOfModifiedGroups = new List<Group>();
            this.listOfModifiedParameters = new List<ICustomParameter>();

            this.checkAuthorization = false;
        }

        /// <summary>
        /// Executes the service action.
        /// Current implementation is to call methods.
        /// </summary>
        /// <param name="arguments">Based on the arguments, the methods are called.</param>
        /// <returns>Result is an array a object of method was returning something else it will be empty array of object or an array with one boolean.</returns>
        protected override object[] DoExecute(params object[] arguments)
        {
            object[] result = null;
            IAttribute valueAttr = null;
            PMServicesType serviceType = PMServicesType.None;

            this.Initialize();

            // First, Check the service id.
            if (arguments != null)
            {
                if (arguments.Length > 0)
                {
                    if (arguments[0] is PMServicesType)
                    {
                        serviceType = (PMServicesType)arguments[0];
                    }
                    else if (arguments[0] is int && Enum.IsDefined(typeof(PMServicesType), arguments[0]))
                    {
                        serviceType = (PMServicesType)arguments[0];
                    }
                }

                if (arguments.Length > 1)
                {
                    valueAttr = arguments[1] as IAttribute;
                }
            }
            else
            {
                return result;
            }
            
            switch (serviceType)
            {
                // To check availability of the service.
                case PMServicesType.None:
                    result = new object[] { };
                    break;
                case PMServicesType.GetRawValueOfAttribute:
                    if (arguments.Length == 3)
                    {
                        var customParameter = arguments[1] as ICustomParameter;
                        var attributeId = arguments[2] as string;

                        if (customParameter != null && !string.IsNullOrEmpty(attributeId))
                        {
                            result = new object[] { this.GetRawValueOfAttribute(customParameter, attributeId) };
                        }
                    }

                    break;
                case PMServicesType.InternalServiceGetConvertParamPMValueToString:
                case PMServicesType.GetDisplayModeValueOfAttribute:
                    if (arguments.Length == 2)
                    {
                        result = new object[] { this.GetDisplayModeValueOfAttribute(valueAttr) };
                    }
                    else if (arguments.Length == 3)
                    {
                        // Caller will give the asset name / parameter instance name.
                        var customParameter = arguments[1] as ICustomParameter;
                        var attributeId = arguments[2] as string;
                        result = new object[] { this.GetDisplayModeValueOfAttribute(customParameter, attributeId) };
                    }

                    break;

                case PMServicesType.GetEditModeValueOfAttribute:
                    if (arguments.Length == 2)
                    {
                        result = new object[] { this.GetEditModeValueOfAttribute(valueAttr) };
                    }
                    else if (arguments.Length == 3)
                    {
                        // Caller will give the asset name / parameter instance name.
                        var customParameter = arguments[1] as ICustomParameter;
                        var attributeId = arguments[2] as string;
                        result = new object[] { this.GetEditModeValueOfAttribute(customParameter, attributeId) };
                    }

                    break;
                case PMServicesType.GetPossibleValuesOfEditionAttribute:
                    if (arguments.Length == 2)
                    {
                        result = new object[] { this.GetPossibleValuesOfEditionAttribute(valueAttr) };
                    }
                    else if (arguments.Length == 3)
                    {
                        // Caller will give the asset name / parameter instance name.
                        var customParameter = arguments[1] as ICustomParameter;
                        var attributeId = arguments[2] as string;
                        result = new object[] { this.GetPossibleValuesOfEditionAttribute(customParameter, attributeId) };
                    }

                    break;
                case PMServicesType.GetPercentageModeValueOfAttribute:
                    if (valueAttr != null)
                    {
                        result = new object[] { this.GetPercentageModeValueOfAttribute(valueAttr) };
                    }
                    else if (arguments.Length == 3)
                    {
                        // Caller will give the asset name / parameter instance name.
                        var customParameter = arguments[1] as ICustomParameter;
                        var attributeId = arguments[2] as string;
                        result = new object[] { this.GetPercentageModeValueOfAttribute(customParameter, attributeId) };
                    }

                    break;
                case PMServicesType.GetEditModeIncrementedValue:
                    string oldEditModeValue = arguments[2] as string;
                    result = new object[] { this.GetEditModeIncrementedValue(valueAttr, oldEditModeValue) };
                    break;
                case PMServicesType.GetEditModeDecrementedValue:
                    oldEditModeValue = arguments[2] as string;
                    result = new object[] { this.GetEditModeDecrementedValue(valueAttr, oldEditModeValue) };
                    break;
                case PMServicesType.IsValueInRangeOfAttribute:
                    var editModeValueToCheck = arguments[2] as string;
                    result = new object[] { this.IsValueInRangeOfAttribute(valueAttr, editModeValueToCheck) };
                    break;
                case PMServicesType.WriteEditModeValueToAttribute:
                    var editModeValue = arguments[2] as string;
                    object sender = null;
                    if (arguments.Length > 3)
                    {
                        sender = arguments[3];
                    }

                    result = new object[] { this.WriteEditModeValueToAttribute(sender, valueAttr, editModeValue) };
                    break;
                case PMServicesType.OnAttributeValueChanged:
                    if (arguments.Length > 3)
                    {
                        sender = arguments[2];
                        bool persistedValueChanged;
                        bool.TryParse(arguments[3].ToString(), out persistedValueChanged);
                        this.OnAttributeValueChanged(sender, valueAttr, persistedValueChanged);

                        result = new object[] { true };
                    }

                    break;
                case PMServicesType.OnGroupMofication:
                    if (arguments.Length > 2)
                    {
                        Group grp = arguments[1] as Group;

                        if (grp != null)
                        {
                            if (grp.IsPersistent)
                            {
                                if (this.listOfModifiedGroups != null)
                                {
                                    if (!this.listOfModifiedGroups.Contains(grp))
                                    {
                                        this.listOfModifiedGroups.Add(grp);

                                        // To modified property of paradef:Parameters::Device Synchronized Configuration.xml
                                        this.UpdateDataSetState();
                                    }
                                }
                            }
                        }

                        result = new object[] { true };
                    }

                    break;
                case PMServicesType.GetDisplayModeValueFromRawValue:
                    string rawValue = arguments[2] as string;
                    result = new object[] { GetDisplayModeValueFromRawValue(valueAttr, rawValue) };
                    break;
                case PMServicesType.GetEditModeValueFromRawValue:
                    rawValue = arguments[2] as string;
                    result = new object[] { this.GetEditModeValueFromRawValue(valueAttr, rawValue) };
                    break;

                case PMServicesType.GetRawValueFromDisplayModeValue:
                    if (arguments.Length == 3)
                    {
                        string displayModeValue = arguments[2] as string;
                        result = new object[] { this.GetRawValueFromDisplayModeValue(valueAttr, displayModeValue) };
                    }
                    else if (arguments.Length == 4)
                    {
                        var customParameter = arguments[1] as ICustomParameter;
                        if (customParameter != null)
                        {
                            var attrId = arguments[2] as string;
                            var displayValue = arguments[3] as string;
                            result = new object[] { this.GetRawValueFromDisplayModeValue(customParameter, attrId, displayValue) };
                        }
                    }

                    break;

                case PMServicesType.GetRawValueFromEditModeValue:
                    if (arguments.Length == 3)
                    {
                        editModeValue = arguments[2] as string;
                        result = new object[] { this.GetRawValueFromEditModeValue(valueAttr, editModeValue) };
                    }
                    else if (arguments.Length == 4)
                    {
                        var customParameter = arguments[1] as ICustomParameter;
                        if (customParameter != null)
                        {
                            var attrId = arguments[2] as string;
                            editModeValue = arguments[3] as string;
                            result = new object[] { this.GetRawValueFromEditModeValue(customParameter, attrId, editModeValue) };
                        }
                    }

                    break;
                case PMServicesType.OnApplyActionRequest:
                    result = new object[] { this.OnApplyActionRequest() };
                    break;
                case PMServicesType.OnCancelActionRequest:
                    result = new object[] { this.OnCancelActionRequest() };
                    break;
                case PMServicesType.GetListOfModifiedParameters:
                    result = new object[] { this.GetListOfModifiedParameters() };
                    break;
                case PMServicesType.GET_MODIFIED_PARAMETERS_LIST:
                case PMServicesType.GetListOfModifiedParametersInfo:
                    result = new object[] { this.GetListOfModifiedParametersInfo() };
                    break;
                case PMServicesType.NotifyContainerOnParameterChange:
                    var delayNotificationToContainerString = arguments[1].ToString();
                    bool delayNotificationToContainer = false;
                    bool.TryParse(delayNotificationToContainerString, out delayNotificationToContainer);

                    // Before the delay is lifted, send any pending notification.
                    if (delayNotificationToContainer == true && this.DelayNotificationsToContainer == true
                        && this.valueChangedWhenNotificationDelayed == true && this.dtmMode == BLOCKED_MODE)
                    {
                        this.NotifyToFDTParameterChanged();
                        this.valueChangedWhenNotificationDelayed = false;
                    }

                    this.DelayNotificationsToContainer = !delayNotificationToContainer;

                    result = new object[] { true };
                    break;
                case PMServicesType.GetServiceInstance:
                    result = new object[] { this };
                    break;
                case PMServicesType.ValidateModification:
                    if (arguments[1] is TypeOfDatasetChange)
                    {
                        TypeOfDatasetChange typeOfDatasetChange1 = (TypeOfDatasetChange)arguments[1];
                        result = new object[] { this.ValidateModification(typeOfDatasetChange1) };
                    }

                    break;
                case PMServicesType.ApplyModification:
                    result = new object[] { this.OnAfterApplyActionRequest() };
                    break;
                default:
                    result = new object[] { };
                    break;
            }

            return result;
        }

        /// <summary>
        /// Validates whether the modification is allowed or not
        /// </summary>
        /// <param name="typeOfDatasetChange"></param>
        /// <returns></returns>
        private bool ValidateModification(TypeOfDatasetChange typeOfDatasetChange)
        {
            bool result = true;
            if (this.dtmMode == BLOCKED_MODE && this.kernel != null && this.kernel.ServicesManager != null)
            {
                object[] serviceResult = this.kernel.ServicesManager.ExecuteExternalService("ValidateModification", new object[] { typeOfDatasetChange });
                if (serviceResult != null && serviceResult.Length == 1)
                {
                    bool.TryParse(serviceResult[0].ToString(), out result);
                }
            }

            return result;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            if (!this.initialized)
            {
                string dtmModePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmMode";
                string editingPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsEditing";
                string parameterPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|PRM#Synchronized|ATB#value";

                if (this.kernel != null && this.kernel.DomainId != null)
                {
                    ParametersManagerBrick brick = this.kernel.ElementsProvider.GetElement(this.kernel.DomainId + "#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel") as ParametersManagerBrick;
                    if (brick != null)
                    {
                        this.dtmModeAttr = brick.GetElement(dtmModePath) as IAttribute;
                        this.editingAttr = brick.GetElement(editingPath) as IAttribute;
                        this.synchroModeAttr = brick.GetElement(parameterPath) as IAttribute;
                        if (this.dtmModeAttr != null && this.editingAttr != null && this.synchroModeAttr != null)
                        {
                            this.initialized = true;
                        }
                    }
                }
            }

            if (this.dtmModeAttr != null)
            {
                string currentMode = this.dtmModeAttr.AsString();

                if (currentMode != null)
                {
                    if (currentMode == DIRECT_MODE)
                    {
                        this.dtmMode = DIRECT_MODE;
                    }
                    else if (currentMode == BLOCKED_MODE)
                    {
                        this.dtmMode = BLOCKED_MODE;
                    }
                }
            }
        }

        /// <summary>
        /// To be implemented in derived classes.
        /// This is the exact value that is stored in the device.
        /// (Real raw value, not an raw value representation like ASCII).
        /// </summary>
        /// <param name="customParameter">Name of the asset.</param>
        /// <param name="attributeId">Attribute id.</param>
        /// <returns>Returns raw value from device without any changes:   System.String.Empty </returns>
        protected virtual string GetRawValueOfAttribute(ICustomParameter customParameter, string attributeId)
        {
            return string.Empty;
        }

        /// <summary>
        /// This value is the one to be shown/presented in the live window.
        /// Read from the device and format the same should presented in the live window.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <returns>The live mode value.</returns>
        protected virtual string GetDisplayModeValueOfAttribute(IAttribute relatedAttribute)
        {
            return relatedAttribute.AsDisplayedValue();
        }

        /// <summary>
        /// This value is the one to be shown/presented in the live window.
        /// Read from the device and format the same should presented in the live window.
        /// </summary>
        /// <param name="customParameter">Name of the asset.</param>
        /// <param name="attributeId">Attribute id.</param>
        /// <returns>
        /// Returns string.empty.
        /// </returns>
        protected virtual string GetDisplayModeValueOfAttribute(ICustomParameter customParameter, string attributeId)
        {
            return string.Empty;
        }

        /// <summary>
        /// This value is the one to get presented on the edit window.
        /// It should be the one received from the device and formated as required by the presention/edit window.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <returns>The edit mode value.</returns>
        protected virtual string GetEditModeValueOfAttribute(IAttribute relatedAttribute)
        {
            return relatedAttribute.AsDisplayedValue();
        }

        /// <summary>
        /// This value is the one to get presented on the edit window.
        /// It should be the one received from the device and formated as required by the presention/edit window.
        /// </summary>
        /// <param name="customParameter">Name of the asset.</param>
        /// <param name="attributeId">Attribute id.</param>
        /// <returns>
        /// Returns string.empty.
        /// </returns>
        protected virtual string GetEditModeValueOfAttribute(ICustomParameter customParameter, string attributeId)
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the possible values of edition attribute.
        /// </summary>
        /// <param name="editAttribute">The edit attribute.</param>
        /// <returns>The possible values of edition attribute.</returns>
        protected virtual StringCollection GetPossibleValuesOfEditionAttribute(IAttribute editAttribute)
        {
            // Read the range values for the respective parameter and populate the drop down and set the value in the drop down.
            StringCollection stringCollection = new StringCollection();

            if (editAttribute != null && editAttribute.Range != null)
            {
                foreach (IValueRange range in editAttribute.Range.AllowedValues)
                {
                    ISetRange setRange = range as ISetRange;
                    if (setRange != null)
                    {
                        foreach (object o in setRange.Values)
                        {
                            stringCollection.Add(Convert.ToString(o, CultureInfo.InvariantCulture));
                        }
                    }
                }

                foreach (IValueRange range in editAttribute.Range.ForbiddenValues)
                {
                    ISetRange setRange = range as ISetRange;
                    if (setRange != null)
                    {
                        foreach (object o in setRange.Values)
                        {
                            stringCollection.Remove(Convert.ToString(o, CultureInfo.InvariantCulture));
                        }
                    }
                }

                if (editAttribute is IEnumerableAttribute)
                {
                    IEnumerableAttribute enumerableAttribute = editAttribute as IEnumerableAttribute;
                    var enumerableAttributeTempCollection = stringCollection;
                    stringCollection = new StringCollection();
                    foreach (string collectionItem in enumerableAttributeTempCollection)
                    {
                        stringCollection.Add(enumerableAttribute.GetDisplayedValueFromCode(collectionItem));
                    }
                }
            }

            return stringCollection;
        }

        /// <summary>
        /// Gets the possible values of edition attribute.
        /// </summary>
        /// <param name="customParameter">Name of the asset.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>The possible values of edition attribute.</returns>
        protected virtual StringCollection GetPossibleValuesOfEditionAttribute(ICustomParameter customParameter, string attributeName)
        {
            // Read the range values for the respective parameter and populate the drop down and set the value in the drop down.
            StringCollection stringCollection = new StringCollection();

            if (customParameter != null)
            {
                IExtendedAttribute attribute = customParameter.GetAttribute(attributeName);
                stringCollection = this.GetPossibleValuesOfEditionAttribute(attribute);
            }

            return stringCollection;
        }

        /// <summary>
        /// This value is the one to get presented indicating progress type.
        /// It should be the one received from the device and formatted as required by the window.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <returns>The percentage progress mode mapping value.</returns>
        protected virtual string GetPercentageModeValueOfAttribute(IAttribute relatedAttribute)
        {
            return relatedAttribute.AsDisplayedValue();
        }

        /// <summary>
        /// Gets the percentage mode value of attribute.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="attributeId">The attribute id.</param>
        /// <returns>
        /// The percentage progress mode mapping value for a custom parameter.
        /// </returns>
        protected virtual string GetPercentageModeValueOfAttribute(ICustomParameter parameter, string attributeId)
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the incremented value for edit mode.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <param name="oldEditModeValue">The old edit mode value.</param>
        /// <returns>The edit mode incremented value.</returns>
        protected virtual string GetEditModeIncrementedValue(IAttribute relatedAttribute, string oldEditModeValue)
        {
            return this.GetEditModeIncDecrementedValue(relatedAttribute, oldEditModeValue, true);
        }

        /// <summary>
        /// Gets the incremented value for edit mode.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <param name="oldEditModeValue">The old edit mode value.</param>
        /// <param name="step">the displaying step value.</param>
        /// <returns>The edit mode incremented value.</returns>
        protected virtual string GetEditModeIncrementedValue(IAttribute relatedAttribute, string oldEditModeValue, short step)
        {
            return this.GetEditModeIncDecrementedValue(relatedAttribute, oldEditModeValue, true, step);
        }

        /// <summary>
        /// Gets the decremented value for edit mode.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <param name="oldEditModeValue">The old edit mode value.</param>
        /// <returns>The edit mode decremented value.</returns>
        protected virtual string GetEditModeDecrementedValue(IAttribute relatedAttribute, string oldEditModeValue)
        {
            return this.GetEditModeIncDecrementedValue(relatedAttribute, oldEditModeValue, false);
        }

        /// <summary>
        /// Gets the decremented value for edit mode.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <param name="oldEditModeValue">The old edit mode value.</param>
        /// <param name="step">The displaying step value.</param>
        /// <returns>The edit mode decremented value.</returns>
        protected virtual string GetEditModeDecrementedValue(IAttribute relatedAttribute, string oldEditModeValue, short step)
        {
            return this.GetEditModeIncDecrementedValue(relatedAttribute, oldEditModeValue, false, step);
        }

        /// <summary>
        /// Gets the decremented value for edit mode.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <param name="oldEditModeValue">The old edit mode value.</param>
        /// <param name="increment">if set to <c>true</c> [increment].</param>
        /// <returns>The edit mode incremented/decremented value.</returns>
        private string GetEditModeIncDecrementedValue(IAttribute relatedAttribute, string oldEditModeValue, bool increment)
        {
            string returnValue = null;
            bool noIssue = relatedAttribute is IIncrementable;
            Attribute tempAttribute = null;

            if (noIssue)
            {
                var temporaryAttribute = relatedAttribute.DataType as ParametersManager.Descriptors.DataTypes.DataType;
                tempAttribute = temporaryAttribute.InstantiateAttribute("temp", false, relatedAttribute.AsString());
                tempAttribute.UpdateRange(temporaryAttribute.GetRange());
                noIssue = tempAttribute.ChangeFromDisplayedString(null, oldEditModeValue);
            }

            if (noIssue)
            {
                if (increment)
                {
                    noIssue = (tempAttribute as IIncrementable).Increment(null, (short)1);
                }
                else
                {
                    noIssue = (tempAttribute as IIncrementable).Decrement(null, (short)1);
                }
            }

            if (noIssue && relatedAttribute.Range != null)
            {
                noIssue = relatedAttribute.Range.IsInRange(tempAttribute.AsObject());
            }

            if (noIssue)
            {
                returnValue = tempAttribute.AsDisplayedValue();
            }

            return returnValue;
        }

        /// <summary>
        /// Gets the decremented value for edit mode.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <param name="oldEditModeValue">The old edit mode value.</param>
        /// <param name="increment">if set to <c>true</c> [increment].</param>
        /// <param name="step">the displaying step value.</param>
        /// <returns>The edit mode incremented/decremented value.</returns>
        private string GetEditModeIncDecrementedValue(IAttribute relatedAttribute, string oldEditModeValue, bool increment, short step)
        {
            string returnValue = null;
            bool noIssue = relatedAttribute is IIncrementable;
            Attribute tempAttribute = null;

            if (noIssue)
            {
                var temporaryAttribute = relatedAttribute.DataType as ParametersManager.Descriptors.DataTypes.DataType;
                tempAttribute = temporaryAttribute.InstantiateAttribute("temp", false, relatedAttribute.AsString());
                tempAttribute.UpdateRange(temporaryAttribute.GetRange());
                noIssue = tempAttribute.ChangeFromDisplayedString(null, oldEditModeValue);
            }

            if (noIssue)
            {
                if (increment)
                {
                    noIssue = (tempAttribute as IIncrementable).Increment(null, step);
                }
                else
                {
                    noIssue = (tempAttribute as IIncrementable).Decrement(null, step);
                }
            }

            if (noIssue && relatedAttribute.Range != null)
            {
                noIssue = relatedAttribute.Range.IsInRange(tempAttribute.AsObject());
            }

            if (noIssue)
            {
                returnValue = tempAttribute.AsDisplayedValue();
            }

            return returnValue;
        }

        /// <summary>
        /// Determines whether [is value in range of attribute] [the specified relatedAttribute].
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <param name="editModeValueToCheck">The edit mode value to check.</param>
        /// <returns>
        /// Value will be <c>true</c> if value is in range, otherwise boolean value will be <c>false</c>.
        /// </returns>
        protected virtual bool IsValueInRangeOfAttribute(IAttribute relatedAttribute, string editModeValueToCheck)
        {
            var temporaryAttribute = relatedAttribute.DataType as ParametersManager.Descriptors.DataTypes.DataType;
            Attribute tempAttribute = temporaryAttribute.InstantiateAttribute("temp", false, relatedAttribute.AsString());
            tempAttribute.UpdateRange(temporaryAttribute.GetRange());
            bool isInRange = tempAttribute.ChangeFromDisplayedString(null, editModeValueToCheck);
            if (isInRange)
            {
                if (relatedAttribute is AbstractEnumAttribute)
                {
                    string codeValue = (relatedAttribute.DataType as AbstractEnumType).GetCodeFromPossibleValue(tempAttribute.AsObject());
                    isInRange = codeValue != null;
                    if (isInRange && relatedAttribute.Range != null)
                    {
                        isInRange = relatedAttribute.Range.IsInRange(codeValue);
                    }
                }
                else if (relatedAttribute.Range != null)
                {
                    isInRange = relatedAttribute.Range.IsInRange(tempAttribute.AsObject());
                }
            }

            return isInRange;
        }

        /// <summary>
        /// Writes the edit mode value to attribute.
        /// </summary>
        /// <param name="sender">Modification comes from the guis.</param>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <param name="newEditModeValue">The new edit mode value.</param>
        /// <returns>
        /// Result of <c>ChangeFromDisplayedString</c> method.
        /// </returns>
        protected virtual bool WriteEditModeValueToAttribute(object sender, IAttribute relatedAttribute, string newEditModeValue)
        {
            return relatedAttribute.ChangeFromDisplayedString(sender, newEditModeValue);
        }

        /// <summary>
        /// Called when [attribute value changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <param name="persistedValueChanged">if set to <c>true</c> [persisted value changed].</param>
        protected virtual void OnAttributeValueChanged(object sender, IAttribute relatedAttribute, bool persistedValueChanged)
        {
            if (this.dtmMode == BLOCKED_MODE && relatedAttribute != null)
            {
                var parameter = relatedAttribute.Parent as IParameter;
                IConfiguration configuration;
                if (parameter != null && parameter.Persisted)
                {
                    configuration = parameter.Parent as IConfiguration;
                }
                else
                {
                    configuration = relatedAttribute.Parent as IConfiguration;
                }

                if (this.IsPersistable(relatedAttribute, configuration))
                {
                    if (persistedValueChanged && this.DelayNotificationsToContainer)
                    {
                        Trace.WriteLine("PMS::: ParameterManagerService::OnAttributeValueChanged:::persistedValueChanged :" + relatedAttribute.Parent.Id);
                        this.valueChangedWhenNotificationDelayed = true;
                    }

                    if (!persistedValueChanged)
                    {
                        this.ManageBlockedMode(relatedAttribute);
                    }
                }
            }
        }

        /// <summary>
        /// Determines whether the provided attribute is a persistable attribute or not.
        /// if it is persistent atribute and contains any modification that must be saved to project file when clicking apply.
        /// </summary>
        /// <param name="relatedAttribute">The attribute that must be checked.</param>
        /// <param name="configuration">Its parent component.</param>
        /// <returns>
        /// True if the attribute is persistent attribute.
        /// </returns>
        private bool IsPersistable(IAttribute relatedAttribute, IConfiguration configuration)
        {
            bool bIsPersistable = false;
            if (configuration != null && configuration.IsPersistent)
            {
                IEnumerable<string> persistableAttributes = configuration.PersistentParameterAttributes;
                if (persistableAttributes != null)
                {
                    foreach (string persistableAttributeId in persistableAttributes)
                    {
                        if (persistableAttributeId.Equals(relatedAttribute.Id))
                        {
                            bIsPersistable = true;
                            break;
                        }
                    }
                }
                else
                {
                    // if configuration.PersistentParameterAttributes == null then it indicates all paramters under configuration is persistent.
                    bIsPersistable = true;
                }
            }

            return bIsPersistable;
        }

        /// <summary>
        /// Manages the blocked mode.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        public virtual void ManageBlockedMode(IAttribute relatedAttribute)
        {
            if (relatedAttribute != null)
            {
                if (!this.applyInProgress && !this.cancelInProgress)
                {
                    if (relatedAttribute.Modified && !this.listOfModifiedAttributes.Contains(relatedAttribute))
                    {
                        this.listOfModifiedAttributes.Add(relatedAttribute);
                    }
                    else if (!relatedAttribute.Modified && this.listOfModifiedAttributes.Contains(relatedAttribute))
                    {
                        this.listOfModifiedAttributes.Remove(relatedAttribute);
                    }

                    this.UpdateDataSetState();
                }
            }
        }

        /// <summary>
        /// Gets the service owner.
        /// </summary>
        /// <param name="attribute">The attribute.</param>
        /// <returns>The service owner.</returns>
        private IServiceOwner GetServiceOwner(IAttribute attribute)
        {
            IServiceOwner serviceOwner = null;

            if (attribute != null)
            {
                var parametersManagerPortId = attribute.PMId;

                serviceOwner = this.GetServiceOwnerFromPortId(parametersManagerPortId);
            }

            return serviceOwner;
        }

        /// <summary>
        /// Gets the service owner.
        /// </summary>
        /// <param name="customParameter">The customParameter.</param>
        /// <returns>The service owner.</returns>
        private IServiceOwner GetServiceOwner(ICustomParameter customParameter)
        {
            IServiceOwner serviceOwner = null;

            if (customParameter != null)
            {
                var parametersManagerPortId = customParameter.PMId;

                serviceOwner = this.GetServiceOwnerFromPortId(parametersManagerPortId);
            }

            return serviceOwner;
        }

        private IServiceOwner GetServiceOwnerFromPortId(string parametersManagerPortId)
        {
            IServiceOwner serviceOwner = null;

            if (!string.IsNullOrEmpty(parametersManagerPortId))
            {
                int index = -1;
                index = parametersManagerPortId.LastIndexOf("#", StringComparison.Ordinal);

                if (index != -1)
                {
                    string deviceId = parametersManagerPortId.Substring(0, index);
                    string searchString = deviceId + "#" + this.DeviceBrickId;

                    serviceOwner = this.kernel.ElementsProvider.GetElement(searchString) as IServiceOwner;
                    if (serviceOwner == null)
                    {
                        searchString = deviceId + "#" + this.SystemDeviceBrickId;
                        serviceOwner = this.kernel.ElementsProvider.GetElement(searchString) as IServiceOwner;
                    }
                }
            }

            return serviceOwner;
        }

        /// <summary>
        /// This method is to update the state of the dataset. If the list has entries,
        /// this method will update respective editing attribute of the dataset. This is to ensure that the dataset
        /// will be in one of the state all the time (for saving the project).
        /// </summary>
        /// <param name="modified">if set to <c>true</c> to modified property of paradef:Parameters::Device Synchronized Configuration.xml</param>
        private void UpdateDataSetState(bool modified)
        {
            if (this.editingAttr != null)
            {
                this.editingAttr.ChangeFrom(this, modified);
            }
        }

        /// <summary>
        /// This method is to update the state of the dataset. If the list has entries,
        /// this method will update respective editing attribute of the dataset. This is to ensure that the dataset
        /// will be in one of the state all the time (for saving the project).
        /// </summary>
        private void UpdateDataSetState()
        {
            if (this.editingAttr != null)
            {
                bool modified = this.listOfModifiedAttributes.Count > 0 || this.listOfModifiedGroups.Count > 0;
                this.editingAttr.ChangeFrom(this, modified);
            }
        }

        protected virtual TypeOfDatasetChange GetTypeOfDatasetChange()
        {
            return TypeOfDatasetChange.ParameterValues;
        }

        protected virtual bool OnBeforeApplyActionRequest()
        {
            bool result = false;
            if (this.kernel != null && this.kernel.ServicesManager != null)
            {
                TypeOfDatasetChange typeOfDatasetChange = this.GetTypeOfDatasetChange();
                object[] serviceResult = this.kernel.ServicesManager.ExecuteExternalService("ValidateModification", new object[] { typeOfDatasetChange });
                if (serviceResult != null && serviceResult.Length == 1)
                {
                    bool.TryParse(serviceResult[0].ToString(), out result);
                }
            }

            return result;
        }

        /// <summary>
        /// Called when [apply action request].
        /// </summary>
        /// <returns>
        /// True when succeeded and false when failed.
        /// </returns>
        protected virtual bool OnApplyActionRequest()
        {
            // Result shows whether all values are written to device or not.
            bool result = false;

            if (this.listOfModifiedAttributes != null && this.listOfModifiedParameters != null && this.synchroModeAttr != null)
            {
                if (!this.applyInProgress && !this.cancelInProgress)
                {
                    this.applyInProgress = true;
                    bool forceCache = false;

                    // Before we apply, call service to validate
                    if (this.OnBeforeApplyActionRequest())
                    {
                        int count = this.listOfModifiedAttributes.Count + this.listOfModifiedParameters.Count;

                        string synchroModeStr = this.synchroModeAttr.AsString();

                        if (!string.IsNullOrEmpty(synchroModeStr))
                        {
                            if (synchroModeStr.Equals("YES"))
                            {
                                result = this.ManageApplyActionOnline();
                            }
                            else if (synchroModeStr.Equals("NO"))
                            {
                                result = this.ManageApplyActionOffline();
                            }

                            if (this.listOfModifiedGroups != null && this.listOfModifiedGroups.Count > 0)
                            {
                                forceCache = true;
                                List<Group> tempGroups = new List<Group>();
                                foreach (Group group in this.listOfModifiedGroups)
                                {
                                    if (group.ApplyChanges())
                                    {
                                        tempGroups.Add(group);
                                    }
                                }

                                foreach (Group grp in tempGroups)
                                {
                                    this.listOfModifiedGroups.Remove(grp);
                                }
                            }

                            // Update editing attribute again.
                            this.UpdateDataSetState();
                        }

                        // Send notification to update file state of DTM container.
                        if (count > (this.listOfModifiedAttributes.Count + this.listOfModifiedParameters.Count) || forceCache)
                        {
                            this.NotifyToFDTSaveRequest(true);
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
            }

            if (result)
            {
                this.OnAfterApplyActionRequest();
                result = true;
            }

            this.applyInProgress = false;

            return result;
        }

        /// <summary>
        /// Called after [apply action request] after listOfModifiedGroups, listOfModifiedAttributes lists are completed.
        /// </summary>
        /// <returns>
        /// True when succeeded and false when failed.
        /// </returns>
        protected virtual bool OnAfterApplyActionRequest()
        {
            bool result = false;
            if (this.kernel != null && this.kernel.ServicesManager != null)
            {
                TypeOfDatasetChange typeOfDatasetChange = this.GetTypeOfDatasetChange();
                object[] serviceResult = this.kernel.ServicesManager.ExecuteExternalService("ApplyModification", new object[] { typeOfDatasetChange });
                if (serviceResult != null && serviceResult.Length == 1)
                {
                    bool.TryParse(serviceResult[0].ToString(), out result);
                }
            }

            return result;
        }

        /// <summary>
        /// Manages the apply action online.
        /// </summary>
        /// <returns>
        /// True if operation succeeded, otherwise false.
        /// </returns>
        public virtual bool ManageApplyActionOnline()
        {
            bool apply = true;

            Dictionary<IServiceOwner, List<IAttribute>> attributesPerServiceOwner =
                new Dictionary<IServiceOwner, List<IAttribute>>();
            Dictionary<IServiceOwner, List<ICustomParameter>> customParametersPerServiceOwner =
                new Dictionary<IServiceOwner, List<ICustomParameter>>();

            List<IAttribute> notModifiedAttributes = new List<IAttribute>();
            bool reinit = false;

            // Get list of IServiceOwner that host list of attributes to be modified.
            foreach (IAttribute attribute in this.listOfModifiedAttributes)
            {
                // Retrieve the specific selected component type.
                IServiceOwner specificConfigurationOwner = this.GetServiceOwner(attribute);
                if (specificConfigurationOwner != null)
                {
                    if (attributesPerServiceOwner.ContainsKey(specificConfigurationOwner))
                    {
                        attributesPerServiceOwner[specificConfigurationOwner].Add(attribute);
                    }
                    else
                    {
                        attributesPerServiceOwner.Add(specificConfigurationOwner,
                                                      new List<IAttribute>()
                                                          {
                                                              attribute
                                                          });
                    }
                }
            }

            // Get list of IServiceOwner that host list of custom parameters to be modified.
            foreach (ICustomParameter customParameter in this.listOfModifiedParameters)
            {
                // Retrieve the specific selected component type.
                IServiceOwner specificConfigurationOwner = this.GetServiceOwner(customParameter);
                if (specificConfigurationOwner != null)
                {
                    if (customParametersPerServiceOwner.ContainsKey(specificConfigurationOwner))
                    {
                        customParametersPerServiceOwner[specificConfigurationOwner].Add(customParameter);
                    }
                    else
                    {
                        customParametersPerServiceOwner.Add(specificConfigurationOwner,
                                                      new List<ICustomParameter>()
                                                          {
                                                              customParameter
                                                          });
                    }
                }
            }

            foreach (KeyValuePair<IServiceOwner, List<IAttribute>> item in attributesPerServiceOwner)
            {
                List<IAttribute> failedAttributes = this.WriteParametersToDevice(item.Key, item.Value);
                if (failedAttributes != null && failedAttributes.Count > 0)
                {
                    notModifiedAttributes.AddRange(failedAttributes);
                }
            }

            foreach (IAttribute attribute in this.listOfModifiedAttributes)
            {
                if (!notModifiedAttributes.Contains(attribute))
                {
                    attribute.ApplyChanges();
                }
            }

            // Only failed attributes will be on that list afterwards
            List<IAttribute> tempList = new List<IAttribute>();

            for (int i = 0; i < this.listOfModifiedAttributes.Count; i++)
            {
                if (this.listOfModifiedAttributes[i].Modified)
                {
                    tempList.Add(this.listOfModifiedAttributes[i]);
                }
            }

            this.listOfModifiedAttributes.Clear();
            if (tempList.Count > 0)
            {
                reinit = true;
                this.listOfModifiedAttributes.AddRange(tempList);
            }

            if (notModifiedAttributes.Count > 0)
            {
                this.ShowErrorMessageWhenParametersWritingToTheDeviceFailed(notModifiedAttributes);
                apply = false;
            }
            else if (reinit)
            {
                this.ShowErrorMessageWhenApplyChangesOnAttributesFailed();
                apply = false;
            }

            return apply;
        }

        protected virtual void ShowErrorMessageWhenParametersWritingToTheDeviceFailed(
            List<IAttribute> failedAttributes)
        {
        }

        protected virtual void ShowErrorMessageWhenApplyChangesOnAttributesFailed()
        {
        }

        /// <summary>
        /// Writes the certain list of parameters to device.
        /// </summary>
        /// <param name="serviceOwner">The actual owner of service.</param>
        /// <param name="modifiedAttributesList">List of attributes to be modified.</param>
        /// <returns>Imposible to reset attributes.</returns>
        public virtual List<IAttribute> WriteParametersToDevice(
            IServiceOwner serviceOwner, List<IAttribute> modifiedAttributesList)
        {
            List<IAttribute> attributesOnWhichApplyFailed = null;
            if (this.kernel.ServicesManager.InitInternalService(
                WRITE_PARAMS_SERVICE_ID,
                serviceOwner,
                new object[] { modifiedAttributesList }))
            {
                object[] result =
                    this.kernel.ServicesManager.ExecuteInternalService(
                        WRITE_PARAMS_SERVICE_ID,
                        serviceOwner,
                        new object[] { modifiedAttributesList });

                if (result != null && result.Length != 0 && result[0] != null)
                {
                    string returnValueString = result[0].ToString();
                    bool returnValue = false;

                    if (bool.TryParse(returnValueString, out returnValue))
                    {
                        if (!returnValue)
                        {
                            if (result.Length > 1)
                            {
                                attributesOnWhichApplyFailed = result[1] as List<IAttribute>;
                            }
                        }
                    }
                }
            }

            return attributesOnWhichApplyFailed;
        }

        /// <summary>
        /// Writes the certain list of parameters to device.
        /// </summary>
        /// <param name="serviceOwner">The actual owner of service.</param>
        /// <param name="modifiedParametersList">List of parameters to be modified.</param>
        /// <returns>Imposible to reset attributes.</returns>
        private List<ICustomParameter> WriteParametersToDevice(
            IServiceOwner serviceOwner, List<ICustomParameter> modifiedParametersList)
        {
            List<ICustomParameter> parametersOnWhichApplyFailed = null;
            if (this.kernel.ServicesManager.InitInternalService(
                WRITE_PARAMS_SERVICE_ID,
                serviceOwner,
                new object[] { modifiedParametersList }))
            {
                object[] result =
                    this.kernel.ServicesManager.ExecuteInternalService(
                        WRITE_PARAMS_SERVICE_ID,
                        serviceOwner,
                        new object[] { modifiedParametersList });

                if (result != null && result.Length != 0 && result[0] != null)
                {
                    string returnValueString = result[0].ToString();
                    bool returnValue = false;

                    if (bool.TryParse(returnValueString, out returnValue))
                    {
                        if (!returnValue)
                        {
                            if (result.Length > 1)
                            {
                                parametersOnWhichApplyFailed = result[1] as List<ICustomParameter>;
                            }
                        }
                    }
                }
            }

            return parametersOnWhichApplyFailed;
        }

        private bool WriteParameterToDevice(
            IServiceOwner serviceOwner, IAttribute valueAttr)
        {
            bool result = true;
            if (this.kernel.ServicesManager.InitInternalService(
                WRITE_PARAM_SERVICE_ID,
                serviceOwner,
                new object[] { valueAttr }))
            {
                object[] serviceResult =
                    this.kernel.ServicesManager.ExecuteInternalService(
                        WRITE_PARAM_SERVICE_ID,
                        serviceOwner,
                        new object[] { valueAttr });

                if (serviceResult != null && serviceResult.Length != 0 && serviceResult[0] != null)
                {
                    string returnValueString = serviceResult[0].ToString();
                    bool returnValue = false;

                    bool.TryParse(returnValueString, out returnValue);
                    if (!returnValue)
                    {
                        result = false;
                    }
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Manages the apply action offline.
        /// </summary>
        /// <returns>
        /// True if operation succeeded, otherwise false.
        /// </returns>
        private bool ManageApplyActionOffline()
        {
            bool apply = true;
            if (this.listOfModifiedAttributes != null && this.listOfModifiedParameters != null)
            {
                foreach (IAttribute valueAttr in this.listOfModifiedAttributes)
                {
                    if (valueAttr != null)
                    {
                        valueAttr.ApplyChanges();
                    }
                }

                foreach (ICustomParameter customParam in this.listOfModifiedParameters)
                {
                    var campp = customParam as IPersist;
                    if (campp != null)
                    {
                        campp.ApplyAttributeChanges();
                    }
                }

                List<IAttribute> tempList = new List<IAttribute>();
                List<ICustomParameter> tempListOfCustomParams = new List<ICustomParameter>();
                for (int i = 0; i < this.listOfModifiedAttributes.Count; i++)
                {
                    if (this.listOfModifiedAttributes[i].Modified)
                    {
                        tempList.Add(this.listOfModifiedAttributes[i]);
                    }
                }

                for (int i = 0; i < this.listOfModifiedParameters.Count; i++)
                {
                    var campp = this.listOfModifiedParameters[i] as IPersist;
                    if (campp != null && campp.HasModifiedAttributes())
                    {
                        tempListOfCustomParams.Add(this.listOfModifiedParameters[i]);
                    }
                }

                this.listOfModifiedAttributes.Clear();
                this.listOfModifiedParameters.Clear();
                if (tempList.Count > 0)
                {
                    this.listOfModifiedAttributes.AddRange(tempList);
                    this.listOfModifiedParameters.AddRange(tempListOfCustomParams);
                    this.ShowErrorMessageWhenApplyChangesOnAttributesFailed();
                    apply = false;
                }
            }
            else
            {
                apply = false;
            }

            return apply;
        }

        /// <summary>
        /// Called before [cancel action request]. to check if we can proceed with cancel operation
        /// </summary>
        /// <returns>True if cancel can be executed, false otherwise</returns>
        protected virtual bool OnBeforeCancelActionRequest()
        {
            return true;
        }

        /// <summary>
        /// Called when [cancel action request].
        /// </summary>
        /// <returns>
        /// True when succeeded and false when failed.
        /// </returns>
        protected virtual bool OnCancelActionRequest()
        {
            if (this.OnBeforeCancelActionRequest())
            {
                if (!this.cancelInProgress && !this.applyInProgress)
                {
                    this.cancelInProgress = true;
                    if (this.listOfModifiedGroups != null)
                    {
                        List<Group> tempGroups = new List<Group>();
                        foreach (Group group in this.listOfModifiedGroups)
                        {
                            if (group.CancelChanges())
                            {
                                tempGroups.Add(group);
                            }
                        }

                        foreach (Group grp in tempGroups)
                        {
                            this.listOfModifiedGroups.Remove(grp);
                        }
                    }

                    foreach (IAttribute valueAttr in this.listOfModifiedAttributes)
                    {
                        valueAttr.CancelChanges();
                    }

                    foreach (ICustomParameter customParam in this.listOfModifiedParameters)
                    {
                        var campp = customParam as IPersist;
                        if (campp != null)
                        {
                            campp.CancelAttributeChanges();
                        }
                    }

                    List<IAttribute> tempList = new List<IAttribute>();
                    List<ICustomParameter> tempListOfCustomParams = new List<ICustomParameter>();

                    for (int i = 0; i < this.listOfModifiedAttributes.Count; i++)
                    {
                        if (this.listOfModifiedAttributes[i].Modified)
                        {
                            tempList.Add(this.listOfModifiedAttributes[i]);
                        }
                    }

                    for (int i = 0; i < this.listOfModifiedParameters.Count; i++)
                    {
                        var campp = this.listOfModifiedParameters[i] as IPersist;
                        if (campp != null && campp.HasModifiedAttributes())
                        {
                            tempListOfCustomParams.Add(this.listOfModifiedParameters[i]);
                        }
                    }

                    this.listOfModifiedAttributes.Clear();
                    this.listOfModifiedParameters.Clear();
                    if (tempList.Count > 0 || tempListOfCustomParams.Count > 0)
                    {
                        this.listOfModifiedAttributes.AddRange(tempList);
                        this.listOfModifiedParameters.AddRange(tempListOfCustomParams);
                    }

                    // Update editing attribute again.
                    this.UpdateDataSetState();
                }

                this.cancelInProgress = false;
            }
            bool afterCancel = this.OnAfterCancelActionRequest();
            if (afterCancel)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Called after [cancel action request].
        /// </summary>
        /// <returns>
        /// True when succeeded and false when failed.
        /// </returns>
        protected virtual bool OnAfterCancelActionRequest()
        {
            return true;
        }

        /// <summary>
        /// Gets the list of modified parameters.
        /// </summary>
        /// <returns>
        /// The list of modified parameters.
        /// </returns>
        protected virtual List<IAttribute> GetListOfModifiedParameters()
        {
            List<IAttribute> tempList = null;
            if (this.listOfModifiedAttributes != null)
            {
                tempList = new List<IAttribute>(this.listOfModifiedAttributes);
            }

            return tempList;
        }

        protected virtual List<ICustomParameter> GetListOfModifiedCustomParameters()
        {
            List<ICustomParameter> tempList = null;
            if (this.listOfModifiedParameters != null)
            {
                tempList = new List<ICustomParameter>(this.listOfModifiedParameters);
            }

            return tempList;
        }

        private void NotifyToFDTSaveRequest(bool saveNow)
        {
            if (saveNow)
            {
                this.kernel.ServicesManager.NotifyEvent("SaveRequest", SAVE_REQUIRED);
            }
            else
            {
                this.kernel.ServicesManager.NotifyEvent("SaveRequest", SAVE_NOT_REQUIRED);
            }
        }

        private void NotifyToFDTParameterChanged()
        {
            this.kernel.ServicesManager.NotifyEvent("OnParameterChanged", ON_PARAMETER_CHANGED_ROOT);
        }

        /// <summary>
        /// To be implemented in derived classes.
        /// This Method is to get
        /// A) RawValue will come as a parameter
        /// B) Get displayed values from raw value.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <param name="rawValue">The raw value.</param>
        /// <returns>
        /// The display mode value.
        /// </returns>
        protected virtual string GetDisplayModeValueFromRawValue(IAttribute relatedAttribute, string rawValue)
        {
            return rawValue;
        }

        /// <summary>
        /// To be implemented in derived classes.
        /// This Method is to
        /// A) RawValue will come as a parameter
        ///     B) Get edit mode values from raw value.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <param name="rawValue">The raw value.</param>
        /// <returns>The edit mode value.</returns>
        protected virtual string GetEditModeValueFromRawValue(IAttribute relatedAttribute, string rawValue)
        {
            return rawValue;
        }

        /// <summary>
        /// To be implemented in derived classes.
        /// This Method is to
        /// A) RawValue will come as a parameter
        /// B) Get Raw value from Display Mode Value.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <param name="displayModeValue">The display mode value.</param>
        /// <returns>Inwardly the method represents GetDisplayModeValueFromRawValue(IAttribute relatedAttribute, string rawValue)</returns>
        protected virtual string GetRawValueFromDisplayModeValue(IAttribute relatedAttribute, string displayModeValue)
        {
            return displayModeValue;
        }

        /// <summary>
        /// To be implemented in derived classes.
        /// This Method is to
        /// A) RawValue will come as a parameter
        /// B) Get Raw value from Display Mode Value.
        /// </summary>
        /// <param name="customParameter">Name of the asset.</param>
        /// <param name="attributeId">Attribute id.</param>
        /// <param name="displayModeValue">The display mode value.</param>
        /// <returns>
        /// Inwardly the method represents GetDisplayModeValueFromRawValue(IAttribute relatedAttribute, string rawValue).
        /// </returns>
        protected virtual string GetRawValueFromDisplayModeValue(ICustomParameter customParameter, string attributeId, string displayModeValue)
        {
            return displayModeValue;
        }

        /// <summary>
        /// To be implemented in derived classes.
        /// This Method is to
        /// A) RawValue will come as a parameter
        /// B) Get Raw value from Edit Mode Value.
        /// </summary>
        /// <param name="relatedAttribute">The attribute.</param>
        /// <param name="editModeValue">The edit mode value.</param>
        /// <returns>
        /// Inwardly the method represents GetDisplayModeValueFromRawValue(IAttribute relatedAttribute, string rawValue)
        /// </returns>
        protected virtual string GetRawValueFromEditModeValue(IAttribute relatedAttribute, string editModeValue)
        {
            return editModeValue;
        }

        /// <summary>
        /// To be implemented in derived classes.
        /// This Method is to
        /// A) RawValue will come as a parameter
        /// B) Get Raw value from Edit Mode Value.
        /// </summary>
        /// <param name="customParameter">The custom parameter.</param>
        /// <param name="attributeId">Attribute id.</param>
        /// <param name="editModeValue">The edit mode value.</param>
        /// <returns>
        /// Returns GetDisplayModeValueFromRawValue(IAttribute relatedAttribute, string rawValue).
        /// </returns>
        protected virtual string GetRawValueFromEditModeValue(ICustomParameter customParameter, string attributeId, string editModeValue)
        {
            return editModeValue;
        }

        /// <summary>
        /// Gets List of modified parameters info. Before accessing the methods:
        /// 1. GetListOfModifiedParameters
        /// 2. GetListOfModifiedCustomParameters
        /// Call this mehtod to check if they exist or not.
        /// </summary>
        /// <returns>A collection of objects containing the boolean value whether or not custom parameter or attributes are touched and the list of modified attributes or custom paramters respectively.</returns>
        public virtual object[] GetListOfModifiedParametersInfo()
        {
            return new object[]{ false, null };
        }
    }
}
