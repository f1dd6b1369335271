/*
 * Derives display scale, unit and range for analog inputs from the selected sensor or signal type,
 * wires the process-value input and switch parameters, and keeps hysteresis high and low levels in
 * step with their level and percentage. It also forwards predictive-alarm message edits to a
 * device service. ManagePvInputAndSwitch and ManagePredictiveAlarmMessages look up parameters by
 * path and subscribe handlers, and later value changes drive the rest. GetScaleAndUnit is shared
 * by the D269, D274 and D270 handlers and reads the brick-wide temperature unit. The hysteresis
 * updaters run once during wiring so the derived levels are filled before any edit happens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using RENLAVO.SysDev.Architecture;

using ParametersManager.Services;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

using DtmCommonShared.Common;

namespace AladdinParametersManager
{
    public partial class AladdinParametersManagerBrick : ParametersManagerBrick
    {
        /// <summary>
        /// Runs when the D274 type selection changes and copies the scale and unit that match the
        /// new selection onto D756, so D756 is shown in the units of that sensor or signal.
        /// </summary>
        private void D274Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            // The two targets are looked up on each change rather than cached, so a missing Scale
            // or Unit attribute just skips that write.
            IAttribute unitChild = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D756|ATB#Unit") as IAttribute;
            IAttribute scaleChild = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D756|ATB#Scale") as IAttribute;
            string valueTemperature = attribute.AsString();

            string scale;
            string unit;
            string min;
            string max;

            // The min and max outputs are filled in as well, but only scale and unit are written
            // below.
            GetScaleAndUnit(valueTemperature, out scale, out unit, out min, out max);

            // Each target is checked on its own, so if only one of Scale and Unit exists, that one
            // is still updated.
            if (scaleChild != null)
            {
                scaleChild.ChangeFrom(this, scale, true);
            }
            if (unitChild != null)
            {
                unitChild.ChangeFrom(this, unit, true);
            }
        }

        /// <summary>
        /// Same flow as the D274 handler, but the selection comes from D269 and the result goes to
        /// D755.
        /// </summary>
        private void D269Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            IAttribute unitChild = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D755|ATB#Unit") as IAttribute;
            IAttribute scaleChild = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D755|ATB#Scale") as IAttribute;
            string valueTemperature = attribute.AsString();

            string scale;
            string unit;
            string min;
            string max;

            GetScaleAndUnit(valueTemperature, out scale, out unit, out min, out max);

            if (scaleChild != null)
            {
                scaleChild.ChangeFrom(this, scale, true);
            }
            if (unitChild != null)
            {
                unitChild.ChangeFrom(this, unit, true);
            }
        }

        /// <summary>
        /// Maps a type label to a scale factor, unit and min/max raw range, all as strings.
        /// Temperature sensors and thermocouples keep scale "0.1" and the brick-wide temperature
        /// unit. Current and voltage inputs switch to scale "0.001" with "mA" or "Vdc". Example: "4
        /// mA / 20 mA" gives scale "0.001", unit "mA", min "4000", max "20000".
        /// </summary>
        private void GetScaleAndUnit(string value, out string scale, out string unit, out string min, out string max)
        {
            scale = "0.1";
            // Any temperature setting other than exactly "°F", including an empty string, gives
            // "°C".
            unit = "°F".Equals(unitTemperatureAttr.AsString()) ? "°F" : "°C";

            // absolute min & max of each sensors
            min = "-600";
            max = "1800";

            // A label that matches no case keeps the defaults set above: scale "0.1", the
            // temperature unit, and range "-600" to "1800". C# string switch matching is ordinal
            // and case-sensitive, so the label must match a case exactly.
            switch (value)
            {
                case "Sensor Type PT100":
                    min = "-2000";
                    max = "8500";
                    break;

                case "Sensor Type PT1000":
                    min = "-2000";
                    max = "6000";
                    break;

                case "Sensor Type NI100":
                case "Sensor Type NI1000":
                    min = "-600";
                    max = "1800";
                    break;

                case "Thermocouple Type B":
                    min = "0";
                    max = "18200";
                    break;
                case "Thermocouple Type C":
                    min = "0";
                    max = "23150";
                    break;
                case "Thermocouple Type E":
                    min = "-2000";
                    max = "8000";
                    break;
                case "Thermocouple Type J":
                    min = "-2000";
                    max = "10000";
                    break;
                case "Thermocouple Type K":
                    min = "-2000";
                    max = "13000";
                    break;
                case "Thermocouple Type N":
                    min = "-200";
                    max = "13000";
                    break;
                case "Thermocouple Type R":
                case "Thermocouple Type S":
                    min = "0";
                    max = "17600";
                    break;
                case "Thermocouple Type T":
                    min = "-2000";
                    max = "4000";
                    break;

                // Both capitalisations are listed because the comparison is case-sensitive, so
                // "mA" and "Ma" labels have to be matched separately. The same applies to the
                // "VDC" and "Vdc" pairs below.
                case "4 mA / 20 mA":
                case "4 Ma / 20 Ma":
                    scale = "0.001";
                    unit = "mA";
                    min = "4000";
                    max = "20000";
                    break;
                case "0 mA / 20 mA":
                case "0 Ma / 20 Ma":
                    scale = "0.001";
                    unit = "mA";
                    min = "0";
                    max = "20000";
                    break;
                case "0 VDC / +10 VDC":
                case "0 Vdc / +10 Vdc":
                    scale = "0.001";
                    unit = "Vdc";
                    min = "0";
                    max = "10000";
                    break;
                case "-10 VDC / +10 VDC":
                case "-10 Vdc / +10 Vdc":
                    scale = "0.001";
                    unit = "Vdc";
                    min = "-10000";
                    max = "10000";
                    break;
            }
        }

        /// <summary>
        /// Collects the five PV input name, setting and level-status parameters and the five PV
        /// switch name parameters. It subscribes to the input and switch count attributes and to
        /// each setting's Value. For avatar "A001" it also wires the two control inputs and their
        /// hysteresis levels. Nothing happens for avatars that are neither application nor
        /// standard-load.
        /// </summary>
        private void ManagePvInputAndSwitch()
        {

            if (Utilities.IsApplicationAvatar(avatarId) || Utilities.IsStandardLoadAvatar(avatarId))
            {

                // MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1067-1071
                IParameter pvInputName1Param = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1067") as IParameter;
                IParameter pvInputName2Param = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1068") as IParameter;
                IParameter pvInputName3Param = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1069") as IParameter;
                IParameter pvInputName4Param = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1070") as IParameter;
                IParameter pvInputName5Param = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1071") as IParameter;
                // The name lists are built even when some lookups fail, so entries here may be
                // null, unlike the settings list below.
                pvInputNameParameters = new List<IParameter>() { pvInputName1Param, pvInputName2Param, pvInputName3Param, pvInputName4Param, pvInputName5Param };

                // MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1057-1061
                IParameter pvInputSetting1Param = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1057") as IParameter;
                IParameter pvInputSetting2Param = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1058") as IParameter;
                IParameter pvInputSetting3Param = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1059") as IParameter;
                IParameter pvInputSetting4Param = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1060") as IParameter;
                IParameter pvInputSetting5Param = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1061") as IParameter;
                // The settings list is only built when all five settings resolve. Otherwise the
                // field keeps its earlier value, and the mapping and A001 blocks below skip when
                // it is null.
                if (pvInputSetting1Param != null && pvInputSetting2Param != null && pvInputSetting3Param != null && pvInputSetting4Param != null && pvInputSetting5Param != null)
                {
                    pvInputSettingParameters = new List<IParameter>() { pvInputSetting1Param, pvInputSetting2Param, pvInputSetting3Param, pvInputSetting4Param, pvInputSetting5Param };
                }

                // MDL#DeviceParameters|CFG#DIMANAGEMENT|PRM#D1078-1082
                IParameter pvSwitchName1Param = GetElement("MDL#DeviceParameters|CFG#DIMANAGEMENT|PRM#D1078") as IParameter;
                IParameter pvSwitchName2Param = GetElement("MDL#DeviceParameters|CFG#DIMANAGEMENT|PRM#D1079") as IParameter;
                IParameter pvSwitchName3Param = GetElement("MDL#DeviceParameters|CFG#DIMANAGEMENT|PRM#D1080") as IParameter;
                IParameter pvSwitchName4Param = GetElement("MDL#DeviceParameters|CFG#DIMANAGEMENT|PRM#D1081") as IParameter;
                IParameter pvSwitchName5Param = GetElement("MDL#DeviceParameters|CFG#DIMANAGEMENT|PRM#D1082") as IParameter;
                pvSwitchNameParameters = new List<IParameter>() { pvSwitchName1Param, pvSwitchName2Param, pvSwitchName3Param, pvSwitchName4Param, pvSwitchName5Param };

                // MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1072
                pvInputAttr = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1072|ATB#Value") as IAttribute;
                if (pvInputAttr != null)
                {
                    pvInputAttr.ValueChanged += OnPvInputSwitchNumberAttributeValueChanged;
                }

                // MDL#DeviceParameters|CFG#DIMANAGEMENT|PRM#D1083
                pvSwitchAttr = GetElement("MDL#DeviceParameters|CFG#DIMANAGEMENT|PRM#D1083|ATB#Value") as IAttribute;
                if (pvSwitchAttr != null)
                {
                    pvSwitchAttr.ValueChanged += OnPvInputSwitchNumberAttributeValueChanged;
                }

                // Two lookups are built here: each setting's Value attribute maps to its parameter
                // Id, and each Id maps to the level-status parameter at the same position. So
                // D1057 pairs with D1062, and so on up to D1061 with D1066.
                if (pvInputSettingParameters != null && pvInputSettingParameters.Count > 0)
                {
                    pvInputSettingAttributeMap = new Dictionary<IAttribute, string>();
                    pvInputSettingDiagAttributeMap = new Dictionary<string, IParameter>();


                    // MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1062-1066
                    IParameter pvInputLevelStatus1Parameter = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1062") as IParameter;
                    IParameter pvInputLevelStatus2Parameter = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1063") as IParameter;
                    IParameter pvInputLevelStatus3Parameter = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1064") as IParameter;
                    IParameter pvInputLevelStatus4Parameter = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1065") as IParameter;
                    IParameter pvInputLevelStatus5Parameter = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1066") as IParameter;
                    List<IParameter> pvInputLevelStatusDiagParameters = new List<IParameter> { pvInputLevelStatus1Parameter, pvInputLevelStatus2Parameter, pvInputLevelStatus3Parameter, pvInputLevelStatus4Parameter, pvInputLevelStatus5Parameter };

                    // The level-status list always holds five entries (possibly null), and the
                    // settings list holds five when set here, so index i is in range for both.
                    for (int i = 0; i < pvInputSettingParameters.Count; i++)
                    {
                        IExtendedAttribute val = pvInputSettingParameters[i].GetAttribute("Value");
                        if (val != null)
                        {
                            pvInputSettingAttributeMap.Add(val, pvInputSettingParameters[i].Id);
                            val.ValueChanged += new IAttributeValueChangedHandler(OnPvInputSettingAttributeValueChanged);
                            // Dictionary.Add throws if two settings share an Id, so the Ids of
                            // D1057 to D1061 must be distinct.
                            pvInputSettingDiagAttributeMap.Add(pvInputSettingParameters[i].Id, pvInputLevelStatusDiagParameters[i]);
                        }
                    }
                }

                // The control-input wiring below applies only to avatar "A001".
                if ("A001".Equals(avatarId))
                {
                    if (pvInputSettingParameters != null)
                    {
                        pvControlSourceToPvInputMap = new Dictionary<string, IAttribute>();
                        for (int i = 0; i < pvInputSettingParameters.Count; i++)
                        {
                            IExtendedAttribute val = pvInputSettingParameters[i].GetAttribute("Value");
                            if (val != null)
                            {
                                // Keys are "PVInput" plus the list index, from "PVInput0" to
                                // "PVInput4". A setting without a Value attribute leaves a gap, so
                                // the keys are not guaranteed to be contiguous.
                                pvControlSourceToPvInputMap.Add("PVInput" + i, val);
                            }
                        }
                    }

                    pvControlInput0SourceAttr = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1085|ATB#Value") as IAttribute;
                    pvControlInput1SourceAttr = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1086|ATB#Value") as IAttribute;
                    if (pvControlInput0SourceAttr != null)
                    {
                        pvControlInput0SourceAttr.ValueChanged += PvControlInput0SourceAttr_ValueChanged;
                    }
                    if (pvControlInput1SourceAttr != null)
                    {
                        pvControlInput1SourceAttr.ValueChanged += PvControlInput1SourceAttr_ValueChanged;
                    }

                    // Holds the Visibility attribute of D1241, not its value. It stays null if the
                    // parameter is missing.
                    PVControlInput0DebounceDelay = (GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1241") as IParameter)?.GetAttribute("Visibility");
                    pvControlInput0LevelParameter = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1087") as IParameter;
                    pvControlInput0HysteresisParameter = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1089") as IParameter;
                    pvControlInput0HysteresisHighLevelParameter =
                        GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1089_High") as IParameter;
                    pvControlInput0HysteresisLowLevelParameter =
                        GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1089_Low") as IParameter;

                    // The recompute handler is attached to both inputs of the formula, hysteresis
                    // percentage and level, so a change to either one refreshes the high and low
                    // levels.
                    IExtendedAttribute hysteresisValuePI0 = pvControlInput0HysteresisParameter?.GetAttribute("Value");
                    IExtendedAttribute levelValuePI0 = pvControlInput0LevelParameter?.GetAttribute("Value");
                    if (hysteresisValuePI0 != null && levelValuePI0 != null)
                    {
                        hysteresisValuePI0.ValueChanged += UpdatePvControlInput0HysteresisHighLowLevel;
                        levelValuePI0.ValueChanged += UpdatePvControlInput0HysteresisHighLowLevel;

                        // Called once directly so the derived levels are filled at startup. The
                        // attribute argument is ignored by the handler, so null is passed.
                        UpdatePvControlInput0HysteresisHighLowLevel(this, null);
                    }

                    PVControlInput1DebounceDelay = (GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1242") as IParameter)?.GetAttribute("Visibility");
                    pvControlInput1LevelParameter = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1088") as IParameter;
                    pvControlInput1HysteresisParameter = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1090") as IParameter;
                    pvControlInput1HysteresisHighLevelParameter =
                        GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1090_High") as IParameter;
                    pvControlInput1HysteresisLowLevelParameter =
                        GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1090_Low") as IParameter;

                    IExtendedAttribute hysteresisValuePI1 = pvControlInput1HysteresisParameter?.GetAttribute("Value");
                    IExtendedAttribute levelValuePI1 = pvControlInput1LevelParameter?.GetAttribute("Value");
                    if (hysteresisValuePI1 != null && levelValuePI1 != null)
                    {
                        hysteresisValuePI1.ValueChanged += UpdatePvControlInput1HysteresisHighLowLevel;
                        levelValuePI1.ValueChanged += UpdatePvControlInput1HysteresisHighLowLevel;

                        UpdatePvControlInput1HysteresisHighLowLevel(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// Computes high = level × (100 + h)/100 × scale and low = level × (100 − h)/100 × scale,
        /// and copies the level's unit to both. Example: level 500, h 10, scale 0.1 gives high 55
        /// and low 45. If any attribute is missing or any value fails to parse, nothing is written.
        /// </summary>
        private void UpdatePvControlInput0HysteresisHighLowLevel(object sender, IAttribute notUsed)
        {
            IExtendedAttribute hysteresis = pvControlInput0HysteresisParameter?.GetAttribute("Value");
            IExtendedAttribute level = pvControlInput0LevelParameter?.GetAttribute("Value");
            IExtendedAttribute scale = pvControlInput0LevelParameter?.GetAttribute("Scale");
            IExtendedAttribute unit = pvControlInput0LevelParameter?.GetAttribute("Unit");

            // Parsing uses the invariant culture, so level and scale must use "." as the decimal
            // separator whatever the machine locale is.
            if (hysteresis != null
                && level != null
                && scale != null
                && unit != null
                && int.TryParse(hysteresis.AsString(), NumberStyles.Any, CultureInfo.InvariantCulture, out int hysteresisValue)
                && float.TryParse(level.AsString(), NumberStyles.Any, CultureInfo.InvariantCulture, out float levelValue)
                && float.TryParse(scale.AsString(), NumberStyles.Any, CultureInfo.InvariantCulture, out float scaleValue))
            {
                // Dividing by 100f keeps the ratio in floating point. With integer division, (100
                // + 10)/100 would give 1 and the hysteresis would be lost.
                pvControlInput0HysteresisHighLevelParameter?.GetAttribute("Value")?.ChangeFrom(this, levelValue * ((100 + hysteresisValue) / 100f) * scaleValue, true);
                pvControlInput0HysteresisHighLevelParameter?.GetAttribute("Unit")?.ChangeFrom(this, unit.AsString(), true);
                pvControlInput0HysteresisLowLevelParameter?.GetAttribute("Value")?.ChangeFrom(this, levelValue * ((100 - hysteresisValue) / 100f) * scaleValue, true);
                pvControlInput0HysteresisLowLevelParameter?.GetAttribute("Unit")?.ChangeFrom(this, unit.AsString(), true);
            }
        }

        /// <summary>
        /// Does the same calculation as the input 0 version, but over the D1088 and D1090
        /// parameters and their _High and _Low targets.
        /// </summary>
        private void UpdatePvControlInput1HysteresisHighLowLevel(object sender, IAttribute notUsed)
        {
            IExtendedAttribute hysteresis = pvControlInput1HysteresisParameter?.GetAttribute("Value");
            IExtendedAttribute level = pvControlInput1LevelParameter?.GetAttribute("Value");
            IExtendedAttribute scale = pvControlInput1LevelParameter?.GetAttribute("Scale");
            IExtendedAttribute unit = pvControlInput1LevelParameter?.GetAttribute("Unit");

            if (hysteresis != null
                && level != null
                && scale != null
                && unit != null
                && int.TryParse(hysteresis.AsString(), NumberStyles.Any, CultureInfo.InvariantCulture, out int hysteresisValue)
                && float.TryParse(level.AsString(), NumberStyles.Any, CultureInfo.InvariantCulture, out float levelValue)
                && float.TryParse(scale.AsString(), NumberStyles.Any, CultureInfo.InvariantCulture, out float scaleValue))
            {
                pvControlInput1HysteresisHighLevelParameter?.GetAttribute("Value")?.ChangeFrom(this, levelValue * ((100 + hysteresisValue) / 100f) * scaleValue, true);
                pvControlInput1HysteresisHighLevelParameter?.GetAttribute("Unit")?.ChangeFrom(this, unit.AsString(), true);
                pvControlInput1HysteresisLowLevelParameter?.GetAttribute("Value")?.ChangeFrom(this, levelValue * ((100 - hysteresisValue) / 100f) * scaleValue, true);
                pvControlInput1HysteresisLowLevelParameter?.GetAttribute("Unit")?.ChangeFrom(this, unit.AsString(), true);
            }
        }

        /// <summary>
        /// Subscribes to the Value of ten predictive-alarm message parameters, spaced six apart
        /// from D1135 to D1189. A change to any of them regenerates the predictive alarms file.
        /// Only application and standard-load avatars are wired.
        /// </summary>
        private void ManagePredictiveAlarmMessages()
        {
            if (Utilities.IsApplicationAvatar(avatarId) || Utilities.IsStandardLoadAvatar(avatarId))
            {
                // PA messages: MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D1135 - PRM#D1141 - PRM#D1147 - PRM#D1153 - PRM#D1159 - PRM#D1165 - PRM#D1171 - PRM#D1177 - PRM#D1183 - PRM#D1189
                IAttribute paMessage1 = GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D1135|ATB#Value") as IAttribute;
                IAttribute paMessage2 = GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D1141|ATB#Value") as IAttribute;
                IAttribute paMessage3 = GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D1147|ATB#Value") as IAttribute;
                IAttribute paMessage4 = GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D1153|ATB#Value") as IAttribute;
                IAttribute paMessage5 = GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D1159|ATB#Value") as IAttribute;
                IAttribute paMessage6 = GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D1165|ATB#Value") as IAttribute;
                IAttribute paMessage7 = GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D1171|ATB#Value") as IAttribute;
                IAttribute paMessage8 = GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D1177|ATB#Value") as IAttribute;
                IAttribute paMessage9 = GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D1183|ATB#Value") as IAttribute;
                IAttribute paMessage10 = GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D1189|ATB#Value") as IAttribute;

                // Lookups that fail stay in the list as null entries and are only skipped for
                // subscription, so the list always has ten entries.
                PAMessageParameters = new List<IAttribute>() { paMessage1, paMessage2, paMessage3, paMessage4, paMessage5, paMessage6, paMessage7, paMessage8, paMessage9, paMessage10 };
                for (int i = 0; i < PAMessageParameters.Count; i++)
                {
                    IAttribute paParam = PAMessageParameters[i];
                    if (paParam != null)
                    {
                        paParam.ValueChanged += new IAttributeValueChangedHandler(OnPredictiveAlarmMessageValueChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Which message changed does not matter: every change triggers a full regeneration.
        /// </summary>
        void OnPredictiveAlarmMessageValueChanged(object sender, IAttribute attribute)
        {
            UpdatePredictiveAlarmsFile();
        }

        /// <summary>
        /// Asks the system device to run its parameters-manager service against the active
        /// parameters model with the "UpdatePredictiveAlarmsFile" command. If the system device is
        /// not a SystemDeviceBrick, or that service is not registered, nothing happens.
        /// </summary>
        private void UpdatePredictiveAlarmsFile()
        {
            SystemDeviceBrick systemDeviceBrick = systemDevice as SystemDeviceBrick;
            if (systemDeviceBrick != null && systemDeviceBrick.SynchronousServiceExists("ParametersManagerServices"))
            {
                // The service receives two arguments in fixed positions: the model selector first,
                // then the command name.
                object[] args = new object[2];
                args[0] = PMServicesType.MDL_ACTIVE_Parameters;
                args[1] = "UpdatePredictiveAlarmsFile";
                systemDeviceBrick.ExecuteSynchronousDeviceService("ParametersManagerServices", args);
            }
        }
    }
}
