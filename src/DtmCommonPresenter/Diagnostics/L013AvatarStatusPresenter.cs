/*
 * Presents diagnostic device values to the HMI by watching boolean gate-bit attributes, six
 * two-bit force-mode pairs, and the D527 value with its mapped safe-stop status attribute, sending
 * each value once on hookup and again on every change. Initialize resolves the attributes from
 * avatarDeviceModel through config path strings and subscribes the handlers;
 * UnlinkDeviceParameters detaches them and clears the mappings, so a later Initialize starts
 * empty. PerformAction turns force toggle actions into ForceCommandService writes to registers
 * 18501 and 13201, and changes on the attributes for those two registers refresh the force-mode
 * displays. A synchronization value of SynchronizedYes replays every handler to resend all values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using UIMessagesLibrary.UISpecificMessages;
using KernelInterfaces.Techno;

namespace DtmCommonPresenter.Diagnostics
{

    public class L013AvatarStatusPresenter : AvatarStatusPresenter
    {
        /// <summary>
        /// Filled as configuration, then parameter; for example string.Format(ConfigPrefix,
        /// "CONTROL", "D499") gives "CFG#CONTROL|PRM#D499|ATB#Value".
        /// </summary>
        private const string ConfigPrefix = "CFG#{0}|PRM#{1}|ATB#Value";

        private const string ForcedMode = "FORCEDMODE";

        //Bit attributes to match parameters in xml
        private Dictionary<string, string> bitAttributeIdMappings = new Dictionary<string, string>
        {
            {"D499", "CONTROL"},
            {"D347", "CONTROL"},
            {"D348", "CONTROL"},
            {"D777", "FORCEDMODE"},
            {"D810", "FORCEDMODE"},
            {"D812", "FORCEDMODE"},
            {"D511", "STATUS"},
            {"D349", "STATUS"},
            {"D350", "STATUS"},
            {"D88", "STATUS"}
        };

        //Bit attributes to match parameters in xml. One-to-many relationship
        private Dictionary<IAttribute, string> bitAttributesMapping = new Dictionary<IAttribute, string>();

        //Force mode attributes to match parameters in xml
        private Dictionary<string, IAttribute> forceModeAttributesMapping = new Dictionary<string, IAttribute>();

        //Names of force command parameters in xml
        private List<string> forceCmdAttributeIdMappings = new List<string>()
        {
            "D772",
            "D772_1",
            "D776",
            "D776_1",
            "D780",
            "D780_1",
            "D809",
            "D809_1",
            "D781",
            "D781_1",
            "D811",
            "D811_1"
        };
        /// <summary>
        /// Each pair such as d780Attr/d780_1Attr is read as msb/lsb for one FORCEMODE key.
        /// attribute18501 and attribute13201 are the register parameters whose changes refresh
        /// modes 1, 3, 5 and 2, 4, 6 respectively.
        /// </summary>
        private IAttribute d772Attr,
            d772_1Attr,
            d780Attr,
            d780_1Attr,
            d781Attr,
            d781_1Attr,
            attribute18501,
            d776Attr,
            d776_1Attr,
            d809Attr,
            d809_1Attr,
            d811Attr,
            d811_1Attr,
            attribute13201,
            d527Attr,
            safeStopStsAttribute;

        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            bool result = base.Initialize(controlsInfo);
            // InitializeSafeStopStatus is called before UpdateSafeGroupParameters, which reads
            // safeStatusParameterMapping. Without a device model none of the three hookups run,
            // yet the base result is returned.
            InitializeSafeStopStatus();
            if (avatarDeviceModel != null)
            {
                UpdateBitParameters();
                UpdateForceModeParameters();
                UpdateSafeGroupParameters();
            }

            return result;
        }

        protected override void UnlinkDeviceParameters()
        {
            if (bitAttributesMapping != null)
            {
                // The keys are the attribute objects themselves, so each distinct attribute loses
                // its single handler before the map is emptied.
                bitAttributesMapping.ToList().ForEach(bitAttribute => bitAttribute.Key.ValueChanged -= OnGateBitAttribute_ValueChanged);
                bitAttributesMapping.Clear();
            }

            if (attribute18501 != null)
            {
                attribute18501.ValueChanged -= OnForceModeStatus135Attribute_ValueChanged;
            }

            // Clearing matters because UpdateForceModeParameters skips ids already present and
            // would otherwise keep the old attributes on the next Initialize.
            forceModeAttributesMapping.Clear();

            if (attribute13201 != null)
            {
                attribute13201.ValueChanged -= OnForceModeStatus246Attribute_ValueChanged;
            }

            if (d527Attr != null)
            {
                d527Attr.ValueChanged -= OnSafeGroup_ValueChanged;
            }

            if (safeStopStsAttribute != null)
            {
                safeStopStsAttribute.ValueChanged -= OnSafeStopStatus_ValueChanged;
            }

            base.UnlinkDeviceParameters();
        }

        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            UiResponseMessage response = null;
            // Any argument that is not a ToggleState leaves force Off, so the action writes 0 into
            // its bit field.
            ToggleState force = ToggleState.Off;

            if (arguments is ToggleState)
            {
                force = (ToggleState)arguments;
            }

            switch (actionId)
            {
                case "ExecuteForceForwardCommandSw1":
                    response = new PerformActionRspExt(panelId);
                    // Each action writes a two-bit field at StartingBit: Off gives 0, On sets the
                    // lower bit and any other state sets the upper bit. Here StartingBit 8 gives
                    // On 0x0100 (bit 8) and otherwise 0x0200 (bit 9).
                    ushort data1 = (ushort)(force == ToggleState.Off ? 0x0000 :
                                           (force == ToggleState.On)  ? 0x0100 : 0x0200);
                    var ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    // Address 18501 matches Parameter_18501, whose attribute changes refresh
                    // FORCEMODE1, 3 and 5.
                    ExecuteService(new ExecuteServiceArgs() { OwnerId = ownerId, ServiceId = "ForceCommandService", Address = 18501, Value = data1, StartingBit = 8, ForceCommand = force });
                    break;
                case "ExecuteForceForwardCommandSW1Status":
                    response = new PerformActionRspExt(panelId);
                    ushort data2 = (ushort)(force == ToggleState.Off ? 0x0000 :
                                           (force == ToggleState.On)  ? 0x0100 : 0x0200);
                    var ownerId13201 = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    // Same bit field as the previous case, but written to address 13201, the
                    // register whose attribute refreshes FORCEMODE2, 4 and 6.
                    ExecuteService(new ExecuteServiceArgs() { OwnerId = ownerId13201, ServiceId = "ForceCommandService", Address = 13201, Value = data2, StartingBit = 8, ForceCommand = force });
                    break;
                case "ExecuteForceLowSpeedCommand":
                    response = new PerformActionRspExt(panelId);
                    ushort data3 = (ushort)(force == ToggleState.Off ? 0x0000 :
                                           (force == ToggleState.On)  ? 0x0010 : 0x0020);
                    var ownerIdLowSpeedCommand = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(new ExecuteServiceArgs() { OwnerId = ownerIdLowSpeedCommand, ServiceId = "ForceCommandService", Address = 18501, Value = data3, StartingBit = 4, ForceCommand = force });
                    break;
                case "ExecuteForceLowSpeedStatus":
                    response = new PerformActionRspExt(panelId);
                    ushort data4 = (ushort)(force == ToggleState.Off ? 0x0000 :
                                           (force == ToggleState.On)  ? 0x0010 : 0x0020);
                    var ownerIdLowSpeedStatus = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(new ExecuteServiceArgs() { OwnerId = ownerIdLowSpeedStatus, ServiceId = "ForceCommandService", Address = 13201, Value = data4, StartingBit = 4, ForceCommand = force });
                    break;
                case "ExecuteForceHighSpeedCommand":
                    response = new PerformActionRspExt(panelId);
                    ushort data5 = (ushort)(force == ToggleState.Off ? 0x0000 :
                                           (force == ToggleState.On)  ? 0x0001 : 0x0002);
                    var ownerIdHighSpeedCommand = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(new ExecuteServiceArgs() { OwnerId = ownerIdHighSpeedCommand, ServiceId = "ForceCommandService", Address = 18501, Value = data5, StartingBit = 0, ForceCommand = force });
                    break;
                case "ExecuteForceHighSpeedStatus":
                    response = new PerformActionRspExt(panelId);
                    ushort data6 = (ushort)(force == ToggleState.Off ? 0x0000 :
                                           (force == ToggleState.On)  ? 0x0040 : 0x0080);
                    var ownerIdHighSpeedStatus = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(new ExecuteServiceArgs() { OwnerId = ownerIdHighSpeedStatus, ServiceId = "ForceCommandService", Address = 13201, Value = data6, StartingBit = 6, ForceCommand = force });
                    break;
                default:
                    // Unrecognised action ids, including other force actions, fall through to the
                    // base presenter.
                    response = base.PerformAction(actionId, arguments);
                    break;
            }

            return response;
        }

        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            base.SynchronizedAttributeValueChanged(sender, attribute);
            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                // Resends every registered gate bit under the D id stored when it was registered.
                foreach (var attributePair in bitAttributesMapping)
                {
                    OnGateBitAttribute_ValueChanged(this, attributePair.Key);
                }

                // Each mode is guarded by its pair because UpdateForceNMode dereferences both
                // attributes without null checks.
                if (d780Attr != null && d780_1Attr != null) UpdateForce1Mode();
                if (d809Attr != null && d809_1Attr != null) UpdateForce2Mode();
                if (d781Attr != null && d781_1Attr != null) UpdateForce3Mode();
                if (d811Attr != null && d811_1Attr != null) UpdateForce4Mode();
                if (d772Attr != null && d772_1Attr != null) UpdateForce5Mode();
                if (d776Attr != null && d776_1Attr != null) UpdateForce6Mode();
                if (d527Attr != null) OnSafeGroup_ValueChanged(this, d527Attr);
                if (safeStopStsAttribute != null) OnSafeStopStatus_ValueChanged(this, safeStopStsAttribute);
            }
        }

        private void UpdateSafeGroupParameters()
        {
            //Listen for changes on the safe group and send update to HMI
            d527Attr = avatarDeviceModel.GetChild($"CFG#CONFIGURATION|PRM#D527|ATB#Value") as IAttribute;
            if (d527Attr != null)
            {
                d527Attr.ValueChanged += OnSafeGroup_ValueChanged;
                string safeGroup = d527Attr.AsString();
                SendInfoToHmi("D527", safeGroup);
                if (safeStatusParameterMapping.ContainsKey(safeGroup))
                {
                    safeStopStsAttribute = safeStatusParameterMapping[safeGroup];
                    safeStopStsAttribute.ValueChanged += OnSafeStopStatus_ValueChanged;
                    SendInfoToHmi("SafeStopStatus", safeStopStsAttribute.AsDisplayedValue());
                }
            }
        }

        private void OnSafeGroup_ValueChanged(object sender, IAttribute attribute)
        {
            var attributeValue = attribute.AsString();
            // The reference check stops a second handler from being added to an unchanged
            // attribute; a D527 value missing from the mapping keeps the previous safe-stop
            // attribute subscribed.
            if (safeStatusParameterMapping.ContainsKey(attributeValue) && (safeStopStsAttribute != safeStatusParameterMapping[attributeValue]))
            {
                if (safeStopStsAttribute != null)
                {
                    safeStopStsAttribute.ValueChanged -= OnSafeStopStatus_ValueChanged;
                }
                safeStopStsAttribute = safeStatusParameterMapping[attributeValue];
                safeStopStsAttribute.ValueChanged += OnSafeStopStatus_ValueChanged;
                SendInfoToHmi("SafeStopStatus", safeStopStsAttribute.AsDisplayedValue());
            }
            // D527 itself is always forwarded, keyed by its parent's Id.
            SendInfoToHmi(attribute.Parent.Id, attribute.AsString());
        }

        private void OnSafeStopStatus_ValueChanged(object sender, IAttribute attribute)
        {
            SendInfoToHmi("SafeStopStatus", attribute.AsDisplayedValue());
        }

        private void OnGateBitAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            // Attributes not in bitAttributesMapping, for example after UnlinkDeviceParameters
            // cleared it, are ignored.
            if (attribute != null && bitAttributesMapping != null && bitAttributesMapping.ContainsKey(attribute))
            {
                SendInfoToHmi(bitAttributesMapping[attribute], attribute.AsBoolean());
            }
        }

        /// <summary>
        /// UpdateForce5Mode can be called without a guard because this handler is only attached
        /// once both D772 attributes and attribute18501 were found.
        /// </summary>
        private void OnForceModeStatus135Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            if (d780Attr != null && d780_1Attr != null) UpdateForce1Mode();
            if (d781Attr != null && d781_1Attr != null) UpdateForce3Mode();
            UpdateForce5Mode();
        }

        /// <summary>
        /// Same reasoning as the 18501 handler: it is only attached when the D776 pair and
        /// attribute13201 exist, so UpdateForce6Mode needs no guard.
        /// </summary>
        private void OnForceModeStatus246Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            if (d809Attr != null && d809_1Attr != null) UpdateForce2Mode();
            if (d811Attr != null && d811_1Attr != null) UpdateForce4Mode();
            UpdateForce6Mode();
        }

        private void UpdateForceModeParameters()
        {
            // Step 1: update the proper attribute
            forceCmdAttributeIdMappings.ForEach((string id) =>
            {
                // For example id "D772_1" resolves "CFG#FORCEDMODE|PRM#D772_1|ATB#Value"; ids with
                // no matching attribute are left out of the map.
                var attribute = avatarDeviceModel.GetChild(string.Format(ConfigPrefix, ForcedMode, id)) as IAttribute;
                if (attribute != null && !forceModeAttributesMapping.ContainsKey(id))
                {
                    forceModeAttributesMapping[id] = attribute;
                }
            });

            // Both register attributes come from fixed RegParamConfig paths, not from the
            // FORCEDMODE list.
            attribute18501 = avatarDeviceModel.GetChild($"CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value") as IAttribute;
            attribute13201 = avatarDeviceModel.GetChild($"CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value") as IAttribute;

            // Step 2: if the attributes are not null, link
            forceModeAttributesMapping.TryGetValue("D772", out d772Attr);
            forceModeAttributesMapping.TryGetValue("D772_1", out d772_1Attr);
            // TryGetValue sets the field to null when an id is missing, so these checks cover
            // absent attributes. The 18501 handler is tied to the D772 pair even though it also
            // refreshes modes 1 and 3.
            if (d772Attr != null && d772_1Attr != null && attribute18501 != null)
            {
                attribute18501.ValueChanged += OnForceModeStatus135Attribute_ValueChanged;
                UpdateForce5Mode();
            }


            forceModeAttributesMapping.TryGetValue("D776", out d776Attr);
            forceModeAttributesMapping.TryGetValue("D776_1", out d776_1Attr);
            // Subscription to 13201 depends on the D776 pair only, although the handler also
            // refreshes modes 2 and 4.
            if (d776Attr != null && d776_1Attr != null && attribute13201 != null)
            {
                attribute13201.ValueChanged += OnForceModeStatus246Attribute_ValueChanged;
                UpdateForce6Mode();
            }


            forceModeAttributesMapping.TryGetValue("D780", out d780Attr);
            forceModeAttributesMapping.TryGetValue("D780_1", out d780_1Attr);
            // The D780, D809, D781 and D811 attributes themselves are never subscribed. FORCEMODE1
            // to 4 change on the HMI only through the register handlers or a synchronization.
            if (d780Attr != null && d780_1Attr != null)
            {
                UpdateForce1Mode();
            }

            forceModeAttributesMapping.TryGetValue("D809", out d809Attr);
            forceModeAttributesMapping.TryGetValue("D809_1", out d809_1Attr);
            if (d809Attr != null && d809_1Attr != null)
            {
                UpdateForce2Mode();
            }

            forceModeAttributesMapping.TryGetValue("D781", out d781Attr);
            forceModeAttributesMapping.TryGetValue("D781_1", out d781_1Attr);
            if (d781Attr != null && d781_1Attr != null)
            {
                UpdateForce3Mode();
            }


            forceModeAttributesMapping.TryGetValue("D811", out d811Attr);
            forceModeAttributesMapping.TryGetValue("D811_1", out d811_1Attr);
            if (d811Attr != null && d811_1Attr != null)
            {
                UpdateForce4Mode();
            }
        }

        private void UpdateBitParameters()
        {
            // Step 1: update the proper attribute
            //Listen for changes on the boolean and register the mapping so the attribute id can be sent to the HMI callback to know to which
            //pane the attribute belongs
            bitAttributeIdMappings.ToList().ForEach(bitAttribute =>
            {
                // For example the entry D499 → CONTROL builds "CFG#CONTROL|PRM#D499|ATB#Value".
                var attributeId = string.Format(ConfigPrefix, bitAttribute.Value, bitAttribute.Key);
                var attribute = avatarDeviceModel.GetChild(attributeId) as IAttribute;
                // There can be multiple attribute ID mappings to the same attribute
                if (attribute != null && !bitAttributesMapping.ContainsKey(attribute))
                {
                    // When several ids resolve to the same attribute, only the first one reached
                    // is stored, subscribed and sent; later ids for it send nothing.
                    bitAttributesMapping[attribute] = bitAttribute.Key;
                    attribute.ValueChanged += OnGateBitAttribute_ValueChanged;
                    // The initial send gives the HMI the current value before any change event
                    // arrives.
                    SendInfoToHmi(bitAttribute.Key, attribute.AsBoolean());
                }
            });
        }

        /// <summary>
        /// Update to the diagnostic range switch with respect to:
        /// D780
        /// D780_1
        /// </summary>
        /// <param name="updateUi">defines if we are updating the UI</param>
        /// <returns></returns>
        private ToggleState UpdateForce1Mode(bool updateUi = true)
        {
            // GetToggleStateMode combines the two flags into a ToggleState. Every shown caller
            // uses the default updateUi, so the result is always published as FORCEMODE1.
            bool msb = d780Attr.AsBoolean();
            bool lsb = d780_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(msb, lsb);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE1", mode);
            }

            return mode;
        }

        /// <summary>
        /// Update to the diagnostic range switch with respect to:
        /// D809
        /// D809_1
        /// </summary>
        /// <param name="updateUi">defines if we are updating the UI</param>
        /// <returns></returns>
        private ToggleState UpdateForce2Mode(bool updateUi = true)
        {
            // Same pattern for the D809 pair, published as FORCEMODE2 and refreshed by
            // attribute13201 changes.
            bool msb = d809Attr.AsBoolean();
            bool lsb = d809_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(msb, lsb);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE2", mode);
            }

            return mode;
        }

        /// <summary>
        /// Update to the diagnostic range switch with respect to:
        /// D781
        /// D781_1
        /// </summary>
        /// <param name="updateUi">defines if we are updating the UI</param>
        /// <returns></returns>
        private ToggleState UpdateForce3Mode(bool updateUi = true)
        {
            // Same pattern for the D781 pair, published as FORCEMODE3 and refreshed by
            // attribute18501 changes.
            bool msb = d781Attr.AsBoolean();
            bool lsb = d781_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(msb, lsb);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE3", mode);
            }

            return mode;
        }

        /// <summary>
        /// Update to the diagnostic range switch with respect to:
        /// D811
        /// D811_1
        /// </summary>
        /// <param name="updateUi">defines if we are updating the UI</param>
        /// <returns></returns>
        private ToggleState UpdateForce4Mode(bool updateUi = true)
        {
            // Same pattern for the D811 pair, published as FORCEMODE4 and refreshed by
            // attribute13201 changes.
            bool msb = d811Attr.AsBoolean();
            bool lsb = d811_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(msb, lsb);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE4", mode);
            }

            return mode;
        }

        /// <summary>
        /// Update to the diagnostic range switch with respect to:
        /// D772
        /// D772_1
        /// </summary>
        /// <param name="updateUi">defines if we are updating the UI</param>
        /// <returns></returns>
        private ToggleState UpdateForce5Mode(bool updateUi = true)
        {

            // Reads the D772 pair, whose presence together with attribute18501 decides whether the
            // 18501 handler is attached; published as FORCEMODE5.
            bool msb = d772Attr.AsBoolean();
            bool lsb = d772_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(msb, lsb);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE5", mode);
            }

            return mode;
        }

        /// <summary>
        /// Update to the diagnostic range switch with respect to:
        /// D776
        /// D776_1
        /// </summary>
        /// <param name="updateUi">defines if we are updating the UI</param>
        /// <returns></returns>
        private ToggleState UpdateForce6Mode(bool updateUi = true)
        {
            // Reads the D776 pair, whose presence together with attribute13201 decides whether the
            // 13201 handler is attached; published as FORCEMODE6.
            bool msb = d776Attr.AsBoolean();
            bool lsb = d776_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(msb, lsb);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE6", mode);
            }

            return mode;
        }
    }
}
