/*
 * Links device parameter bits to the HMI for a diagnostics panel. During Initialize it looks up
 * attributes by path in the device model, subscribes to their ValueChanged events and sends each
 * current value so the panel starts in step. Single bits go through one shared handler keyed by
 * bitParameterMapping. Bit pairs in two registers are combined into four force modes, and a
 * configuration string picks which safe-stop status attribute is followed. PerformAction turns
 * toggle requests into ForceCommandService calls that write a shifted two-bit code. When
 * synchronization completes every value is re-sent, and UnlinkDeviceParameters removes the
 * subscriptions Initialize added.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Valorizations;
using DtmCommonShared.Diagnostics;
using DtmCommonShared.Common;
using DtmCommonPresenter.Common;
using ParametersManager.Valorizations.Attributes;
using UIMessagesLibrary;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    public class L005AvatarStatusPresenter : AvatarStatusPresenter
    {
        /// <summary>
        /// Maps each subscribed single-bit attribute to the HMI key its boolean value is sent
        /// under. OnAttribute_ValueChanged looks the key up here, so events from an attribute not
        /// in the map are ignored.
        /// </summary>
        private Dictionary<IAttribute, string> bitParameterMapping = new Dictionary<IAttribute, string>();
        /// <summary>
        /// Bit0 and Bit1 of register 18501, which together give force mode 1. These fields, like
        /// the pairs below, are read only when both members of the pair are non-null.
        /// </summary>
        private IAttribute d771Attr;
        private IAttribute d771_1Attr;

        /// <summary>
        /// Bits 8 and 9 of register 18501 for force mode 2. They have no subscription of their own
        /// and are refreshed through the handler on attribute18501.
        /// </summary>
        private IAttribute d772Attr;
        private IAttribute d772_1Attr;

        /// <summary>
        /// Whole value of register 18501. Subscribing here instead of on each bit means one change
        /// event refreshes both mode 1 and mode 2.
        /// </summary>
        private IAttribute attribute18501;

        /// <summary>
        /// Bits 6 and 7 of register 13201, combined into force mode 3.
        /// </summary>
        private IAttribute d774Attr;
        private IAttribute d774_1Attr;

        /// <summary>
        /// Bits 8 and 9 of register 13201 for force mode 4, refreshed through the handler on
        /// attribute13201.
        /// </summary>
        private IAttribute d776Attr;
        private IAttribute d776_1Attr;

        /// <summary>
        /// Whole value of register 13201, whose change event refreshes modes 3 and 4.
        /// </summary>
        private IAttribute attribute13201;

        /// <summary>
        /// Configuration attribute whose string value names the safe group and selects which entry
        /// of safeStatusParameterMapping is followed.
        /// </summary>
        private IAttribute d527Attr;

        /// <summary>
        /// Status attribute currently subscribed for the selected safe group, or null when no group
        /// matched. It is kept so the subscription can be moved or removed.
        /// </summary>
        private IAttribute safeStopStsAttribute = null;

        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // This class's setup runs after the base whatever the base returned, and that base
            // result is returned unchanged at the end.
            var baseResult = base.Initialize(controlsInfo);

            this.InitializeSafeStopStatus();
            string clientOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
            // Without a device model nothing below is linked or sent.
            if (avatarDeviceModel != null)
            {
                // Each single-bit block follows the same steps: record the HMI key, subscribe,
                // then send the current value at once so the panel shows the state before any
                // change event arrives. A path that does not resolve is skipped.
                IAttribute attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_8501|ATB#Value|BIT#Bit0") as IAttribute;
                if (attr != null)
                {
                    bitParameterMapping[attr] = "D497";
                    attr.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D497", attr.AsBoolean());
                }

                attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_8501|ATB#Value|BIT#Bit8") as IAttribute;
                if (attr != null)
                {
                    bitParameterMapping[attr] = "D499";
                    attr.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D499", attr.AsBoolean());
                }

                attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13211|ATB#Value|BIT#Bit6") as IAttribute;
                if (attr != null)
                {
                    bitParameterMapping[attr] = "D775";
                    attr.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D775", attr.AsBoolean());
                }
                attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13211|ATB#Value|BIT#Bit7") as IAttribute;
                if (attr != null)
                {
                    bitParameterMapping[attr] = "D777";
                    attr.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D777", attr.AsBoolean());
                }
                attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_3201|ATB#Value|BIT#Bit6") as IAttribute;
                if (attr != null)
                {
                    bitParameterMapping[attr] = "D510";
                    attr.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D510", attr.AsBoolean());
                }

                attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_3201|ATB#Value|BIT#Bit7") as IAttribute;
                if (attr != null)
                {
                    bitParameterMapping[attr] = "D511";
                    attr.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D511", attr.AsBoolean());
                }

                // Mode 1 needs both bits and the register. The handler is attached to the
                // register, so any change of its value, including bits 8 and 9, triggers a
                // refresh.
                this.d771Attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value|BIT#Bit0") as IAttribute;
                this.d771_1Attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value|BIT#Bit1") as IAttribute;
                this.attribute18501 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value") as IAttribute;
                if (this.d771Attr != null && this.d771_1Attr != null && this.attribute18501 != null)
                {
                    this.attribute18501.ValueChanged += this.OnForceModeStatus1And2Attribute_ValueChanged;
                    this.UpdateForce1Mode();
                }

                this.d772Attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value|BIT#Bit8") as IAttribute;
                this.d772_1Attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value|BIT#Bit9") as IAttribute;
                // Only an initial send here. Later mode 2 updates come from
                // OnForceModeStatus1And2Attribute_ValueChanged, which is attached only when the
                // mode 1 bits and the register were found.
                if (this.d772Attr != null && this.d772_1Attr != null)
                {
                    this.UpdateForce2Mode();
                }

                this.d774Attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value|BIT#Bit6") as IAttribute;
                this.d774_1Attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value|BIT#Bit7") as IAttribute;
                this.attribute13201 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value") as IAttribute;
                if (this.d774Attr != null && this.d774_1Attr != null && this.attribute13201 != null)
                {
                    this.attribute13201.ValueChanged += this.OnForceModeStatus3And4Attribute_ValueChanged;
                    this.UpdateForce3Mode();
                }

                this.d776Attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value|BIT#Bit8") as IAttribute;
                this.d776_1Attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value|BIT#Bit9") as IAttribute;
                // As with mode 2, mode 4 follows changes only through the register 13201 handler
                // attached above.
                if (this.d776Attr != null && this.d776_1Attr != null)
                {
                    this.UpdateForce4Mode();
                }

                attr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_3201|ATB#Value|BIT#Bit8") as IAttribute;
                if (attr != null)
                {
                    bitParameterMapping[attr] = "D88";
                    attr.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D88", attr.AsBoolean());
                }

                // Safe stop commands.
                this.d527Attr = avatarDeviceModel.GetChild("CFG#CONFIGURATION|PRM#D527|ATB#Value") as IAttribute;
                // The group string both goes to the HMI and picks the status attribute. If the
                // group has no entry in safeStatusParameterMapping, safeStopStsAttribute stays
                // null and no status is sent.
                if (this.d527Attr != null)
                {
                    this.d527Attr.ValueChanged += this.OnSafeGroup_ValueChanged;
                    var safeGrp = this.d527Attr.AsString();
                    SendInfoToHmi("D527", safeGrp);
                    if (safeStatusParameterMapping.ContainsKey(safeGrp))
                    {
                        this.safeStopStsAttribute = safeStatusParameterMapping[safeGrp];
                        this.safeStopStsAttribute.ValueChanged += OnSafeStopStatus_ValueChanged;
                        SendInfoToHmi("SafeStopStatus", this.safeStopStsAttribute.AsDisplayedValue());
                    }
                }
            }

            return baseResult;
        }

        protected override void UnlinkDeviceParameters()
        {
            if (bitParameterMapping != null)
            {
                foreach (KeyValuePair<IAttribute, string> pair in bitParameterMapping)
                {
                    pair.Key.ValueChanged -= OnAttribute_ValueChanged;
                }
                // Clearing lets a later Initialize rebuild the map without stale attributes. The
                // force and safe-group fields are only unsubscribed, not reset to null.
                bitParameterMapping.Clear();
            }

            if (this.attribute18501 != null)
            {
                this.attribute18501.ValueChanged -= this.OnForceModeStatus1And2Attribute_ValueChanged;
            }

            if (this.attribute13201 != null)
            {
                this.attribute13201.ValueChanged -= this.OnForceModeStatus3And4Attribute_ValueChanged;
            }

            if (this.d527Attr != null)
            {
                this.d527Attr.ValueChanged -= this.OnSafeGroup_ValueChanged;
            }

            if (this.safeStopStsAttribute != null)
            {
                this.safeStopStsAttribute.ValueChanged -= this.OnSafeStopStatus_ValueChanged;
            }

            // Base unlinking runs last, after this class's handlers are removed.
            base.UnlinkDeviceParameters();
        }

        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            UiResponseMessage response = null;
            // Arguments that are not a ToggleState fall back to Start, which writes 0.
            ToggleState toggleState = ToggleState.Start;
            if (arguments is ToggleState)
            {
                toggleState = (ToggleState)arguments;
            }

            switch (actionId)
            {
                case "ExecuteForceSwicth1Command":
                    {
                        // The response is built from panelId alone, and the outcome of
                        // ExecuteService does not change it.
                        response = new PerformActionRspExt(this.panelId);
                        // The written value is a two-bit code shifted to StartingBit: Start 0,
                        // Stop 1, any other state 2. With a shift of 0, Stop writes 1 and the
                        // third case writes 2.
                        ushort value = (toggleState == ToggleState.Start) ? (ushort)0 : (toggleState == ToggleState.Stop) ? (ushort)1 : (ushort)2;
                        var clientOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                        this.ExecuteService(new ExecuteServiceArgs() { OwnerId = clientOwnerId, ServiceId = "ForceCommandService", Address = 18501, Value = value, StartingBit = 0, ForceCommand = toggleState });
                        break;
                    }
                case "ExecuteForceSwicth1Status":
                    {
                        response = new PerformActionRspExt(this.panelId);
                        // Same code shifted by 8: Stop gives 1 << 8 = 256, any other non-Start
                        // state gives 2 << 8 = 512.
                        ushort value = (toggleState == ToggleState.Start) ? (ushort)0 : (toggleState == ToggleState.Stop) ? (ushort)256 : (ushort)512;
                        var clientOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                        this.ExecuteService(new ExecuteServiceArgs() { OwnerId = clientOwnerId, ServiceId = "ForceCommandService", Address = 18501, Value = value, StartingBit = 8, ForceCommand = toggleState });
                        break;
                    }
                case "ExecuteForceSwicth2Command":
                    {
                        response = new PerformActionRspExt(this.panelId);
                        // Shift of 6 for bits 6 and 7 of register 13201: Stop gives 64, any other
                        // non-Start state gives 128.
                        ushort value = (toggleState == ToggleState.Start) ? (ushort)0 : (toggleState == ToggleState.Stop) ? (ushort)64 : (ushort)128;
                        var clientOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                        this.ExecuteService(new ExecuteServiceArgs() { OwnerId = clientOwnerId, ServiceId = "ForceCommandService", Address = 13201, Value = value, StartingBit = 6, ForceCommand = toggleState });
                        break;
                    }
                case "ExecuteForceSwicth2Status":
                    {
                        response = new PerformActionRspExt(this.panelId);
                        // Shift of 8 in register 13201, giving the same 256 and 512 as for
                        // register 18501.
                        ushort value = (toggleState == ToggleState.Start) ? (ushort)0 : (toggleState == ToggleState.Stop) ? (ushort)256 : (ushort)512;
                        var clientOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                        this.ExecuteService(new ExecuteServiceArgs() { OwnerId = clientOwnerId, ServiceId = "ForceCommandService", Address = 13201, Value = value, StartingBit = 8, ForceCommand = toggleState });
                        break;
                    }
                default:
                    {
                        // Unknown action ids go to the base together with the original arguments.
                        response = base.PerformAction(actionId, arguments);
                        break;
                    }
            }
            return response;
        }

        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            base.SynchronizedAttributeValueChanged(sender, attribute);

            // Only the SynchronizedYes value triggers the refresh; other values reach only the
            // base handler above.
            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                // Synchronization finished. Update control values.
                foreach (KeyValuePair<IAttribute, string> pair in bitParameterMapping)
                {
                    // The handlers are reused with this as sender to re-send every current value
                    // after synchronization.
                    OnAttribute_ValueChanged(this, pair.Key);
                }
                // Same pair checks as in Initialize, because the UpdateForce methods read both
                // bits without null checks.
                if (this.d771Attr != null && this.d771_1Attr != null)
                {
                    this.UpdateForce1Mode();
                }
                if (this.d772Attr != null && this.d772_1Attr != null)
                {
                    this.UpdateForce2Mode();
                }
                if (this.d774Attr != null && this.d774_1Attr != null)
                {
                    this.UpdateForce3Mode();
                }
                if (this.d776Attr != null && this.d776_1Attr != null)
                {
                    this.UpdateForce4Mode();
                }
                if (this.d527Attr != null)
                {
                    // With the group unchanged the subscription stays as it is and only the values
                    // are sent. With a new group the subscription moves to the matching status
                    // attribute.
                    this.OnSafeGroup_ValueChanged(this, this.d527Attr);
                }
                if (this.safeStopStsAttribute != null)
                {
                    this.OnSafeStopStatus_ValueChanged(this, this.safeStopStsAttribute);
                }
            }
        }

        private void OnForceModeStatus3And4Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            // No null check on the mode 3 bits, because this handler is attached only after
            // Initialize found them and the register.
            this.UpdateForce3Mode();
            if (this.d776Attr != null && this.d776_1Attr != null)
            {
                this.UpdateForce4Mode();
            }
        }

        private void OnForceModeStatus1And2Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            this.UpdateForce1Mode();
            if (this.d772Attr != null && this.d772_1Attr != null)
            {
                this.UpdateForce2Mode();
            }
        }
        /// <summary>
        /// Sends the bit as a boolean under its mapped key. Events from attributes not in
        /// bitParameterMapping, such as those arriving after Clear, are dropped.
        /// </summary>
        private void OnAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null && bitParameterMapping != null && bitParameterMapping.ContainsKey(attribute))
            {
                SendInfoToHmi(bitParameterMapping[attribute], attribute.AsBoolean());
            }
        }

        private void OnSafeGroup_ValueChanged(object sender, IAttribute attribute)
        {
            string safeGrp = attribute.AsString();
            // The subscription moves only when the group maps to a different attribute. The old
            // handler is detached first so status is not reported from two attributes. An unknown
            // group leaves the previous status attribute subscribed.
            if (safeStatusParameterMapping.ContainsKey(safeGrp) && this.safeStopStsAttribute != safeStatusParameterMapping[safeGrp])
            {
                if (this.safeStopStsAttribute != null)
                {
                    this.safeStopStsAttribute.ValueChanged -= this.OnSafeStopStatus_ValueChanged;
                }
                this.safeStopStsAttribute = safeStatusParameterMapping[safeGrp];
                this.safeStopStsAttribute.ValueChanged += this.OnSafeStopStatus_ValueChanged;
                SendInfoToHmi("SafeStopStatus", this.safeStopStsAttribute.AsDisplayedValue());
            }

            // The group is sent under the parent's Id, while Initialize uses the literal key D527.
            SendInfoToHmi(attribute.Parent.Id, attribute.AsString());
        }

        private void OnSafeStopStatus_ValueChanged(object sender, IAttribute attribute)
        {
            this.SendInfoToHmi("SafeStopStatus", attribute.AsDisplayedValue());
        }

        /// <summary>
        /// Reads the two bits, lets GetToggleStateMode combine them into a ToggleState and, unless
        /// updateUi is false, sends it under FORCEMODE1. Both attribute fields must be non-null or
        /// the reads throw, and the callers in this class ensure that first.
        /// </summary>
        private ToggleState UpdateForce1Mode(bool updateUi = true)
        {
            bool d771 = this.d771Attr.AsBoolean();
            bool d771_1 = this.d771_1Attr.AsBoolean();
            ToggleState mode1 = GetToggleStateMode(d771, d771_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE1", mode1);
            }

            return mode1;
        }

        /// <summary>
        /// Same steps as UpdateForce1Mode for bits 8 and 9 of register 18501, sent under
        /// FORCEMODE2.
        /// </summary>
        private ToggleState UpdateForce2Mode(bool updateUi = true)
        {
            bool d772 = this.d772Attr.AsBoolean();
            bool d772_1 = this.d772_1Attr.AsBoolean();
            ToggleState mode2 = GetToggleStateMode(d772, d772_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE2", mode2);
            }

            return mode2;
        }

        /// <summary>
        /// Same steps for bits 6 and 7 of register 13201, sent under FORCEMODE3.
        /// </summary>
        private ToggleState UpdateForce3Mode(bool updateUi = true)
        {
            bool d774 = this.d774Attr.AsBoolean();
            bool d774_1 = this.d774_1Attr.AsBoolean();
            ToggleState mode3 = GetToggleStateMode(d774, d774_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE3", mode3);
            }

            return mode3;
        }

        /// <summary>
        /// Same steps for bits 8 and 9 of register 13201, sent under FORCEMODE4.
        /// </summary>
        private ToggleState UpdateForce4Mode(bool updateUi = true)
        {
            bool d776 = this.d776Attr.AsBoolean();
            bool d776_1 = this.d776_1Attr.AsBoolean();
            ToggleState mode4 = GetToggleStateMode(d776, d776_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE4", mode4);
            }

            return mode4;
        }
    }
}
