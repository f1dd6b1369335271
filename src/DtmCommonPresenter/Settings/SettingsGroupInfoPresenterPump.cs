/*
 * Makes the PV control-input selectors D1085 and D1086 show user-visible names instead of internal
 * source codes ("PVInput0".."PVInput4", "PVSwitch0".."PVSwitch4"). The first possible-values
 * request triggers InitilizeParameters, which reads the name and count attributes and builds
 * pvControlToNameMap from code to name attribute. GetDisplayModeValue maps code to name.
 * GetPossibleValuesOfEditionAttribute lists names limited by the configured counts.
 * WriteEditModeValue maps the chosen name back to a code before the base write, then adjusts D1094
 * and toggles range-changed flags. pvControlToNameMap is created only in InitilizeParameters, so
 * the display and write paths for D1085/D1086 rely on it having run first.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DtmCommonPresenter.Common;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Settings
{
    internal class SettingsGroupInfoPresenterPump : SettingsGroupInfoPresenter
    {
        #region Private Attributes

        /// <summary>
        /// Value attributes of D1067–D1071 in order: entry i holds the name of "PVInput{i}". An
        /// entry is null if its configuration or parameter is missing.
        /// </summary>
        private List<IAttribute> pvInputNameParameters;
        /// <summary>
        /// Value attributes of D1078–D1082 in order: entry i holds the name of "PVSwitch{i}".
        /// </summary>
        private List<IAttribute> pvSwitchNameParameters;
        /// <summary>
        /// Value attributes of D1085 and D1086, holding the source codes chosen for control inputs
        /// 0 and 1.
        /// </summary>
        private IAttribute pvControlInput0SourceAttr;
        private IAttribute pvControlInput1SourceAttr;
        /// <summary>
        /// D1094 from the CONFIGURATION configuration.
        /// </summary>
        private IParameter combinedPvControlParameter;
        /// <summary>
        /// Set at the end of InitilizeParameters and cleared by UnlinkDeviceParameters, so the next
        /// possible-values request rebuilds everything from the newly linked device model.
        /// </summary>
        private bool parametersInitilized;
        /// <summary>
        /// D1072 and D1083 values, parsed as the number of analog and digital names to offer.
        /// </summary>
        private IAttribute pvInputNumberAttr;
        private IAttribute pvSwitchNumberAttr;
        /// <summary>
        /// Used to display the value of D1086, when the input source is None / None, display None as value
        /// </summary>
        private Dictionary<string, IAttribute> pvControlToNameMap;
        #endregion

        #region Public Methods

        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            return base.Initialize(controlsInfo);
        }

        #endregion

        #region Protected Methods

        protected override void UnlinkDeviceParameters()
        {
            // The flag and map are reset before the base unlink, so stale attributes from the
            // previous device are not reused.
            this.parametersInitilized = false;
            pvControlToNameMap?.Clear();
            base.UnlinkDeviceParameters();
        }

        public override string GetDisplayModeValue(string parameterId, string parameterFullPath, string attributeId)
        {
            string gDisplayModeValue = base.GetDisplayModeValue(parameterId, parameterFullPath, attributeId);
            // The base display value is the stored code. If it is a map key, it is replaced by the
            // current name; e.g. "PVInput2" shows the value of D1069. "None" is not a key, so it
            // passes through unchanged.
            if ("D1085".Equals(parameterId) || "D1086".Equals(parameterId))
            {
                if (pvControlToNameMap.ContainsKey(gDisplayModeValue))
                {
                    gDisplayModeValue = pvControlToNameMap[gDisplayModeValue].AsString();
                }
            }
            return gDisplayModeValue;
        }

		protected override Collection<string> GetPossibleValuesOfEditionAttribute(IAttribute editAttribute)
        {
            // Lazy initialisation on first use after linking or unlinking.
            if (!this.parametersInitilized)
            {
                InitilizeParameters();
            }

            Collection<string> retVal = base.GetPossibleValuesOfEditionAttribute(editAttribute);
            IParameter parameter = editAttribute?.Parent as IParameter;
            if (parameter != null)
            {
                if ("D1085".Equals(parameter.Id) || "D1086".Equals(parameter.Id) || "D1094".Equals(parameter.Id))
                {
                    // Counts are null when their attribute is missing. A null count makes the
                    // lifted comparison `i < count` false, so its loop below adds nothing.
                    uint? aivCount = pvInputNumberAttr?.AsString().ToUInt();
                    uint? divCount = pvSwitchNumberAttr?.AsString().ToUInt();
                    if ("D1085".Equals(parameter.Id) || "D1086".Equals(parameter.Id))
                    {
                        string pvSourceA;
                        if ("D1085".Equals(parameter.Id))
                        {
                            // D1085's list depends on the other input, D1086. If D1086's source is
                            // anything but "None" (including null), only the first base entry is
                            // kept; otherwise the list starts empty.
                            pvSourceA = pvControlInput1SourceAttr?.AsString();

                            if (!"None".Equals(pvSourceA))
                            {
                                retVal = new Collection<string> { retVal[0] };
                            }
                            else
                            {
                                retVal = new Collection< string >() ;
                            }
                        }
                        else if ("D1086".Equals(parameter.Id))
                        {
                            // Mirror of the D1085 case: D1086's list depends on D1085's source.
                            pvSourceA = pvControlInput0SourceAttr?.AsString();

                            if (!"None".Equals(pvSourceA))
                            {
                                retVal = new Collection<string> { retVal[0] };
                            }
                            else
                            {
                                retVal = new Collection<string>();
                            }
                        }

                        // Appends analog names, then switch names. E.g. counts 2 and 1 give [first
                        // base entry?, name of PVInput0, name of PVInput1, name of PVSwitch0].
                        for (int i = 0; i < aivCount; i++)
                        {
                            retVal.Add(this.pvInputNameParameters[i].AsString());
                        }

                        for (int i = 0; i < divCount; i++)
                        {
                            retVal.Add(this.pvSwitchNameParameters[i].AsString());
                        }
                    }
                    else if ("D1094".Equals(parameter.Id))
                    {
                        // "Separate" is always offered; "Combined" only when neither control input
                        // source is "None".
                        Collection<string> tmpArray = new Collection<string>() { "Separate" };
                        string pvSourceA = pvControlInput0SourceAttr?.AsString();
                        string pvSourceB = pvControlInput1SourceAttr?.AsString();
                        if (!"None".Equals(pvSourceA) && 
                            !"None".Equals(pvSourceB))
                        {
                            tmpArray.Add("Combined");
                        }

                        // The codes are converted to display strings, skipping duplicates. A
                        // non-enumerable attribute keeps the base list.
                        if (editAttribute is IEnumerableAttribute enumerateAttr)
                        {
                            retVal.Clear();

                            foreach (string item in tmpArray)
                            {
                                string displayedValue = enumerateAttr.GetDisplayedValueFromCode(item);
                                if (!retVal.Contains(displayedValue))
                                {
                                    retVal.Add(displayedValue);
                                }
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        public override object WriteEditModeValue(ParameterControlInfo controlInfo, bool forceWrite, bool isWritable)
        {
            if (controlInfo != null)
            {
                // The display name is turned back into a code by scanning the map values. The
                // first matching name wins, and no match gives "None". E.g. a name equal to
                // D1079's value becomes "PVSwitch1".
                if ("D1085".Equals(controlInfo.ParameterCode) || "D1086".Equals(controlInfo.ParameterCode))
                {
                    string key = "None";
                    string displayValue = controlInfo.Value.ToString();
                    foreach (KeyValuePair<string, IAttribute> kvPair in this.pvControlToNameMap)
                    {
                        if (string.Equals(kvPair.Value.AsString(), displayValue))
                        {
                            key = kvPair.Key;
                            break;
                        }
                    }
                    controlInfo.Value = key;
                }
            }
            var retArray =
                base.WriteEditModeValue(controlInfo, forceWrite, isWritable);

            if (controlInfo != null)
            {
                if ("D1085".Equals(controlInfo.ParameterCode) || "D1086".Equals(controlInfo.ParameterCode))
                {
                    string pvSourceA = this.pvControlInput0SourceAttr?.AsString();
                    string pvSourceB = this.pvControlInput1SourceAttr?.AsString();
                    // If either input now has "None" as its source, D1094's value is set to "0".
                    if ("None".Equals(pvSourceA) || 
                        "None".Equals(pvSourceB))
                    {
                        combinedPvControlParameter.GetAttribute(ValueConstants.VALUE)?.ChangeFrom(this, "0", false);
                    }

                    // Each RANGE_CHANGED flag (D1094, D1085, D1086) is inverted rather than set,
                    // so every write produces a change on it whatever its previous state.
                    BooleanAttribute boolAtt = this.combinedPvControlParameter?.GetAttribute(ValueConstants.RANGE_CHANGED) as BooleanAttribute;
                    boolAtt?.ChangeFrom(this, !boolAtt.AsBoolean(), true);

                    boolAtt = this.deviceModel?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1085")?.GetAttribute(ValueConstants.RANGE_CHANGED) as BooleanAttribute;
                    boolAtt?.ChangeFrom(this, !boolAtt.AsBoolean(), true);

                    boolAtt = this.deviceModel?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1086")?.GetAttribute(ValueConstants.RANGE_CHANGED) as BooleanAttribute;
                    boolAtt?.ChangeFrom(this, !boolAtt.AsBoolean(), true);

                }
            }
            return retArray;
        }

        #endregion

        #region Private Methods

        private void InitilizeParameters()
        {
            //order : force none as default
            var internalInputsSource = new Collection<string>()
            {
                "None",
                "PVInput0",
                "PVInput1",
                "PVInput2",
                "PVInput3",
                "PVInput4",
                "PVSwitch0",
                "PVSwitch1",
                "PVSwitch2",
                "PVSwitch3",
                "PVSwitch4"
            };

            IConfiguration configuration = this.deviceModel?.GetConfiguration("CONFIGURATION");
            IConfiguration aiManagementCfg = this.deviceModel?.GetConfiguration("AIMANAGEMENT");
            IConfiguration diManagememntCfg = this.deviceModel?.GetConfiguration("DIMANAGEMENT");
            this.pvInputNumberAttr = aiManagementCfg?.GetParameter("D1072")?.GetAttribute(AttributeIds.Att.Value);
            this.pvSwitchNumberAttr = diManagememntCfg?.GetParameter("D1083")?.GetAttribute(AttributeIds.Att.Value);

            //analog values source names
            IAttribute pvInput0Attr = aiManagementCfg?.GetParameter("D1067")?.GetAttribute(AttributeIds.Att.Value);
            IAttribute pvInput1Attr = aiManagementCfg?.GetParameter("D1068")?.GetAttribute(AttributeIds.Att.Value);
            IAttribute pvInput2Attr = aiManagementCfg?.GetParameter("D1069")?.GetAttribute(AttributeIds.Att.Value);
            IAttribute pvInput3Attr = aiManagementCfg?.GetParameter("D1070")?.GetAttribute(AttributeIds.Att.Value);
            IAttribute pvInput4Attr = aiManagementCfg?.GetParameter("D1071")?.GetAttribute(AttributeIds.Att.Value);
            this.pvInputNameParameters = new List<IAttribute>
            {
                pvInput0Attr,
                pvInput1Attr,
                pvInput2Attr,
                pvInput3Attr,
                pvInput4Attr
            };

            //digital values source names
            IAttribute pvSwitch0Attr = diManagememntCfg?.GetParameter("D1078")?.GetAttribute(AttributeIds.Att.Value);
            IAttribute pvSwitch1Attr = diManagememntCfg?.GetParameter("D1079")?.GetAttribute(AttributeIds.Att.Value);
            IAttribute pvSwitch2Attr = diManagememntCfg?.GetParameter("D1080")?.GetAttribute(AttributeIds.Att.Value);
            IAttribute pvSwitch3Attr = diManagememntCfg?.GetParameter("D1081")?.GetAttribute(AttributeIds.Att.Value);
            IAttribute pvSwitch4Attr = diManagememntCfg?.GetParameter("D1082")?.GetAttribute(AttributeIds.Att.Value);
            this.pvSwitchNameParameters = new List<IAttribute>
            {
                pvSwitch0Attr,
                pvSwitch1Attr,
                pvSwitch2Attr,
                pvSwitch3Attr,
                pvSwitch4Attr
            };

            //D1085: Control Input 0
            //D1086: Control Input 1
            //D1094: Combined PID setpoint switching mode
            this.pvControlToNameMap = new Dictionary<string, IAttribute>();

            // Starts at 1 to skip "None": analog names take codes 1–5 ("PVInput0".."PVInput4") and
            // switch names take 6–10. The pairing is purely positional, so list order must match
            // internalInputsSource.
            int index = 1;
            for (int i = 0; i < this.pvInputNameParameters.Count; i++)
            {
                this.pvControlToNameMap.Add(internalInputsSource[index++], this.pvInputNameParameters[i]);
            }
            for (int i = 0; i < this.pvSwitchNameParameters.Count; i++)
            {
                this.pvControlToNameMap.Add(internalInputsSource[index++], this.pvSwitchNameParameters[i]);
            }

            this.pvControlInput0SourceAttr = aiManagementCfg?.GetParameter("D1085")?.GetAttribute(AttributeIds.Att.Value);
            this.pvControlInput1SourceAttr = aiManagementCfg?.GetParameter("D1086")?.GetAttribute(AttributeIds.Att.Value);
            this.combinedPvControlParameter = configuration?.GetParameter("D1094");

            //"D1241": Control Input PID0 Selector changed
            string pvSourceA = this.pvControlInput0SourceAttr?.AsString();
            // The D1241 visibility attribute gets true only when source A contains "PVSwitch", and
            // false for an analog source, "None", null or empty.
            bool shouldGrayControlInputSel = !string.IsNullOrEmpty(pvSourceA) && pvSourceA.Contains("PVSwitch");
            var pidControlInputSel0VisibilityAttribute = aiManagementCfg?.GetParameter("D1241")?.GetAttribute(AttributeIds.Att.Visibility);
            pidControlInputSel0VisibilityAttribute?.ChangeFrom(this, shouldGrayControlInputSel, true);

            //"D1242": Control Input PID1 Selector changed
            string pvSourceB = this.pvControlInput1SourceAttr?.AsString();
            bool shouldGrayControlInputSel1 = !string.IsNullOrEmpty(pvSourceB) && pvSourceB.Contains("PVSwitch");
            var pidControlInputSel1VisibilityAttribute = aiManagementCfg?.GetParameter("D1242")?.GetAttribute(AttributeIds.Att.Visibility);
            pidControlInputSel1VisibilityAttribute?.ChangeFrom(this, shouldGrayControlInputSel1, true);
            // Set last, so the flag is true only after every lookup above has run.
            this.parametersInitilized = true;
        }
        #endregion
    }
}
