/*
 * Mirrors attributes of the avatar device model into HMI panel fields, and turns two panel force
 * actions into ForceCommandService requests. Initialize looks up attributes by configuration path,
 * subscribes to their ValueChanged events and sends each current value once. The handlers send
 * later changes, SynchronizedAttributeValueChanged resends everything once the sync attribute
 * reads SynchronizedYes, and UnlinkDeviceParameters removes the subscriptions. Four boolean
 * attributes are tracked through bitParameterMapping. Each of the two force modes combines two
 * boolean attributes into one toggle state, which is refreshed when its register parameter
 * changes.
 */
#region

using System.Collections.Generic;
using DtmCommonShared.Common;
using System;
using DtmCommonShared.Diagnostics;
using ParametersManager.Valorizations.Attributes;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

#endregion

namespace DtmCommonPresenter.Diagnostics {
    public class D001AvatarStatusPresenter : AvatarStatusPresenter {
        /// <summary>
        /// Maps each subscribed boolean attribute to the HMI key it is sent under.
        /// OnAttribute_ValueChanged ignores attributes that are not in it, and
        /// UnlinkDeviceParameters empties it after detaching the handlers.
        /// </summary>
        protected Dictionary<IAttribute, string> bitParameterMapping = new Dictionary<IAttribute, string>();
        /// <summary>
        /// Force mode 1 inputs: UpdateForce1Mode reads d768Attr and d768_1Attr together, and a
        /// change of attribute18501 triggers it. The handler is attached only when all three are
        /// non-null.
        /// </summary>
        private IAttribute d768Attr;
        private IAttribute d768_1Attr;
        private IAttribute attribute18501; 
        /// <summary>
        /// Force mode 2 inputs, wired the same way: d769Attr and d769_1Attr are read, and
        /// attribute13201 triggers the update.
        /// </summary>
        private IAttribute d769Attr;
        private IAttribute d769_1Attr;
        private IAttribute attribute13201;

        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo) {
            var retVal = base.Initialize(controlsInfo);
            var clientOwnerId = GetPropertyValue("CLIENT_OWNER_ID");

            // Without a device model nothing is subscribed, and the base result is still returned.
            if (avatarDeviceModel != null) {
                var attribute = avatarDeviceModel.GetChild("CFG#CONTROL|PRM#D70|ATB#Value");
                // Each path is skipped unless GetChild resolves it to an IAttribute, so a
                // parameter that is absent leaves no mapping entry and sends nothing.
                if (attribute is IAttribute)
                {
                    bitParameterMapping[attribute as IAttribute] = "D70";
                    (attribute as IAttribute).ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D70", (attribute as IAttribute).AsBoolean());
                }
              
                attribute = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D770|ATB#Value");
                if (attribute is IAttribute)
                {
                    bitParameterMapping[attribute as IAttribute] = "D770";
                    (attribute as IAttribute).ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D770", (attribute as IAttribute).AsBoolean());
                }

             
                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D84|ATB#Value");
                if (attribute is IAttribute)
                {
                    bitParameterMapping[attribute as IAttribute] = "D84";
                    (attribute as IAttribute).ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D84", (attribute as IAttribute).AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D88|ATB#Value");
                if (attribute is IAttribute)
                {
                    bitParameterMapping[attribute as IAttribute] = "D88";
                    (attribute as IAttribute).ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D88", (attribute as IAttribute).AsBoolean());
                }

  
                // The three lookups use as-casts, so any missing path yields null. Force mode 1 is
                // then left unwired instead of failing later in UpdateForce1Mode, which
                // dereferences these fields without checks.
                d768Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D768|ATB#Value") as IAttribute;
                d768_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D768_1|ATB#Value") as IAttribute;
                attribute18501  = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value") as IAttribute;
              
                if (d768Attr != null && d768_1Attr != null && attribute18501 != null) {
                    // Only the change of parameter 18501 is subscribed. A change to D768 or D768_1
                    // alone reaches the HMI at the next 18501 change or the next synchronization.
                    attribute18501.ValueChanged += OnForceModeStatus1Attribute_ValueChanged;
                    UpdateForce1Mode();
                }
              
                d769Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D769|ATB#Value") as IAttribute;
                d769_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D769_1|ATB#Value") as IAttribute;
                attribute13201  = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value") as IAttribute;
                if (d769Attr != null && d769_1Attr != null && attribute13201 != null) {
                    attribute13201.ValueChanged += OnForceModeStatus2Attribute_ValueChanged;
                    UpdateForce2Mode();
                }
             
            }

            return retVal;
        }

