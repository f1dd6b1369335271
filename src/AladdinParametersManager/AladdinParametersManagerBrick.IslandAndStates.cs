/*
 * Reacts to the DTM's island and avatar state for the parameter manager brick, and tears down its
 * attribute subscriptions at release. OnIslandAvatarConfiguredChanged derives the DTM state string
 * from three flags: island-configured, avatar-configured and context-file-exists.
 * DtmStateAttribute_ValueChanged turns that state into the set of device view tabs enabled through
 * the kernel's ENABLE_TAB internal service. Several handlers funnel into UpdateDeviceMenuState or
 * UpdateAvailableSpace. The getters expose the collected attribute lists to other code of the
 * assembly. Releasing undoes the ValueChanged subscriptions and empties the lists before handing
 * over to the base class.
 */
using RENLAVO.SysDev.Architecture;
using DtmCommonShared;
using DtmCommonShared.Common;
using Newtonsoft.Json;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using ArchitectureLayer.Architecture;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Channels;
using System.Windows.Forms;
using static ParametersManager.Valorizations.Attributes.IAttribute;
using ParametersManager.Architecture;
using System.Xml.Linq;
using System.Windows.Forms.VisualStyles;
using RENLAVO.FM.Architecture;
using System.Security.Cryptography;
using static System.Collections.Specialized.BitVector32;
using System.Collections.Specialized;
using System.Linq.Expressions;
using System.Runtime.Remoting;

