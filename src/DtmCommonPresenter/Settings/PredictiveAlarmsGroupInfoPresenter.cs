/*
 * Presents a group of predictive-alarm parameters, showing each trigger selection as a label built
 * from the device's PV input names, alarm-input values and localized Low/Nominal/High words. The
 * stored value stays one of sixteen fixed strings. A "GetParameterListForGroup" request resolves
 * the device model, subscribes to the PV input count, name, sensor-type and temperature-unit
 * attributes, and returns control info for the group's parameters. Edited labels are turned back
 * into stored strings by array index, and stored strings are shown as labels by the same index.
 * Sensor or unit changes rewrite the limits of the matching threshold pair, and input count or
 * name changes reset trigger selections that fall out of range.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DtmCommonPresenter.Common;
using DtmCommonPresenter.Properties;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using UIMessagesLibrary.UISpecificMessages;
using DtmCommonPresenter.Settings;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;

namespace DtmCommonPresenter.Settings
{
    internal class PreditiveAlarmsGroupInfoPresenter : DtmCommonBusinessPresenter
    {
        /// <summary>
        /// Trigger-selection parameter codes in the "CONFIGURATION" configuration.
        /// updateInputTriggerRange checks each of them, and the write and display overrides
        /// translate values only for codes in this list.
        /// </summary>
        private List<string> inputTriggerParameters = new List<string>
        {
            "D1132","D1133","D1134","D1138","D1139","D1140","D1144","D1145","D1146","D1150","D1151","D1152","D1156","D1157","D1158","D1162","D1163","D1164","D1168","D1169","D1170","D1174","D1175","D1176","D1180","D1181","D1182","D1186","D1187","D1188"
        };
        /// <summary>
        /// One alarm-input code per PV input. Entry i supplies the middle part of the three labels
        /// for input i in updateModifiedValues.
        /// </summary>
        private List<string> alarmInputParameters = new List<string>()
        {
            "D1111","D1115","D1119","D1123","D1127"
        };
        /// <summary>
        /// Sensor-type parameter codes per PV input in "AIMANAGEMENT". A code's position in this
        /// list selects the low/high threshold pair that OnPVInputSensorValueChange updates.
        /// </summary>
        private List<string> pvInputSensorParameters = new List<string>()
        {
            "D1057","D1058","D1059","D1060","D1061"
        };
        /// <summary>
        /// Stored trigger values. Index 0 is no trigger, and indices 3*i+1, 3*i+2, 3*i+3 are low,
        /// nominal and high for PV input i. triggerModififedValues uses the same layout, so one
        /// index maps between the two arrays. For example, "PV Input 1 High region of operation"
        /// sits at 1*3+3 = 6.
        /// </summary>
        private string[] triggerDefaultValues = new string[16]
        {
            "None",
            "PV Input 0 Low region of operation",
            "PV Input 0 Nominal region of operation",
            "PV Input 0 High region of operation",
            "PV Input 1 Low region of operation",
            "PV Input 1 Nominal region of operation",
            "PV Input 1 High region of operation",
            "PV Input 2 Low region of operation",
            "PV Input 2 Nominal region of operation",
            "PV Input 2 High region of operation",
            "PV Input 3 Low region of operation",
            "PV Input 3 Nominal region of operation",
            "PV Input 3 High region of operation",
            "PV Input 4 Low region of operation",
            "PV Input 4 Nominal region of operation",
            "PV Input 4 High region of operation"
        };
        /// <summary>
        /// Filled per PV input index by initializePreditiveAlarmThresholdParameters. An entry is
        /// null when the model lacks that parameter, and the sensor handler then skips that input.
        /// </summary>
        private IParameter[] pvInputLowThresholdParameters = new IParameter[5];
        private IParameter[] pvInputHighThresholdParameter = new IParameter[5];
        /// <summary>
        /// Display labels parallel to triggerDefaultValues. Entries for inputs whose name attribute
        /// is null keep the default text copied in initialize.
        /// </summary>
        private string[] triggerModififedValues = new string[16];
        private IAttribute[] pvInputNamesAtrrs = new IAttribute[5];
        /// <summary>
        /// PV input count. Its parsed value n limits valid trigger indices to 0..3n, and a value
        /// that does not parse counts as 0.
        /// </summary>
        private IAttribute pvInputNumberAttr;
        /// <summary>
        /// Read from the system avatar brick. Only the exact string "°F" selects Fahrenheit, while
        /// any other value or a null attribute gives "°C".
        /// </summary>
        private IAttribute unitTemperatureAttr;

        /// <summary>
        /// initialize runs first, so labels and name/count subscriptions exist before the threshold
        /// setup. That setup may change threshold values before the control list is built. Any
        /// other info id is left to the base presenter.
        /// </summary>
        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            UiResponseMessage messageRsp;
            if ("GetParameterListForGroup".Equals(infoId))
            {
                this.initialize();
                this.initializePreditiveAlarmThresholdParameters();
                messageRsp = new GetInfoRsp(this.panelId)
                {
                    Value = this.GetSubGroupParameterControlInfoList()
                };
            }
            else
                messageRsp = base.GetInfoIdValue(infoId);
            return messageRsp;
        }

        /// <summary>
        /// Name and count attributes are held in fields, but the sensor attributes are looked up
        /// again through the model here. Removing a handler that was never added has no effect in
        /// .NET events, so null-checked entries are enough.
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            if (this.pvInputNumberAttr != null)
                this.pvInputNumberAttr.ValueChanged -= new IAttributeValueChangedHandler(this.OnPVInputNumberValueChange);
            for (int index = 0; index < this.pvInputNamesAtrrs.Length; ++index)
            {
                if (this.pvInputNamesAtrrs[index] != null)
                    this.pvInputNamesAtrrs[index].ValueChanged -= new IAttributeValueChangedHandler(this.OnPVInputNameValueChange);
            }
            foreach (string pvInputSensorParameter in this.pvInputSensorParameters)
            {
                IExtendedAttribute attribute = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter(pvInputSensorParameter)?.
                    GetAttribute("Value");
                if (attribute != null)
                    attribute.ValueChanged -= new IAttributeValueChangedHandler(this.OnPVInputSensorValueChange);
            }
            if (this.unitTemperatureAttr != null)
                this.unitTemperatureAttr.ValueChanged -= new IAttributeValueChangedHandler(this.UnitTemperatureAttribute_ValueChanged);
            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// Labels are reset to the defaults first so that labels from an earlier device or name do
        /// not linger. The remove-then-add pattern keeps a single subscription when the group is
        /// requested repeatedly.
        /// </summary>
        private void initialize()
        {
            for (int index = 0; index < this.triggerModififedValues.Length; ++index)
                this.triggerModififedValues[index] = this.triggerDefaultValues[index];
            this.pvInputNumberAttr = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1072")?.GetAttribute("Value");
            // Without the count attribute the method returns here. Name attributes are then not
            // fetched and the labels stay the default English strings.
            if (this.pvInputNumberAttr == null)
                return;
            this.pvInputNumberAttr.ValueChanged -= new IAttributeValueChangedHandler(this.OnPVInputNumberValueChange);
            this.pvInputNumberAttr.ValueChanged += new IAttributeValueChangedHandler(this.OnPVInputNumberValueChange);
            this.pvInputNamesAtrrs[0] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1067")?.GetAttribute("Value");
            this.pvInputNamesAtrrs[1] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1068")?.GetAttribute("Value");
            this.pvInputNamesAtrrs[2] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1069")?.GetAttribute("Value");
            this.pvInputNamesAtrrs[3] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1070")?.GetAttribute("Value");
            this.pvInputNamesAtrrs[4] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1071")?.GetAttribute("Value");
            for (int index = 0; index < this.pvInputNamesAtrrs.Length; ++index)
            {
                if (this.pvInputNamesAtrrs[index] != null)
                {
                    this.pvInputNamesAtrrs[index].ValueChanged -= new IAttributeValueChangedHandler(this.OnPVInputNameValueChange);
                    this.pvInputNamesAtrrs[index].ValueChanged += new IAttributeValueChangedHandler(this.OnPVInputNameValueChange);
                }
            }
            this.updateModifiedValues();
        }

        /// <summary>
        /// Builds labels as "name - alarm input - Low/Nominal/High". For example, an input 2 named
        /// "Boiler" fills indices 7, 8 and 9. Entry 0 becomes the localized no-trigger text, which
        /// pairs with "None" at index 0 of the defaults.
        /// </summary>
        private void updateModifiedValues()
        {
            this.triggerModififedValues[0] = Resources.No_Trigger_Selected_Value;
            for (int index = 0; index < this.pvInputNamesAtrrs.Length; ++index)
            {
                // A missing model, parameter or attribute yields an empty middle part instead of
                // failing.
                string alarmInput = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter(this.alarmInputParameters[index])?.GetAttribute("Value")?.
                    AsDisplayedValue() ?? string.Empty;
                if (this.pvInputNamesAtrrs[index] != null)
                {
                    this.triggerModififedValues[index * 3 + 1] = this.pvInputNamesAtrrs[index].AsString() + " - " + alarmInput + " - " + Resources.Low_Text;
                    this.triggerModififedValues[index * 3 + 2] = this.pvInputNamesAtrrs[index].AsString() + " - " + alarmInput + " - " + Resources.Nominal_Text;
                    this.triggerModififedValues[index * 3 + 3] = this.pvInputNamesAtrrs[index].AsString() + " - " + alarmInput + " - " + Resources.High_Text;
                }
            }
        }

        /// <summary>
        /// Runs for every trigger parameter that has both a Value attribute and a RangeChanged
        /// attribute of type BooleanAttribute. It inverts the flag so the value change is raised,
        /// then resets any selection that the current input count no longer allows.
        /// </summary>
        private void updateInputTriggerRange()
        {
            foreach (string inputTriggerParameter in this.inputTriggerParameters)
            {
                IExtendedAttribute attribute = this.GetDeviceModel()?.GetConfiguration("CONFIGURATION")?.GetParameter(inputTriggerParameter)?.
                    GetAttribute("Value");
                if (this.GetDeviceModel()?.GetConfiguration("CONFIGURATION")?.GetParameter(inputTriggerParameter)?.
                    GetAttribute("RangeChanged") is BooleanAttribute rangeChanged && attribute != null)
                {
                    rangeChanged.ChangeFrom(this, !rangeChanged.AsBoolean(), true);
                    // The stored value is looked up among the defaults, not the labels, because
                    // the attribute holds the untranslated string.
                    int triggerIndex = Array.IndexOf<string>(this.triggerDefaultValues, attribute.AsString());
                    int pvInputNumber = 0;
                    int.TryParse(this.pvInputNumberAttr?.AsString(), out pvInputNumber);
                    // With n = 2 the valid indices are 0..6. A stored "PV Input 2 Low region of
                    // operation" (index 7) is reset, and so is a value not found in the table
                    // (-1).
                    if (triggerIndex < 0 || triggerIndex >= pvInputNumber * 3 + 1)
                        attribute.ChangeFrom(this, 0);
                }
            }
        }

        /// <summary>
        /// A name change reruns the range check. Labels themselves are refreshed when the option
        /// list or display value is next requested.
        /// </summary>
        private void OnPVInputNameValueChange(object sender, IAttribute attribute)
        {
            this.updateInputTriggerRange();
        }

        private void OnPVInputNumberValueChange(object sender, IAttribute attribute)
        {
            this.updateInputTriggerRange();
        }


        /// <summary>
        /// The changed attribute's parent Id identifies the PV input. Both thresholds of that input
        /// must exist, and then each gets the sensor's scale, unit, min and max. A threshold value
        /// outside min..max is set to min, so PT1000 with a low threshold of 7000 gives "-2000".
        /// </summary>
        private void OnPVInputSensorValueChange(object sender, IAttribute attribute)
        {
            if (this.pvInputSensorParameters.Contains(attribute.Parent?.Id))
            {
                // Contains was checked just above, so index is in 0..4 here.
                int index = this.pvInputSensorParameters.IndexOf(attribute.Parent?.Id);
                if (this.pvInputLowThresholdParameters.Length > index && this.pvInputHighThresholdParameter.Length > index &&
                    this.pvInputLowThresholdParameters[index] != null && this.pvInputHighThresholdParameter[index] != null)
                {
                    string scale;
                    string unit;
                    string min;
                    string max;
                    this.GetScaleAndUnit(attribute.AsString(), out scale, out unit, out min, out max);
                    IParameter lowThresholdParameter = this.pvInputLowThresholdParameters[index];
                    IExtendedAttribute lowScale = lowThresholdParameter.GetAttribute("Scale");
                    IExtendedAttribute lowUnit = lowThresholdParameter.GetAttribute("Unit");
                    IExtendedAttribute lowMinValue = lowThresholdParameter.GetAttribute("MinValue");
                    IExtendedAttribute lowMaxValue = lowThresholdParameter.GetAttribute("MaxValue");
                    lowScale?.ChangeFrom(this, scale, true);
                    lowUnit?.ChangeFrom(this, unit, true);
                    lowMinValue?.ChangeFrom(this, min, true);
                    lowMaxValue?.ChangeFrom(this, max, true);
                    // When the value is missing, lowThreshold is null and both lifted comparisons
                    // are false, so nothing is reset.
                    int? lowThreshold = lowThresholdParameter.GetAttribute("Value")?.AsString()?.ToInt();
                    if (lowThreshold < min.ToInt() || lowThreshold > max.ToInt())
                        lowThresholdParameter.GetAttribute("Value")?.ChangeFrom(this, min);

                    IParameter highThresholdParameter = this.pvInputHighThresholdParameter[index];
                    IExtendedAttribute highScale = highThresholdParameter.GetAttribute("Scale");
                    IExtendedAttribute highUnit = highThresholdParameter.GetAttribute("Unit");
                    IExtendedAttribute highMinValue = highThresholdParameter.GetAttribute("MinValue");
                    IExtendedAttribute highMaxValue = highThresholdParameter.GetAttribute("MaxValue");
                    highScale?.ChangeFrom(this, scale, true);
                    highUnit?.ChangeFrom(this, unit, true);
                    highMinValue?.ChangeFrom(this, min, true);
                    highMaxValue?.ChangeFrom(this, max, true);
                    int? highThreshold = highThresholdParameter.GetAttribute("Value")?.AsString()?.ToInt();
                    // An out-of-range high threshold is also set to min, not max, so the pair ends
                    // up with equal values after a range change.
                    if (highThreshold < min.ToInt() || highThreshold > max.ToInt())
                    {
                        highThresholdParameter.GetAttribute("Value")?.ChangeFrom(this, min);
                    }
                }
            }
        }

        /// <summary>
        /// A temperature unit change reapplies every sensor's limits so the unit attribute of all
        /// threshold parameters follows it. Sensor attributes that cannot be resolved are skipped.
        /// </summary>
        private void UnitTemperatureAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            foreach (string pvInputSensorParameter in this.pvInputSensorParameters)
            {
                IExtendedAttribute sensorAttribute = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter(pvInputSensorParameter)?.
                    GetAttribute("Value");
                if (sensorAttribute != null)
                    this.OnPVInputSensorValueChange(null, sensorAttribute);
            }
        }

        /// <summary>
        /// Starts from the temperature defaults: scale "0.1", unit by temperature setting, limits
        /// -600..1800. An unrecognized sensor string keeps those defaults. The voltage and current
        /// cases replace scale and unit whatever the temperature setting is, and the doubled case
        /// labels accept both spellings.
        /// </summary>
        private void GetScaleAndUnit(string value, out string scale, out string unit, out string min, out string max)
        {
            scale = "0.1";
            unit = "°F".Equals(this.unitTemperatureAttr?.AsString()) ? "°F" : "°C";
            min = "-600";
            max = "1800";
            switch (value)
            {
                case "Sensor Type NI100":
                case "Sensor Type NI1000":
                    min = "-600";
                    max = "1800";
                    break;
                case "Sensor Type PT100":
                    min = "-2000";
                    max = "8500";
                    break;
                case "Sensor Type PT1000":
                    min = "-2000";
                    max = "6000";
                    break;
                case "Thermocouple Type K":
                    min = "-2000";
                    max = "13000";
                    break;
                case "Thermocouple Type J":
                    min = "-2000";
                    max = "10000";
                    break;
                case "Thermocouple Type R":
                case "Thermocouple Type S":
                    min = "0";
                    max = "17600";
                    break;
                case "Thermocouple Type B":
                    min = "0";
                    max = "18200";
                    break;
                case "Thermocouple Type E":
                    min = "-2000";
                    max = "8000";
                    break;
                case "Thermocouple Type T":
                    min = "-2000";
                    max = "4000";
                    break;
                case "Thermocouple Type N":
                    min = "-200";
                    max = "13000";
                    break;
                case "Thermocouple Type C":
                    min = "0";
                    max = "23150";
                    break;
                case "-10 VDC / +10 VDC":
                case "-10 Vdc / +10 Vdc":
                    scale = "0.001";
                    unit = "Vdc";
                    min = "-10000";
                    max = "10000";
                    break;
                case "0 VDC / +10 VDC":
                case "0 Vdc / +10 Vdc":
                    scale = "0.001";
                    unit = "Vdc";
                    min = "0";
                    max = "10000";
                    break;
                case "0 mA / 20 mA":
                case "0 Ma / 20 Ma":
                    scale = "0.001";
                    unit = "mA";
                    min = "0";
                    max = "20000";
                    break;
                case "4 mA / 20 mA":
                case "4 Ma / 20 Ma":
                    scale = "0.001";
                    unit = "mA";
                    min = "4000";
                    max = "20000";
                    break;
            }
        }

        /// <summary>
        /// Formats the brick path from the CLIENT_OWNER_ID property. Returns null when that
        /// property is absent or empty, when no element has that id, or when the element is not a
        /// ParametersManagerBrick. Nothing is cached, so every lookup in this class resolves the
        /// model again.
        /// </summary>
        private IModel GetDeviceModel()
        {
            IModel model = null;
            if (this.GetPropertyValue("CLIENT_OWNER_ID") is string propertyValue && !string.IsNullOrEmpty(propertyValue))
            {
                string id = string.Format(PARAMETER_BRICK_PATH, propertyValue);
                if (this.kernel?.ElementsProvider?.ContainsElement(id) == true)
                {
                    ParametersManagerBrick element = this.kernel?.ElementsProvider?.GetElement<ParametersManagerBrick>(id);
                    if (element != null)
                        model = element.GetModel(DeviceParameters);
                }
            }
            return model;
        }

        /// <summary>
        /// Returns null rather than an empty list when the model, the DATA_SOURCE_ID property or
        /// the group is missing.
        /// </summary>
        private IList<ParameterControlInfo> GetSubGroupParameterControlInfoList()
        {
            IList<ParameterControlInfo> parameterControlInfoList = null;
            string groupId = this.GetPropertyValue("DATA_SOURCE_ID") as string;
            IModel deviceModel = this.GetDeviceModel();
            if (deviceModel != null && !string.IsNullOrEmpty(groupId))
            {
                IGroup group = deviceModel.GetGroup(groupId);
                if (group != null)
                {
                    IList<IParameter> parameters = group.GetParameters();
                    parameterControlInfoList = this.GetParameterControlInfo(parameters);
                }
            }
            return parameterControlInfoList;
        }

        /// <summary>
        /// Same resolution as GetSubGroupParameterControlInfoList, but returns the group's
        /// parameters without converting them to control info.
        /// </summary>
        private IList<IParameter> GetSubGroupParameterList()
        {
            IList<IParameter> parameterList = null;
            string groupId = this.GetPropertyValue("DATA_SOURCE_ID") as string;
            IModel deviceModel = this.GetDeviceModel();
            if (deviceModel != null && !string.IsNullOrEmpty(groupId))
            {
                IGroup group = deviceModel.GetGroup(groupId);
                if (group != null)
                    parameterList = group.GetParameters();
            }
            return parameterList;
        }

        /// <summary>
        /// Low/high threshold codes step by four per input, next to the alarm-input codes: D1111
        /// goes with D1112/D1113, and D1115 goes with D1116/D1117. The unit attribute is resolved
        /// before the sensor handlers run so that GetScaleAndUnit sees the current unit.
        /// </summary>
        private void initializePreditiveAlarmThresholdParameters()
        {
            this.pvInputLowThresholdParameters[0] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1112");
            this.pvInputHighThresholdParameter[0] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1113");
            this.pvInputLowThresholdParameters[1] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1116");
            this.pvInputHighThresholdParameter[1] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1117");
            this.pvInputLowThresholdParameters[2] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1120");
            this.pvInputHighThresholdParameter[2] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1121");
            this.pvInputLowThresholdParameters[3] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1124");
            this.pvInputHighThresholdParameter[3] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1125");
            this.pvInputLowThresholdParameters[4] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1128");
            this.pvInputHighThresholdParameter[4] = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1129");
            ParametersManagerBrick element = this.kernel?.ElementsProvider?.GetElement<ParametersManagerBrick>(SYSTEM_AVATAR_PARAMETER_BRICK_PATH);
            if (element != null)
            {
                this.unitTemperatureAttr = element.
                    GetElement("MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitTemperature|ATB#Value") as IAttribute;
                if (this.unitTemperatureAttr != null)
                {
                    this.unitTemperatureAttr.ValueChanged -= new IAttributeValueChangedHandler(this.UnitTemperatureAttribute_ValueChanged);
                    this.unitTemperatureAttr.ValueChanged += new IAttributeValueChangedHandler(this.UnitTemperatureAttribute_ValueChanged);
                }
            }
            foreach (string pvInputSensorParameter in this.pvInputSensorParameters)
            {
                IExtendedAttribute attribute = this.GetDeviceModel()?.GetConfiguration("AIMANAGEMENT")?.GetParameter(pvInputSensorParameter)?.
                    GetAttribute("Value");
                if (attribute != null)
                {
                    attribute.ValueChanged -= new IAttributeValueChangedHandler(this.OnPVInputSensorValueChange);
                    attribute.ValueChanged += new IAttributeValueChangedHandler(this.OnPVInputSensorValueChange);
                    // Invoked once right away so the thresholds match the current sensor types
                    // before the control list is built.
                    this.OnPVInputSensorValueChange(null, attribute);
                }
            }
        }

        public override ValueControlType GetValueControlType(IDataType dataType)
        {
            // Any data type whose Id contains "STRING" in any letter case is edited with a combo
            // box.
            return dataType.Id.ToUpper().Contains("STRING") ? ValueControlType.COMBO_BOX : base.GetValueControlType(dataType);
        }

        /// <summary>
        /// For the trigger edit type the base list is replaced entirely. It starts with the
        /// no-trigger label and adds three labels per PV input up to the parsed count, so n = 2
        /// gives seven entries. The length check stops at five inputs, since input 5 would need
        /// index 18 in a 16-entry array.
        /// </summary>
        protected override Collection<string> GetPossibleValuesOfEditionAttribute(IAttribute editAttribute)
        {
            Collection<string> possibleValuesOfEditionAttribute = base.GetPossibleValuesOfEditionAttribute(editAttribute);
            if ("EDT_PAPVCONDITIONTRIGGER".Equals(editAttribute?.DataType?.Id))
            {
                int pvInputNumber = 0;
                int.TryParse(this.pvInputNumberAttr?.AsString(), out pvInputNumber);
                // Labels are refreshed here so that name or alarm-input changes since initialize
                // show up in the options.
                this.updateModifiedValues();
                possibleValuesOfEditionAttribute = new Collection<string>()
                {
                    Resources.No_Trigger_Selected_Value
                };
                for (int index = 0; index < pvInputNumber; ++index)
                {
                    if (this.triggerModififedValues.Length > index * 3 + 3)
                    {
                        possibleValuesOfEditionAttribute.Add(this.triggerModififedValues[index * 3 + 1]);
                        possibleValuesOfEditionAttribute.Add(this.triggerModififedValues[index * 3 + 2]);
                        possibleValuesOfEditionAttribute.Add(this.triggerModififedValues[index * 3 + 3]);
                    }
                }
            }
            return possibleValuesOfEditionAttribute;
        }

        /// <summary>
        /// For trigger parameters the selected label is turned back into the stored default string
        /// at the same index before the base write. A label not found in the current labels is
        /// written as the localized no-trigger text rather than "None".
        /// </summary>
        public override object WriteEditModeValue(
          ParameterControlInfo controlInfo,
          bool forceWrite,
          bool isWritable)
        {
            if (controlInfo != null && this.inputTriggerParameters.Contains(controlInfo.ParameterCode))
            {
                string triggerValue = Resources.No_Trigger_Selected_Value;
                int index = Array.IndexOf<string>(this.triggerModififedValues, controlInfo.Value.ToString());
                if (index > -1)
                    triggerValue = this.triggerDefaultValues[index];
                controlInfo.Value = triggerValue;
            }
            return base.WriteEditModeValue(controlInfo, forceWrite, isWritable);
        }

        /// <summary>
        /// Reverses the write mapping. A stored default string is shown as the label at its index,
        /// and an unmatched value is shown unchanged.
        /// </summary>
        public override string GetDisplayModeValue(
          string parameterId,
          string parameterFullPath,
          string attributeId)
        {
            string displayModeValue = base.GetDisplayModeValue(parameterId, parameterFullPath, attributeId);
            if (this.inputTriggerParameters.Contains(parameterId))
            {
                int index = Array.IndexOf<string>(this.triggerDefaultValues, displayModeValue);
                if (index > -1)
                    displayModeValue = this.triggerModififedValues[index];
            }
            return displayModeValue;
        }
    }
}