        protected override void UnlinkDeviceParameters() {
            if (bitParameterMapping != null) {
                foreach (var mapping in bitParameterMapping) {
                    mapping.Key.ValueChanged -= OnAttribute_ValueChanged;
                }
                // After clearing, a later synchronization resends no bit values until Initialize
                // fills the map again.
                bitParameterMapping.Clear();
            }
            if (attribute18501 != null) {
                attribute18501.ValueChanged -= OnForceModeStatus1Attribute_ValueChanged;
            }
            if (attribute13201 != null) {
                attribute13201.ValueChanged -= OnForceModeStatus2Attribute_ValueChanged;
            }

            base.UnlinkDeviceParameters();
        }

        public override UiResponseMessage PerformAction(string actionId, object arguments) {
            var toggleState = ToggleState.None;
            if (arguments is ToggleState) {
                toggleState = (ToggleState)arguments;
            }
            UiResponseMessage response;
            switch (actionId) {
                case "ExecuteForceForwardCommand":

                    response = new PerformActionRspExt(panelId);
                    // The ToggleState sets the register value: High gives 1, None gives 0, and any
                    // other state gives 2. Arguments that are not a ToggleState count as None, so
                    // they write 0.
                    ushort value = toggleState == ToggleState.High ? (ushort)1 : toggleState == ToggleState.None ? (ushort)0 : (ushort)2;
                    var clientOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(new ExecuteServiceArgs() { OwnerId = clientOwnerId, ServiceId = "ForceCommandService", Address = 18501, Value = value});
                    break;
                case "ExecuteForceForwardStatus":
                    response = new PerformActionRspExt(panelId);
                    value = toggleState == ToggleState.High ? (ushort)1 : toggleState == ToggleState.None ? (ushort)0 : (ushort)2;
                    clientOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                    // Same conversion as above, written to address 13201 instead of 18501.
                    ExecuteService(new ExecuteServiceArgs() { OwnerId = clientOwnerId, ServiceId = "ForceCommandService", Address = 13201, Value = value});
                    break;
                default:
                    // Any other action goes to the base presenter, and its response is returned
                    // unchanged.
                    response = base.PerformAction(actionId, arguments);
                    break;
            }
            return response;
        }

        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute) {
            base.SynchronizedAttributeValueChanged(sender, attribute);
            // All current values are resent only when synchronization reports SynchronizedYes. The
            // same null checks as in Initialize keep unwired force modes out of the resend.
            if (SynchronizedYes.Equals(attribute.AsString())) {
                foreach (var mapping in bitParameterMapping) {
                    OnAttribute_ValueChanged(this, mapping.Key);
                }
                if (d768Attr != null && d768_1Attr != null && attribute18501 != null) {
                    UpdateForce1Mode();
                }
                if (d769Attr != null && d769_1Attr != null && attribute13201 != null) {
                    UpdateForce2Mode();
                }
            }
        }
        protected void OnAttribute_ValueChanged(object sender, IAttribute attribute) {
            // Events from attributes that are no longer mapped, for example after unlinking, fall
            // through this check and send nothing.
            if (attribute != null && bitParameterMapping != null && bitParameterMapping.ContainsKey(attribute)) {
                SendInfoToHmi(bitParameterMapping[attribute], attribute.AsBoolean());
            }
        }

        private void OnForceModeStatus2Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            UpdateForce2Mode();
        }

        private void OnForceModeStatus1Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            UpdateForce1Mode();
        }

        /// <summary>
        /// Reads both boolean attributes at call time and sends, under FORCEMODE1, the ToggleState
        /// that GetToggleStateMode derives from the pair.
        /// </summary>
        private void UpdateForce1Mode()
        {
            var isD768 = d768Attr.AsBoolean();
            var isD768_1 = d768_1Attr.AsBoolean();
            ToggleState toggleState = GetToggleStateMode(isD768, isD768_1);
            SendInfoToHmi("FORCEMODE1", toggleState);
        }
        /// <summary>
        /// Same as UpdateForce1Mode, using the D769 pair and the FORCEMODE2 key.
        /// </summary>
        private void UpdateForce2Mode()
        {
            var isD769 = d769Attr.AsBoolean();
            var isD769_1 = d769_1Attr.AsBoolean();
            ToggleState toggleState = GetToggleStateMode(isD769, isD769_1);
            SendInfoToHmi("FORCEMODE2", toggleState);
        }
    }
}