namespace AladdinParametersManager
{
    public partial class AladdinParametersManagerBrick : ParametersManagerBrick
    {
        #region Initialize the brick parts and some other things
        /// <summary>
        /// Detaches handlers in groups: the system device first, then the DEV#Drive owner's
        /// island-wide attributes, then the unit and device data attributes for any brick, then the
        /// avatar or device specifics by type. base.Releasing runs last.
        /// </summary>
        protected override void Releasing()
        {
            if (systemDevice != null)
            {
                // Detaching from systemDevice first keeps a topology change arriving during
                // release from driving OnTopologyApplied on this brick.
                systemDevice.TopologyApplied -= OnTopologyApplied;
                if (synchronizationAtt != null)
                {
                    synchronizationAtt.ValueChanged -= SynchronizationAtt_ValueChanged;
                }
            }

            // Only a brick whose owner id is DEV#Drive detaches the island-wide state, flag,
            // island width and system avatar status attributes. Other bricks skip this block.
            if ("DEV#Drive".Equals(elementOwner.Id))
            {
                if (dtmSyncAttribute != null)
                {
                    dtmSyncAttribute.ValueChanged -= DtmSyncAttribute_ValueChanged;
                }
                if (refreshConfigStatusAtb != null)
                {
                    refreshConfigStatusAtb.ValueChanged -= RefreshConfigStatusAtb_ValueChanged;
                }
                if(contextFileExistsAttr != null)
                {
                    contextFileExistsAttr.ValueChanged -= DtmSyncAttribute_ValueChanged;
                }
                if (allowModificationAttribute != null)
                {
                    allowModificationAttribute.ValueChanged -= AllowModification_ValueChanged;
                }
                if (dtmStateAttribute != null)
                {
                    dtmStateAttribute.ValueChanged -= DtmStateAttribute_ValueChanged;
                }
                if (islandConfiguredAttr != null)
                {
                    islandConfiguredAttr.ValueChanged -= OnIslandAvatarConfiguredChanged;
                }
                if (avatarConfiguredAttr != null)
                {
                    avatarConfiguredAttr.ValueChanged -= OnIslandAvatarConfiguredChanged;
                }
                
                if (islandMaxWidth != null)
                {
                    islandMaxWidth.ValueChanged -= OnDeviceDataChangeUpdateAvailableSpace;
                }
                // The null-conditional calls turn a list that was never built into a no-op. Clear
                // drops the references, so the released brick keeps no attributes.
                systemAvatarStatusAttributes?.ForEach(a => { a.ValueChanged -= OnSystemAvatarStatusUpdate; });
                systemAvatarStatusAttributes?.Clear();
            }

            // The unit length, motor rating, temperature and weight attributes are detached for
            // every brick type, each only if it is set.
            if (unitLengthAttr != null)
            {
                unitLengthAttr.ValueChanged -= UnitLengthAttribute_ValueChanged;
            }

            if (unitMotorRatingAttr != null)
            {
                unitMotorRatingAttr.ValueChanged -= UnitMotorRatingAttribute_ValueChanged;
            }
            if (unitTemperatureAttr != null)
            {
                unitTemperatureAttr.ValueChanged -= UnitTemperatureAttribute_ValueChanged;
            }
            if (unitWeightAttr != null)
            {
                unitWeightAttr.ValueChanged -= UnitWeightAttribute_ValueChanged;
            }

            // The width, accessory width, weight, heat and energy consumption lists all share
            // OnDeviceDataChangeUpdateAvailableSpace. Each attribute is detached one by one, then
            // its list is emptied.
            if(deviceAccessoryWidthAttributes != null)
            {
                foreach (IAttribute widthAttribute in deviceAccessoryWidthAttributes)
                {
                    widthAttribute.ValueChanged -= OnDeviceDataChangeUpdateAvailableSpace;
                }
                deviceAccessoryWidthAttributes.Clear();
            }
            
            if(deviceWidthAttributes != null)
            {
                foreach (IAttribute widthAttribute in deviceWidthAttributes)
                {
                    widthAttribute.ValueChanged -= OnDeviceDataChangeUpdateAvailableSpace;
                }
                deviceWidthAttributes.Clear();
            }
            
            if (deviceWeightAttributes != null)
            {
                foreach (IAttribute weightAttribute in deviceWeightAttributes)
                {
                    weightAttribute.ValueChanged -= OnDeviceDataChangeUpdateAvailableSpace;
                }
                deviceWeightAttributes.Clear();
            }
            
            if (deviceHeatAttributes != null)
            {
                foreach (IAttribute heatAttribute in deviceHeatAttributes)
                {
                    heatAttribute.ValueChanged -= OnDeviceDataChangeUpdateAvailableSpace;
                }
                deviceHeatAttributes.Clear();
            }
            
            if (deviceEnergyConsumptionAttributes != null)
            {
                foreach (IAttribute slotAttribute in deviceEnergyConsumptionAttributes)
                {
                    slotAttribute.ValueChanged -= OnDeviceDataChangeUpdateAvailableSpace;
                }
                deviceEnergyConsumptionAttributes.Clear();
            }
            
            if (deviceReferenceAttribute != null)
            {
                deviceReferenceAttribute.ValueChanged -= OnDeviceReferenceChanged;
            }

            if (mountingDirectionAttr != null)
            {
                mountingDirectionAttr.ValueChanged -= MountingDirectionAttr_ValueChanged;
            }
            if (ambientTempAttr != null)
            {
                ambientTempAttr.ValueChanged -= AmbientTempAttr_ValueChanged;
            }

            // The keys are the energy monitoring attributes. ToList is needed because Keys has no
            // ForEach, and the map is cleared only after every key is detached.
            if (EnergyMonAttributeMap?.Any() == true)
            {
                EnergyMonAttributeMap.Keys.ToList().ForEach(x =>
                {
                    x.ValueChanged -= EnergyMonEnabled_ValueChanged;
                });
                EnergyMonAttributeMap.Clear();
            }

            // Avatar-typed bricks detach their status, PV input, PV control and predictive alarm
            // handlers in this block.
            if ("Avatar".Equals(type))
            {
                
                avatarStatusAttributes?.ForEach(a => { a.ValueChanged -= OnAvatarStatusUpdate; });
                avatarStatusAttributes?.Clear();

                #region PV input configration
                if (d269Attribute != null)
                {
                    d269Attribute.ValueChanged -= D269Attribute_ValueChanged;
                }

                if (d274Attribute != null)
                {
                    d274Attribute.ValueChanged -= D274Attribute_ValueChanged;
                }

                if (d270Attribute != null)
                {
                    d270Attribute.ValueChanged -= D270Attribute_ValueChanged;
                }

                if (pvInputAttr != null)
                {
                    pvInputAttr.ValueChanged -= OnPvInputSwitchNumberAttributeValueChanged;
                }

                if (pvSwitchAttr != null)
                {
                    pvSwitchAttr.ValueChanged -= OnPvInputSwitchNumberAttributeValueChanged;
                }

                // The keys are the subscribed setting attributes; the string values play no part
                // in detaching.
                if (pvInputSettingAttributeMap != null) 
                {
                    foreach (KeyValuePair<IAttribute, string> entry in pvInputSettingAttributeMap)
                    {
                        entry.Key.ValueChanged -= OnPvInputSettingAttributeValueChanged;
                    }
                    pvInputSettingAttributeMap.Clear();
                }

                 if (pvInputNameParameters != null)
                {
                    pvInputNameParameters.Clear();
                }

                if (pvSwitchNameParameters != null)
                {
                    pvSwitchNameParameters.Clear();
                }

                if (pvInputSettingParameters != null)
                {
                    pvInputSettingParameters.Clear();
                }

                if (pvControlSourceToPvInputMap != null)
                {
                    pvControlSourceToPvInputMap.Clear();
                }

                if (pvInputSettingDiagAttributeMap != null)
                {
                    pvInputSettingDiagAttributeMap.Clear();
                }

                if (pvControlInput0SourceAttr != null)
                {
                    pvControlInput0SourceAttr.ValueChanged -= PvControlInput0SourceAttr_ValueChanged;
                }

                if (pvControlInput1SourceAttr != null)
                {
                    pvControlInput1SourceAttr.ValueChanged -= PvControlInput1SourceAttr_ValueChanged;
                }

                // The hysteresis handler is detached from both the hysteresis and the level value
                // attributes. Both are looked up again from their parameters, and the detach
                // happens only when both are found.
                IExtendedAttribute pvControlInput0HysteresisValueAttribute = pvControlInput0HysteresisParameter?.GetAttribute("Value");
                IExtendedAttribute pvControlInput0LevelValueAttribute = pvControlInput0LevelParameter?.GetAttribute("Value");

                if (pvControlInput0HysteresisValueAttribute != null && pvControlInput0LevelValueAttribute != null)
                {
                    pvControlInput0HysteresisValueAttribute.ValueChanged -= UpdatePvControlInput0HysteresisHighLowLevel;
                    pvControlInput0LevelValueAttribute.ValueChanged -= UpdatePvControlInput0HysteresisHighLowLevel;
                }

                IExtendedAttribute pvControlInput1HysteresisValueAttribute = pvControlInput1HysteresisParameter?.GetAttribute("Value");
                IExtendedAttribute pvControlInput1LevelValueAttribute = pvControlInput1LevelParameter?.GetAttribute("Value");

                if (pvControlInput1HysteresisValueAttribute != null && pvControlInput1LevelValueAttribute != null)
                {
                    pvControlInput1HysteresisValueAttribute.ValueChanged -= UpdatePvControlInput1HysteresisHighLowLevel;
                    pvControlInput1LevelValueAttribute.ValueChanged -= UpdatePvControlInput1HysteresisHighLowLevel;
                }

                if (PAMessageParameters != null)
                {
                    // Entries may be null, so each is checked before detaching. The list is
                    // emptied afterwards.
                    for (int i = 0; i < PAMessageParameters.Count; i++)
                    {
                        IAttribute PAMessageParameterValueAttribute = PAMessageParameters[i];
                        if (PAMessageParameterValueAttribute != null)
                        {
                            PAMessageParameterValueAttribute.ValueChanged -= OnPredictiveAlarmMessageValueChanged;
                        }
                    }
                    PAMessageParameters.Clear();
                }
                #endregion
            }

            // Device bricks detach only their status list here. Their name handler is detached
            // further down, together with the name table entry.
            if("Device".Equals(type))
            {
                deviceStatusAttributes?.ForEach(a => { a.ValueChanged -= OnDeviceStatusUpdate; });
                deviceStatusAttributes?.Clear();
            }

            // The name tables live in the shared AvatarInformation element, so a released brick
            // removes its own owner's entry. Reading the property here can create and register
            // that element if none exists yet.
            if ("Avatar".Equals(type))
            {
                if(AvatarInformation != null 
                    && AvatarInformation.AvatarNameAttributes != null)
                {
                    if(AvatarInformation.AvatarNameAttributes.ContainsKey(elementOwner?.Id))
                    {
                        AvatarInformation.AvatarNameAttributes.Remove(elementOwner?.Id);
                    }
                }
            }
            else if ("Device".Equals(type))
            {
                if(AvatarInformation != null 
                    && AvatarInformation.DeviceNameAttributes != null)
                {
                    if(AvatarInformation.DeviceNameAttributes.ContainsKey(elementOwner?.Id))
                    {
                        // The stored attribute is read before the entry is removed, because
                        // afterwards no reference would be left here to detach the name handler
                        // from.
                        IAttribute deviceNameAttr = AvatarInformation.DeviceNameAttributes[elementOwner?.Id];
                        if (deviceNameAttr != null)
                        {
                            deviceNameAttr.ValueChanged -= DeviceNameAttr_ValueChanged;
                        }
                        AvatarInformation.DeviceNameAttributes.Remove(elementOwner?.Id);
                    }
                }
            }

            base.Releasing();
        }

