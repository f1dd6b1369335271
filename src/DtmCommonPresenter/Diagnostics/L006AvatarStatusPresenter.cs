/*
 * Pushes drive status bits and forced-mode states to the HMI, and turns HMI toggle actions into
 * force-command service calls. Initialize runs the base first, then looks up attributes by path on
 * avatarDeviceModel, subscribes to their changes and sends each current value at once. Plain
 * boolean bits go into bitParameterMapping, keyed by attribute with the HMI key as value. Four
 * forward/reverse pairs are each folded into one ToggleState. Change handlers, plus a full re-send
 * when the synchronized attribute reads SynchronizedYes, keep the HMI current.
 * UnlinkDeviceParameters detaches the same handlers and clears the map before the base unlinks.
 */
using System;
using System.Collections.Generic;
using DtmCommonPresenter.Common;
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    public class L006AvatarStatusPresenter : AvatarStatusPresenter
    {
        /// <summary>
        /// Pairs feeding the four forced modes: D768 feeds FORCEMODE1, D769 feeds FORCEMODE2, D785
        /// feeds FORCEMODE3 and D876 feeds FORCEMODE4. The Parameter_ attributes only serve as
        /// change triggers for recomputing them.
        /// </summary>
        private IAttribute d768Attr;
        private IAttribute d768_1Attr;
        private IAttribute d785Attr;
        private IAttribute d785_1Attr;
        private IAttribute attribute18501;
        private IAttribute d769Attr;
        private IAttribute d769_1Attr;
        private IAttribute attribute13201;
        private IAttribute d876Attr;
        private IAttribute d876_1Attr;
        private IAttribute attribute13202;
        private IAttribute atb_LocalControlEnabled;

        /// <summary>
        /// Attributes whose boolean value is mirrored to the HMI under the mapped key.
        /// OnAttribute_ValueChanged ignores any attribute missing here, so clearing the map on
        /// unlink also silences late change events.
        /// </summary>
        protected Dictionary<IAttribute, string> bitParameterMapping = new Dictionary<IAttribute, string>();

        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // The base result is returned unchanged, so a path that fails to resolve below never
            // fails initialization.
            bool b = base.Initialize(controlsInfo);

            this.GetPropertyValue("CLIENT_OWNER_ID");
            if (avatarDeviceModel != null)
            {
                IAttribute attribute;
                attribute = avatarDeviceModel.GetChild("CFG#CONTROL|PRM#D70|ATB#Value") as IAttribute;
                // Each bit follows the same three steps: map it, subscribe, then send its current
                // value so the HMI is correct before any change arrives. A path that does not
                // resolve to an IAttribute is skipped silently.
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D70";
                    attribute.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D70", attribute.AsBoolean());
                }
                attribute = avatarDeviceModel.GetChild("CFG#CONTROL|PRM#D71|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D71";
                    attribute.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D71", attribute.AsBoolean());
                }
                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D84|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D84";
                    attribute.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D84", attribute.AsBoolean());
                }
                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D90|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D90";
                    attribute.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D90", attribute.AsBoolean());
                }
                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D88|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D88";
                    attribute.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D88", attribute.AsBoolean());
                }
                // No handler is attached to D768 or D768_1 themselves. FORCEMODE1 is recomputed
                // only when Parameter_18501 changes or on synchronization.
                d768Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D768|ATB#Value") as IAttribute;
                d768_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D768_1|ATB#Value") as IAttribute;

                attribute18501 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value") as IAttribute;
                // All three must exist, because UpdateForce1Mode dereferences both pair members
                // without a null check.
                if (d768Attr != null && d768_1Attr != null && attribute18501 != null)
                {
                    attribute18501.ValueChanged += OnForceModeStatus1And3Attribute_ValueChanged;
                    UpdateForce1Mode();
                }

                d769Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D769|ATB#Value") as IAttribute;
                d769_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D769_1|ATB#Value") as IAttribute;
                attribute13201 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value") as IAttribute;
                if (d769Attr != null && d769_1Attr != null && attribute13201 != null)
                {
                    attribute13201.ValueChanged += OnForceModeStatus2Attribute_ValueChanged;
                    UpdateForce2Mode();
                }

                // FORCEMODE3 has no trigger of its own. It is refreshed from
                // OnForceModeStatus1And3Attribute_ValueChanged, which is attached to
                // Parameter_18501 only when the D768 pair was found above.
                d785Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D785|ATB#Value") as IAttribute;
                d785_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D785_1|ATB#Value") as IAttribute;
                if (d785Attr != null && d785_1Attr != null && attribute18501 != null)
                {
                    UpdateForce3Mode();
                }

                d876Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D876|ATB#Value") as IAttribute;
                d876_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D876_1|ATB#Value") as IAttribute;
                attribute13202 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13202|ATB#Value") as IAttribute;
                if (d876Attr != null && d876_1Attr != null && attribute13202 != null)
                {
                    attribute13202.ValueChanged += OnForceModeStatus4Attribute_ValueChanged;
                    UpdateForce4Mode();
                }

                attribute = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D770|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D770";
                    attribute.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D770", attribute.AsBoolean());
                }
                attribute = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D877|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D877";
                    attribute.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D877", attribute.AsBoolean());
                }

                atb_LocalControlEnabled = avatarDeviceModel.GetChild("CFG#CONFIGURATION|PRM#D1194|ATB#Value") as IAttribute;
                if (atb_LocalControlEnabled != null)
                {
                    atb_LocalControlEnabled.ValueChanged += Atb_LocalControlEnabledValueChanged;
                    UpdateUiForLocalControlMode();
                }

                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D1043|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D1043";
                    attribute.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D1043", attribute.AsBoolean());
                }
                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D1042|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D1042";
                    attribute.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D1042", attribute.AsBoolean());
                }
                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D1110|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D1110";
                    attribute.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D1110", attribute.AsBoolean());
                }
            }

            return b;
        }

        protected override void UnlinkDeviceParameters()
        {
            // Every attribute in the map had OnAttribute_ValueChanged attached in Initialize, so
            // walking the map detaches exactly those. The map is then cleared so a later
            // Initialize starts empty.
            if (bitParameterMapping != null)
            {
                foreach (KeyValuePair<IAttribute, string> attribute in bitParameterMapping)
                {
                    attribute.Key.ValueChanged -= OnAttribute_ValueChanged;
                }

                bitParameterMapping.Clear();
            }

            // These mirror the conditional subscriptions in Initialize, but test only the trigger
            // attribute, not the pairs.
            if (attribute18501 != null)
            {
                attribute18501.ValueChanged -= OnForceModeStatus1And3Attribute_ValueChanged;
            }

            if (attribute13201 != null)
            {
                attribute13201.ValueChanged -= OnForceModeStatus2Attribute_ValueChanged;
            }
            if (attribute13202 != null)
            {
                attribute13202.ValueChanged -= OnForceModeStatus4Attribute_ValueChanged;
            }
            if (atb_LocalControlEnabled != null)
            {
                atb_LocalControlEnabled.ValueChanged -= Atb_LocalControlEnabledValueChanged;
            }

            // The base unlink runs last, after this class's handlers are gone.
            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// Maps an HMI toggle to a numeric value and sends it through ExecuteService with the
        /// client owner ID. It returns a new PerformActionRspExt for the panel. Unknown action IDs
        /// go to the base class.
        /// </summary>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            // Arguments that are not a ToggleState, null included, are treated as Off, which sends
            // Value 0.
            ToggleState toggleState = ToggleState.Off;
            if (arguments is ToggleState)
            {
                toggleState = (ToggleState)arguments;
            }

            switch (actionId)
            {
                case "ExecuteForceForwardCommand":
                    var rspExt = new PerformActionRspExt(panelId);
                    // Off maps to 0, On to 1 and any other state to 2. For example, ToggleState.On
                    // sends Value 1 to address 18501 with StartingBit 0.
                    ushort ffValue = (ushort)(toggleState == ToggleState.Off ? 0 : toggleState == ToggleState.On ? 1 : 2);
                    string ffOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(
                        new ExecuteServiceArgs { OwnerId = ffOwnerId, ServiceId = "ForceCommandService", Address = 18501, Value = ffValue, StartingBit = 0, ForceCommand = toggleState });

                    return rspExt;
                case "ExecuteForceReverseCommand":
                    rspExt = new PerformActionRspExt(panelId);
                    // Uses the forward values shifted two bits left, alongside StartingBit 2: Off
                    // maps to 0, On to 4 (1 << 2) and any other state to 8 (2 << 2). Forward and
                    // reverse both target address 18501 with different StartingBit values.
                    ushort frValue = (ushort)(toggleState == ToggleState.Off ? 0 : toggleState == ToggleState.On ? 4 : 8);
                    string frOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(
                        new ExecuteServiceArgs { OwnerId = frOwnerId, ServiceId = "ForceCommandService", Address = 18501, Value = frValue, StartingBit = 2, ForceCommand = toggleState });

                    return rspExt;
                case "ExecuteForceForwardStatus":
                    rspExt = new PerformActionRspExt(panelId);
                    // Status forces use addresses 13201 and 13202, whose Parameter_ attributes
                    // trigger FORCEMODE2 and FORCEMODE4, each with the 0/1/2 encoding from bit 0.
                    ushort ffsValue = (ushort)(toggleState == ToggleState.Off ? 0 : toggleState == ToggleState.On ? 1 : 2);
                    string ffsOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(
                        new ExecuteServiceArgs { OwnerId = ffsOwnerId, ServiceId = "ForceCommandService", Address = 13201, Value = ffsValue, StartingBit = 0, ForceCommand = toggleState });
                    return rspExt;
                case "ExecuteForceReverseStatus":
                    rspExt = new PerformActionRspExt(panelId);
                    ushort frsValue = (ushort)(toggleState == ToggleState.Off ? 0 : toggleState == ToggleState.On ? 1 : 2);
                    string frsOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(
                        new ExecuteServiceArgs { OwnerId = frsOwnerId, ServiceId = "ForceCommandService", Address = 13202, Value = frsValue, StartingBit = 0, ForceCommand = toggleState });
                    return rspExt;
                default:
                    return base.PerformAction(actionId, arguments);
            }
        }

        /// <summary>
        /// After the base handles the change, a SynchronizedYes value re-sends every mapped bit and
        /// recomputes each forced mode whose attributes were found, so the HMI is refreshed from
        /// the synchronized values.
        /// </summary>
        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            base.SynchronizedAttributeValueChanged(sender, attribute);

            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                foreach (KeyValuePair<IAttribute, string> kvp in bitParameterMapping)
                {
                    // The handler reads only the attribute, so passing this as sender changes
                    // nothing.
                    OnAttribute_ValueChanged(this, kvp.Key);
                }

                // Same null guards as in Initialize, because each UpdateForceNMode dereferences
                // its pair without checks.
                if (d768Attr != null && d768_1Attr != null && attribute18501 != null)
                {
                    UpdateForce1Mode();
                }
                if (d769Attr != null && d769_1Attr != null && attribute13201 != null)
                {
                    UpdateForce2Mode();
                }
                if (d785Attr != null && d785_1Attr != null && attribute18501 != null)
                {
                    UpdateForce3Mode();
                }
                if (d876Attr != null && d876_1Attr != null && attribute13202 != null)
                {
                    UpdateForce4Mode();
                }
            }
        }

        private void OnForceModeStatus4Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            UpdateForce4Mode();
        }

        protected virtual void OnForceModeStatus2Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            UpdateForce2Mode();
        }

        /// <summary>
        /// Parameter_18501 drives two modes. attribute18501 is known non-null here, so only the
        /// D785 pair needs checking before FORCEMODE3 is recomputed.
        /// </summary>
        protected virtual void OnForceModeStatus1And3Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            UpdateForce1Mode();
            if (d785Attr != null && d785_1Attr != null)
            {
                UpdateForce3Mode();
            }
        }

        /// <summary>
        /// Combines the forward and reverse bits into one ToggleState through GetToggleStateMode
        /// and sends it as FORCEMODE1. With updateUi false it only computes and returns the state.
        /// Callers must ensure both attributes are non-null.
        /// </summary>
        private ToggleState UpdateForce1Mode(bool updateUi = true)
        {
            bool forceForward = d768Attr.AsBoolean();
            bool forceReverse = d768_1Attr.AsBoolean();
            ToggleState forceMode = GetToggleStateMode(forceForward, forceReverse);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE1", forceMode);
            }

            return forceMode;
        }

        /// <summary>
        /// Same as UpdateForce1Mode for the D769 pair, sent as FORCEMODE2.
        /// </summary>
        private ToggleState UpdateForce2Mode(bool updateUi = true)
        {
            bool forceForward = d769Attr.AsBoolean();
            bool forceReverse = d769_1Attr.AsBoolean();
            ToggleState forceMode = GetToggleStateMode(forceForward, forceReverse);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE2", forceMode);
            }

            return forceMode;
        }

        /// <summary>
        /// Same as UpdateForce1Mode for the D785 pair, sent as FORCEMODE3.
        /// </summary>
        private ToggleState UpdateForce3Mode(bool updateUi = true)
        {
            bool forceForward = d785Attr.AsBoolean();
            bool forceReverse = d785_1Attr.AsBoolean();
            ToggleState forceMode = GetToggleStateMode(forceForward, forceReverse);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE3", forceMode);
            }

            return forceMode;
        }

        /// <summary>
        /// Same as UpdateForce1Mode for the D876 pair, sent as FORCEMODE4.
        /// </summary>
        private ToggleState UpdateForce4Mode(bool updateUi = true)
        {
            bool forceForward = d876Attr.AsBoolean();
            bool forceReverse = d876_1Attr.AsBoolean();
            ToggleState forceMode = GetToggleStateMode(forceForward, forceReverse);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE4", forceMode);
            }

            return forceMode;
        }

        /// <summary>
        /// Called both by attribute events and directly during synchronization. Attributes not in
        /// bitParameterMapping are ignored, which includes every attribute after
        /// UnlinkDeviceParameters has cleared the map.
        /// </summary>
        protected void OnAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null && bitParameterMapping != null && bitParameterMapping.ContainsKey(attribute))
            {
                SendInfoToHmi(bitParameterMapping[attribute], attribute.AsBoolean());
            }
        }

        private void Atb_LocalControlEnabledValueChanged(object sender, IAttribute notUsed)
        {
            UpdateUiForLocalControlMode();
        }

        /// <summary>
        /// Only the exact text "Yes" counts as enabled. Any other text, or a null attribute
        /// (Equals(null) is false), sends false.
        /// </summary>
        private void UpdateUiForLocalControlMode()
        {
            bool localControlMode = "Yes".Equals(atb_LocalControlEnabled?.AsString());

            SendInfoToHmi("LOCAL_CONTROL_MODE_UPDATED", localControlMode);
        }

    }
}
