/*
 * Extends the framework's parameter services for one device model: it converts stored integer
 * values to displayed values and back (scale, inch, pound and Fahrenheit units, IP addresses,
 * dates), steps and validates edited values, and guards the apply cycle.
 * OnBeforeApplyActionRequest runs the checks (available space, required-parameter warnings,
 * duplicate names, frame starter count, IP and subnet) and stores the modified attributes that
 * ValidateIpAndSubnetAddress reads afterwards. OnApplyActionRequest then shows the reconcile
 * dialog when online and calls the base apply, while ManageApplyActionOnline packs bit-mapped
 * settings into 16-bit Modbus words before writing the rest. UpdateAvailableSpace,
 * UpdateContextFile, UpdatePredictiveAlarmsFile and the signature flag are reached through
 * DoExecute with a command string. Kernel attributes, the parameter mapping JSON, the topology and
 * the communication provider are fetched lazily through properties and cached in fields once
 * found.
 */
using AladdinParametersManager;
using RENLAVO.FM;
using RENLAVO.FM.Architecture;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.SysDev.Architecture;
using DtmCommonShared;
using DtmCommonShared.Common;
using DtmParameterTemplate;
using GUILibraryInterfaces.DialogBox;
using KernelInterfaces.Techno;
using Newtonsoft.Json;
using ParametersManager.Architecture;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Services;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Attributes.Mixed;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace AladdinSystemServices.Common
{
    public class ParametersManagerServices : ParametersManager.Services.ParametersManagerServices
    {
        /// <summary>
        /// Paths of state attributes in the system device's extra-data model; the lazy properties
        /// below read them through ExtraDataParametersManager.
        /// </summary>
        private const string DTM_STATE_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DTM_STATE";
        private const string ISLAND_CONFIGURED_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ISLAND_CONFIGURED";
        private const string AVATAR_CONFIGURED_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#AVATAR_CONFIGURED";
        private const string CONTEXT_FILE_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ContextFile";
        private const string CONTEXT_FILE_HASH_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmContextFileHashValue";
        private const string PREDICTIVE_ALARMS_FILE_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#PAFile";
        private const string ProcessParameterModifiedAttributePath = "MDL#Environment|CFG#ApplicativeStates|ATB#ProcessParameterModified";
        private const string ActiveTabAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveTab";
        /// <summary>
        /// Payload sent with the OnParameterChanged event by NotifyToFDTOnParameterChanged after an
        /// apply that touched process parameters.
        /// </summary>
        private const string ON_PARAMETER_CHANGED_ROOT = "<OnParameterChanged/>";
        private const string FirmwareVersionPath = "MDL#Topology|CFG#System_Current|CFG#Drive_Current|PRM#Drive_Identification|ATB#Drive_Firmware Version";
        /// <summary>
        /// Value of the inherited dtmMode that switches OnAttributeValueChanged to per-attribute
        /// handling and makes cancel and apply skip the ModifiedCV clean-up.
        /// </summary>
        private const string DIRECT_MODE = "DIRECT_MODE";
        /// <summary>
        /// Island totals and limits in the drive's DeviceParameters model, read through
        /// AladdinParameterManagerPort; UpdateAvailableSpace writes width, weight, heat, energy,
        /// space and state and reads the maximum width.
        /// </summary>
        private const string ISLAND_WIDTH_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D416|ATB#Value";
        private const string ISLAND_WEIGHT_PATH = "MDL#DeviceParameters|CFG#INFORMATION|PRM#D697|ATB#Value";
        private const string ISLAND_HEAT_PATH = "MDL#DeviceParameters|CFG#INFORMATION|PRM#D696|ATB#Value";
        private const string ISLAND_ENERGY_CONSUMPTION_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D_EnergyConsumption|ATB#Value";
        private const string ISLAND_MAX_WIDTH_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D417|ATB#Value";
        private const string ISLAND_AVAILABLE_SPACE_PATH = "MDL#DeviceParameters|CFG#INFORMATION|PRM#D698|ATB#Value";
        private const string ISLAND_AVAILABLE_SPACE_STATE_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D_AvailableSpaceState|ATB#Value";
        /// <summary>
        /// Flag in the extra-data model that UpdateAvailableSpace sets when the frame starter byte
        /// count passes 250 on a Modbus TCP control interface.
        /// </summary>
        private const string IS_ESME_MODBUS_TCP_LIMIT_CROSSED = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsEsmeModbusTcpLimitCrossed";
        /// <summary>
        /// Brick path pattern; {0} takes a slot id, so DEV#Drive gives
        /// ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel.
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";
        private const string DYNAMIC_SIGN_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DynamicSign";
        /// <summary>
        /// Unit choices of the drive; the two transform methods compare them with "in", "lb" and
        /// "°F" to pick a conversion.
        /// </summary>
        private const string UNIT_CUSTOMIZATION_LENGTH = "MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitLength|ATB#Value";
        private const string UNIT_CUSTOMIZATION_TEMP = "MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitTemperature|ATB#Value";
        private const string UNIT_CUSTOMIZATION_WEIGHT = "MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitWeight|ATB#Value";
        /// <summary>
        /// Test mode status; while it reads true and the device is online, IsApplyActionAllowed
        /// refuses the apply.
        /// </summary>
        private const string TEST_MODE_PATH = "MDL#DeviceParameters|CFG#STATUS|PRM#D530|ATB#Value";
        private const string FIELDBUS_PROTOCOL_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D529|ATB#Value";

        /// <summary>
        /// Cached port of the drive's parameter brick, filled by the AladdinParameterManagerPort
        /// property; the island attribute getters and the IP checks read this field.
        /// </summary>
        private IDtmCommonParametersManagerPort aladdinParameterManagerPort;
        private readonly SystemDeviceBrick systemDeviceBrick;
        private IAttribute processParameterModAttr;
        private IAttribute activeTabAttr;
        private IAttribute dtmStateAttr;
        private IAttribute islandConfiguredAttr;
        private IAttribute avatarConfiguredAttr;
        private IAttribute contextFileAttr;
        private IAttribute predictiveAlarmsFileAttr;
        private IAttribute islandWidthAttr;
        private IAttribute islandWeightAttr;
        private IAttribute islandHeatAttr;
        private IAttribute islandEnergyConsumptionAttr;
        private IAttribute islandMaxWidthAttr;
        private IAttribute islandAvailableSpace;
        private IAttribute isEsmeModbusTcpLimitCrossed;
        private IAttribute fieldBusProtocolAttr;
        private IAttribute islandAvailableSpaceState;
        private IAttribute testModeAttr;
        /// <summary>
        /// Set by OnBeforeApplyActionRequest when a modified parameter needs a context file update;
        /// GetTypeOfDatasetChange and OnAfterApplyActionRequest read it later in the same apply
        /// cycle.
        /// </summary>
        private bool processParametersHaveChanged = false;
        /// <summary>
        /// Snapshot of the modified attributes taken in OnBeforeApplyActionRequest;
        /// ValidateIpAndSubnetAddress reads it, so it must run after that assignment.
        /// </summary>
        private List<IAttribute> listofModifiedAttributesBeforeAction;
        private AvatarTopology avatarTopology;
        private readonly FunctionsManagerBrick functionManager;
        private CommunicationProvider communicationProvider;
        private readonly IProtocolsManagerPort protocolsManager;
        private ParameterMapping parameterMapping;
        private IAttribute dynamicSignAttribute;
        private IAttribute contextFileHashAttr;
        /// <summary>
        /// Stays false until InitUnitCustomization finds the date format attribute, so DoExecute
        /// repeats the lookup on each call until then.
        /// </summary>
        private bool unitCustomizationInit = false;
        /// <summary>
        /// Date format choice of the drive; the value "MMDDYY" switches date display to month
        /// first.
        /// </summary>
        private IAttribute dateFormatAttribute;
        private IAttribute unitCustomizationLengthAttr;
        private IAttribute unitCustomizationWeightAttr;
        private IAttribute unitCustomizationTempAttr;
        /// <summary>
        /// Temperature parameters that convert to Fahrenheit only when their own Unit attribute
        /// already reads "°F"; other ids in the temperature mapping convert whenever the Fahrenheit
        /// unit is chosen.
        /// </summary>
        private List<string> specialTreatmentTemperatureDataIds = new List<string> { "D755", "D756", "D1062", "D1063", "D1064", "D1065", "D1066", "D1087", "D1088", "D1112", "D1113", "D1116", "D1117", "D1120", "D1121", "D1124", "D1125", "D1128", "D1129", "D1112", "D1113", "D1116", "D1117", "D1120", "D1121", "D1124", "D1125", "D1128", "D1129" };

        private AvatarInformation avatarInformation;

        /// <summary>
        /// Takes the owner as a SystemDeviceBrick; with any other owner the protocols manager and
        /// function manager stay null, so DisplayModalDialogBox returns Canceled, DisplayMessageBox
        /// returns None and CommunicationProvider is built with a null protocols manager.
        /// </summary>
        public ParametersManagerServices(ArchitectureLayer.Services.IServiceOwner serviceOwner) : base(serviceOwner)
        {
            systemDeviceBrick = serviceOwner as SystemDeviceBrick;
            if (systemDeviceBrick != null)
            {
                protocolsManager = systemDeviceBrick.ProtocolsManager;
                functionManager = systemDeviceBrick.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>("ALADDIN#FunctionModule#FunctionModule.DD.UserFunctions");
            }
        }

        /// <summary>
        /// Handles string commands before the base dispatch: when serviceType stays None and
        /// arguments[1] names one of five commands, the matching local method runs and an empty or
        /// one-element array comes back; every other call goes to the base DoExecute.
        /// </summary>
        protected override object[] DoExecute(params object[] arguments)
        {
            PMServicesType serviceType = PMServicesType.None;

            // The lookup fails while the drive brick is not registered, so it is tried again on
            // every call until it succeeds.
            if (!unitCustomizationInit)
            {
                unitCustomizationInit = InitUnitCustomization();
            }

            if (arguments != null && arguments.Length != 0)
            {
                if (arguments[0] is PMServicesType)
                {
                    serviceType = (PMServicesType)arguments[0];
                }
                else if (arguments[0] is int && arguments[0] is PMServicesType && Enum.IsDefined(typeof(PMServicesType), arguments[0]))
                {
                    serviceType = (PMServicesType)arguments[0];
                }
            }

            // The command is compared with string Equals on the object, so arguments[1] must be a
            // string with exactly this spelling and case.
            if (arguments != null && arguments.Length >= 2 && serviceType == PMServicesType.None && "UpdateAvailableSpace".Equals(arguments[1]))
            {
                UpdateAvailableSpace();
                return new object[] { };
            }

            if (arguments != null && arguments.Length >= 2 && serviceType == PMServicesType.None && "UpdateContextFile".Equals(arguments[1]))
            {
                UpdateContextFile();
                return new object[] { };
            }

            if (arguments != null && arguments.Length >= 2 && serviceType == PMServicesType.None && "UpdatePredictiveAlarmsFile".Equals(arguments[1]))
            {
                UpdatePredictiveAlarmsFile();
                return new object[] { };
            }

            if (arguments != null && arguments.Length >= 2 && serviceType == PMServicesType.None && "UpdateSignatureFlag".Equals(arguments[1]))
            {
                // Expects arguments[2] to be a boxed bool; the cast throws for a missing element
                // or another type.
                bool value = (bool)arguments[2];
                UpdateDynamicSignFlag(value);
                return new object[] { };
            }

            if (arguments != null && arguments.Length >= 2 && serviceType == PMServicesType.None && "GetSignatureFlag".Equals(arguments[1]))
            {
                // One-element array holding the flag; false when the DynamicSign attribute cannot
                // be found.
                return new object[] { GetDynamicSignFlag() };
            }

            return base.DoExecute(arguments);
        }

        /// <summary>
        /// Convert rawValue into roundedvalue and calling the base method. 
        /// </summary>
        /// <param name="relatedAttribute"></param>
        /// <returns></returns>
        protected override string GetDisplayModeValueOfAttribute(IAttribute relatedAttribute)
        {
            // Starts from the framework's display string and rescales it only for the value,
            // factory, min and max ids and their Displayed forms; other attributes are returned as
            // the base renders them.
            string displayedValue = base.GetDisplayModeValueOfAttribute(relatedAttribute);

            if (relatedAttribute != null)
            {
                if (relatedAttribute.Id == "Value" ||
                    relatedAttribute.Id == "DisplayedValue" ||
                    relatedAttribute.Id == "FactoryValue" ||
                    relatedAttribute.Id == "DisplayedFactoryValue" ||
                    relatedAttribute.Id == "MinValue" ||
                    relatedAttribute.Id == "DisplayedMinValue" ||
                    relatedAttribute.Id == "MaxValue" ||
                    relatedAttribute.Id == "DisplayedMaxValue")
                {
                    // The transform only changes text that parses as an integer (a long for scaled
                    // values, a uint for IP parameters), so enum labels and free text pass through
                    // unchanged.
                    displayedValue = TransformRealValueToDisplayedValue(relatedAttribute, displayedValue);
                }
            }


            return displayedValue;
        }

        /// <summary>
        /// Formats custom parameters: date-time and trip-record values as day-first or month-first
        /// 12-hour strings, MAC parameters as their address, other trip-record attributes through
        /// the attribute overload; every other case, including a null DateTime, returns null.
        /// </summary>
        protected override string GetDisplayModeValueOfAttribute(ICustomParameter deviceParameter, string attributeId)
        {
            string value = null;

            if (deviceParameter != null)
            {
                IAttribute att = null;
                if (deviceParameter is DateTimeParameter && "Value".Equals(attributeId))
                {
                    DateTimeParameter custPar = deviceParameter as DateTimeParameter;
                    if (custPar.DateTime != null)
                    {
                        // hh is the 12-hour clock, so the tt designator of the current culture is
                        // what tells morning from afternoon.
                        string dtFormat = "dd/MM/yyyy hh:mm:ss tt";
                        if (dateFormatAttribute != null && "MMDDYY".Equals(dateFormatAttribute.AsString()))
                        {
                            dtFormat = "MM/dd/yyyy hh:mm:ss tt";
                        }
                        value = custPar.DateTime.Value.ToString(dtFormat);
                    }
                }
                else if (deviceParameter is TripRecordParameter)
                {
                    TripRecordParameter custPar = deviceParameter as TripRecordParameter;
                    if (custPar != null && "Value".Equals(attributeId))
                    {
                        if (custPar.DateTime != null)
                        {
                            string dtFormat = "dd/MM/yyyy hh:mm:ss tt";
                            if (dateFormatAttribute != null && "MMDDYY".Equals(dateFormatAttribute.AsString()))
                            {
                                dtFormat = "MM/dd/yyyy hh:mm:ss tt";
                            }
                            value = custPar.DateTime.Value.ToString(dtFormat);
                        }
                    }
                    else
                    {
                        att = deviceParameter.GetAttribute(attributeId);
                        value = GetDisplayModeValueOfAttribute(att);
                    }
                }
                else if (deviceParameter is MacParameter && "Value".Equals(attributeId))
                {
                    value = (deviceParameter as MacParameter).MacAddress;
                }                
            }
            return value;
        }
    

        /// <summary>
        /// Unlike the display overload, applies the scale and unit transform to every attribute id,
        /// not only the value, min and max ones.
        /// </summary>
        protected override string GetEditModeValueOfAttribute(IAttribute relatedAttribute)
        {
            string editValue = base.GetEditModeValueOfAttribute(relatedAttribute);
       
            editValue = TransformRealValueToDisplayedValue(relatedAttribute, editValue);

            return editValue;
        }

        /// <summary>
        /// Convert rawValue into roundedvalue and calling the base method.
        /// </summary>
        /// <param name="deviceParameter"></param>
        /// <param name="attributeId"></param>
        /// <returns></returns>
        protected override string GetEditModeValueOfAttribute(ICustomParameter deviceParameter, string attributeId)
        {
            // A null parameter gives null; otherwise the attribute, possibly null when the id is
            // unknown, goes through the overload above.
            string editValue = null; 

            if (deviceParameter != null)
            {
                IExtendedAttribute attribute = deviceParameter.GetAttribute(attributeId);
                editValue = GetEditModeValueOfAttribute(attribute);
            }
            return editValue;
        }

        /// <summary>
        /// Steps a displayed value up by working in stored units: the displayed text is converted
        /// back, stepped, capped at MaxValue and converted for display again. Inch and Fahrenheit
        /// parameters are stepped in displayed units by the Scale value instead of Step; all others
        /// use the base increment with Step.
        /// </summary>
        protected override string GetEditModeIncrementedValue(IAttribute relatedAttribute, string oldEditModeValue)
        {
            IParameter parameter = relatedAttribute?.Parent as IParameter;

            //Ensure if the oldEditModeValue is a valid number.
            if (!double.TryParse(oldEditModeValue, NumberStyles.Any, CultureInfo.InvariantCulture, out double val))
            {
                // The attribute's current edit value replaces non-numeric text; val keeps the zero
                // that the failed TryParse gave it.
                oldEditModeValue = GetEditModeValueOfAttribute(relatedAttribute);
            }

            string newEditModeValue = oldEditModeValue;
            string oldValue = TransformDisplayedValueToRealValue(relatedAttribute, oldEditModeValue);

            if (oldValue != null && parameter != null)
            {
                string pmid = parameter.Id;

                //Extending to consider the Step attribute value
                IExtendedAttribute stepAttribute = parameter.GetAttribute("Step");
                // Step is parsed as Int16; a missing attribute, a fraction such as "0.5" or a
                // value outside -32768 to 32767 falls back to 1.
                short step = 1;
                if (stepAttribute == null || !Int16.TryParse(stepAttribute.AsString(), out step))
                {
                    //Not valid number, set default value
                    step = 1;
                }
                // Inch display: the displayed number rises by one Scale unit and is then converted
                // to storage. With scale 1 and displayed 3, it becomes 4, which
                // TransformDisplayedValueToRealValue turns into 4 × 25.4 = 101.6 before rounding
                // and dividing by the scale.
                if (ParameterMapping != null && ParameterMapping.UnitLengthParameters.Contains(pmid) && UnitCustomizationLengthAttr != null && UnitCustomizationLengthAttr.AsString() == "in")
                {
                    double scaleDataValue = 0d;
                    IExtendedAttribute scale = parameter.GetAttribute("Scale");
                    if (scale == null || !double.TryParse(scale.AsString(), NumberStyles.Any, CultureInfo.InvariantCulture, out scaleDataValue))
                    {
                        scaleDataValue = 1;
                    }
                    val = val + scaleDataValue;
                    newEditModeValue = TransformDisplayedValueToRealValue(relatedAttribute, val.ToString(CultureInfo.InvariantCulture));
                }
                else if (ParameterMapping != null && ParameterMapping.UnitTempParameters.Contains(pmid) && UnitCustomizationTempAttr != null && UnitCustomizationTempAttr.AsString() == "°F")
                {
                    // Fahrenheit display also adds one Scale unit to the displayed number rather
                    // than using Step.
                    double scaleDataValue = 0d;
                    IExtendedAttribute scale = parameter.GetAttribute("Scale");
                    if (scale == null || !double.TryParse(scale.AsString(), NumberStyles.Any, CultureInfo.InvariantCulture, out scaleDataValue))
                    {
                        scaleDataValue = 1;
                    }
                    val = val + scaleDataValue;
                    newEditModeValue = TransformDisplayedValueToRealValue(relatedAttribute, val.ToString(CultureInfo.InvariantCulture));
                    // A Fahrenheit degree is smaller than a Celsius one, so rounding can map the
                    // new value onto the same stored value; one more unit is then added. With
                    // scale 1 and whole-number rounding, displayed 78 stores as 26 and 79 also as
                    // 26, so the result becomes 80, stored as 27.
                    if (newEditModeValue == oldValue)
                    {
                        val = val + scaleDataValue;
                        newEditModeValue = TransformDisplayedValueToRealValue(relatedAttribute, val.ToString(CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    // Other parameters use the base increment on the stored value with Step; a
                    // null from the base keeps the old stored value.
                    newEditModeValue = base.GetEditModeIncrementedValue(relatedAttribute, oldValue, step);
                    if (newEditModeValue == null)
                    {
                        newEditModeValue = oldValue;
                    }
                }

                // Cap: a stepped stored value above MaxValue falls back to the old one. Both
                // numbers are parsed with the current culture here, unlike the invariant parsing
                // above, and Double.Parse throws if MaxValue is not numeric.
                IExtendedAttribute maxValue = parameter.GetAttribute("MaxValue");
                if (maxValue != null)
                {
                    bool isValid = Double.TryParse(newEditModeValue, out val);
                    double maxRealValue = Double.Parse(maxValue.AsString());
                    if (isValid && val > maxRealValue)
                    {
                        newEditModeValue = oldValue;
                    }
                }

                // Converted back so the caller always receives displayed-unit text.
                newEditModeValue = TransformRealValueToDisplayedValue(relatedAttribute, newEditModeValue);
            }

            return newEditModeValue;
        }

        /// <summary>
        /// Mirror of GetEditModeIncrementedValue: subtracts one Scale unit for inch and Fahrenheit
        /// parameters, twice when rounding leaves the stored Fahrenheit value unchanged, otherwise
        /// uses the base decrement with Step, and keeps the old value when the result falls below
        /// MinValue.
        /// </summary>
        protected override string GetEditModeDecrementedValue(IAttribute relatedAttribute, string oldEditModeValue)
        {
            IParameter parameter = relatedAttribute?.Parent as IParameter;

            //Ensure if the oldEditModeValue is a valid number.
            if (!double.TryParse(oldEditModeValue, NumberStyles.Any, CultureInfo.InvariantCulture, out double val))
            {
                oldEditModeValue = GetEditModeValueOfAttribute(relatedAttribute);
            }

            string newEditModeValue = oldEditModeValue;
            string oldValue = TransformDisplayedValueToRealValue(relatedAttribute, oldEditModeValue);

            if (oldValue != null && parameter != null)
            {
                string pmid = parameter.Id;

                //Extending to consider the Step attribute value
                IExtendedAttribute stepAttribute = parameter.GetAttribute("Step");
                short step = 1;
                if (stepAttribute == null || !Int16.TryParse(stepAttribute.AsString(), out step))
                {
                    //Not valid number, set default value
                    step = 1;
                }

                if (ParameterMapping != null && ParameterMapping.UnitLengthParameters.Contains(pmid) && UnitCustomizationLengthAttr != null && UnitCustomizationLengthAttr.AsString() == "in")
                {
                    double scaleDataValue = 0d;
                    IExtendedAttribute scale = parameter.GetAttribute("Scale");
                    if (scale == null || !double.TryParse(scale.AsString(), NumberStyles.Any, CultureInfo.InvariantCulture, out scaleDataValue))
                    {
                        scaleDataValue = 1;
                    }
                    val = val - scaleDataValue;
                    newEditModeValue = TransformDisplayedValueToRealValue(relatedAttribute, val.ToString(CultureInfo.InvariantCulture));
                }
                else if (ParameterMapping != null && ParameterMapping.UnitTempParameters.Contains(pmid) && UnitCustomizationTempAttr != null && UnitCustomizationTempAttr.AsString() == "°F")
                {
                    double scaleDataValue = 0d;
                    IExtendedAttribute scale = parameter.GetAttribute("Scale");
                    if (scale == null || !double.TryParse(scale.AsString(), NumberStyles.Any, CultureInfo.InvariantCulture, out scaleDataValue))
                    {
                        scaleDataValue = 1;
                    }
                    val = val - scaleDataValue;
                    newEditModeValue = TransformDisplayedValueToRealValue(relatedAttribute, val.ToString(CultureInfo.InvariantCulture));
                    // With scale 1 and whole-number rounding, displayed 79 stores as 26; the first
                    // step gives 78, still 26, so 77 follows, stored as 25.
                    if (oldValue == newEditModeValue)
                    {
                        val = val - scaleDataValue;
                        newEditModeValue = TransformDisplayedValueToRealValue(relatedAttribute, val.ToString(CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    newEditModeValue = base.GetEditModeDecrementedValue(relatedAttribute, oldValue, step);
                    if (newEditModeValue == null)
                    {
                        newEditModeValue = oldValue;
                    }
                }

                // Floor check against MinValue, parsed with the current culture like the cap in
                // the increment.
                IExtendedAttribute minValue = parameter.GetAttribute("MinValue");
                if (minValue != null)
                {
                    bool isValid = Double.TryParse(newEditModeValue, out val);
                    double minRealVal = Double.Parse(minValue.AsString());
                    if (isValid && val < minRealVal)
                    {
                        newEditModeValue = oldValue;
                    }
                }

                newEditModeValue = TransformRealValueToDisplayedValue(relatedAttribute, newEditModeValue);
            }

            return newEditModeValue;
        }

        /// <summary>
        /// Range checks run on stored values: the displayed text is converted first, and only a
        /// null input yields null and so counts as out of range.
        /// </summary>
        protected override bool IsValueInRangeOfAttribute(IAttribute relatedAttribute, string editModeValueToCheck)
        {
            bool isInRange = false;

            editModeValueToCheck = TransformDisplayedValueToRealValue(relatedAttribute, editModeValueToCheck);

            if (editModeValueToCheck != null)
            {
                isInRange = base.IsValueInRangeOfAttribute(relatedAttribute, editModeValueToCheck);
            }

            return isInRange;
        }

        /// <summary>
        /// Writes an edited value after converting it to storage. For the Value attribute the base
        /// range check, the D527 group rule and the MinValue/MaxValue bounds must all pass before
        /// the base write; other attributes are written without checks. Without a parent parameter
        /// or with null text nothing is written and false is returned.
        /// </summary>
        protected override bool WriteEditModeValueToAttribute(object sender, IAttribute relatedAttribute, string newEditModeValue)
        {
            bool isEditModeValueValid = false;
            newEditModeValue = TransformDisplayedValueToRealValue(relatedAttribute, newEditModeValue);
            IParameter parameter = relatedAttribute?.Parent as IParameter;
            //Ensure if the newEditModeValue is within the max and min value even if slider,edit is updated.
            if (parameter != null)
            {
                IExtendedAttribute maxValue = parameter.GetAttribute("MaxValue");
                IExtendedAttribute minValue = parameter.GetAttribute("MinValue");
                if (newEditModeValue != null)
                {
                    if (relatedAttribute.Id == "Value")
                    {
                        isEditModeValueValid = base.IsValueInRangeOfAttribute(relatedAttribute, newEditModeValue);
                        // A D527 value is accepted only when ValidateSafetyGroupPosition allows
                        // the move.
                        if (isEditModeValueValid && relatedAttribute.Parent.Id == "D527" && false == ValidateSafetyGroupPosition(relatedAttribute, newEditModeValue))
                        {
                            isEditModeValueValid = false;
                        }
                        if (isEditModeValueValid)
                        {
                            try
                            {
                                // Both bounds must exist for this check, otherwise only the base
                                // range check applies; a parse exception is swallowed and leaves
                                // the earlier result in place.
                                if (maxValue != null && minValue != null)
                                {
                                    double min = double.Parse(minValue.AsString());
                                    double max = double.Parse(maxValue.AsString());
                                    double current = double.Parse(newEditModeValue);
                                    isEditModeValueValid = current <= max && current >= min;
                                }
                            }
                            catch (Exception) { }

                            if (isEditModeValueValid)
                            {
                                // The stored value reaches the base write only after every check
                                // passed, and the base result becomes the return value.
                                isEditModeValueValid = base.WriteEditModeValueToAttribute(sender, relatedAttribute, newEditModeValue);
                                TransformRealValueToDisplayedValue(relatedAttribute, newEditModeValue);
                            }
                        }
                    }
                    else
                    {
                        //Call the base method with editModeValue if not main value attribute
                        isEditModeValueValid = base.WriteEditModeValueToAttribute(sender, relatedAttribute, newEditModeValue);
                    }
                }

            }

        return isEditModeValueValid;
    }

        /// <summary>
        /// Enumerated attributes first turn the raw value into its label through a temporary
        /// attribute built from the same data type and range; the scale transform afterwards only
        /// alters numeric text.
        /// </summary>
        protected override string GetDisplayModeValueFromRawValue(IAttribute relatedAttribute, string rawValue)
        {
            string displayValue = base.GetDisplayModeValueFromRawValue(relatedAttribute, rawValue);

            if (relatedAttribute != null)
            {
                //Enumerated values are converted to their displayed label first
                if (relatedAttribute is IEnumerableAttribute)
                {
                    DataType dataType = relatedAttribute.DataType as DataType;
                    if (dataType != null)
                    {
                        ParametersManager.Valorizations.Attributes.Attribute tempAttribute = dataType.InstantiateAttribute("temp", false, relatedAttribute.AsString());
                        tempAttribute.UpdateRange(dataType.GetRange());
                        bool isNumber = double.TryParse(rawValue, out double numberValue);
                        try
                        {
                            // Numbers go through ChangeFrom and other text through
                            // ChangeFromDisplayedString; an exception from either is swallowed and
                            // the temporary attribute's value at that point is what gets
                            // displayed.
                            if (isNumber)
                            {
                                tempAttribute.ChangeFrom(this, rawValue);
                            }
                            else
                            {
                                tempAttribute.ChangeFromDisplayedString(this, rawValue, true);
                            }
                        }
                        catch (Exception) { }

                        rawValue = tempAttribute.AsDisplayedValue();
                    }
                }

                displayValue = TransformRealValueToDisplayedValue(relatedAttribute, rawValue);
            }

            return displayValue;
        }

        /// <summary>
        /// The edit text for a raw value is the scale and unit transform of the raw string.
        /// </summary>
        protected override string GetEditModeValueFromRawValue(IAttribute relatedAttribute, string rawValue)
        {
            base.GetEditModeValueFromRawValue(relatedAttribute, rawValue);
            return TransformRealValueToDisplayedValue(relatedAttribute, rawValue);
        }

        /// <summary>
        /// Display text converts back to raw the same way as edit text, through
        /// TransformDisplayedValueToRealValue.
        /// </summary>
        protected override string GetRawValueFromDisplayModeValue(IAttribute relatedAttribute, string displayModeValue)
        {
            return TransformDisplayedValueToRealValue(relatedAttribute, displayModeValue);
        }

        protected override string GetRawValueFromEditModeValue(IAttribute relatedAttribute, string editModeValue)
        {
            base.GetRawValueFromEditModeValue(relatedAttribute, editModeValue);
            return TransformDisplayedValueToRealValue(relatedAttribute, editModeValue);
        }

    /// <summary>
    /// Allows a safety module to change group only at the edges of its group: the last module of a
    /// group with more than one module may move to GroupID + 1, the first module to GroupID − 1.
    /// With group 3 holding [A, B, C], C may take 4 and A may take 2; B, other numbers,
    /// non-integers and modules in no group are rejected, and a lone module may only move down.
    /// </summary>
    private bool ValidateSafetyGroupPosition(IAttribute relatedAttribute, string newEditModeValue)
    {
      bool isValid = false;

      foreach (var grpInfo in AvatarTopology.SafetyTopology.SafeGroupList)
      {
        // Modules are matched by building their brick path from the kernel domain and slot id and
        // comparing it with the attribute's PMId.
        var grpInfoItem = grpInfo.SafetyModules.Find(avatar => 
            string.Format(@"{0}#{1}#DeviceModule.CD.ParameterModel",
                    kernel.DomainId,
                    avatar.SlotId) == relatedAttribute?.PMId);

        if (grpInfoItem != null)
        {
          if(Int32.TryParse(newEditModeValue, out int modifiedGroupID) == true)
          {
            var totalItemsInCurrGrp = grpInfo.SafetyModules.Count;
            int index = grpInfo.SafetyModules.IndexOf(grpInfoItem);

            if (index == (totalItemsInCurrGrp - 1) &&
                modifiedGroupID == (grpInfo.GroupID + 1) &&
                (grpInfo.SafetyModules.Count > 1))
            {
              isValid = true;
            }

            if (index == 0 && modifiedGroupID == (grpInfo.GroupID - 1))
            {
              isValid = true;
            }
          }
        }
      }

      return isValid;
    }

        /// <summary>
        /// Converts displayed text to the stored form: applies the inverse unit conversion, rounds
        /// to the decimal count the Decimals extension derives from Scale, then divides by Scale.
        /// Text stays unchanged when Scale is missing or non-numeric or the text is not a number.
        /// With scale 0.5 and no unit conversion, displayed 12.5, kept by rounding to one or more
        /// decimals, becomes 12.5 × 2 = 25; nothing truncates a fraction.
        /// </summary>
        private string TransformDisplayedValueToRealValue(IAttribute relatedAttribute, string displayValue)
        {
            string actualValue = displayValue;
            IParameter relatedParameter = relatedAttribute?.Parent as IParameter;
            if (relatedParameter != null)
            {
                string pmid = relatedParameter.Id;
                IExtendedAttribute scaleAttr = relatedParameter.GetAttribute("Scale");

                if (scaleAttr != null)
                {
                    string scaleString = scaleAttr.AsString();

                    if (!string.IsNullOrEmpty(scaleString)
                        && double.TryParse(scaleString, NumberStyles.Any, CultureInfo.InvariantCulture, out double scaleValue)
                        && double.TryParse(displayValue, NumberStyles.Any, CultureInfo.InvariantCulture, out double dataValue))
                    {
                        int noOfDecimals = 0;
                        noOfDecimals = scaleValue.Decimals(noOfDecimals);

                        if (ParameterMapping != null && ParameterMapping.UnitLengthParameters.Contains(pmid) && UnitCustomizationLengthAttr != null && UnitCustomizationLengthAttr.AsString() == "in")
                        {
                            // Inches to millimetres: displayed 2 becomes 50.8 before rounding.
                            dataValue = (Math.Round(dataValue * 25.4, noOfDecimals));
                        }
                        else if (ParameterMapping != null && ParameterMapping.UnitWeightParameters.Contains(pmid) && UnitCustomizationWeightAttr != null && UnitCustomizationWeightAttr.AsString() == "lb")
                        {
                            // Pounds to kilograms: displayed 10 becomes 4.53592 before rounding.
                            dataValue = (Math.Round(dataValue * 0.453592, noOfDecimals));
                        }
                        else if (ParameterMapping != null && ParameterMapping.UnitTempParameters.Contains(pmid) && UnitCustomizationTempAttr != null && UnitCustomizationTempAttr.AsString() == "°F")
                        {
                            //specialTreatmentTemperatureDataIds
                            if (specialTreatmentTemperatureDataIds.Contains(pmid))
                            {
                                // These ids convert only when the parameter's own Unit attribute
                                // reads "°F"; otherwise the displayed number is taken as already
                                // stored and only rounded.
                                string unit = relatedParameter.GetAttribute("Unit")?.AsString();
                                if ("°F".Equals(unit))
                                {
                                    // Fahrenheit to Celsius: displayed 77 becomes (77 − 32) / 1.8
                                    // = 25.
                                    dataValue = (Math.Round((dataValue - 32) / 1.8, noOfDecimals));
                                }
                                else
                                {
                                    dataValue = (Math.Round(dataValue, noOfDecimals));
                                }
                            }
                            else
                            {
                                dataValue = (Math.Round((dataValue - 32) / 1.8, noOfDecimals));
                            }
                        }
                        else
                        {
                            dataValue = (Math.Round(dataValue, noOfDecimals));
                        }

                        double temp = dataValue * (1 / scaleValue);
                        actualValue = temp.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }

            return actualValue;
        }

        /// <summary>
        /// Converts a stored integer to display text. IP parameters become an address string
        /// through UIntToIpAddressString; scaled parameters are multiplied by Scale with any unit
        /// conversion applied. The text is returned unchanged when it is not an integer, when Scale
        /// is missing or non-numeric, or when the attribute has no parent parameter. With scale 0.5
        /// and no unit conversion, raw 25 shows as 12.5.
        /// </summary>
        private string TransformRealValueToDisplayedValue(IAttribute relatedAttribute, string displayModeValue)
        {
            string roundedDisplayValue = displayModeValue;
            IParameter relatedParameter = relatedAttribute?.Parent as IParameter;
            if (relatedParameter != null)
            {
                string pmid = relatedParameter.Id;

                ////Only for the IPAddress types (IPParameters), convert the string value comming from the dll  
                //into IPAddress type and provide the same to GUI.(another workaround for the dotNetLimitation) 
                if (ParameterMapping != null && ParameterMapping.IPParameters.Contains(pmid))
                {
                    uint uIntIpAddress;
                    if (uint.TryParse(displayModeValue, out uIntIpAddress))
                    {
                        roundedDisplayValue = uIntIpAddress.UIntToIpAddressString();
                    }
                }
                else
                {

                    IExtendedAttribute scaleAttr = relatedParameter.GetAttribute("Scale");

                    if (scaleAttr != null)
                    {
                        string scaleString = scaleAttr.AsString();
                        if (!string.IsNullOrEmpty(scaleString)
                            && double.TryParse(scaleString, NumberStyles.Any, CultureInfo.InvariantCulture, out double scaleValue)
                            && long.TryParse(displayModeValue, out long dataValue))
                        {
                            int noOfDecimals = 0;
                            noOfDecimals = scaleValue.Decimals(noOfDecimals);
                            double temp = 0d;

                            if (ParameterMapping != null && ParameterMapping.UnitLengthParameters.Contains(pmid) && UnitCustomizationLengthAttr != null && UnitCustomizationLengthAttr.AsString() == "in")
                            {
                                //fw Value * 0.03937007874 (mm => inch) * scale
                                temp = Math.Round((double)(((dataValue) * 0.03937) * (scaleValue)), noOfDecimals);
                            }
                            else if (ParameterMapping != null && ParameterMapping.UnitWeightParameters.Contains(pmid) && UnitCustomizationWeightAttr != null && UnitCustomizationWeightAttr.AsString() == "lb")
                            {
                                // Kilograms to pounds: raw 10 at scale 1 gives 22.0462 before
                                // rounding.
                                temp = Math.Round((double)(((dataValue) * 2.20462) * (scaleValue)), noOfDecimals);
                            }
                            else if (ParameterMapping != null && ParameterMapping.UnitTempParameters.Contains(pmid) && UnitCustomizationTempAttr != null && UnitCustomizationTempAttr.AsString() == "°F")
                            {
                                if (specialTreatmentTemperatureDataIds.Contains(pmid))
                                {
                                    string unit = relatedParameter.GetAttribute("Unit")?.AsString();
                                    if ("°F".Equals(unit))
                                    {
                                        // Celsius to Fahrenheit after scaling: raw 25 at scale 1
                                        // gives 25 × 1.8 + 32 = 77.
                                        temp = Math.Round(((double)((dataValue * scaleValue) * 1.8) + 32), noOfDecimals);
                                    }
                                    else
                                    {
                                        // A listed parameter whose Unit is not "°F" is only
                                        // scaled, without rounding.
                                        temp = dataValue * scaleValue;
                                    }
                                }
                                else
                                {
                                    //fw Value * 1.8 +32 * scale
                                    temp = Math.Round(((double)((dataValue * scaleValue) * 1.8) + 32), noOfDecimals);
                                }   
                            }
                            else
                            {
                                // fw Value * scale
                                temp = dataValue * scaleValue;
                            }


                            // Formatted with the invariant culture, so the decimal separator is
                            // always a dot, matching the invariant parsing in
                            // TransformDisplayedValueToRealValue.
                            roundedDisplayValue = temp.ToString(CultureInfo.InvariantCulture);
                        }
                    }
                }
            }

            return roundedDisplayValue;
        }

        /// <summary>
        /// Display text followed by a space and the parameter's Unit; raw 25 at scale 1 with Unit
        /// "s" and no unit conversion gives "25 s". An empty or missing Unit adds nothing.
        /// </summary>
        private string TransformRealValueToDisplayedValueWithUnit(IAttribute relatedAttribute, string displayModeValue)
        {
            string result = TransformRealValueToDisplayedValue(relatedAttribute, displayModeValue);
            IParameter relatedParameter = relatedAttribute?.Parent as IParameter;
            if (relatedParameter != null)
            {
                IExtendedAttribute unitAttribute = relatedParameter.GetAttribute("Unit");
                if (unitAttribute != null)
                {
                    string unitString = unitAttribute.AsString();
                    if (!string.IsNullOrEmpty(unitString))
                    {
                        result += " " + unitString;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Mixed attributes count as numeric only when their text parses as a long; all other
        /// attributes, and null, report true.
        /// </summary>
        private bool CheckIfUnitIsApplicableForTheValue(IAttribute valueAttribute)
        {
            bool applicable = true;

            if (valueAttribute != null)
            {
                if (valueAttribute is AbstractMixedAttribute)
                {
                    applicable = long.TryParse(valueAttribute.AsString(), out long longVal);
                }
            }

            return applicable;
        }

        /// <summary>
        /// False for a null attribute or an empty value; otherwise compares with the attribute's
        /// displayed text by ordinal string equality, so "1.0" and "1" differ.
        /// </summary>
        private bool IsDifferentFromFactoryValue(IAttribute attribute, string value)
        {
            bool result = false;

            if (attribute != null && !string.IsNullOrEmpty(value))
            {
                result = attribute.AsDisplayedValue() != value;
            }

            return result;
        }

        /// <summary>
        /// Online means the inherited synchroModeAttr reads exactly "YES"; a missing attribute
        /// counts as offline.
        /// </summary>
        private bool IsOnline()
        {
            bool onlineMode = false;
            if (synchroModeAttr != null && synchroModeAttr.AsString() == "YES")
            {
                onlineMode = true;
            }
            return onlineMode;
        }

        /// <summary>
        /// Shows a dialog panel through the function manager, with or without a border, and returns
        /// the first result element cast to int; Canceled when there is no function manager.
        /// </summary>
        public int DisplayModalDialogBox(string panelId, bool showBorder, params object[] userData)
        {
            int panelResult = (int)DialogBoxResult.Canceled;
            if (functionManager != null)
            {
                object[] objects = showBorder ? functionManager.DisplayComplexDialogBox(panelId, userData) : functionManager.DisplayComplexDialogBoxNoBorder(panelId, userData);
                panelResult = (int)objects[0];
            }

            return panelResult;
        }

        /// <summary>
        /// Message box helper; MsgBt.None comes back when no function manager is available.
        /// </summary>
        protected MsgBt DisplayMessageBox(string caption, List<string> message, MsgIco msgIco, MsgStyle msgStyle, MsgBt msgBt)
        {
            MsgBt result = MsgBt.None;

            if (functionManager != null)
            {
                MsgConf msgConf = new MsgConf(msgIco, msgStyle, msgBt, caption);
                result = functionManager.DisplayMessageDialogBox(msgConf, message);
            }

            return result;
        }

        /// <summary>
        /// An attribute is persistable when its configuration is persistent and either lists its id
        /// in PersistentParameterAttributes or lists nothing, a null list meaning every attribute.
        /// A null configuration or attribute gives false.
        /// </summary>
        private bool IsPersistable(IAttribute relatedAttribute, IConfiguration configuration)
        {
            bool result = false;
            if (configuration != null && configuration.IsPersistent && relatedAttribute != null)
            {
                if (configuration.PersistentParameterAttributes != null)
                {
                    foreach (string attrId in configuration.PersistentParameterAttributes)
                    {
                        if (attrId.Equals(relatedAttribute.Id))
                        {
                            result = true;
                            break;
                        }
                    }
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Call when the apply action Cancel. Call to notify the ViewManager with the modified attribute list.
        /// </summary>
        /// <returns></returns>
        protected override bool OnCancelActionRequest()
        {
            // FDT notifications are switched off for the cancel and back on after the warning
            // checks. The modified list is taken before and after the base cancel so that, outside
            // direct mode, the ModifiedCV flags of the reverted Value attributes can be cleared;
            // the warning checks may then mark the island and avatars configured.
            systemDeviceBrick.NotifyFDTEnabled = false;
            List<IAttribute> listofAttributesBeforApplyAction = GetListOfModifiedParameters();
            bool result = base.OnCancelActionRequest();
            List<IAttribute> listofAttributesAfterApplyAction = GetListOfModifiedParameters();

            if (dtmMode != DIRECT_MODE)
            {
                UpdateModifiedCvPropertyOfAttribute(listofAttributesAfterApplyAction, listofAttributesBeforApplyAction);
            }

            CheckWarningOnParameters("DEV#Drive");
            CheckWarningOnParameters();

            systemDeviceBrick.NotifyFDTEnabled = true;

            return result;
        }

        /// <summary>
        /// Update the modified CV property of the attribute
        /// </summary>
        /// <param name="listofParametersAfterAction"></param>
        /// <param name="listofParametersBeforeAction"></param>
        private void UpdateModifiedCvPropertyOfAttribute(List<IAttribute> listofParametersAfterAction, List<IAttribute> listofParametersBeforeAction)
        {
            // Clears ModifiedCV only once nothing is modified any more: each Value attribute of
            // the before list has its own ModifiedCV set to false or, lacking one, the ModifiedCV
            // of each linked parameter found in its root model. A non-empty after list leaves
            // every flag as it is.
            if (listofParametersAfterAction != null && listofParametersAfterAction.Count == 00 && listofParametersBeforeAction != null)
            {
                foreach (IAttribute attribute in listofParametersBeforeAction)
                {
                    if (attribute != null && attribute.Id.Equals("Value"))
                    {
                        IExtendedAttribute extAttribute = attribute as IExtendedAttribute;
                        if (extAttribute != null)
                        {
                            IAttribute attributeOfModifiedCV = extAttribute.GetProperty("ModifiedCV");
                            if (attributeOfModifiedCV != null)
                            {
                                attributeOfModifiedCV.ChangeFrom(this, false);
                                continue;
                            }
                            IList<string> linkedParameters = extAttribute.GetLinkedParameters();
                            if (linkedParameters != null)
                            {
                                foreach (string linkedPath in linkedParameters)
                                {
                                    if (!string.IsNullOrEmpty(linkedPath))
                                    {
                                        IModel model = GetRootModel(extAttribute) as IModel;
                                        if (model != null)
                                        {
                                            // Linked paths start at MDL#DeviceParameters, while
                                            // the model is searched below itself, so the prefix is
                                            // cut: MDL#DeviceParameters|CFG#X|PRM#D1 becomes
                                            // CFG#X|PRM#D1|ATB#ModifiedCV.
                                            string relativePath = linkedPath.Replace("MDL#DeviceParameters|", "");
                                            attributeOfModifiedCV = model.GetChild(relativePath + "|ATB#ModifiedCV") as IAttribute;
                                            if (attributeOfModifiedCV != null)
                                            {
                                                attributeOfModifiedCV.ChangeFrom(this, false);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks up Parent links to the first IModel; returns null when the chain ends without one.
        /// </summary>
        private IElement GetRootModel(IElement element)
        {
            if (element != null)
            {
                if (element is IModel)
                {
                    return element;
                }
                else
                {
                    return GetRootModel(element.Parent);
                }
            }

            return element;
        }

        /// <summary>
        /// True when any required parameter of the slot's brick has a Warning above zero, leaving
        /// out D67, D498 and D11, the ids this class reads as avatar name, device name and product
        /// code. With no warning the island is marked configured; a warning never clears that flag
        /// here. The brick must exist, as GetElement's result is used directly, and Warning must
        /// hold a ushort.
        /// </summary>
        private bool CheckWarningOnParameters(string slotId)
        {
            bool warningFound = false;
            string path = string.Format("{0}#{1}#DeviceModule.CD.ParameterModel", kernel.DomainId, slotId);
            IDtmCommonParametersManagerPort dtmCommonPort = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path).parameterManagerPort as IDtmCommonParametersManagerPort;

            if (dtmCommonPort != null)
            {
                List<IParameter> parameters = dtmCommonPort.GetRequiredParameters();
                if (parameters != null)
                {
                    foreach (IParameter parameter in parameters)
                    {
                        if (!"D67".Equals(parameter.Id) && !"D498".Equals(parameter.Id) && !"D11".Equals(parameter.Id))
                        {
                            IExtendedAttribute warningAttribute = parameter.GetAttribute("Warning");
                            if (warningAttribute != null)
                            {
                                ushort warning = (ushort)warningAttribute.AsObject();
                                warningFound |= warning > 0;
                            }
                        }
                    }
                }
            }

            if (!warningFound && IslandConfiguredAttr != null)
            {
                IslandConfiguredAttr.ChangeFrom(this, true);
            }

            return warningFound;
        }

        /// <summary>
        /// Same scan over the whole topology with no id left out: the master device when VIM-linked
        /// avatars exist, then each avatar, each of its devices and its SIM when one is enabled.
        /// The avatars are marked configured only when no parameter warns.
        /// </summary>
        private bool CheckWarningOnParameters()
        {
            bool warningFound = false;

            if (AvatarTopology.VimLinkedAvatars.Count > 0)
            {
                string path = "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel";
                IDtmCommonParametersManagerPort dtmCommonPort = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path).parameterManagerPort as IDtmCommonParametersManagerPort;
                if (dtmCommonPort != null)
                {
                    List<IParameter> parameters = dtmCommonPort.GetRequiredParameters();
                    if (parameters != null)
                    {
                        foreach (IParameter parameter in parameters)
                        {
                            IExtendedAttribute warningAttribute = parameter.GetAttribute("Warning");
                            if (warningAttribute != null)
                            {
                                ushort warning = (ushort)warningAttribute.AsObject();
                                warningFound |= warning > 0;
                            }
                        }
                    }
                }
            }

            // Every avatar slot is scanned, including DEV#Drive when it is listed as an avatar.
            foreach (AvatarInfo info in AvatarTopology.Avatars)
            {
                string path = string.Format("{0}#{1}#DeviceModule.CD.ParameterModel", kernel.DomainId, info.SlotId);
                IDtmCommonParametersManagerPort dtmCommonPort = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path).parameterManagerPort as IDtmCommonParametersManagerPort;
                if (dtmCommonPort != null)
                {
                    List<IParameter> parameters = dtmCommonPort.GetRequiredParameters();
                    if (parameters != null)
                    {
                        foreach (IParameter parameter in parameters)
                        {
                            IExtendedAttribute warningAttribute = parameter.GetAttribute("Warning");
                            if (warningAttribute != null)
                            {
                                ushort warning = (ushort)warningAttribute.AsObject();
                                warningFound |= warning > 0;
                            }
                        }
                    }
                }
                // Check for attributes cyclically of Accessories and then the sim of the master drive
                foreach (AvatarDevice dev in info.Devices)
                {
                    path = string.Format("{0}#{1}#DeviceModule.CD.ParameterModel", kernel.DomainId, dev.SlotId);
                    dtmCommonPort = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path).parameterManagerPort as IDtmCommonParametersManagerPort;
                    if (dtmCommonPort != null)
                    {
                        List<IParameter> parameters = dtmCommonPort.GetRequiredParameters();
                        if (parameters != null)
                        {
                            foreach (IParameter parameter in parameters)
                            {
                                IExtendedAttribute warningAttribute = parameter.GetAttribute("Warning");
                                if (warningAttribute != null)
                                {
                                    ushort warning = (ushort)warningAttribute.AsObject();
                                    warningFound |= warning > 0;
                                }
                            }
                        }
                    }
                }

                //Check whether the selection is SIM enabled and has Sim Json associated with it
                if (info.SimEnabled && !string.IsNullOrEmpty(info.SIMID))
                {
                    path = string.Format("{0}#{1}#DeviceModule.CD.ParameterModel", kernel.DomainId, info.SIMID);
                    dtmCommonPort = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path).parameterManagerPort as IDtmCommonParametersManagerPort;
                    if (dtmCommonPort != null)
                    {
                        List<IParameter> parameters = dtmCommonPort.GetRequiredParameters();
                        if (parameters != null)
                        {
                            foreach (IParameter parameter in parameters)
                            {
                                IExtendedAttribute warningAttribute = parameter.GetAttribute("Warning");
                                if (warningAttribute != null)
                                {
                                    ushort warning = (ushort)warningAttribute.AsObject();
                                    warningFound |= warning > 0;
                                }
                            }
                        }
                    }
                }
            }

            if (!warningFound && AvatarConfiguredAttr != null)
            {
                AvatarConfiguredAttr.ChangeFrom(this, true);
            }

            return warningFound;
        }

        /// <summary>
        /// Check if apply is possible in the current context.
        /// </summary>
        /// <returns>true: ok to apply </returns>
        private bool IsApplyActionAllowed()
        {
            // Offline the apply is always allowed. Online it needs a topology ReservationId other
            // than 65535 and test mode off; each refusal shows its own message and returns false.
            bool isApplyActionAllowed = true;
            bool isTestModeActive = false;
            if (IsOnline())
            {
                //Is the file exclusivity already given
                isApplyActionAllowed = this.AvatarTopology != null && this.AvatarTopology.ReservationId != 65535;

                if (TestModeAttr != null)
                {
                    isTestModeActive = TestModeAttr.AsBoolean();
                }

                if (!isApplyActionAllowed)
                {
                    DisplayMessageBox(AladdinSystemServices.Properties.Resources.Message_Title_Apply,
                        new List<string>() { AladdinSystemServices.Properties.Resources.Message_Apply_Not_Allowed_Exclusivity },
                        MsgIco.Information,
                        MsgStyle.Warning,
                        MsgBt.Close);

                    return isApplyActionAllowed;
                }
                else if (isTestModeActive)
                {
                    DisplayMessageBox(AladdinSystemServices.Properties.Resources.Message_Title_Apply,
                    new List<string>() { AladdinSystemServices.Properties.Resources.Message_Apply_Not_Allowed_TestMode },
                    MsgIco.Information,
                    MsgStyle.Warning,
                    MsgBt.Close);
                    isApplyActionAllowed = false;

                    return isApplyActionAllowed;
                }
            }

            return isApplyActionAllowed;
        }

        /// <summary>
        /// Raises OnParameterChanged through the kernel services manager with the fixed root
        /// element as payload.
        /// </summary>
        private void NotifyToFDTOnParameterChanged()
        {
            kernel.ServicesManager.NotifyEvent("OnParameterChanged", ON_PARAMETER_CHANGED_ROOT);
        }

        /// <summary>
        /// Warning dialog with a Close button; Resources.Culture is taken from the UI culture when
        /// none is set yet. Nothing is shown without a device brick or function manager.
        /// </summary>
        private void ShowErrorMessage(string caption, List<string> message)
        {
            DeviceBrick deviceBrick = systemDeviceBrick;
            if (deviceBrick != null && deviceBrick.functionManager != null)
            {
                if (AladdinSystemServices.Properties.Resources.Culture == null)
                {
                    AladdinSystemServices.Properties.Resources.Culture = kernel.ServicesManager.GetUICulture();
                }

                MsgConf msgConf = new MsgConf(MsgIco.Information, MsgStyle.Warning, MsgBt.Close, caption);
                deviceBrick.functionManager.DisplayMessageDialogBox(msgConf, message);
            }
        }

        /// <summary>
        /// Call to get the apply action parameters 
        /// </summary>
        /// <returns></returns>
        protected override bool OnBeforeApplyActionRequest()
        {
            // Pre-apply checks; false stops the apply. The modified list is stored first for
            // ValidateIpAndSubnetAddress, and the space check returns at once. Only the
            // mapping-based part can set success to true, so a required-parameter warning or a
            // mapping file that could not be loaded makes the result false. Each later check can
            // only turn success to false.
            bool success = false;
            bool isSaftyMrsConfCheckRequired = false;
            processParametersHaveChanged = false;
            List<IAttribute> listofModifiedAttributes = GetListOfModifiedParameters();
            this.listofModifiedAttributesBeforeAction = listofModifiedAttributes;

            #region "Availability checks"

            if (IslandAvailableSpace != null && IslandAvailableSpaceState != null)
            {
                // A ushort can only be at or below zero when it is zero, so the apply stops when
                // no space is left and the state reads NOK.
                isSaftyMrsConfCheckRequired = ((ushort)islandAvailableSpace.AsObject() <= 0) && "NOK".Equals(IslandAvailableSpaceState.AsString());
                if (isSaftyMrsConfCheckRequired)
                {
                    ShowErrorMessage(AladdinSystemServices.Properties.Resources.Message_Title_AvailableSpace, new List<string> { AladdinSystemServices.Properties.Resources.Message_AvailableSpace_Warning });
                    return false;
                }
            }

            // ActiveTabAttr is used without a null check, so that attribute must exist. The
            // topology tab checks the drive, plus the avatars while they are not yet marked
            // configured; the avatar tab checks only the avatars; other tabs skip both.
            switch (ActiveTabAttr.AsString())
            {
                case "TopologyTabPage":
                    #region check mandatory parameters in the selected DUT(drive)
                    isSaftyMrsConfCheckRequired = CheckWarningOnParameters("DEV#Drive");

                    if (AvatarConfiguredAttr != null && !AvatarConfiguredAttr.AsBoolean())
                    {
                        CheckWarningOnParameters();
                    }

                    if (isSaftyMrsConfCheckRequired)
                    {
                        ShowErrorMessage(AladdinSystemServices.Properties.Resources.Message_Caption_InputRequired,
                            new List<string> {AladdinSystemServices.Properties.Resources.Message_InputRequiredMyIslandTab,
                                AladdinSystemServices.Properties.Resources.Message_InputRequiredFieldsAndTryApplyAgain });
                    }
                    #endregion
                    break;
                case "MyAvatarTab":
                    #region check mandatory parameters in the selected Island
                    isSaftyMrsConfCheckRequired = CheckWarningOnParameters();
                    if (isSaftyMrsConfCheckRequired)
                    {
                        ShowErrorMessage(AladdinSystemServices.Properties.Resources.Message_Caption_InputRequired,
                            new List<string> { AladdinSystemServices.Properties.Resources.Message_InputRequiredMyAvatarTab,
                            AladdinSystemServices.Properties.Resources.Message_InputRequiredFieldsAndTryApplyAgain });
                    }
                    #endregion
                    break;
                default:
                    break;
            }
            #endregion

            #region mapping info required
            // information needed if
            // update context file or
            // offline download of tif file required 
            if (!isSaftyMrsConfCheckRequired && ParameterMapping !=null)
            {
                // The first modified parameter listed in ParametersRequireContextFileUpdate raises
                // the process-parameter flag and rebuilds the context file; otherwise the flag
                // attribute is reset to "false". The base pre-apply runs only when something is
                // modified, and with nothing modified success is true.
                foreach (IAttribute attribute in listofModifiedAttributes)
                {
                    if (attribute.Parent != null && attribute.Parent.Id != null)
                    {
                        string paraId = attribute.Parent.Id;
                        if (ParameterMapping.ParametersRequireContextFileUpdate.Contains(paraId) && ProcessParameterModAttr != null)
                        {
                            ProcessParameterModAttr.ChangeFrom(this, "true");
                            processParametersHaveChanged = true;
                            break;
                        }
                    }
                }

                if (!processParametersHaveChanged)
                {
                    if (ProcessParameterModAttr != null)
                    {
                        ProcessParameterModAttr.ChangeFrom(this, "false");
                    }
                }
                else
                {
                    UpdateContextFile();
                }

                if (listofModifiedAttributes.Count > 0)
                {
                    success = base.OnBeforeApplyActionRequest();
                }
                else
                {
                    success = true;
                }
            }
            #endregion

            //Check for Avatar and Device name duplicates
            //1. check for Avatar name duplicates
            //2. check for device name duplicates
            //3. check for PV input switch name duplicates
            if (success && AvatarInformation != null && AvatarInformation.AvatarNameAttributes.Count > 0)
            {
                // Avatar names (D67) are checked first, then device names (D498), then PV input
                // switch names; the first failure stops the rest and shows its own warning.
                success = CheckForAvatarORDeviceNameDuplicates(listofModifiedAttributes, "MDL#DeviceParameters|CFG#IDENTIFICATION|PRM#D67|ATB#Value", 
                    AvatarInformation.AvatarNameAttributes.Values.Select(x => x.AsString()).ToList(), true);

                if (success)
                {
                    success = CheckForAvatarORDeviceNameDuplicates(listofModifiedAttributes, "MDL#DeviceParameters|CFG#INFORMATION|PRM#D498|ATB#Value", 
                        AvatarInformation.DeviceNameAttributes.Values.Select(x => x.AsString()).ToList());
                }

                if (success)
                {
                    foreach (var avatarInfo in AvatarTopology.Avatars)
                    {
                        // Only avatars whose ID starts with "A00" have their PV input switch names
                        // checked.
                        if (avatarInfo.ID.StartsWith("A00"))
                        {
                            success = CheckForPVNamesDuplicates(avatarInfo.SlotId);
                            if (!success)
                                break;
                        }
                    }
                }
            }

            #region 3 Frame Starter Alert
            // Only when some slot's product code (D11) changed: more than five frame starters, as
            // Get3FrameStartersCount counts them, stops the apply.
            if (listofModifiedAttributes.Any(x => x.Path == "MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value") && Get3FrameStartersCount() > 5)
            {
                ShowErrorMessage(AladdinSystemServices.Properties.Resources.Message_Title_AvailableSpace, new List<string> { AladdinSystemServices.Properties.Resources.Max5Frame3StartersMessage });
                success = false;
            }
            #endregion

            // Runs even when earlier checks failed, so its message can appear in addition to
            // theirs.
            if (false == ValidateIpAndSubnetAddress())
            {
                success = false;
            }

            //1. Mandatory parameters has to be entered
            //2. Uniqueness check for parameters, in case of duplicates user has to update
            //3. Islands , create and update a new context file.
            DtmCommonShared.IslandInformationHelper.CheckWarningForIncorrectConfiguration(AvatarTopology, base.kernel);

            return success;
        }

        /// <summary>
        /// Checks addressing only when the address mode (D662), IP (D235) or subnet (D236) value is
        /// among the modified attributes and the mode reads "Fixed Address"; otherwise it passes.
        /// The first invalid value shows its message and returns false.
        /// </summary>
        private bool ValidateIpAndSubnetAddress()
        {
            if (listofModifiedAttributesBeforeAction.Any(x => x.Path == "MDL#DeviceParameters|CFG#COMM.ETHERNET|PRM#D662|ATB#Value") ||
                listofModifiedAttributesBeforeAction.Any(x => x.Path == "MDL#DeviceParameters|CFG#COMM.ETHERNET|PRM#D235|ATB#Value") ||
                listofModifiedAttributesBeforeAction.Any(x => x.Path == "MDL#DeviceParameters|CFG#COMM.ETHERNET|PRM#D236|ATB#Value"))
            {
                // Reads the cached port field that the AladdinParameterManagerPort property fills;
                // while it is null the item is null and the check passes.
                IAttribute item = ((IParametersManagerPort)aladdinParameterManagerPort)?.GetElement("MDL#DeviceParameters|CFG#COMM.ETHERNET|PRM#D662|ATB#Value") as IAttribute;

                if(item != null && "Fixed Address".Equals(item.AsString()))
                {
                    if(false == IsIpAddressValid())
                    {
                        ShowErrorMessage(AladdinSystemServices.Properties.Resources.Message_Title_Invalid_Value, new List<string> { AladdinSystemServices.Properties.Resources.Message_Invalid_IP_Address });
                        return false;
                    }

                    if(false == IsSubnetAddressValid())
                    {
                        ShowErrorMessage(AladdinSystemServices.Properties.Resources.Message_Title_Invalid_Value, new List<string> { AladdinSystemServices.Properties.Resources.Message_Invalid_Subnet_Address });
                        return false;
                    }
                }
            }

            return true;
        }

        private bool IsIpAddressValid()
        {
            UInt32 uIntIpAddress = 0;
            try
            {
                var ipAttr = ((IParametersManagerPort)aladdinParameterManagerPort)?.GetElement("MDL#DeviceParameters|CFG#COMM.ETHERNET|PRM#D235|ATB#Value") as IAttribute;
                if(ipAttr != null)
                    uIntIpAddress = Convert.ToUInt32(ipAttr.AsString());
            }
            catch(Exception e)
            {
                Trace.WriteLine("LOK::ParamService::isIpAddressValid() Exception=" + e.Message);
                return false;
            }

            if ((uIntIpAddress >> 24) == 0x7F && ((uIntIpAddress >> 16) & 0xFF) == 0)
                return false;                       // Check for "127.0" link-local address reservation.
            if ((uIntIpAddress & 0xFF) == 0 || (uIntIpAddress & 0xFF) == 0xFF)
                return false;                       // Check for first and last host addresses.
            uIntIpAddress = (uIntIpAddress >> 24);  // Retain only the first octet
            if ((uIntIpAddress & 0xFF) == 0 || uIntIpAddress > 223)
                return false;                       // Check for null first octet and Class D and E 

            return true;
        }

        private bool IsSubnetAddressValid()
        {
            UInt32 uIntsubnetAddress = 0;
            try
            {
                var subnetAttr = ((IParametersManagerPort)aladdinParameterManagerPort)?.GetElement("MDL#DeviceParameters|CFG#COMM.ETHERNET|PRM#D236|ATB#Value") as IAttribute;
                if(subnetAttr != null)
                    uIntsubnetAddress = Convert.ToUInt32(subnetAttr.AsString());
            }
            catch(Exception e)
            {
                Trace.WriteLine("LOK::ParamService::isSubNetAddressValid() Exception=" + e.Message);
                return false;
            }

            if((uIntsubnetAddress & 0xFF) == 255)
                return false;                       // Check for last host addresses.

            /* Subnet Values does not match patterns.
            x.x.x.0, 
            x.x.x.128
            x.x.x.192
            x.x.x.240
            x.x.x.248
            x.x.x.252 
            x.x.x.254 */

            bool bNotFirstBit = true;
            int counteroctets;
            for(counteroctets = 0; uIntsubnetAddress > 0 && counteroctets < 24; uIntsubnetAddress = uIntsubnetAddress >> 1, counteroctets++)
            {
                if((uIntsubnetAddress & 1) == 1)
                    bNotFirstBit = false;
                else if(!bNotFirstBit)
                    return false;
            }

            // For subnet address ends with 11111111 only
            if(counteroctets == 24 && uIntsubnetAddress == 0xff)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Apply action 
        /// </summary>
        /// <returns></returns>
        protected override bool OnApplyActionRequest()
        {
            // Applies only when something is modified and IsApplyActionAllowed agrees; with
            // nothing modified it reports success without applying, and a refusal returns false.
            // Online, setting and Ethernet changes are shown in the reconcile dialog first and
            // cancelling it skips the base apply. After a successful base apply outside direct
            // mode, ModifiedCV flags are cleared if nothing is left modified.
            bool success = true;
            //Update the modified Cv attribute of the attribute
            List<IAttribute> listofModifiedAttributes = GetListOfModifiedParameters();
            bool isApply = listofModifiedAttributes.Count == 0 ? true : false;

            if (listofModifiedAttributes.Count > 0 && IsApplyActionAllowed())
            {
                #region Here we will show message before apply about the Reconcile parameters which changes after the apply when in connected mode

                if (IsOnline())
                {
                    bool requireInspFileDownload = false;
                    List<ModifiedParameterInfo> modifiedList = GetModifiedParameterDetails(listofModifiedAttributes, out requireInspFileDownload);

                    // When no setting or Ethernet parameter changed, the apply goes ahead without
                    // the dialog.
                    if (modifiedList != null && modifiedList.Count > 0)
                    {
                        object[] results = functionManager.DisplayComplexDialogBox("ReconcileDialog", new object[] { modifiedList, requireInspFileDownload });
                        if (results != null && results.Length > 0)
                        {
                            // Equals on the boxed result matches only when the dialog returns a
                            // DialogBoxResult value, not its int form.
                            if (results[0].Equals(DialogBoxResult.Canceled))
                            {
                                success = false;
                            }
                        }
                    };
                }
                #endregion "Handling the Reconcile before apply offline download to device"
                if (success) // dont do apply if the predecessor has failed.
                {
                    isApply = base.OnApplyActionRequest();

                    if (dtmMode != DIRECT_MODE)
                    {
                        //Update the modified Cv attribute of the attribute
                        if (isApply)
                        {
                            List<IAttribute> listofModifiedAttributesAfterParametersIsApplied = GetListOfModifiedParameters();
                            UpdateModifiedCvPropertyOfAttribute(listofModifiedAttributesAfterParametersIsApplied, listofModifiedAttributes);
                        }
                    }
                }
            }

            return isApply;
        }

        /// <summary>
        /// Handling offline or online mode apply and validate
        /// </summary>
        /// <returns>return true: means Validate or Apply is success.</returns>
        public override bool ManageApplyActionOnline()
        {
            // Writes the modified parameters in three groups chosen by the mapping: single-bit and
            // four-bit settings are packed into 16-bit words per Modbus address and written
            // through CommunicationProvider; plain setting parameters go through
            // WriteParametersToDevice. Attributes outside the three groups are not written here.
            // Failed writes, or attributes still Modified after ApplyChanges, are reported and
            // make the result false.
            bool isApplyCompleted = true;
            List<IAttribute> failedAttributes = new List<IAttribute>();
            bool provideInfoOfNotModifiedCVOfAttribute = false;
            List<IAttribute> listOfParameters = GetListOfModifiedParameters();
            List<IAttribute> listOfModfiedAttributesToCallApply = new List<IAttribute>();
            List<IParameter> listOfModifiedBitParameters = new List<IParameter>();
            List<IParameter> listOfModifiedFourBitParameters = new List<IParameter>();

            foreach (IAttribute attributeInCurrentList in listOfParameters)
            {
                var parameter = attributeInCurrentList.Parent as IParameter;
                // A parameter lands in the first group whose mapping list holds its id:
                // single-bit, then four-bit, then plain settings.
                if (parameter != null && parameterMapping != null && parameterMapping.SettingBitParameters.Contains(parameter.Id))
                {
                    listOfModifiedBitParameters.Add(parameter);
                }
                else if (parameter != null && parameterMapping != null && parameterMapping.SettingFourBitsParameters.Contains(parameter.Id))
                {
                    listOfModifiedFourBitParameters.Add(parameter);
                }
                else if (parameter != null && ParameterMapping.SettingParameters.Contains(parameter.Id))
                {
                    listOfModfiedAttributesToCallApply.Add(attributeInCurrentList);
                }
            }
            #region Handling writing of Bit Parameters to Device
            if (listOfModifiedBitParameters.Count > 0 || listOfModifiedFourBitParameters.Count > 0)
            {
                if (listOfModifiedBitParameters.Count > 0)
                {
                    List<MappedParameter> bitOperatedParameters = GetBitMappedParameter(listOfModifiedBitParameters);
                    CommunicationProvider.WriteParameters(bitOperatedParameters);
                }
                if (listOfModifiedFourBitParameters.Count > 0)
                {
                    var fourBitOperatedParameters = GetFourBitsMappedParameter(listOfModifiedFourBitParameters);
                    CommunicationProvider.WriteParameters(fourBitOperatedParameters);
                }
                // All connections of the provider are closed after the packed writes, before the
                // plain writes start.
                CommunicationProvider.DisconnectAll();
            }
            #endregion
            #region Base method handling Setting parameters to Device
            // Only the plain setting attributes are passed here; the returned list holds those
            // whose write failed.
            var attributeList = this.WriteParametersToDevice(this.owner, listOfModfiedAttributesToCallApply);
            if (attributeList != null && attributeList.Count > 0)
            {
                failedAttributes.AddRange(attributeList);
            }
            // Every attribute of listOfModifiedAttributes that did not fail is committed with
            // ApplyChanges; the ones still flagged Modified afterwards are kept in that list and
            // the rest dropped.
            foreach (IAttribute attribute in listOfModifiedAttributes)
            {
                if (!failedAttributes.Contains(attribute))
                {
                    attribute.ApplyChanges();
                }
            }
            List<IAttribute> notModifiedCVlistOfAttributes = new List<IAttribute>();
            for (int i = 0; i < listOfModifiedAttributes.Count; i++)
            {
                if (listOfModifiedAttributes[i].Modified)
                {
                    notModifiedCVlistOfAttributes.Add(listOfModifiedAttributes[i]);
                }
            }
            listOfModifiedAttributes.Clear();

            if (notModifiedCVlistOfAttributes.Count > 0)
            {
                provideInfoOfNotModifiedCVOfAttribute = true;
                listOfModifiedAttributes.AddRange(notModifiedCVlistOfAttributes);
            }
            #endregion

            if (failedAttributes.Count > 0)
            {
                this.ShowErrorMessageWhenParametersWritingToTheDeviceFailed(failedAttributes);
                isApplyCompleted = false;
            }
            else if (provideInfoOfNotModifiedCVOfAttribute)
            {
                this.ShowErrorMessageWhenApplyChangesOnAttributesFailed();
                isApplyCompleted = false;
            }

            return isApplyCompleted;
        }

        /// <summary>
        /// In direct mode, persistable attributes are handled one by one: a persisted change while
        /// notifications are delayed is only recorded, a non-persisted change goes through
        /// ManageBlockedMode. Outside direct mode, a parameter id containing P, then 0 or 1, then
        /// two digits (P000 to P199, such as P105) marks process parameters modified. The base
        /// handler runs in every case.
        /// </summary>
        protected override void OnAttributeValueChanged(object sender, IAttribute relatedAttribute, bool persistedValueChanged)
        {
            if (relatedAttribute != null)
            {
                if (dtmMode == DIRECT_MODE)
                {
                    IParameter parameter = relatedAttribute.Parent as IParameter;
                    IConfiguration configuration;
                    // A persisted parameter's configuration is its parent; otherwise the
                    // attribute's own parent is used, and the cast yields null when that is not a
                    // configuration.
                    if (parameter != null && parameter.Persisted)
                    {
                        configuration = parameter.Parent as IConfiguration;
                    }
                    else
                    {
                        configuration = relatedAttribute.Parent as IConfiguration;
                    }

                    if (IsPersistable(relatedAttribute, configuration))
                    {
                        // A persisted change here only sets valueChangedWhenNotificationDelayed;
                        // nothing else is done for it in this branch.
                        if (persistedValueChanged && DelayNotificationsToContainer)
                        {
                            Trace.WriteLine("RNK::: ParameterManagerService::OnAttributeValueChanged:::persistedValueChanged :" + relatedAttribute.Parent.Id);
                            valueChangedWhenNotificationDelayed = true;
                        }
                        if (!persistedValueChanged)
                        {
                            ManageBlockedMode(relatedAttribute);
                        }
                    }
                }
                else
                {
                    string parameterPath = relatedAttribute.Parent.Id;
                    Regex regex = new Regex("[P][0-1][0-9][0-9]");
                    if (regex.IsMatch(parameterPath) && ProcessParameterModAttr != null)
                    {
                        ProcessParameterModAttr.ChangeFrom(this, "true");
                    }
                }
                base.OnAttributeValueChanged(sender, relatedAttribute, persistedValueChanged);
            }
        }

        /// <summary>
        /// Keeps the ModifiedCV property in step with the attribute's Modified flag before the base
        /// handling; once nothing is modified, the warning checks run again and may mark the island
        /// and avatars configured.
        /// </summary>
        public override void ManageBlockedMode(IAttribute attribute)
        {
            IAttribute attrModCV = (attribute as IExtendedAttribute)?.GetProperty("ModifiedCV");
            if (attrModCV != null)
            {
                attrModCV.ChangeFrom(this, attribute.Modified);
            }

            base.ManageBlockedMode(attribute);

            var listOfModifiedOnlineParameters = base.GetListOfModifiedParameters();
            if (listOfModifiedOnlineParameters != null && listOfModifiedOnlineParameters.Count == 0)
            {
                CheckWarningOnParameters("DEV#Drive");
                CheckWarningOnParameters();
            }
        }

        /// <summary>
        /// A process-parameter change adds the TIF file, context file and dataset-to-device flags
        /// to whatever the base reports.
        /// </summary>
        protected override TypeOfDatasetChange GetTypeOfDatasetChange()
        {
            TypeOfDatasetChange typeOfDatasetChange = base.GetTypeOfDatasetChange();

            if (processParametersHaveChanged)
            {
                typeOfDatasetChange = typeOfDatasetChange | TypeOfDatasetChange.TIFFile | TypeOfDatasetChange.ContextFile | TypeOfDatasetChange.DatasetToDevice;
            }

            return typeOfDatasetChange;
        }

        /// <summary>
        /// The flag attribute is set to "true" both before and after the base step, and the FDT
        /// event follows the base step only when process parameters changed in this apply.
        /// </summary>
        protected override bool OnAfterApplyActionRequest()
        {
            if (processParametersHaveChanged && ProcessParameterModAttr != null)
            {
                ProcessParameterModAttr.ChangeFrom(this, "true");
            }

            bool result = base.OnAfterApplyActionRequest();

            if (processParametersHaveChanged && ProcessParameterModAttr != null)
            {
                ProcessParameterModAttr.ChangeFrom(this, "true");
                NotifyToFDTOnParameterChanged();

            }
            return result;

        }

        /// <summary>
        /// Show the error Message for the issue.
        /// </summary>
        /// <param name="failedAttributes"></param>
        protected override void ShowErrorMessageWhenParametersWritingToTheDeviceFailed(List<IAttribute> failedAttributes)
        {
            // Lists each failed parameter as "Id : LongLabel", or just its Id without a label,
            // under the apply error text in one warning dialog. Attributes without a parent
            // parameter are left out; nothing is shown for a null list or without a function
            // manager.
            StringBuilder message = new StringBuilder();
            if (failedAttributes != null)
            {
                foreach (IAttribute attribute in failedAttributes)
                {
                    IParameter param = attribute.Parent as IParameter;
                    if (param != null)
                    {
                        string longLabel = (param.GetAttribute("LongLabel") as IAttribute)?.AsString();
                        if (!string.IsNullOrEmpty(longLabel))
                        {
                            message.AppendLine($"{param.Id} : {longLabel}");
                        }
                        else
                        {
                            message.AppendLine(param.Id);
                        }
                    }
                }

                var deBr = systemDeviceBrick as DeviceBrick;
                if (deBr != null && deBr.functionManager != null)
                {
                    if (AladdinSystemServices.Properties.Resources.Culture == null)
                    {
                        AladdinSystemServices.Properties.Resources.Culture = kernel.ServicesManager.GetUICulture();
                    }

                    MsgConf msgConf = new MsgConf(MsgIco.Warning, MsgStyle.Warning, MsgBt.Close, AladdinSystemServices.Properties.Resources.LBL_APPLY_ACTION_STATUS);
                    List<string> messageList = new List<string> { $"{AladdinSystemServices.Properties.Resources.APPLY_ACT_STS_ERROR}{Environment.NewLine}{Environment.NewLine}{message}" };
                    deBr.functionManager.DisplayMessageDialogBox(msgConf, messageList);
                }
            }
        }

        #region Server Layer code for read the data from the device and prepare bit wise variable
        /// <summary>
        /// Model DeviceParameters of the slot's brick, or null for an empty slot id or a missing
        /// brick.
        /// </summary>
        private IModel GetModel(string slotId)
        {
            IModel model = null;
            if (!string.IsNullOrEmpty(slotId))
            {
                string fullPath = string.Format(PARAMETER_BRICK_PATH, slotId);
                ParametersManagerBrick paraBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(fullPath);
                model = paraBrick?.GetModel("DeviceParameters");
            }
            return model;
        }

        /// <summary>
        /// Builds one 16-bit word per bit-mapped parameter: its mbAddress must be a ushort listed
        /// in SettingBitMapping, which maps bit positions to attribute paths in the parameter's own
        /// DeviceParameters model. Each bit is set when its attribute holds 1 and cleared
        /// otherwise; unmapped positions and missing attributes stay 0, so the whole word comes
        /// from the project values and nothing is read from the device.
        /// </summary>
        private List<MappedParameter> GetBitMappedParameter(List<IParameter> bitParameters)
        {
            List<MappedParameter> mappedParameters = new List<MappedParameter>();
            if (ParameterMapping != null && bitParameters != null)
            {
                foreach (var parameter in bitParameters)
                {
                    //common for all setting
                    var mbInt = parameter.GetAttribute("mbAddress")?.AsObject();

                    if (mbInt is ushort)
                    {
                        ushort modbusAddress = (ushort)mbInt;
                        if (ParameterMapping.SettingBitMapping.ContainsKey(modbusAddress))
                        {
                            MappedParameter info = new MappedParameter() { PmId = parameter.PMId, Address = modbusAddress };
                            // Two bytes give a 16-bit BitArray, so every mapped position must lie
                            // between 0 and 15 or the indexer throws.
                            byte[] byteValArray = new byte[2];
                            BitArray bitArray = new BitArray(byteValArray);

                            IModel model = ((this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>
                                (parameter.PMId)?.parameterManagerPort) as IDtmCommonParametersManagerPort)?.GetModel("DeviceParameters");

                            // Each mapping entry's key is the bit position and its value the
                            // attribute path inside the DeviceParameters model.
                            foreach (KeyValuePair<int, string> bit in ParameterMapping.SettingBitMapping[modbusAddress])
                            {
                                string bitPath = bit.Value;
                                IAttribute bitAttr = model?.GetChild(bitPath) as IAttribute;
                                bool isSvsAtrTCPConfigAffected = false;
                                // When D1084 is absent from this model, D1106 stands in for the
                                // same bit. At position 10, its value 1 sets bit 10, value 2
                                // clears bit 10 (the == 1 test) and sets bit 11, and 0 sets
                                // neither.
                                if (bitAttr == null && string.Equals(bitPath, "CFG#CONFIGURATION|PRM#D1084|ATB#Value"))
                                {
                                    isSvsAtrTCPConfigAffected = true;
                                    //SvsATRTCPConfig= EnableWeb(10), EnableWebWithoutSD(2)
                                    //TCPConfig= Modbus(0), Web(1)
                                    bitPath = "CFG#CONFIGURATION|PRM#D1106|ATB#Value";
                                    bitAttr = model?.GetChild(bitPath) as IAttribute;
                                }
                                if (bitAttr != null && bitAttr.AsObject() is ushort)
                                {
                                    var currentValue = (ushort)bitAttr.AsObject();
                                    //true for value 1, false for 0
                                    bitArray[bit.Key] = currentValue == 1 ? true : false;
                                    if(isSvsAtrTCPConfigAffected && bit.Key == 10 && currentValue == 2)
                                    {
                                        //for value 2, make the next bit true
                                        bitArray[bit.Key + 1] = true;
                                    }
                                }
                            }
                            // CopyTo puts position 0 into the lowest bit of the first byte and
                            // BitConverter reads bytes in machine order, so on a little-endian
                            // machine positions 0 and 3 set give 9.
                            bitArray.CopyTo(byteValArray, 0);
                            info.Value = BitConverter.ToUInt16(byteValArray, 0);
                            mappedParameters.Add(info);
                        }
                    }
                }
            }
            return mappedParameters;
        }

        /// <summary>
        /// Same packing for four-bit fields: each SettingFourBitsMapping key is the lowest position
        /// of a field that takes the low four bits of its attribute. Key 4 with value 10 (binary
        /// 1010) sets positions 5 and 7, giving 160 on a little-endian machine; higher bits are
        /// dropped, so 18 is stored as 2.
        /// </summary>
        private List<MappedParameter> GetFourBitsMappedParameter(List<IParameter> fourBitsParameters)
        {
            List<MappedParameter> mappedParameters = new List<MappedParameter>();
            if (ParameterMapping != null && fourBitsParameters != null)
            {
                foreach (var parameter in fourBitsParameters)
                {
                    //common for all setting
                    var mbInt = parameter.GetAttribute("mbAddress")?.AsObject();

                    if (mbInt is ushort)
                    {
                        ushort modbusAddress = (ushort)mbInt;
                        if (ParameterMapping.SettingFourBitsMapping.ContainsKey(modbusAddress))
                        {
                            MappedParameter info = new MappedParameter() { PmId = parameter.PMId, Address = modbusAddress };
                            byte[] byteValArray = new byte[2];
                            BitArray bitArray = new BitArray(byteValArray);

                            IModel model = ((this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>
                                (parameter.PMId)?.parameterManagerPort) as IDtmCommonParametersManagerPort)?.GetModel("DeviceParameters");
                            foreach (KeyValuePair<int, string> bit in ParameterMapping.SettingFourBitsMapping[modbusAddress])
                            {
                                string bitPath = bit.Value;
                                IAttribute bitAttr = model?.GetChild(bitPath) as IAttribute;
                                if (bitAttr != null && bitAttr.AsObject() is ushort)
                                {

                                    var currentValue = (ushort)bitAttr.AsObject();
                                    // The field must fit in 16 positions, so the key can be at
                                    // most 12; otherwise the value is skipped and the positions
                                    // stay 0.
                                    if (bitArray.Length > bit.Key + 3) //sanity check on the datatypes 
                                    {
                                        //true for value 1, false for 0
                                        bitArray[bit.Key] = (currentValue & 1) == 1;
                                        bitArray[bit.Key + 1] = ((currentValue >> 1) & 1) == 1;      // 'true' if second bit is 1.
                                        bitArray[bit.Key + 2] = ((currentValue >> 2) & 1) == 1;    // 'true' if third bit is 1.
                                        bitArray[bit.Key + 3] = ((currentValue >> 3) & 1) == 1;    // 'true' if fourth bit is 1.
                                    }
                                }
                            }
                            bitArray.CopyTo(byteValArray, 0);
                            info.Value = BitConverter.ToUInt16(byteValArray, 0);
                            mappedParameters.Add(info);
                        }
                    }
                }
            }
            return mappedParameters;
        }

        /// <summary>
        /// The project's modified parameters as the device view's status bar lists them (054 StatusBarBusinessPresenter,
        /// GET_MODIFIED_PARAMETERS_LIST): whether any is modified, and each one's code, label, current and persisted values.
        /// </summary>
        public override object[] GetListOfModifiedParametersInfo()
        {
            List<GUILibraryInterfaces.DataObjects.Common.ModifiedParametersInfo> modifiedParameters = new List<GUILibraryInterfaces.DataObjects.Common.ModifiedParametersInfo>();
            // A null list is treated as empty and LongLabel is null without that attribute; the
            // result always has two elements, whether anything is modified and then the rows.
            foreach (IAttribute attribute in GetListOfModifiedParameters() ?? new List<IAttribute>())
            {
                IParameter parameter = attribute.Parent as IParameter;
                modifiedParameters.Add(new GUILibraryInterfaces.DataObjects.Common.ModifiedParametersInfo
                {
                    Code = parameter?.Id,
                    LongLabel = parameter != null && parameter.HasAttribute("LongLabel") ? parameter.GetAttributeValue("LongLabel") : null,
                    CurrentValue = attribute.AsString(),
                    PersistedValue = attribute.PersistedValueAsString()
                });
            }

            return new object[] { modifiedParameters.Count > 0, modifiedParameters };
        }

        /// <summary>
        /// Builds the reconcile dialog rows: only setting and Ethernet parameters of slots that are
        /// avatars in the topology are listed, and any Ethernet one sets requireInspFileDownload.
        /// Old values come from the persisted value and new ones from the current value, as IP
        /// address strings, Enable/Disable for radio parameters, labels for enumerations and scaled
        /// values otherwise, the last two with the unit appended.
        /// </summary>
        private List<ModifiedParameterInfo> GetModifiedParameterDetails(List<IAttribute> listofModifiedAttributes, out bool requireInspFileDownload)
        {
            requireInspFileDownload = false;
            List<ModifiedParameterInfo> modifiedParameterInfoList = new List<ModifiedParameterInfo>();
            if (listofModifiedAttributes != null)
            {
                foreach (var attribute in listofModifiedAttributes)
                {
                    var parameter = attribute.Parent as IParameter;

                    if (ParameterMapping != null && ParameterMapping.SettingParameters != null && parameter != null)
                    {
                        if (ParameterMapping.SettingParameters.Contains(parameter.Id) || ParameterMapping.EthernetParameters.Contains(parameter.Id))
                        {
                            if (ParameterMapping.EthernetParameters.Contains(parameter.Id))
                            {
                                requireInspFileDownload = true;
                            }

                            // Recovers the slot from the brick path:
                            // ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel splits to
                            // ["DEV#Drive"]. A PMId without these markers yields the whole path,
                            // which then matches no avatar.
                            string[] slotId = attribute.PMId.Split(new string[] { "ALADDIN#", "#DeviceModule.CD.ParameterModel" }, StringSplitOptions.RemoveEmptyEntries);
                            var matchingAvatarInfo = AvatarTopology.Avatars.Find(x => x.SlotId == slotId[0]);
                            if (matchingAvatarInfo != null)
                            {
                                var modifiedPara = new ModifiedParameterInfo();
                                // The avatar name is D67 of the same brick; the brick must exist
                                // because its lookup is not null-checked.
                                var avatarNameParam = (this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(attribute.PMId).parameterManagerPort as IDtmCommonParametersManagerPort)?.GetAttribute("MDL#DeviceParameters|CFG#IDENTIFICATION|PRM#D67|ATB#Value");
                                if (avatarNameParam != null)
                                {
                                    modifiedPara.AvatarName = avatarNameParam.AsString();
                                }

                                if (parameterMapping.SettingIpParameters?.Contains(parameter.Id) ?? false)
                                {
                                    //The data comming from the dll to be converted into IPAddress type to show to the GUI (Workaround for the limitation)
                                    uint temp;
                                    // Text that does not parse as uint leaves the old or new field
                                    // null.
                                    if (uint.TryParse(attribute.PersistedValueAsString(), out temp))
                                    {
                                        modifiedPara.OldValue = temp.UIntToIpAddressString();
                                    }
                                    if (uint.TryParse(attribute.AsString(), out temp))
                                    {
                                        modifiedPara.NewValue = temp.UIntToIpAddressString();
                                    }
                                }
                                else if (parameterMapping.SettingRadioParameters?.Contains(parameter.Id) ?? false)
                                {
                                    //The data comming from the dll to be converted into button status to show to the GUI
                                    var oldValue = attribute.PersistedValueAsBoolean() ? "Enable" : "Disable";
                                    var newValue = attribute.AsBoolean() ? "Enable" : "Disable";
                                    modifiedPara.OldValue = oldValue;
                                    modifiedPara.NewValue = newValue;
                                }
                                else if (attribute is UInt16EnumAttribute || attribute is UInt32EnumAttribute)
                                {
                                    // Enumerations use their displayed labels, which the transform
                                    // leaves as they are unless a label is itself an integer; the
                                    // unit is still appended.
                                    modifiedPara.OldValue = TransformRealValueToDisplayedValueWithUnit(attribute, attribute.PersistedValueAsDisplayedValue());
                                    modifiedPara.NewValue = TransformRealValueToDisplayedValueWithUnit(attribute, attribute.AsDisplayedValue());
                                }
                                else
                                {
                                    modifiedPara.OldValue = TransformRealValueToDisplayedValueWithUnit(attribute, attribute.PersistedValueAsString());
                                    modifiedPara.NewValue = TransformRealValueToDisplayedValueWithUnit(attribute, attribute.AsString());
                                }

                                if (parameter.HasAttribute("LongLabel"))
                                {
                                    modifiedPara.ParameterName = parameter.GetAttributeValue("LongLabel");
                                }

                                modifiedParameterInfoList.Add(modifiedPara);
                            }
                        }
                    }
                }
            }

            return modifiedParameterInfoList;
        }

#endregion

        /// <summary>
        /// Recomputes the island totals and its remaining space. Width, weight, heat and energy are
        /// summed from the master device, accessory widths of listed avatar types, the DEV#Drive
        /// avatar or each other avatar's devices, and SIM modules; frame starter input bytes are
        /// added for TPRBCPFB or Modbus TCP islands. Totals are written to the drive attributes,
        /// then the space left is the smallest of three percentages, four for TPRBCPFB, stored
        /// rounded with an OK or NOK state.
        /// </summary>
        private void UpdateAvailableSpace()
        {
            ushort activeAvatarCount = 0;
            ushort widthSum = 0;
            ushort weightSum = 0;
            ushort heatSum = 0;
            ushort energyConsumptionSum = 0;
            ushort framestarterByteCount = 0;
            ushort maxWidth = 0;
            double maxAvailableSpace = 0;
            // Fixed limits for step 3: maxHeat is the cap for the device count and maxWeight for
            // the energy sum, and 360 − 120 = 240 is the frame starter byte budget.
            ushort maxWeight = 3000;
            ushort maxHeat = 20;
            string path = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive");
            // Product code (D11) of the drive; TPRBCPFB brings the frame starter byte budget into
            // play. Null when the brick or attribute is missing.
            string productCode = (this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path)?.GetElement("MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value") as IAttribute)?.AsString();
            #region 1. check for TPRST065 and TPRST080(DeviceModule.CD.ParameterModel) to get Width value and add it to the sum
            //Islnds with L006, L007, L008, L009, L010, L011, L012, L013, L014, L015, L016 contains the accessories which adds space to the TPRST065 and TPRST080(DeviceModule.CD.ParameterModel)
            if (AvatarTopology.VimLinkedAvatars.Count > 0)
            {
                // The master device brick must exist when VIM-linked avatars are present, since
                // its port is read without a null check on the brick.
                string masterDevicePath = "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel";
                var dtmPort = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(masterDevicePath).parameterManagerPort as IDtmCommonParametersManagerPort;
                if (dtmPort != null)
                {
                    List<IAttribute> widths = dtmPort.GetWidthAttributes();
                    if (widths != null)
                    {
                        foreach (IAttribute attr in widths)
                        {
                            // Each width, weight, heat and energy value must be a boxed ushort, or
                            // the unboxing cast throws.
                            widthSum += (ushort)attr.AsObject();
                        }
                    }

                    List<IAttribute> weights = dtmPort.GetWeightAttributes();
                    if (weights != null)
                    {
                        foreach (IAttribute attr in weights)
                        {
                            weightSum += (ushort)attr.AsObject();
                        }
                    }

                    List<IAttribute> heats = dtmPort.GetHeatAttributes();
                    if (heats != null)
                    {
                        foreach (IAttribute attr in heats)
                        {
                            heatSum += (ushort)attr.AsObject();
                        }
                    }
                }
            }
            // True for a control interface, plain or plus, whose fieldbus protocol (D529) reads
            // "MBTCP".
            bool isIsLandTCPConnection = (kernel.IsControlInterface || kernel.IsControlInterfacePlus) && "MBTCP".Equals(FieldBusProtocolAttr?.AsString());
            foreach (var info in AvatarTopology.Avatars)
            {
                // These avatar types also contribute accessory widths, read from the avatar's own
                // brick.
                if (new List<string> { "A004", "L006", "L007", "L008", "L009", "L010", "L011", "L012", "L013", "L014", "L015", "L016", "A007", "A008" }.Contains(info.ID))
                {
                    string avatarPath = string.Format("{0}#{1}#DeviceModule.CD.ParameterModel", kernel.DomainId, info.SlotId);
                    List<IAttribute> widths = (this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(avatarPath).parameterManagerPort as IDtmCommonParametersManagerPort)?.GetAccessoryWidthAttributes();
                    if (widths != null)
                    {
                        foreach (IAttribute attr in widths)
                        {
                            widthSum += (ushort)attr.AsObject();
                        }
                    }
                }

                if ("DEV#Drive".Equals(info.SlotId))  //In case of WatchdogOFF MonitSys-PLC Connection, we have both Master Avatar and device
                {
                    // The DEV#Drive avatar contributes its own totals without being counted in
                    // activeAvatarCount; every other avatar contributes and counts each of its
                    // devices instead.
                    string path1 = string.Format("{0}#{1}#DeviceModule.CD.ParameterModel", kernel.DomainId, info.SlotId);
                    var dtmParamPort = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path1).parameterManagerPort as IDtmCommonParametersManagerPort;

                    List<IAttribute> widths = dtmParamPort?.GetWidthAttributes();
                    if (widths != null)
                    {
                        foreach (IAttribute attr in widths)
                        {
                            widthSum += (ushort)attr.AsObject();
                        }
                    }

                    List<IAttribute> weights = dtmParamPort?.GetWeightAttributes();
                    if (weights != null)
                    {
                        foreach (IAttribute attr in weights)
                        {
                            weightSum += (ushort)attr.AsObject();
                        }
                    }

                    List<IAttribute> heats = dtmParamPort?.GetHeatAttributes();
                    if (heats != null)
                    {
                        foreach (IAttribute attr in heats)
                        {
                            heatSum += (ushort)attr.AsObject();
                        }
                    }

                    List<IAttribute> energyConsumptions = dtmParamPort?.GetEnergyConsumptionAttributes();
                    if (energyConsumptions != null)
                    {
                        foreach (IAttribute attr in energyConsumptions)
                        {
                            energyConsumptionSum += (ushort)attr.AsObject();
                        }
                    }
                }
                else
                {
                    foreach (AvatarDevice dv in info.Devices)
                    {
                        // Counted before the brick lookup, so a device without a parameter port
                        // still takes up one place.
                        activeAvatarCount++;
                        string path1 = string.Format("{0}#{1}#DeviceModule.CD.ParameterModel", kernel.DomainId, dv.SlotId);
                        var dtmParamPort = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path1).parameterManagerPort as IDtmCommonParametersManagerPort;

                        List<IAttribute> widths = dtmParamPort?.GetWidthAttributes();
                        if (widths != null)
                        {
                            foreach (IAttribute attr in widths)
                            {
                                widthSum += (ushort)attr.AsObject();
                            }
                        }

                        List<IAttribute> weights = dtmParamPort?.GetWeightAttributes();
                        if (weights != null)
                        {
                            foreach (IAttribute attr in weights)
                            {
                                weightSum += (ushort)attr.AsObject();
                            }
                        }

                        List<IAttribute> heats = dtmParamPort?.GetHeatAttributes();
                        if (heats != null)
                        {
                            foreach (IAttribute attr in heats)
                            {
                                heatSum += (ushort)attr.AsObject();
                            }
                        }

                        List<IAttribute> energyConsumptions = dtmParamPort?.GetEnergyConsumptionAttributes();
                        if (energyConsumptions != null)
                        {
                            foreach (IAttribute attr in energyConsumptions)
                            {
                                energyConsumptionSum += (ushort)attr.AsObject();
                            }
                        }
                    }
                }
                // A SIM module with a port counts and adds width, weight and heat, but no energy
                // consumption.
                if (info.SimEnabled && !string.IsNullOrEmpty(info.SIMID))
                {
                    string path2 = string.Format("{0}#{1}#DeviceModule.CD.ParameterModel", kernel.DomainId, info.SIMID);
                    var dtmParamPort = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path2).parameterManagerPort as IDtmCommonParametersManagerPort;
                    if (dtmParamPort != null)
                    {
                        activeAvatarCount++;
                        List<IAttribute> widths = dtmParamPort?.GetWidthAttributes();
                        if (widths != null)
                        {
                            foreach (IAttribute attr in widths)
                            {
                                widthSum += (ushort)attr.AsObject();
                            }
                        }

                        List<IAttribute> weights = dtmParamPort?.GetWeightAttributes();
                        if (weights != null)
                        {
                            foreach (IAttribute attr in weights)
                            {
                                weightSum += (ushort)attr.AsObject();
                            }
                        }

                        List<IAttribute> heats = dtmParamPort?.GetHeatAttributes();
                        if (heats != null)
                        {
                            foreach (IAttribute attr in heats)
                            {
                                heatSum += (ushort)attr.AsObject();
                            }
                        }
                    }
                }
                // Avatars of type NONE add their InputParameters ByteCount when the product is
                // TPRBCPFB or the island runs Modbus TCP; a slot without a brick is skipped.
                if (("TPRBCPFB".Equals(productCode) | isIsLandTCPConnection) && (info.Type == AvatarType.NONE))
                {
                    string path1 = string.Format(PARAMETER_BRICK_PATH, info.SlotId);
                    if (!kernel.ElementsProvider.ContainsElement(path1))
                    {
                        continue;
                    }
                    var paraBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path1);

                    if (paraBrick != null)
                    {
                        var model = paraBrick.GetModel("DeviceParameters");
                        if (model != null)
                        {
                            var group = model.GetGroup("InputParameters");
                            if (group != null)
                            {
                                var attr = group.GetAttribute("ByteCount");
                                if (attr != null)
                                {
                                    // ByteCount must hold a boxed ushort for this cast.
                                    ushort byteCount = (ushort)(attr != null ? attr.AsObject() : null);
                                    framestarterByteCount += byteCount;
                                }
                            }
                        }
                    }
                }
            }


            #endregion

            #region 2. calculate the Max width, weight, heat, consumption
            // The totals are written before the space calculation, so the island attributes show
            // them even when the space ends up NOK.
            if (IslandWidthAttr != null)
            {
                islandWidthAttr.ChangeFrom(this, widthSum);
            }

            if (IslandWeightAttr != null)
            {
                islandWeightAttr.ChangeFrom(this, weightSum);
            }

            if (IslandHeatAttr != null)
            {
                islandHeatAttr.ChangeFrom(this, heatSum);
            }

            if (IslandEnergyConsumptionAttr != null)
            {
                islandEnergyConsumptionAttr.ChangeFrom(this, energyConsumptionSum);
            }

            if (IslandMaxWidthAttr != null)
            {
                // The maximum width (D417) must be a ushort; it stays 0 when the attribute is
                // missing.
                maxWidth = (ushort)IslandMaxWidthAttr.AsObject();
            }
            #endregion

            #region 3. available space calculation
            // ushort minus ushort is computed as int in C#, so these margins can go negative,
            // which the NOK test below relies on.
            var availableSpace = maxHeat - activeAvatarCount;
            var availableSpaceWidth = maxWidth - widthSum;
            var availableSpaceWeight = maxWeight - energyConsumptionSum;
            var availableFrameStarterBytes = (360 - 120) - framestarterByteCount;
            // Any negative margin sets NOK and 0 %; the byte budget only counts for TPRBCPFB.
            if (availableSpace < 0 || availableSpaceWidth < 0 || availableSpaceWeight < 0 || (availableFrameStarterBytes < 0 && "TPRBCPFB".Equals(productCode)))
            {
                if (IslandAvailableSpaceState != null)
                {
                    IslandAvailableSpaceState.ChangeFrom(this, "NOK");
                }
                maxAvailableSpace = 0;
            }
            else
            {
                if (IslandAvailableSpaceState != null)
                {
                    IslandAvailableSpaceState.ChangeFrom(this, "OK");
                }
                // Each margin as a percentage of its limit. With 5 devices, maxWidth 1000,
                // widthSum 400 and energy 600 on another product: 15/20 = 75, 600/1000 = 60 and
                // 2400/3000 = 80, so 60 is stored.
                var widthPercent = ((double)availableSpace / maxHeat) * (100);
                var widthPercent1 = ((double)availableSpaceWidth / maxWidth) * (100);
                var widthPercent2 = ((double)availableSpaceWeight / maxWeight) * (100);
                var widthPercent3 = ((double)availableFrameStarterBytes / (360 - 120)) * (100);
                if ("TPRBCPFB".Equals(productCode))
                {
                    maxAvailableSpace = Min(widthPercent, widthPercent2, widthPercent1, widthPercent3);
                }
                else
                {
                    maxAvailableSpace = Min(widthPercent, widthPercent2, widthPercent1);
                }
                // The Modbus TCP flag is only updated in the OK branch; more than 250 frame
                // starter bytes sets it.
                if((kernel.IsControlInterface || kernel.IsControlInterfacePlus) && "MBTCP".Equals(FieldBusProtocolAttr?.AsString()) && framestarterByteCount > 250)
                {
                    IsEsmeModbusTcpLimitCrossed?.ChangeFrom(this, true);
                }
                else
                {
                    IsEsmeModbusTcpLimitCrossed?.ChangeFrom(this, false);
                }
            }
            #endregion

            // A maximum width of 0 with no width used gives 0/0, a NaN that the Min helpers pass
            // through; that case is stored as NOK and 0.
            if (double.IsNaN(maxAvailableSpace) && IslandAvailableSpace != null)
            {
                IslandAvailableSpaceState.ChangeFrom(this, "NOK");
                IslandAvailableSpace.ChangeFrom(this, 0);
            }
            else
            {
                if (IslandAvailableSpace != null)
                {
                    // Math.Round rounds halves to even, so 62.5 is stored as 62.
                    IslandAvailableSpace.ChangeFrom(this, (int)Math.Round(maxAvailableSpace, 0));
                }
            }
        }

        /// <summary>
        /// Math.Min returns NaN when any argument is NaN, which UpdateAvailableSpace then detects.
        /// </summary>
        private double Min(double x, double y, double z)
        {
            return Math.Min(x, Math.Min(y, z));
        }

        private double Min(double a, double b, double c, double d)
        {
            return Math.Min(a, Math.Min(b, Math.Min(c, d)));
        }

        /// <summary>
        /// Rebuilds the context file and stores it with its hash, only for CET frames and control
        /// interfaces when IsPS3FDT is false; both attributes must be present or nothing is stored.
        /// DoExecute and the pre-apply both call it.
        /// </summary>
        private void UpdateContextFile()
        {
            if (kernel != null && !systemDeviceBrick.IsPS3FDT())
            {
                //Controle Interface has been considered as Cet interface
                if (kernel.IsCetFrame || kernel.IsControlInterface || kernel.IsControlInterfacePlus)
                {
                    ContextFileHelper contextFileHelper = new ContextFileHelper(kernel);
                    string hash;

                    //Context file will be created in the server based on the device type
                    string contextFile = contextFileHelper.CreateContextFile(out hash);

                    Trace.WriteLine("SHG::ParameterManagerService::UpdateContextFile()::contextFileHash=" + hash);
                    if (this.ContextFileAttr != null && this.ContextFileHashAttr != null)
                    {
                        //Update ContextFile
                        ContextFileAttr.ChangeFrom(this, contextFile);
                        //Update Hash
                        ContextFileHashAttr.ChangeFrom(this, hash);
                    }
                }
            }
        }

        /// <summary>
        /// Same conditions as UpdateContextFile; the generated predictive alarms file is stored
        /// only when its attribute exists.
        /// </summary>
        private void UpdatePredictiveAlarmsFile()
        {
            if (kernel != null && !systemDeviceBrick.IsPS3FDT())
            {
                if (kernel.IsCetFrame || kernel.IsControlInterface || kernel.IsControlInterfacePlus)
                {
                    PredictiveAlarmsFileHelper predictiveAlarmsFileHelper = new PredictiveAlarmsFileHelper(kernel);

                    string predictiveAlarmsFile = predictiveAlarmsFileHelper.CreatePredictiveAlarmsFile();

                    if (this.PAFileAttr != null)
                    {
                        //Update PredictiveAlarmsFile
                        PAFileAttr.ChangeFrom(this, predictiveAlarmsFile);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the date format attribute in the drive brick; true only once it is found, which
        /// stops DoExecute from repeating the lookup.
        /// </summary>
        private bool InitUnitCustomization()
        {
            bool initialized = false;
            if (kernel != null && this.kernel.ElementsProvider.ContainsElement("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel"))
            {
                var brick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel");
                dateFormatAttribute = brick?.GetElement("MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitDateFormat|ATB#Value") as IAttribute;
                initialized = dateFormatAttribute != null;
            }

            return initialized;
        }

        /// <summary>
        /// Writes the dynamic signature flag when its attribute exists; otherwise does nothing.
        /// </summary>
        private void UpdateDynamicSignFlag(bool value)
        {
            if (DynamicSignAttr != null)
            {
                DynamicSignAttr.ChangeFrom(this, value);
            }
        }

        private bool GetDynamicSignFlag()
        {
            bool value = false;
            if (DynamicSignAttr != null)
            {
                value = DynamicSignAttr.AsBoolean();
            }

            return value;
        }


        /// <summary>
        /// Property to encapsulate all the reading of ParameterMapping json for the first time.
        /// </summary>
        private ParameterMapping ParameterMapping
        {
            // Loads data/parametermapping.json once: from isolated storage after extraction when
            // the data folder is zipped, else from the data folder. While the file is missing the
            // field stays null and the load is tried again on the next access, so every caller
            // must handle null.
            get
            {
                string parameterMappingFilePath = string.Empty;
                if (parameterMapping == null)
                {
                    if (kernel != null && kernel.FilesManager != null && kernel.FilesManager.DataFolderZipped)
                    {
                        //it is a zipped folder
                        string zippedFile = kernel.GetFullAbsoluteDataPath(null, "data\\parametermapping.json");
                        parameterMappingFilePath = kernel.FilesManager.ExtractFileToIsoLatedStorage(zippedFile)[0];
                    }
                    else if (kernel != null && kernel.FilesManager != null)
                    {
                        parameterMappingFilePath = Path.Combine(kernel.FilesManager.DataFolderAbsolutePath, "data/parametermapping.json");
                    }

                    if (File.Exists(parameterMappingFilePath))
                    {
                        using (StreamReader reader = File.OpenText(parameterMappingFilePath))
                        {
                            JsonSerializer serializer = new JsonSerializer();
                            parameterMapping = serializer.Deserialize(reader, typeof(ParameterMapping)) as ParameterMapping;
                        }
                    }
                }

                return parameterMapping;
            }
        }

        /// <summary>
        /// Created on first use with the kernel and protocols manager, then reused for every later
        /// write.
        /// </summary>
        private CommunicationProvider CommunicationProvider
        {
            get
            {
                if (communicationProvider == null)
                {
                    communicationProvider = new CommunicationProvider(kernel, protocolsManager);
                }

                return communicationProvider;
            }
        }

        /// <summary>
        /// Port of the DEV#Drive brick in the kernel's domain, cached once found; while the brick
        /// is missing it returns null and looks again next time.
        /// </summary>
        private IDtmCommonParametersManagerPort AladdinParameterManagerPort
        {
            get
            {
                if (aladdinParameterManagerPort == null && kernel != null && kernel.ElementsProvider.ContainsElement($"{kernel.DomainId}#DEV#Drive#DeviceModule.CD.ParameterModel"))
                {
                    aladdinParameterManagerPort = kernel.ElementsProvider.GetElement<ParametersManagerBrick>($"{kernel.DomainId}#DEV#Drive#DeviceModule.CD.ParameterModel").parameterManagerPort as IDtmCommonParametersManagerPort;
                }

                return aladdinParameterManagerPort;
            }
        }


        /// <summary>
        /// Property to encapsulate all the reading of parameter attribute for the first time.
        /// </summary>
        #region properties

        private IAttribute ProcessParameterModAttr
        {
            // Each attribute getter below looks its attribute up on first use and caches it; a
            // null result is not cached, so the lookup repeats until it succeeds.
            get
            {
                if (processParameterModAttr == null)
                {
                    processParameterModAttr = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(ProcessParameterModifiedAttributePath);
                }
                return processParameterModAttr;
            }
        }

        private IAttribute IsEsmeModbusTcpLimitCrossed
        {
            get
            {
                // Looked up only when the extra-data brick is registered; without it the attribute
                // stays null.
                if (isEsmeModbusTcpLimitCrossed == null && kernel?.ElementsProvider?.ContainsElement($"ALADDIN#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel") == true)
                {
                    IParametersManagerPort port = kernel.ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel").parameterManagerPort;
                    if (port != null)
                        isEsmeModbusTcpLimitCrossed = port.GetAttribute(IS_ESME_MODBUS_TCP_LIMIT_CROSSED);
                }
                return isEsmeModbusTcpLimitCrossed;
            }
        }

        private IAttribute ActiveTabAttr
        {
            get
            {
                if (activeTabAttr == null)
                {
                    activeTabAttr = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(ActiveTabAttrPath);
                }
                return activeTabAttr;
            }
        }

        private IAttribute DtmStateAttr
        {
            get
            {
                if (dtmStateAttr == null)
                {
                    dtmStateAttr = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(DTM_STATE_ATTR_PATH);
                }
                return dtmStateAttr;
            }
        }

        private IAttribute IslandConfiguredAttr
        {
            get
            {
                if (islandConfiguredAttr == null)
                {
                    islandConfiguredAttr = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(ISLAND_CONFIGURED_ATTR_PATH);
                }
                return islandConfiguredAttr;
            }
        }

        private IAttribute IslandWidthAttr
        {
            get
            {
                // Going through the property loads the port first, so the cached field is set when
                // it is read.
                if (islandWidthAttr == null && AladdinParameterManagerPort != null)
                {
                    islandWidthAttr = aladdinParameterManagerPort.GetElement(ISLAND_WIDTH_PATH) as IAttribute;
                }
                return islandWidthAttr;
            }
        }

        private IAttribute IslandWeightAttr
        {
            get
            {
                if (islandWeightAttr == null && AladdinParameterManagerPort != null)
                {
                    islandWeightAttr = aladdinParameterManagerPort.GetElement(ISLAND_WEIGHT_PATH) as IAttribute;
                }
                return islandWeightAttr;
            }
        }

        private IAttribute IslandHeatAttr
        {
            get
            {
                if (islandHeatAttr == null && AladdinParameterManagerPort != null)
                {
                    islandHeatAttr = aladdinParameterManagerPort.GetElement(ISLAND_HEAT_PATH) as IAttribute;
                }
                return islandHeatAttr;
            }
        }

        private IAttribute IslandEnergyConsumptionAttr
        {
            get
            {
                if (islandEnergyConsumptionAttr == null && AladdinParameterManagerPort != null)
                {
                    islandEnergyConsumptionAttr = aladdinParameterManagerPort.GetElement(ISLAND_ENERGY_CONSUMPTION_PATH) as IAttribute;
                }
                return islandEnergyConsumptionAttr;
            }
        }

        private IAttribute AvatarConfiguredAttr
        {
            get
            {
                if (avatarConfiguredAttr == null)
                {
                    avatarConfiguredAttr = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(AVATAR_CONFIGURED_ATTR_PATH);
                }
                return avatarConfiguredAttr;
            }
        }

        private IAttribute ContextFileAttr
        {
            get
            {
                if (contextFileAttr == null)
                {
                    contextFileAttr = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(CONTEXT_FILE_ATTR_PATH);
                }
                return contextFileAttr;
            }
        }

        private IAttribute ContextFileHashAttr
        {
            get
            {
                if (contextFileHashAttr == null)
                {
                    contextFileHashAttr = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(CONTEXT_FILE_HASH_ATTR_PATH);
                }
                return contextFileHashAttr;
            }
        }

        private IAttribute PAFileAttr
        {
            get
            {
                if (predictiveAlarmsFileAttr == null)
                {
                    predictiveAlarmsFileAttr = systemDeviceBrick.ExtraDataParametersManager.GetAttribute(PREDICTIVE_ALARMS_FILE_ATTR_PATH);
                }
                return predictiveAlarmsFileAttr;
            }
        }

        private IAttribute IslandMaxWidthAttr
        {
            get
            {
                if (islandMaxWidthAttr == null && AladdinParameterManagerPort != null)
                {
                    islandMaxWidthAttr = aladdinParameterManagerPort.GetElement(ISLAND_MAX_WIDTH_PATH) as IAttribute;
                }
                return islandMaxWidthAttr;
            }
        }

        private IAttribute IslandAvailableSpace
        {
            get
            {
                if (islandAvailableSpace == null && AladdinParameterManagerPort != null)
                {
                    islandAvailableSpace = aladdinParameterManagerPort.GetElement(ISLAND_AVAILABLE_SPACE_PATH) as IAttribute;
                }
                return islandAvailableSpace;
            }
        }

        private IAttribute FieldBusProtocolAttr
        {
            get
            {
                if (fieldBusProtocolAttr == null && AladdinParameterManagerPort != null)
                {
                    fieldBusProtocolAttr = aladdinParameterManagerPort?.GetElement(FIELDBUS_PROTOCOL_PATH) as IAttribute;
                }
                return fieldBusProtocolAttr;
            }
        }

        private IAttribute IslandAvailableSpaceState
        {
            get
            {
                if (islandAvailableSpaceState == null && AladdinParameterManagerPort != null)
                {
                    islandAvailableSpaceState = aladdinParameterManagerPort.GetElement(ISLAND_AVAILABLE_SPACE_STATE_PATH) as IAttribute;
                }
                return islandAvailableSpaceState;
            }
        }

        private IAttribute DynamicSignAttr
        {
            get
            {
                if (dynamicSignAttribute == null)
                {
                    // Reads DynamicSign from the extra-data brick's port; that brick must be
                    // registered for this lookup.
                    IParametersManagerPort portOfAttribute = kernel.ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel").parameterManagerPort;
                    if (portOfAttribute != null)
                    {
                        dynamicSignAttribute = portOfAttribute.GetAttribute(DYNAMIC_SIGN_PATH);
                    }
                }

                return dynamicSignAttribute;
            }
        }

        private IAttribute TestModeAttr
        {
            get
            {
                if (testModeAttr == null && AladdinParameterManagerPort != null)
                {
                    testModeAttr = aladdinParameterManagerPort?.GetElement(TEST_MODE_PATH) as IAttribute;
                }
                return testModeAttr;
            }
        }

        private AvatarTopology AvatarTopology
        {
            get
            {
                // Shared topology element: created and registered in the kernel when absent, so
                // later lookups by any code find the same instance; never null once read.
                if (avatarTopology == null)
                {
                    if (!kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                    {
                        avatarTopology = new AvatarTopology();
                        kernel.ElementsProvider.RegisterElement("AvatarTopology", avatarTopology);
                    }
                    else
                    {
                        avatarTopology = kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                    }
                }

                return avatarTopology;
            }
        }

        private AvatarInformation AvatarInformation
        {
            get
            {
                // Shared in the same way as AvatarTopology, under the name AvatarInformation.
                if (avatarInformation == null)
                {
                    if (!kernel.ElementsProvider.ContainsElement("AvatarInformation"))
                    {
                        avatarInformation = new AvatarInformation();
                        kernel.ElementsProvider.RegisterElement("AvatarInformation", avatarInformation);
                    }
                    else
                    {
                        avatarInformation = kernel.ElementsProvider.GetElement<AvatarInformation>("AvatarInformation");
                    }
                }

                return avatarInformation;
            }
        }

        /// <summary>
        /// To read the UnitCustomisation menu unit length attribute
        /// </summary>
        private IAttribute UnitCustomizationLengthAttr
        {
            get
            {
                // Read through the drive port; the transforms compare it with "in".
                if (unitCustomizationLengthAttr == null && AladdinParameterManagerPort != null)
                {
                    unitCustomizationLengthAttr = aladdinParameterManagerPort?.GetElement(UNIT_CUSTOMIZATION_LENGTH) as IAttribute;
                }
                return unitCustomizationLengthAttr;
            }
        }

        /// <summary>
        /// To read the UnitCustomisation menu unit temp attribute
        /// </summary>
        private IAttribute UnitCustomizationTempAttr
        {
            get
            {
                if (unitCustomizationTempAttr == null && AladdinParameterManagerPort != null)
                {
                    unitCustomizationTempAttr = aladdinParameterManagerPort?.GetElement(UNIT_CUSTOMIZATION_TEMP) as IAttribute;
                }
                return unitCustomizationTempAttr;
            }
        }

        /// <summary>
        /// To read the UnitCustomisation menu unit Weight attribute
        /// </summary>
        private IAttribute UnitCustomizationWeightAttr
        {
            get
            {
                if (unitCustomizationWeightAttr == null && AladdinParameterManagerPort != null)
                {
                    unitCustomizationWeightAttr = aladdinParameterManagerPort?.GetElement(UNIT_CUSTOMIZATION_WEIGHT) as IAttribute;
                }
                return unitCustomizationWeightAttr;
            }
        }

        #endregion


        /// <summary>
        /// Uses the slot port's AreRequiredParametersOK as the PV input switch name check; a
        /// failure shows the unique-name warning and returns false. An empty slot id or a missing
        /// port passes.
        /// </summary>
        private bool CheckForPVNamesDuplicates(string slotId)
        {
            bool isSuccess = true;
            if (!string.IsNullOrEmpty(slotId))
            {
                string path = string.Format(PARAMETER_BRICK_PATH, slotId);
                var port = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path)?.parameterManagerPort as IDtmCommonParametersManagerPort;
                if (port != null && !port.AreRequiredParametersOK())
                {
                    MsgConf msgConf = new MsgConf(MsgIco.Warning, MsgStyle.Warning, MsgBt.Close, AladdinSystemServices.Properties.Resources.Message_Title_Warning);
                    var message = string.Format(AladdinSystemServices.Properties.Resources.Message_UniqueNameMessage, AladdinSystemServices.Properties.Resources.Label_PVInputSwitch);
                    List<string> messageList = new List<string> { message };

                    functionManager.DisplayMessageDialogBox(msgConf, messageList);

                    isSuccess = false;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Runs only when a modified attribute's path contains attrPath, then looks for any
        /// repeated name in the whole collection, not only among the changed ones. Names compare
        /// with exact, case-sensitive equality: ["Pump", "Fan", "Pump"] fails while ["Pump",
        /// "pump"] passes. A failure shows the unique-name warning worded for avatars or devices.
        /// </summary>
        private bool CheckForAvatarORDeviceNameDuplicates(List<IAttribute> modifiedAttributes, string attrPath, List<string> nameCollection, bool isAvatarNameCheck = false)
        {
            bool isSuccess = true;
            if (modifiedAttributes != null && modifiedAttributes.Count > 0)
            {
                //Get the modified entirenames(i.e. avatarName or DeviceName)
                var namesCollection = modifiedAttributes.Where(x => x.Path.Contains(attrPath)).Select(x => new { name = x.AsString(), pmId = x.PMId });

                if (namesCollection != null && namesCollection.Count() > 0 && nameCollection != null && nameCollection.Count > 0)
                {
                    var isDuplicateNameExist = nameCollection.GroupBy(x => x).Any(g => g.Count() > 1);


                    if (isDuplicateNameExist)
                    {
                        MsgConf msgConf = new MsgConf(MsgIco.Warning, MsgStyle.Warning, MsgBt.Close, AladdinSystemServices.Properties.Resources.Message_Title_Warning);
                        string displayString = isAvatarNameCheck ? AladdinSystemServices.Properties.Resources.Label_Avatar : AladdinSystemServices.Properties.Resources.Label_Device;
                        var message = string.Format(AladdinSystemServices.Properties.Resources.Message_UniqueNameMessage, displayString);
                        List<string> messageList = new List<string> { message };

                        functionManager.DisplayMessageDialogBox(msgConf, messageList);

                        isSuccess = false;
                    }
                }
            }

            return isSuccess;
        }

        /// <summary>
        /// Counts frame starters over non-drive avatars: the first DEVICE-type device whose product
        /// code is one of the five frame codes decides that avatar's count, and its later devices
        /// are not looked at.
        /// </summary>
        private int Get3FrameStartersCount()
        {
            int frameStarterCount = 0;

            if (AvatarTopology != null && AvatarTopology.Avatars != null && AvatarTopology.Avatars.Count > 0)
            {
                var frames = new List<string>() { "TPRST065", "TPRST080", "TPRSS065", "TPRSS080", "TPRPM080" };
                foreach (var info in AvatarTopology.Avatars)
                {
                    if (info.SlotId != "DEV#Drive")
                    {
                        foreach (AvatarDevice dev in info.Devices)
                        {
                            if (dev.Type == DeviceType.DEVICE)
                            {
                                var model = GetModel(dev.SlotId);
                                if (model != null)
                                {
                                    // Any missing level of the INFORMATION configuration, D11
                                    // parameter or Value attribute gives null and the device is
                                    // skipped.
                                    var productNameAttr = model.GetConfiguration("INFORMATION")?.GetParameter("D11")?.GetAttribute("Value");
                                    if (productNameAttr != null && frames.Contains(productNameAttr.AsString()))
                                    {
                                        frameStarterCount += GetFrameStarterCountForAvatar(info.ID, productNameAttr.AsString());
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return frameStarterCount;
        }

        /// <summary>
        /// Fixed table of frame starters per avatar type; an L014 avatar adds 2. L009 and L010
        /// depend on the frame: 1 for TPRST065, 2 for TPRST080 and 0 for the other frame codes.
        /// Unlisted avatar types add 0.
        /// </summary>
        private int GetFrameStarterCountForAvatar(string avatarId, string productCode)
        {
            int frameStarterCount = 0;

            switch (avatarId)
            {
                case "D001":
                case "D002":
                case "L001":
                case "L002":
                case "L003":
                case "L004":
                case "L006":
                case "L007":
                case "L011":
                case "L012":
                case "L017":
                case "L018":
                case "L019":
                    frameStarterCount = 1;
                    break;
                case "L014":
                case "L015":
                    frameStarterCount = 2;
                    break;
                case "L009":
                case "L010":
                    if("TPRST065".Equals(productCode))
                    {
                        frameStarterCount = 1;
                    }
                    else if("TPRST080".Equals(productCode))
                    {
                        frameStarterCount = 2;
                    }
                    break;
                default:
                    frameStarterCount = 0;
                    break;
            } 

            return frameStarterCount;
        }
    }
}