        internal List<ParametersManager.Valorizations.Parameters.IParameter> GetRequiredParameters()
        {
            return requiredParameters;
        }

        /// <summary>
        /// These getters return the live lists, not copies, so callers see later additions and the
        /// Clear done in Releasing.
        /// </summary>
        internal List<IAttribute> GetWidthAttributes()
        {
            return deviceWidthAttributes;
        }
        internal List<IAttribute> GetAccessoryWidthAttributes()
        {
            return deviceAccessoryWidthAttributes;
        }
        internal List<IAttribute> GetWeightAttributes()
        {
            return deviceWeightAttributes;
        }
        internal List<IAttribute> GetHeatAttributes()
        {
            return deviceHeatAttributes;
        }

        internal List<IAttribute> GetEnergyConsumptionAttributes()
        {
            return deviceEnergyConsumptionAttributes;
        }

        /// <summary>
        /// Checks that the first N PV input names, then the first M PV switch names, are all
        /// non-empty and distinct across both lists. N and M come from the input and switch count
        /// attributes. Example: inputs "A","B" with switch "A" fail on the switch. When any of the
        /// four lists or attributes is missing, no check runs and the result is true.
        /// </summary>
        internal bool AreRequiredParametersOK()
        {
            bool areAllOk = true;
            if (pvInputNameParameters != null && pvSwitchNameParameters != null
                && pvInputAttr != null && pvSwitchAttr != null)
            {
                // The counts bound the loops below, so each name list needs at least that many
                // parameters.
                uint inputNum = pvInputAttr.AsString().ToUInt();
                uint switchNum = pvSwitchAttr.AsString().ToUInt();

                // One list serves both loops, so a switch cannot reuse an input's name.
                List<string> uniqueListNames = new List<string>();
                for (int i = 0; i < inputNum; i++)
                {
                    string pvInputName = pvInputNameParameters[i].GetAttribute("Value")?.AsString();
                    if (string.IsNullOrEmpty(pvInputName)
                        || uniqueListNames.Contains(pvInputName))
                    {
                        areAllOk = false;
                        // The first bad name ends this loop, but the switch loop still runs;
                        // areAllOk stays false either way.
                        break;
                    }
                    uniqueListNames.Add(pvInputName);

                }
                for (int i = 0; i < switchNum; i++)
                {
                    string pvInputName = pvSwitchNameParameters[i].GetAttribute("Value")?.AsString();
                    if (string.IsNullOrEmpty(pvInputName)
                        || uniqueListNames.Contains(pvInputName))
                    {
                        areAllOk = false;
                        break;
                    }
                    uniqueListNames.Add(pvInputName);

                }
            }
            return areAllOk;
        }

