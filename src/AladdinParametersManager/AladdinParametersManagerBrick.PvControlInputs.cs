/*
 * Keeps the PV input, PV switch and two PV control input parameters consistent with each other. It
 * also resets session attributes on the extra port, switches device menu functions on or off, and
 * lazily gets helpers shared through the kernel. Count changes show or hide the name and setting
 * parameters and move a control source off an index that is no longer shown. Source or setting
 * changes copy scale, unit and range from the mapped PV input onto that control's level parameter,
 * pull its value back into range and then refresh the hysteresis levels. All handlers share the
 * source attributes, parameter lists and maps held as fields.
 */
namespace AladdinParametersManager
{
    using System;
    using System.Linq;
    using ArchitectureLayer.Architecture;
    using ArchitectureLayer.Architecture.ElementsProvider;
    using DtmCommonShared;
    using DtmCommonShared.Common;
    using DtmCommonShared.ReferenceFiltering;
    using RENLAVO.FM.Architecture;
    using ParametersManager.Architecture;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Parameters;

    public partial class AladdinParametersManagerBrick : ParametersManagerBrick
    {
        #region Parameters of PVInput

        /// <summary>
        /// Update both PVInput visibilities when PVInputSwitchNumber value changed.
        /// </summary>
        /// <param name="sender">The object which sended event.</param>
        /// <param name="attribute">The attribute which value changed.</param>
        private void OnPvInputSwitchNumberAttributeValueChanged(object sender, IAttribute attribute)
        {
            // The PV input and PV switch blocks both run whichever count attribute raised the
            // event, so one event recomputes the visibility of both lists.
            if (pvInputAttr != null)
            {
                // The count is parsed from the attribute's text. Indexing below is unchecked, so
                // the count is expected to be no larger than either PV input list.
                uint temp = pvInputAttr.AsString().ToUInt();
                for (int i = 0; i < temp; i++)
                {
                    // The first count entries become visible. For example, a count of 2 shows
                    // indexes 0 and 1.
                    pvInputNameParameters[i].GetAttribute("Visibility").ChangeFrom(this, true, true);
                    pvInputSettingParameters[i].GetAttribute("Visibility").ChangeFrom(this, true, true);
                }

                // Counting from the count up to the end of the name list hides every remaining
                // entry. This assumes the setting list is at least as long as the name list, since
                // both are indexed by the same value.
                for (int i = (int)temp; i < pvInputNameParameters.Count; i++)
                {
                    pvInputNameParameters[i].GetAttribute("Visibility").ChangeFrom(this, false, true);
                    pvInputSettingParameters[i].GetAttribute("Visibility").ChangeFrom(this, false, true);
                }
            }

            if (pvSwitchAttr != null)
            {
                // The PV switch list follows the same show-first-count, hide-the-rest rule, with
                // only name parameters.
                uint temp = pvSwitchAttr.AsString().ToUInt();
                for (int i = 0; i < temp; i++)
                {
                    pvSwitchNameParameters[i].GetAttribute("Visibility").ChangeFrom(this, true, true);
                }

                for (int i = (int)temp; i < pvSwitchNameParameters.Count; i++)
                {
                    pvSwitchNameParameters[i].GetAttribute("Visibility").ChangeFrom(this, false, true);
                }
            }

            // The source checks run only when the PV input count itself changed, and only when
            // both control source attributes exist.
            if (pvInputAttr != null && pvInputAttr == attribute && pvControlInput0SourceAttr != null &&
                pvControlInput1SourceAttr != null)
            {
                // A source such as "PVInput3" is rewritten only when its index is no longer below
                // the count. For example, a count of 2 with "PVInput3" gives 2 <= 3, so it is
                // rewritten.
                uint numberOfPVInput = pvInputAttr.AsString().ToUInt();
                string temp = pvControlInput0SourceAttr.AsString();
                ushort temp2;
                // Removing the prefix leaves the index text. A bare "PVInput" or a non-numeric
                // suffix fails the parse, and the source is left as it was.
                if (temp.Contains("PVInput") && ushort.TryParse(temp.Replace("PVInput", string.Empty), out temp2) &&
                    numberOfPVInput <= temp2)
                {
                    // Index 0 with the other source at "None" is written as the numeric value 6.
                    // Any other out-of-range index is written back as its own number, not as the
                    // prefixed string.
                    if ("None".Equals(pvControlInput1SourceAttr.AsString()) && temp2 == 0)
                    {
                        pvControlInput0SourceAttr.ChangeFrom(this, 6, true);
                    }
                    else
                    {
                        pvControlInput0SourceAttr.ChangeFrom(this, temp2, true);
                    }
                }

                // Input 1 is checked after input 0 may already have been rewritten, so the "None"
                // test below sees input 0's updated value.
                temp = pvControlInput1SourceAttr.AsString();
                ushort temp3;
                if (temp.Contains("PVInput") && ushort.TryParse(temp.Replace("PVInput", string.Empty), out temp3) &&
                    numberOfPVInput <= temp3)
                {
                    if ("None".Equals(pvControlInput0SourceAttr.AsString()) && temp3 == 0)
                    {
                        pvControlInput1SourceAttr.ChangeFrom(this, 6, true);
                    }
                    else
                    {
                        pvControlInput1SourceAttr.ChangeFrom(this, temp3, true);
                    }
                }
            }
            
            // These are the same checks for PV switch sources, run only when the PV switch count
            // is the attribute that changed.
            if (pvSwitchAttr != null && pvSwitchAttr == attribute && pvControlInput0SourceAttr != null &&
                pvControlInput1SourceAttr != null)
            {
                uint numberOfPVSwitch = pvSwitchAttr.AsString().ToUInt();
                string temp = pvControlInput0SourceAttr.AsString();
                ushort temp2;
                if (temp.Contains("PVSwitch") && ushort.TryParse(temp.Replace("PVSwitch", string.Empty), out temp2) &&
                    numberOfPVSwitch <= temp2)
                {
                    // A nonzero switch index is shifted by 5 before it is written, while 0 stays
                    // 0. For example, "PVSwitch2" with a count of 1 passes 1 <= 2 and is written
                    // as 7.
                    temp2 = (ushort)(temp2 == 0 ? 0 : temp2 + 5);
                    // Index 0 with the other source at "None" is written as 1. With any other
                    // value in the other source, index 0 is written as 0.
                    if ("None".Equals(pvControlInput1SourceAttr.AsString()) && temp2 == 0)
                    {
                        pvControlInput0SourceAttr.ChangeFrom(this, 1, true);
                    }
                    else
                    {
                        pvControlInput0SourceAttr.ChangeFrom(this, temp2, true);
                    }
                }

                temp = pvControlInput1SourceAttr.AsString();
                ushort temp3;
                if (temp.Contains("PVSwitch") && ushort.TryParse(temp.Replace("PVSwitch", string.Empty), out temp3) &&
                    numberOfPVSwitch <= temp3)
                {
                    // Input 1 uses the same +5 shift as input 0. Its "None" test reads input 0
                    // after input 0's possible rewrite.
                    temp3 = (ushort)(temp3 == 0 ? 0 : temp3 + 5);
                    if ("None".Equals(pvControlInput0SourceAttr.AsString()) && temp3 == 0)
                    {
                        pvControlInput1SourceAttr.ChangeFrom(this, 1, true);
                    }
                    else
                    {
                        pvControlInput1SourceAttr.ChangeFrom(this, temp3, true);
                    }
                }
            }
        }

