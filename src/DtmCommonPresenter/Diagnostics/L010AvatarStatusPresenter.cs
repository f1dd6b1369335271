/*
 * Extends the base avatar status presenter for a diagnostics panel by binding device-model
 * attributes to HMI updates and by turning panel toggle actions into force-command service calls.
 * Initialize resolves attributes through path strings built from the config template, subscribes
 * to their ValueChanged events and sends their current values at once through SendInfoToHmi.
 * Single bits are sent as booleans under their id, while pairs of forced-mode attributes are
 * combined into a ToggleState and sent under FORCEMODE1 to FORCEMODE6. PerformAction writes
 * two-bit patterns into registers 18501, 13201 and 13202. UnlinkDeviceParameters detaches the
 * handlers and empties both maps before the base teardown, so a later Initialize rebuilds them
 * from scratch.
 */
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using KernelInterfaces.Techno;
using System;
using System.Collections.Generic;
using System.Linq;
using PM = ParametersManager;
using PMA = ParametersManager.Valorizations.Attributes;
using UIMessages = UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Presenter class for L010 Diagnostic device panel.
    /// </summary>
    public class L010AvatarStatusPresenter : AvatarStatusPresenter
    {
        /// <summary>
        /// Template for device configuration.
        /// </summary>
        private const string ConfigPrefix = "CFG#{0}|PRM#{1}|ATB#Value";

        /// <summary>
        /// Constant string for forced mode configuration folder.
        /// </summary>
        private const string ForcedMode = "FORCEDMODE";

        /// <summary>
        /// Mapping from attribute ids to configuration folders.
        /// </summary>
        private Dictionary<string, string> bitAttributeIdMappings = new Dictionary<string, string>
        {
            { "D70", "CONTROL" },
            { "D71", "CONTROL" },
            { "D770", ForcedMode },
            { "D877", ForcedMode },
            { "D814", ForcedMode },
            { "D816", ForcedMode },
            { "D84", "STATUS" },
            { "D90", "STATUS" },
            { "D640", "STATUS" },
            { "D641", "STATUS" },
            { "D88", "STATUS" },
            { "D1043", "STATUS" },
            { "D1042", "STATUS" },
            { "D1110", "STATUS" },
        };

        /// <summary>
        /// Mapping from attributes to attribute ids.
        /// </summary>
        private Dictionary<PMA.IAttribute, string> bitAttributesMapping = new Dictionary<PMA.IAttribute, string>();

        /// <summary>
        /// Mapping from attribute ids to attributes.
        /// </summary>
        private Dictionary<string, PMA.IAttribute> forceModeAttributesMapping = new Dictionary<string, PMA.IAttribute>();

        /// <summary>
        /// List of the attribute ids of force command
        /// </summary>
        private List<string> forceCmdAttributeIdMappings = new List<string>()
        {
            "D768",
            "D768_1",
            "D785",
            "D785_1",
            "D769",
            "D769_1",
            "D813",
            "D813_1",
            "D815",
            "D815_1",
            "D876",
            "D876_1",
        };

        /// <summary>
        /// The attributes of the forced mode 1.
        /// </summary>
        private PMA.IAttribute d768Attr,
            d768_1Attr;

        /// <summary>
        /// The attributes of the forced mode 3.
        /// </summary>
        private PMA.IAttribute d785Attr,
            d785_1Attr;

        /// <summary>
        /// The attribute of the forced command forward.
        /// </summary>
        private PMA.IAttribute attribute18501;

        /// <summary>
        /// The attributes of the forced mode 2.
        /// </summary>
        private PMA.IAttribute d769Attr,
            d769_1Attr;

        /// <summary>
        /// The attributes of the forced mode 5.
        /// </summary>
        private PMA.IAttribute d813Attr,
            d813_1Attr;

        /// <summary>
        /// The attributes of the forced mode 6.
        /// </summary>
        private PMA.IAttribute d815Attr,
            d815_1Attr;

        /// <summary>
        /// The attribute of the forced status forward.
        /// </summary>
        private PMA.IAttribute attribute13201;

        /// <summary>
        /// The attributes of the forced mode 4.
        /// </summary>
        private PMA.IAttribute d876Attr,
            d876_1Attr;

        /// <summary>
        /// The attribute of the forced status backward.
        /// </summary>
        private PMA.IAttribute attribute13202;
        /// <summary>
        /// LOCAL CONTROL: Indica si lo status del panel può eseguire comandi sul device.
        /// - Yes: si, il status può eseguire comandi sul device.
        /// - No: il status al momento è passivo.
        /// </summary>
        private PM.Valorizations.Attributes.IAttribute atb_LocalControlEnabled = null;

        /// <summary>
        /// Metodo di inizializzazione del presenter.
        /// </summary>
        /// <param name="controlsInfo">Le info dei controlli delle diagnostiche.</param>
        /// <returns>Il risultato dell'inizializzazione di base.</returns>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // The base result is what this method returns, whatever the attribute lookups below
            // find or fail to find.
            var result = base.Initialize(controlsInfo);

            // Both update methods call avatarDeviceModel.GetChild without a null check, so they
            // are skipped entirely when there is no model.
            if (this.avatarDeviceModel != null)
            {
                this.UpdateBitParameters();
                this.UpdateForceModeParameters();
            }

            // The null-conditional leaves the field null when there is no model, in which case no
            // handler is attached and the HMI gets no local-control update.
            this.atb_LocalControlEnabled = avatarDeviceModel?.GetChild("CFG#CONFIGURATION|PRM#D1194|ATB#Value") as PMA.IAttribute;
            if (this.atb_LocalControlEnabled != null)
            {
                this.atb_LocalControlEnabled.ValueChanged += this.Atb_LocalControlEnabledValueChanged;
                // Sends the current value at once so the HMI is correct before any change event
                // arrives.
                UpdateUiForLocalControlMode();
            }

            return result;
        }

        /// <summary>
        /// Unlink to the device parameters. This method is called in the unsubscription phase.
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            // Each bit attribute is detached before the map is cleared. UpdateBitParameters skips
            // attributes already in the map, so without this Clear a later Initialize would
            // neither resubscribe them nor send their values.
            if (this.bitAttributesMapping != null)
            {
                this.bitAttributesMapping.ToList().ForEach(bitAttribute =>
                {
                    bitAttribute.Key.ValueChanged -= this.OnGateBitAttribute_ValueChanged;
                });
                this.bitAttributesMapping.Clear();
            }

            // This map holds no subscriptions, but UpdateForceModeParameters skips ids already
            // present, so it must be emptied for a later Initialize to pick up fresh attributes.
            this.forceModeAttributesMapping.Clear();

            // modalità forzata comando avanti
            if (this.attribute18501 != null)
            {
                // This runs whenever the register attribute was found, even when the subscription
                // in UpdateForceModeParameters was skipped because one of the D768 attributes was
                // missing.
                this.attribute18501.ValueChanged -= this.OnForceModeStatus1And3Attribute_ValueChanged;
            }

            // stato modalità forzata comando avanti
            if (this.attribute13201 != null)
            {
                this.attribute13201.ValueChanged -= this.OnForceModeStatus256Attribute_ValueChanged;
            }

            // stato modalità forzata comando indietro
            if (this.attribute13202 != null)
            {
                this.attribute13202.ValueChanged -= this.OnForceModeStatus4Attribute_ValueChanged;
            }

            if (this.atb_LocalControlEnabled != null)
            {
                this.atb_LocalControlEnabled.ValueChanged -= this.Atb_LocalControlEnabledValueChanged;
            }

            // The base teardown runs last, after this class has detached its own handlers.
            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// Performs the action specified.
        /// </summary>
        /// <param name="actionId">The action identifier.</param>
        /// <param name="arguments">The arguments.</param>
        /// <returns> The response of its performing.</returns>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            // Any argument that is not a ToggleState, including null, is treated as INACTIVE, so
            // such a call writes 0 into the targeted bits.
            ToggleState toggleState = ToggleState.INACTIVE;
            if (arguments is ToggleState)
            {
                toggleState = (ToggleState)arguments;
            }

            UiResponseMessage response;
            switch (actionId)
            {
                #region forward command

                case "ExecuteForceForwardCommand":
                    response = new UIMessages.PerformActionRspExt(this.panelId);
                    // Two bits at StartingBit 0 encode three states: ACTIVE gives 1 (bit 0),
                    // INACTIVE gives 0 and any other state gives 2 (bit 1).
                    ushort forwardCommand = (ushort)(toggleState == ToggleState.ACTIVE ? 1 : toggleState == ToggleState.INACTIVE ? 0 : 2);
                    // The `as` cast yields null when the property is missing or is not a string,
                    // and that null is passed on as OwnerId.
                    var ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    // Both the encoded value and the raw toggle state are passed to the service,
                    // and the service's result is not used.
                    this.ExecuteService(new ExecuteServiceArgs()
                    {
                        OwnerId = ownerId,
                        ServiceId = "ForceCommandService",
                        Address = 18501,
                        Value = forwardCommand,
                        StartingBit = 0,
                        ForceCommand = toggleState,
                    });
                    break;

                // Uses the same 1/0/2 encoding as the forward command, but targets status register
                // 13201 at bit 0.
                case "ExecuteForceForwardStatus":
                    response = new UIMessages.PerformActionRspExt(this.panelId);
                    var forwardStatus = (ushort)(toggleState == ToggleState.ACTIVE ? 1 : toggleState == ToggleState.INACTIVE ? 0 : 2);
                    var ownerId2 = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    this.ExecuteService(new ExecuteServiceArgs
                    {
                        OwnerId = ownerId2,
                        ServiceId = "ForceCommandService",
                        Address = 13201,
                        Value = forwardStatus,
                        StartingBit = 0,
                        ForceCommand = toggleState,
                    });
                    break;
                #endregion forward command
                #region backward command

                // This shares register 18501 with the forward command but starts at bit 2, so the
                // same pattern is shifted left by two: ACTIVE gives 4, INACTIVE gives 0 and any
                // other state gives 8.
                case "ExecuteForceReverseCommand":
                    response = new UIMessages.PerformActionRspExt(this.panelId);
                    var reverseCommand = (ushort)(toggleState == ToggleState.ACTIVE ? 4 : toggleState == ToggleState.INACTIVE ? 0 : 8);
                    var ownerId4 = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    this.ExecuteService(new ExecuteServiceArgs()
                    {
                        OwnerId = ownerId4,
                        ServiceId = "ForceCommandService",
                        Address = 18501,
                        Value = reverseCommand,
                        StartingBit = 2,
                        ForceCommand = toggleState,
                    });
                    break;

                // Reverse status has its own register, 13202, so its values start at bit 0 and
                // stay unshifted (1/0/2).
                case "ExecuteForceReverseStatus":
                    response = new UIMessages.PerformActionRspExt(this.panelId);
                    var reverseStatus = (ushort)(toggleState == ToggleState.ACTIVE ? 1 : toggleState == ToggleState.INACTIVE ? 0 : 2);
                    var ownerId5 = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    this.ExecuteService(new ExecuteServiceArgs()
                    {
                        OwnerId = ownerId5,
                        ServiceId = "ForceCommandService",
                        Address = 13202,
                        Value = reverseStatus,
                        StartingBit = 0,
                        ForceCommand = toggleState,
                    });
                    break;
                #endregion backward command
                #region Y switch

                case "ExecuteYSwitchClosedCommand":
                    response = new UIMessages.PerformActionRspExt(this.panelId);
                    {
                        // Register 13201 at StartingBit 6: ACTIVE gives 64 (1 << 6), INACTIVE
                        // gives 0 and any other state gives 128 (1 << 7). That register therefore
                        // carries forward status in bits 0-1 and the Y switch in bits 6-7.
                        var yStatus = (ushort)(toggleState == ToggleState.ACTIVE ? 64 : toggleState == ToggleState.INACTIVE ? 0 : 128);
                        var ownerId6 = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                        this.ExecuteService(new ExecuteServiceArgs()
                        {
                            OwnerId = ownerId6,
                            ServiceId = "ForceCommandService",
                            Address = 13201,
                            Value = yStatus,
                            StartingBit = 6,
                            ForceCommand = toggleState,
                        });
                    }

                    break;
                #endregion Y switch
                #region D switch

                case "ExecuteDSwitchClosedCommand":
                    response = new UIMessages.PerformActionRspExt(this.panelId);
                    {
                        // Register 13201 at StartingBit 8: ACTIVE gives 256 (1 << 8), INACTIVE
                        // gives 0 and any other state gives 512 (1 << 9), next to the
                        // forward-status and Y-switch bits.
                        var dStatus = (ushort)(toggleState == ToggleState.ACTIVE ? 256 : toggleState == ToggleState.INACTIVE ? 0 : 512);

                        var ownerId7 = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                        this.ExecuteService(new ExecuteServiceArgs()
                        {
                            OwnerId = ownerId7,
                            ServiceId = "ForceCommandService",
                            Address = 13201,
                            Value = dStatus,
                            StartingBit = 8,
                            ForceCommand = toggleState,
                        });
                    }

                    break;
                #endregion D switch

                // Action ids not handled above, including unknown ones, go to the base presenter,
                // and its response is returned unchanged.
                default:
                    response = base.PerformAction(actionId, arguments);
                    break;
            }

            // For the force actions the response is built before the service call, so it is
            // returned whatever the call does.
            return response;
        }

        /// <summary>
        /// Method called when a field of the status service has been changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">CHanged attribute.</param>
        protected override void SynchronizedAttributeValueChanged(object sender, PMA.IAttribute attribute)
        {
            // After the base handling, a value equal to SynchronizedYes triggers a full resend.
            // Every mapped bit attribute and every forced mode whose attribute pair exists is
            // pushed to the HMI again.
            base.SynchronizedAttributeValueChanged(sender, attribute);

            if (this.SynchronizedYes.Equals(attribute.AsString()))
            {
                foreach (var bitAttribute in this.bitAttributesMapping)
                {
                    // Passes this presenter as the sender. The handler uses only the attribute,
                    // which is a map key and therefore passes its lookup.
                    this.OnGateBitAttribute_ValueChanged(this, bitAttribute.Key);
                }

                // Each UpdateForceNMode dereferences both of its attributes without checking them,
                // so a mode is refreshed only when both of its attributes were found.
                if (this.d768Attr != null && this.d768_1Attr != null)
                {
                    UpdateForce1Mode();
                }
                if (this.d769Attr != null && this.d769_1Attr != null)
                {
                    UpdateForce2Mode();
                }
                if (this.d785Attr != null && this.d785_1Attr != null)
                {
                    UpdateForce3Mode();
                }
                if (this.d876Attr != null && this.d876_1Attr != null)
                {
                    UpdateForce4Mode();
                }
                if (this.d813Attr != null && this.d813_1Attr != null)
                {
                    UpdateForce5Mode();
                }
                if (this.d815Attr != null && this.d815_1Attr != null)
                {
                    UpdateForce6Mode();
                }
            }
        }

        /// <summary>
        /// Method called when a gate bit attribute has been modified.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">The modified attribute.</param>
        private void OnGateBitAttribute_ValueChanged(object sender, PMA.IAttribute attribute)
        {
            // Attributes not in the map are ignored, including those arriving after
            // UnlinkDeviceParameters has cleared it. The HMI key is the configured id, such as
            // "D84", not the attribute path.
            if (attribute != null && this.bitAttributesMapping != null && this.bitAttributesMapping.ContainsKey(attribute))
            {
                this.SendInfoToHmi(this.bitAttributesMapping[attribute], attribute.AsBoolean());
            }
        }

        /// <summary>
        /// Fired when the attribute of the forced command forward has been modified.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="attribute">The attribute.</param>
        private void OnForceModeStatus1And3Attribute_ValueChanged(object sender, PMA.IAttribute attribute)
        {
            // No null check is needed for mode 1 because this handler is attached only after both
            // D768 attributes were found. Mode 3 has no register subscription of its own, so
            // changes on 18501 refresh it here, and only when the mode 1 subscription was made.
            this.UpdateForce1Mode();
            if (this.d785Attr != null && this.d785_1Attr != null)
            {
                this.UpdateForce3Mode();
            }
        }

        /// <summary>
        /// Fired when the attribute of the forced status forward has been modified.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="attribute">The attribute.</param>
        private void OnForceModeStatus256Attribute_ValueChanged(object sender, PMA.IAttribute attribute)
        {
            // Attached only when both D769 attributes exist. Modes 5 and 6 have no subscription of
            // their own, so changes on register 13201 also refresh each of them whose pair was
            // found.
            this.UpdateForce2Mode();
            if (this.d813Attr != null && this.d813_1Attr != null)
            {
                this.UpdateForce5Mode();
            }
            if (this.d815Attr != null && this.d815_1Attr != null)
            {
                this.UpdateForce6Mode();
            }
        }

        /// <summary>
        /// Fired when the attribute of the forced status backward has been modified.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="attribute">The attribute.</param>
        private void OnForceModeStatus4Attribute_ValueChanged(object sender, PMA.IAttribute attribute)
        {
            // Attached only when both D876 attributes and register 13202 were found, so mode 4's
            // fields are set here.
            this.UpdateForce4Mode();
        }

        /// <summary>
        /// Update parameters involved in the assignation of forced commands and status
        /// </summary>
        private void UpdateForceModeParameters()
        {
            // Each force id is looked up in the FORCEDMODE folder; for example "D768" becomes
            // "CFG#FORCEDMODE|PRM#D768|ATB#Value". Ids that do not resolve are left out of the
            // map, so GetForceModeAttribute returns null for them. The three register attributes
            // after this loop come from the RegParamConfig folder, for example
            // "CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value".
            this.forceCmdAttributeIdMappings.ForEach(id =>
            {
                var attribute = this.avatarDeviceModel.GetChild(
                            string.Format(ConfigPrefix, ForcedMode, id)) as PMA.IAttribute;

                if (attribute != null
                    && !this.forceModeAttributesMapping.ContainsKey(id))
                {
                    this.forceModeAttributesMapping[id] = attribute;
                }
            });

            // force command forward
            this.attribute18501 = this.avatarDeviceModel.GetChild(
                            string.Format(ConfigPrefix, "RegParamConfig", "Parameter_18501")) as PMA.IAttribute;

            // force command status forward
            this.attribute13201 = this.avatarDeviceModel.GetChild(
                            string.Format(ConfigPrefix, "RegParamConfig", "Parameter_13201")) as PMA.IAttribute;

            // force command status backward
            this.attribute13202 = this.avatarDeviceModel.GetChild(
                            string.Format(ConfigPrefix, "RegParamConfig", "Parameter_13202")) as PMA.IAttribute;

            // forward commad mode 1
            this.d768Attr = this.GetForceModeAttribute("D768");
            this.d768_1Attr = this.GetForceModeAttribute("D768_1");
            // Subscribing needs the register as well as both mode attributes, and the immediate
            // update sends the current mode 1 state before any change event arrives.
            if (this.d768Attr != null
                && this.d768_1Attr != null
                && this.attribute18501 != null)
            {
                this.attribute18501.ValueChanged += this.OnForceModeStatus1And3Attribute_ValueChanged;
                this.UpdateForce1Mode();
            }

            // forward commad mode 2
            this.d769Attr = this.GetForceModeAttribute("D769");
            this.d769_1Attr = this.GetForceModeAttribute("D769_1");
            // Mode 2 follows the same pattern with register 13201. That register's handler also
            // refreshes modes 5 and 6, which are resolved further down.
            if (this.d769Attr != null
                && this.d769_1Attr != null
                && this.attribute13201 != null)
            {
                this.attribute13201.ValueChanged += this.OnForceModeStatus256Attribute_ValueChanged;
                this.UpdateForce2Mode();
            }

            // forward command mode 3
            this.d785Attr = this.GetForceModeAttribute("D785");
            this.d785_1Attr = this.GetForceModeAttribute("D785_1");
            // Mode 3 is computed once here without any subscription; later refreshes come only
            // from register 18501's handler or from a synchronization.
            if (this.d785Attr != null
                && this.d785_1Attr != null)
            {
                this.UpdateForce3Mode();
            }

            // backward command mode 4
            this.d876Attr = this.GetForceModeAttribute("D876");
            this.d876_1Attr = this.GetForceModeAttribute("D876_1");
            // Mode 4 is the only backward mode tied to register 13202, through its own handler.
            if (this.d876Attr != null
                && this.d876_1Attr != null
                && this.attribute13202 != null)
            {
                this.attribute13202.ValueChanged += this.OnForceModeStatus4Attribute_ValueChanged;
                this.UpdateForce4Mode();
            }

            // backward command mode 5
            this.d813Attr = this.GetForceModeAttribute("D813");
            this.d813_1Attr = this.GetForceModeAttribute("D813_1");
            // Like mode 3, modes 5 and 6 get one initial update here and are refreshed afterwards
            // only by register 13201's handler or a synchronization.
            if (this.d813Attr != null
                && this.d813_1Attr != null)
            {
                this.UpdateForce5Mode();
            }

            // backward command mode 6
            this.d815Attr = this.GetForceModeAttribute("D815");
            this.d815_1Attr = this.GetForceModeAttribute("D815_1");
            if (this.d815Attr != null
                && this.d815_1Attr != null)
            {
                this.UpdateForce6Mode();
            }
        }

        /// <summary>
        /// Gets the forced mode attribute with the given id, or null when it is not configured.
        /// </summary>
        /// <param name="id">The attribute id.</param>
        /// <returns>The attribute, or null.</returns>
        private PMA.IAttribute GetForceModeAttribute(string id)
        {
            PMA.IAttribute attribute;
            // Returns null for an id absent from the map, which happens when the device model had
            // no attribute for it or the map was cleared by UnlinkDeviceParameters.
            return this.forceModeAttributesMapping.TryGetValue(id, out attribute) ? attribute : null;
        }

        /// <summary>
        /// Update bit parameters.
        /// </summary>
        private void UpdateBitParameters()
        {
            // The dictionary value is the folder and the key is the id, so "D84" becomes
            // "CFG#STATUS|PRM#D84|ATB#Value". The map is keyed by the attribute object, so the
            // ContainsKey check keeps one handler per attribute even if the method runs again
            // before the map is cleared. Each newly mapped attribute also has its current value
            // sent at once.
            this.bitAttributeIdMappings.ToList().ForEach(bitAttribute =>
            {
                var attrDescr = string.Format(ConfigPrefix, bitAttribute.Value, bitAttribute.Key);
                var attr = this.avatarDeviceModel.GetChild(attrDescr) as PMA.IAttribute;

                if (attr != null
                    && !this.bitAttributesMapping.ContainsKey(attr))
                {
                    this.bitAttributesMapping[attr] = bitAttribute.Key;
                    attr.ValueChanged += this.OnGateBitAttribute_ValueChanged;
                    this.SendInfoToHmi(bitAttribute.Key, attr.AsBoolean());
                }
            });
        }

        #region Force mode

        /// <summary>
        /// Reads both D768 attributes as booleans, combines them with GetToggleStateMode and sends
        /// the result as FORCEMODE1 unless updateUi is false. Both fields must be non-null. Every
        /// call in this class uses the default, so the HMI is always updated and the returned mode
        /// is not used.
        /// </summary>
        private ToggleState UpdateForce1Mode(bool updateUi = true)
        {
            bool d768 = d768Attr.AsBoolean(),
                d768_1 = d768_1Attr.AsBoolean();
            ToggleState mode = GetToggleStateMode(d768, d768_1);

            if (updateUi)
                SendInfoToHmi("FORCEMODE1", mode);

            return mode;
        }

        /// <summary>
        /// Mode 2 from the D769 pair, sent as FORCEMODE2. It is called at setup, on changes to
        /// register 13201 and on synchronization.
        /// </summary>
        private ToggleState UpdateForce2Mode(bool updateUi = true)
        {
            bool d769 = d769Attr.AsBoolean(),
                d769_1 = d769_1Attr.AsBoolean();
            ToggleState mode = GetToggleStateMode(d769, d769_1);

            if (updateUi)
                SendInfoToHmi("FORCEMODE2", mode);

            return mode;
        }

        /// <summary>
        /// Mode 3 from the D785 pair, sent as FORCEMODE3. It is refreshed on changes to register
        /// 18501 and on synchronization.
        /// </summary>
        private ToggleState UpdateForce3Mode(bool updateUi = true)
        {
            bool d785 = d785Attr.AsBoolean(),
                d785_1 = d785_1Attr.AsBoolean();
            ToggleState mode = GetToggleStateMode(d785, d785_1);

            if (updateUi)
                SendInfoToHmi("FORCEMODE3", mode);

            return mode;
        }

        /// <summary>
        /// Mode 4 from the D876 pair, sent as FORCEMODE4. It is driven by register 13202's handler
        /// and by synchronization.
        /// </summary>
        private ToggleState UpdateForce4Mode(bool updateUi = true)
        {
            bool d876 = d876Attr.AsBoolean(),
                d876_1 = d876_1Attr.AsBoolean();
            ToggleState mode = GetToggleStateMode(d876, d876_1);

            if (updateUi)
                SendInfoToHmi("FORCEMODE4", mode);

            return mode;
        }

        /// <summary>
        /// Mode 5 from the D813 pair, sent as FORCEMODE5. It is refreshed through register 13201's
        /// handler when both attributes exist.
        /// </summary>
        private ToggleState UpdateForce5Mode(bool updateUi = true)
        {
            bool d813 = d813Attr.AsBoolean(),
                d813_1 = d813_1Attr.AsBoolean();
            ToggleState mode = GetToggleStateMode(d813, d813_1);

            if (updateUi)
                SendInfoToHmi("FORCEMODE5", mode);

            return mode;
        }

        /// <summary>
        /// Mode 6 from the D815 pair, sent as FORCEMODE6. Like mode 5, it is refreshed through
        /// register 13201's handler and by synchronization.
        /// </summary>
        private ToggleState UpdateForce6Mode(bool updateUi = true)
        {
            bool d815 = d815Attr.AsBoolean(),
                d815_1 = d815_1Attr.AsBoolean();
            ToggleState mode = GetToggleStateMode(d815, d815_1);

            if (updateUi)
                SendInfoToHmi("FORCEMODE6", mode);

            return mode;
        }

        #endregion

        #region Local control mode in order to manage supervisor switch

        /// <summary>
        /// Updates the HMI accordingly to the local control mode.
        /// </summary>
        private void Atb_LocalControlEnabledValueChanged(object sender, PM.Valorizations.Attributes.IAttribute notUsed)
        {
            // The attribute passed in is ignored, and the field is read again instead.
            UpdateUiForLocalControlMode();
        }

        /// <summary>
        /// Updates the HMI accordingly to the local control mode.
        /// </summary>
        private void UpdateUiForLocalControlMode()
        {
            // Only the exact, case-sensitive string "Yes" enables local control. A null attribute
            // or any other value, such as "yes" or "No", sends false.
            bool isEnabled = "Yes".Equals(this.atb_LocalControlEnabled?.AsString());
            // The boolean goes out under LOCAL_CONTROL_MODE_UPDATED both at initialization and on
            // each change of the D1194 attribute.
            this.SendInfoToHmi("LOCAL_CONTROL_MODE_UPDATED", isEnabled);
        }

        #endregion
    }
}