        /// <summary>
        /// Refreshes the status for whichever roles this brick has, passing nulls rather than an
        /// attribute, then updates the device menu. The drive owner refreshes the system avatar
        /// status in addition to its own type's avatar or device status.
        /// </summary>
        private void SynchronizationAtt_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                attribute.AsString();
            }
            if (elementOwner != null && "DEV#Drive".Equals(elementOwner.Id))
            {
                OnSystemAvatarStatusUpdate(null, null);
            }
            if ("Avatar".Equals(type))
            {
                OnAvatarStatusUpdate(null, null);
            }
            else if("Device".Equals(type))
            {
                OnDeviceStatusUpdate(null, null);
            }
            UpdateDeviceMenuState();
        }

        private void DtmSyncAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            UpdateDeviceMenuState();
        }

        /// <summary>
        /// Only a true refresh flag matters. It disables the RefreshConfiguration function only
        /// while the DTM sync attribute reads SYNC, and nothing here enables it again.
        /// </summary>
        private void RefreshConfigStatusAtb_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute.AsBoolean())
            {
                if (functionManager?.functionsProvider != null
                    && dtmSyncAttribute != null && "SYNC".Equals(dtmSyncAttribute.AsString()))
                {
                    functionManager.functionsProvider.DisableFunctions(new string[] { "RefreshConfiguration" });
                }
            }
        }

        /// <summary>
        /// Reads the state from dtmStateAttribute rather than from the arguments, so callers such
        /// as OnTopologyApplied can pass nulls. Each known state sets all five tabs explicitly, so
        /// no tab keeps its setting from the previous state. An unknown state changes nothing.
        /// </summary>
        private void DtmStateAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            string state = dtmStateAttribute.AsString();
            switch (state)
            {
                // NONE and EDIT_ISLAND give the same layout: only the topology tab is enabled.
                case "NONE":
                    {
                        // Enabling tabs using service based state
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System","TopologyTabPage", true);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "MyAvatarTab", false);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "DiagnosticsTab", false);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "SettingsTab", false);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "EnergyMonitoringTab", false);
                    }
                    break;
                case "EDIT_ISLAND":
                    {
                        // Enabling tabs using service based state
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "TopologyTabPage", true);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "MyAvatarTab", false);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "DiagnosticsTab", false);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "SettingsTab", false);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "EnergyMonitoringTab", false);
                    }
                    break;
                case "ISLAND_CONFIGURED":
                    {
                        // Disables the AddIslandDevice function; this handler never enables it
                        // again.
                        functionManager?.SetFunctionState(
                            operationId: "AddIslandDevice",
                            state: FunctionViewState.Disabled);

                        // Enabling tabs using service based state
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "TopologyTabPage", true);
                        // ISLAND_CONFIGURED adds the avatar tab. Diagnostics, settings and energy
                        // monitoring wait for ISLAND_AVATAR_CONFIGURED.
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "MyAvatarTab", true);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "DiagnosticsTab", false);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "SettingsTab", false);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "EnergyMonitoringTab", false);
                    }
                    break;
                case "ISLAND_AVATAR_CONFIGURED":
                    {
                        // Enabling tabs using service based state
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "TopologyTabPage", true);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "MyAvatarTab", true);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "DiagnosticsTab", true);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "SettingsTab", true);
                        // Energy monitoring is enabled only when GetIsVimPresent reports true.
                        // VimDeviceLocation_ValueChanged repeats the same test when the location
                        // changes.
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "EnergyMonitoringTab", GetIsVimPresent());

                    }
                    break;
                // Without a context file only diagnostics is enabled and RefreshConfiguration is
                // disabled. The diagnostics tab is also activated, so the view does not stay on a
                // disabled tab.
                case "CONTEXT_FILE_NOT_EXISTS":
                    {
                        functionManager?.SetFunctionState(
                            operationId: "RefreshConfiguration",
                            state: FunctionViewState.Disabled);

                        // Enabling tabs using service based state
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "TopologyTabPage", false);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "MyAvatarTab", false);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "DiagnosticsTab", true);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "SettingsTab", false);
                        kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "EnergyMonitoringTab", false);
                        kernel.ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "DiagnosticsTab");
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Order matters: the model is updated from the avatar topology first, so the available
        /// space and the tab states are computed from the new topology.
        /// </summary>
        private void OnTopologyApplied()
        {
            UpdateModelFromAvatarTopologyObject();
            UpdateAvailableSpace();
            DtmStateAttribute_ValueChanged(null, null);
        }

        #endregion

        #region Edit mode
      
        /// <summary>
        /// A change of the edit permission only affects the device menu state.
        /// </summary>
        private void AllowModification_ValueChanged(object sender, IAttribute attribute)
        {
            UpdateDeviceMenuState();
        }

        #endregion Edit mode

        #region Width and Output power measurements

        /// <summary>
        /// The states take priority in this order. An unconfigured island gives NONE. Next, a
        /// missing context file gives CONTEXT_FILE_NOT_EXISTS. Last, the avatar flag chooses
        /// between ISLAND_CONFIGURED and ISLAND_AVATAR_CONFIGURED. Example: island true, file
        /// false, avatar true yields CONTEXT_FILE_NOT_EXISTS. If any of the four attributes is
        /// missing, the state is left unchanged.
        /// </summary>
        private void OnIslandAvatarConfiguredChanged(object sender, IAttribute attribute)
        {
            if (dtmStateAttribute != null
                && islandConfiguredAttr != null
                && avatarConfiguredAttr != null
                && contextFileExistsAttr != null)
            {
                bool isIslandConfigured = islandConfiguredAttr.AsBoolean();
                bool isAvatarConfigured = avatarConfiguredAttr.AsBoolean();
                bool fileExists = contextFileExistsAttr.AsBoolean();
                if (!isIslandConfigured)
                {
                    dtmStateAttribute.ChangeFrom(this, "NONE", true);
                    return;
                }
                if (!fileExists)
                {
                    dtmStateAttribute.ChangeFrom(this, "CONTEXT_FILE_NOT_EXISTS", true);
                    return;
                }
                // After the two returns above, the island flag is known to be true, so the avatar
                // flag alone decides between the last two states.
                if (isIslandConfigured && !isAvatarConfigured)
                {
                    dtmStateAttribute.ChangeFrom(this, "ISLAND_CONFIGURED", true);
                    return;
                }
                if (isIslandConfigured && isAvatarConfigured)
                {
                    dtmStateAttribute.ChangeFrom(this, "ISLAND_AVATAR_CONFIGURED", true);
                    return;
                }
            }
        }

        /// <summary>
        /// Releasing detaches this handler from the width, accessory width, weight, heat, energy
        /// consumption and island maximum width attributes. A change in any of them recomputes the
        /// whole available space.
        /// </summary>
        private void OnDeviceDataChangeUpdateAvailableSpace(object sender, IAttribute attribute)
        {
            UpdateAvailableSpace();
        }

        #endregion

        #region DeviceView Tab

        /// <summary>
        /// Keeps the energy monitoring tab in step with VIM presence whenever the VIM device
        /// location changes, whatever the current DTM state.
        /// </summary>
        private void VimDeviceLocation_ValueChanged(object sender, IAttribute attribute)
        {
            kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, "System", "EnergyMonitoringTab", GetIsVimPresent());

        }
        
        #endregion DeviceView Tab
    }
}