        /// <summary>
        /// Update dependent PVInput controls when PVInput diag value changed.
        /// </summary>
        /// <param name="sender">The object which sended event.</param>
        /// <param name="attribute">The attribute which value changed.</param>
        private void OnPvInputSettingAttributeValueChanged(object sender, IAttribute attribute)
        {
            // The changed attribute must map to a key that in turn maps to a diagnostic parameter.
            // If either lookup misses, the event is ignored.
            if (pvInputSettingAttributeMap != null && pvInputSettingDiagAttributeMap != null &&
                pvInputSettingAttributeMap.ContainsKey(attribute) &&
                pvInputSettingDiagAttributeMap.ContainsKey(pvInputSettingAttributeMap[attribute]))
            {
                string temp = attribute.AsString();
                string scale, unit, min, max;
                // GetScaleAndUnit derives scale, unit and the min/max range from the setting's
                // text value. Only scale and unit are used for the diagnostic parameter.
                GetScaleAndUnit(temp, out scale, out unit, out min, out max);
                
                IParameter pvInputParameter = pvInputSettingDiagAttributeMap[pvInputSettingAttributeMap[attribute]];
                var scaleAttr = pvInputParameter.GetAttribute("Scale");
                var unitAttr = pvInputParameter.GetAttribute("Unit");

                // The null-conditional calls skip a diagnostic parameter that lacks a Scale or
                // Unit attribute.
                scaleAttr?.ChangeFrom(this, scale, true);
                unitAttr?.ChangeFrom(this, unit, true);

                // Both control inputs are recomputed whether or not their source refers to the
                // setting that changed.
                if (pvControlInput0SourceAttr != null && pvControlInput1SourceAttr != null)
                {
                    string pvInputName = pvControlInput0SourceAttr.AsString();
                    if (pvControlSourceToPvInputMap != null && pvControlSourceToPvInputMap.ContainsKey(pvInputName))
                    {
                        // The source name maps to an attribute whose text is the name
                        // GetScaleAndUnit reads to get the level's scale, unit and range.
                        string pvInput0DiagName = pvControlSourceToPvInputMap[pvInputName].AsString();
                        GetScaleAndUnit(pvInput0DiagName, out scale, out unit, out min, out max);
                        pvControlInput0LevelParameter.GetAttribute("Scale")?.ChangeFrom(this, scale, true);
                        pvControlInput0LevelParameter.GetAttribute("Unit")?.ChangeFrom(this, unit, true);
                        pvControlInput0LevelParameter.GetAttribute("MinValue")?.ChangeFrom(this, min, true);
                        pvControlInput0LevelParameter.GetAttribute("MaxValue")?.ChangeFrom(this, max, true);

                        // iValue is null when the Value attribute or its text is missing.
                        // Comparisons with null are false, so no reset happens in that case.
                        int? iValue = pvControlInput0LevelParameter.GetAttribute("Value")?.AsString()?.ToInt();
                        int iMin = min.ToInt();
                        int iMax = max.ToInt();
                        // Any value outside the range resets to min, even one above max. For
                        // example, with min "0" and max "100", a value of 150 becomes "0".
                        if (iValue < iMin || iValue > iMax)
                        {
                            pvControlInput0LevelParameter.GetAttribute("Value")?.ChangeFrom(this, min);
                        }

                        // Hysteresis high and low levels are refreshed only after the level's
                        // range and value are settled, so they work from the new limits.
                        UpdatePvControlInput0HysteresisHighLowLevel(this, null);
                    }

                    // Control input 1 repeats the same range update, reading its own source and
                    // level parameter.
                    pvInputName = pvControlInput1SourceAttr.AsString();
                    if (pvControlSourceToPvInputMap != null && pvControlSourceToPvInputMap.ContainsKey(pvInputName))
                    {
                        string pvInput1DiagName = pvControlSourceToPvInputMap[pvInputName].AsString();
                        GetScaleAndUnit(pvInput1DiagName, out scale, out unit, out min, out max);
                        pvControlInput1LevelParameter.GetAttribute("Scale")?.ChangeFrom(this, scale, true);
                        pvControlInput1LevelParameter.GetAttribute("Unit")?.ChangeFrom(this, unit, true);
                        pvControlInput1LevelParameter.GetAttribute("MinValue")?.ChangeFrom(this, min, true);
                        pvControlInput1LevelParameter.GetAttribute("MaxValue")?.ChangeFrom(this, max, true);

                        int? iValue = pvControlInput1LevelParameter.GetAttribute("Value")?.AsString()?.ToInt();
                        int iMin = min.ToInt();
                        int iMax = max.ToInt();
                        if (iValue < iMin || iValue > iMax)
                        {
                            pvControlInput1LevelParameter.GetAttribute("Value")?.ChangeFrom(this, min);
                        }

                        UpdatePvControlInput1HysteresisHighLowLevel(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// Update dependent PVInput controls when PVControlInput0Source value changed.
        /// </summary>
        /// <param name="sender">The object which sended event.</param>
        /// <param name="attribute">The attribute which value changed.</param>
        private void PvControlInput0SourceAttr_ValueChanged(object sender, IAttribute attribute)
        {
            // The source text decides which dependent parameters apply. A PV switch source enables
            // the debounce delay, and a PV input source shows the level and hysteresis parameters.
            if (pvControlInput0SourceAttr != null)
            {
                string temp = pvControlInput0SourceAttr.AsString();
                // Matching is by substring, so a value such as "None" or an empty string gives
                // false for both flags and hides every dependent parameter.
                bool isPvInput = !string.IsNullOrEmpty(temp) && temp.Contains("PVInput");
                bool isPvSwitch = !string.IsNullOrEmpty(temp) && temp.Contains("PVSwitch");

                // The debounce delay attribute may be absent, but the level and hysteresis
                // parameters are dereferenced without a null check and must exist.
                PVControlInput0DebounceDelay?.ChangeFrom(this, isPvSwitch, true);
                pvControlInput0LevelParameter.GetAttribute("Visibility")?.ChangeFrom(this, isPvInput, true);
                pvControlInput0HysteresisParameter.GetAttribute("Visibility")?.ChangeFrom(this, isPvInput, true);
                pvControlInput0HysteresisHighLevelParameter.GetAttribute("Visibility")?.ChangeFrom(this, isPvInput, true);
                pvControlInput0HysteresisLowLevelParameter.GetAttribute("Visibility")?.ChangeFrom(this, isPvInput, true);

                // Only sources listed in the map get their range updated. A PV switch source still
                // has its visibility changed above but keeps its old level range.
                if (!string.IsNullOrEmpty(temp) && pvControlSourceToPvInputMap != null && pvControlSourceToPvInputMap.ContainsKey(temp))
                {
                    string pvInputName = pvControlSourceToPvInputMap[temp].AsString();
                    string scale, unit, min, max;
                    GetScaleAndUnit(pvInputName, out scale, out unit, out min, out max);
                    pvControlInput0LevelParameter.GetAttribute("Scale")?.ChangeFrom(this, scale, true);
                    pvControlInput0LevelParameter.GetAttribute("Unit")?.ChangeFrom(this, unit, true);
                    pvControlInput0LevelParameter.GetAttribute("MinValue")?.ChangeFrom(this, min, true);
                    pvControlInput0LevelParameter.GetAttribute("MaxValue")?.ChangeFrom(this, max, true);

                    int? iValue = pvControlInput0LevelParameter.GetAttribute("Value")?.AsString()?.ToInt();
                    int iMin = min.ToInt();
                    int iMax = max.ToInt();
                    // The value is pulled back to min when it falls outside the new source's
                    // range. This is the same rule as in the setting-change handler.
                    if (iValue < iMin || iValue > iMax)
                    {
                        pvControlInput0LevelParameter.GetAttribute("Value")?.ChangeFrom(this, min);
                    }

                    // The hysteresis levels are recomputed after the level value is final.
                    UpdatePvControlInput0HysteresisHighLowLevel(this, null);
                }
            }
        }

        /// <summary>
        /// Update dependent PVInput controls when PVControlInput1Source value changed.
        /// </summary>
        /// <param name="sender">The object which sended event.</param>
        /// <param name="attribute">The attribute which value changed.</param>
        private void PvControlInput1SourceAttr_ValueChanged(object sender, IAttribute attribute)
        {
            // This mirrors the input 0 handler for control input 1, using its own debounce delay,
            // level and hysteresis parameters.
            if (pvControlInput1SourceAttr != null)
            {
                string temp = pvControlInput1SourceAttr.AsString();
                bool isPvInput = !string.IsNullOrEmpty(temp) && temp.Contains("PVInput");
                bool isPvSwitch = !string.IsNullOrEmpty(temp) && temp.Contains("PVSwitch");

                PVControlInput1DebounceDelay?.ChangeFrom(this, isPvSwitch, true);
                pvControlInput1LevelParameter.GetAttribute("Visibility")?.ChangeFrom(this, isPvInput, true);
                pvControlInput1HysteresisParameter.GetAttribute("Visibility")?.ChangeFrom(this, isPvInput, true);
                pvControlInput1HysteresisHighLevelParameter.GetAttribute("Visibility")?.ChangeFrom(this, isPvInput, true);
                pvControlInput1HysteresisLowLevelParameter.GetAttribute("Visibility")?.ChangeFrom(this, isPvInput, true);

                // The range is updated only for mapped sources. Empty or unmapped values leave
                // scale, unit and range as they were.
                if (!string.IsNullOrEmpty(temp) && pvControlSourceToPvInputMap != null && pvControlSourceToPvInputMap.ContainsKey(temp))
                {
                    string pvInputName = pvControlSourceToPvInputMap[temp].AsString();
                    string scale, unit, min, max;
                    GetScaleAndUnit(pvInputName, out scale, out unit, out min, out max);
                    pvControlInput1LevelParameter.GetAttribute("Scale")?.ChangeFrom(this, scale, true);
                    pvControlInput1LevelParameter.GetAttribute("Unit")?.ChangeFrom(this, unit, true);
                    pvControlInput1LevelParameter.GetAttribute("MinValue")?.ChangeFrom(this, min, true);
                    pvControlInput1LevelParameter.GetAttribute("MaxValue")?.ChangeFrom(this, max, true);

                    int? iValue = pvControlInput1LevelParameter.GetAttribute("Value")?.AsString()?.ToInt();
                    int iMin = min.ToInt();
                    int iMax = max.ToInt();
                    // An out-of-range value or missing bound resets to min. A missing Value
                    // attribute leaves iValue null, and nothing changes.
                    if (iValue < iMin || iValue > iMax)
                    {
                        pvControlInput1LevelParameter.GetAttribute("Value")?.ChangeFrom(this, min);
                    }

                    // Input 1's hysteresis high and low levels are refreshed from the updated
                    // range.
                    UpdatePvControlInput1HysteresisHighLowLevel(this, null);
                }
            }
        }
        #endregion

        /// <summary>
        /// This method is to reset the parameters which were edited outside of display page.
        /// </summary>
        private void ResetAnyPesistedAttributes()
        {
            // Set allow modificaiton attribute value to true.
            IAttribute allowModification = this.systExtraPMPort.GetAttribute(ALLOW_MODIFICATION_PATH);
            // The allow-modification flag is written only when it is currently false, which avoids
            // a change event when it is already true.
            if ((allowModification != null) && (allowModification.AsBoolean() == false))
            {
                allowModification.ChangeFrom(this, true, true);
            }

            // Set ProcessParameterModified attribute value to false.
            IAttribute processParameterModifiedAttribute = this.systExtraPMPort.GetAttribute(ProcessParameterModifiedAttributePath);
            // The modified flag is cleared only when it is currently true, for the same reason.
            if ((processParameterModifiedAttribute != null) && (processParameterModifiedAttribute.AsBoolean() == true))
            {
                processParameterModifiedAttribute.ChangeFrom(this, false, true);
            }

            // Reset the attribute value of ActiveNode to the drive node.
            IAttribute activeNodeAttr = this.systExtraPMPort.GetAttribute(ActiveNodeAttrPath);
            // Unlike the other navigation attributes, ActiveNode is set to the drive node instead
            // of blanked. Each missing attribute is skipped.
            if (activeNodeAttr != null)
            {
                activeNodeAttr.ChangeFrom(this, "DEV#Drive", true);
            }

            // Reset the attribute value of ActiveCompareSubTab to blank.
            IAttribute activeCompareSubTabAttr = this.systExtraPMPort.GetAttribute(ActiveCompareSubTabAttrPath);
            if (activeCompareSubTabAttr != null)
            {
                activeCompareSubTabAttr.ChangeFrom(this, string.Empty, true);
            }

            // Reset the attribute value of ActiveComNode to blank.
            IAttribute activeDeviceNode = this.systExtraPMPort.GetAttribute(ActiveDeviceNodeAttrPath);
            if (activeDeviceNode != null)
            {
                activeDeviceNode.ChangeFrom(this, string.Empty, true);
            }

            // Reset the attribute value of ActiveFunction to blank.
            IAttribute activeFunctionAttr = this.systExtraPMPort.GetAttribute(ActiveFunctionAttrPath);
            if (activeFunctionAttr != null)
            {
                activeFunctionAttr.ChangeFrom(this, string.Empty, true);
            }

            // Reset the attribute value of ActiveTab to blank.
            IAttribute activeTabAttr = this.systExtraPMPort.GetAttribute(ActiveSubTabAttrPath);
            if (activeTabAttr != null)
            {
                activeTabAttr.ChangeFrom(this, string.Empty, true);
            }

            // The device package number and product version are blanked in the same way, and
            // skipped if the port lacks them.
            IAttribute devicePackageNumberAttribute =
                this.systExtraPMPort.GetAttribute(DEVICE_PACKAGENUMBER_ATTR_PATH);
            if (devicePackageNumberAttribute != null)
            {
                devicePackageNumberAttribute.ChangeFrom(this, string.Empty, true);
            }

            IAttribute productVersionAttribute =
                this.systExtraPMPort.GetAttribute(PRODUCT_VERSION_ATTR_PATH);
            if (productVersionAttribute != null)
            {
                productVersionAttribute.ChangeFrom(this, string.Empty, true);
            }
        }

        /// <summary>
        /// This method is to store the SYNC status and Synchronization Attribute status.
        /// </summary>
        private void UpdateDeviceMenuState()
        {
            // And then retrieve the value of Attribute - DTM ON and Synchronization.
            string synchronizeValue = this.synchronizationAtt?.AsString();
            // Both values may be null when their attribute fields are unset. "YES".Equals(null) is
            // false, so every branch below is skipped for them.
            string dtmValue = this.dtmSyncAttribute?.AsString();

            // With no function manager the provider is null, and every enable or disable call
            // below does nothing.
            IFunctionsProvider functionsProvider = this.functionManager?.functionsProvider;

            // Check both conditions SYNC_NO-Synchro YES enabled the functions.
            if ("YES".Equals(synchronizeValue) && "NOSYNC".Equals(dtmValue))
            {
                // Refresh and online compare are enabled only when synchronization is "YES" and
                // the DTM state is "NOSYNC".
                functionsProvider?.EnableFunctions("RefreshConfiguration", "CompareOnlineTopologyService");
            }

            // Check both conditions SYNC-Synchro YES disabled the functions.
            else if ("YES".Equals(synchronizeValue) && "SYNC".Equals(dtmValue))
            {
                // The same pair is disabled when synchronization is "YES" and the DTM state is
                // "SYNC". Any other DTM state leaves them unchanged.
                functionsProvider?.DisableFunctions("RefreshConfiguration", "CompareOnlineTopologyService");
            }

            // With "YES", restart is always enabled and pre-sales import disabled. Factory reset
            // follows the allow-modification flag.
            if ("YES".Equals(synchronizeValue))
            {
                functionsProvider?.EnableFunctions("SystemRestartService");

                functionsProvider?.DisableFunctions("ImportPreSalesFileService");

                if (this.allowModificationAttribute != null && this.allowModificationAttribute.AsBoolean())
                {
                    functionsProvider?.EnableFunctions("FactoryResetService");
                }
                else
                {
                    functionsProvider?.DisableFunctions("FactoryResetService");
                }
            }
            else if ("NO".Equals(synchronizeValue))
            {
                // With "NO", refresh, restart, factory reset and compare are all disabled.
                // Pre-sales import is enabled when modification is allowed and is otherwise left
                // as it was.
                functionsProvider?.DisableFunctions("RefreshConfiguration", "SystemRestartService", "FactoryResetService", "CompareOnlineTopologyService");

                if (this.allowModificationAttribute != null && this.allowModificationAttribute.AsBoolean())
                {
                    functionsProvider?.EnableFunctions("ImportPreSalesFileService");
                }
            }

            // The four export functions depend only on whether a context file exists. This block
            // runs for any synchronization value, including null.
            if (this.contextFileExistsAttr != null && this.contextFileExistsAttr.AsBoolean())
            {
                functionsProvider?.EnableFunctions(
                    "ExportEdsFileService",
                    "ExportPreSalesFileService",
                    "ExportL5XFileService",
                    "ExportAmlFileService");
            }
            else
            {
                functionsProvider?.DisableFunctions(
                    "ExportEdsFileService",
                    "ExportPreSalesFileService",
                    "ExportL5XFileService",
                    "ExportAmlFileService");
            }
        }

        /// <summary>
        /// Gets the attribute to store avatar topology.
        /// </summary>
        private AvatarTopology AvatarTopology
        {
            get
            {
                // The instance is resolved once and cached. Later reads return the cached field
                // without consulting the provider.
                if (this.avatarTopology == null)
                {
                    // The first caller that finds no "AvatarTopology" element creates and
                    // registers one. Other callers get that registered instance, so all users of
                    // the provider share one topology.
                    if (!this.kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                    {
                        this.avatarTopology = new AvatarTopology();
                        this.kernel.ElementsProvider.RegisterElement("AvatarTopology", this.avatarTopology);
                    }
                    else
                    {
                        this.avatarTopology = this.kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                    }
                }

                return this.avatarTopology;
            }
        }

        /// <summary>
        /// This works like AvatarTopology: the helper is lazily cached and shared through the
        /// kernel's elements provider under the "ReferenceHelper" key.
        /// </summary>
        protected ReferenceHelper ReferenceHelper
        {
            get
            {
                if (this.referenceHelper == null)
                {
                    // If no helper is registered yet, a new one is created and registered so later
                    // callers reuse it. Otherwise the registered instance is fetched and cached.
                    if (!this.kernel.ElementsProvider.ContainsElement("ReferenceHelper"))
                    {
                        this.referenceHelper = new ReferenceHelper();
                        this.kernel.ElementsProvider.RegisterElement("ReferenceHelper", this.referenceHelper);
                    }
                    else
                    {
                        this.referenceHelper = this.kernel.ElementsProvider.GetElement<ReferenceHelper>("ReferenceHelper");
                    }
                }

                return this.referenceHelper;
            }
        }
    }
}
