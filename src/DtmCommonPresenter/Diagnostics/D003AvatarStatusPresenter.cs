/*
 * Presents the D003 avatar's status to the HMI and turns HMI toggle actions into force-command
 * service calls. Initialize looks up device attributes by path, registers the plain bit flags in a
 * map keyed by attribute, and pushes their current values. Change events then flow through the
 * handlers below, which either resend a single value or recompute one of four force modes from a
 * pair of boolean attributes. Force modes 1 and 3 are refreshed when attribute 18501 changes and
 * modes 2 and 4 when attribute 13201 changes, and the bits and the force modes whose pairs exist
 * are replayed when the device reports synchronization. PerformAction writes values to addresses
 * 18501 and 13201 through ExecuteService, and UnlinkDeviceParameters removes the bit and
 * force-trigger subscriptions before handing off to the base class.
 */
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using ParametersManager.Valorizations.Attributes;
using System.Collections.Generic;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Status supervision presenter for the D003 avatar.
    /// </summary>
    public class D003AvatarStatusPresenter : AvatarStatusPresenter
    {
        #region Private fields

        /// <summary>
        /// Mapping between bit attributes and HMI bit identifiers.
        /// </summary>
        private Dictionary<IAttribute, string> bitParameterMapping = new Dictionary<IAttribute, string>();

        /// <summary>
        /// D771 attribute.
        /// </summary>
        private IAttribute d771Attr;

        /// <summary>
        /// D771_1 attribute.
        /// </summary>
        private IAttribute d771_1Attr;

        /// <summary>
        /// D772 attribute.
        /// </summary>
        private IAttribute d772Attr;

        /// <summary>
        /// D772_1 attribute.
        /// </summary>
        private IAttribute d772_1Attr;

        /// <summary>
        /// Attribute 18501.
        /// </summary>
        private IAttribute attribute18501;

        /// <summary>
        /// D774 attribute.
        /// </summary>
        private IAttribute d774Attr;

        /// <summary>
        /// D774_1 attribute.
        /// </summary>
        private IAttribute d774_1Attr;

        /// <summary>
        /// D776 attribute.
        /// </summary>
        private IAttribute d776Attr;

        /// <summary>
        /// D776_1 attribute.
        /// </summary>
        private IAttribute d776_1Attr;

        /// <summary>
        /// Attribute 13201.
        /// </summary>
        private IAttribute attribute13201;

        /// <summary>
        /// D527 attribute.
        /// </summary>
        private IAttribute d527Attr;

        /// <summary>
        /// Safe stop status attribute.
        /// </summary>
        private IAttribute safeStopStsAttribute;

        #endregion

        #region Public methods

        /// <summary>
        /// Initializes presenter controls.
        /// </summary>
        /// <param name="controlsInfo">Controls information.</param>
        /// <returns>True if the initialization was successful, false if not.</returns>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // The base initialization runs first and its result is what this method returns; the
            // lookups below run whatever it reported, so a false result still leaves the
            // subscriptions made here in place.
            bool result = base.Initialize(controlsInfo);

            // Called before the D527 block below, which is the first code in this method to read
            // safeStatusParameterMapping.
            InitializeSafeStopStatus();
            GetPropertyValue("CLIENT_OWNER_ID");

            // With no device model none of the attributes below are looked up, so every field
            // stays null and the force-mode updates elsewhere are skipped by their null checks or
            // by never being subscribed.
            if (avatarDeviceModel != null)
            {
                // Each bit flag follows the same steps: resolve the attribute by its CFG|PRM|ATB
                // path, record it in bitParameterMapping under its HMI id, subscribe, then push
                // the current boolean. The map entry is written before subscribing because
                // OnAttribute_ValueChanged ignores any attribute not in the map. A path that gives
                // nothing or a non-IAttribute yields null from the as cast, and that flag is
                // skipped.
                var attribute = avatarDeviceModel.GetChild("CFG#CONTROL|PRM#D497|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    // Indexer assignment rather than Add, so an attribute already in the map has
                    // its id replaced instead of throwing.
                    this.bitParameterMapping[attribute] = "D497";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    this.SendInfoToHmi("D497", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#CONTROL|PRM#D499|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    this.bitParameterMapping[attribute] = "D499";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    this.SendInfoToHmi("D499", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D510|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    this.bitParameterMapping[attribute] = "D510";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    this.SendInfoToHmi("D510", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D511|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    this.bitParameterMapping[attribute] = "D511";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    this.SendInfoToHmi("D511", attribute.AsBoolean());
                }

                // D777 and D775 come from the FORCEDMODE group but are handled as plain bits sent
                // as booleans, unlike the D771 to D776 pairs that feed the force modes.
                attribute = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D777|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    this.bitParameterMapping[attribute] = "D777";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    this.SendInfoToHmi("D777", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D775|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    this.bitParameterMapping[attribute] = "D775";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    this.SendInfoToHmi("D775", attribute.AsBoolean());
                }

                // The same local variable is reused for every lookup, so each block reassigns it
                // before its own null check.
                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D88|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    this.bitParameterMapping[attribute] = "D88";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    this.SendInfoToHmi("D88", attribute.AsBoolean());
                }

                // D527 is kept out of the bit map: its value is a string, sent as is, and it
                // selects which attribute in safeStatusParameterMapping carries the safe stop
                // status.
                this.d527Attr = avatarDeviceModel.GetChild("CFG#CONFIGURATION|PRM#D527|ATB#Value") as IAttribute;

                if (this.d527Attr != null)
                {
                    this.d527Attr.ValueChanged += this.OnSafeGroup_ValueChanged;
                    var value = this.d527Attr.AsString();
                    this.SendInfoToHmi("D527", value);

                    // A D527 value with no entry in the map leaves safeStopStsAttribute null and
                    // sends no SafeStopStatus; OnSafeGroup_ValueChanged can still pick one later
                    // when D527 changes to a mapped value.
                    if (safeStatusParameterMapping.ContainsKey(value))
                    {
                        this.safeStopStsAttribute = safeStatusParameterMapping[value];
                        this.safeStopStsAttribute.ValueChanged += this.OnSafeStopStatus_ValueChanged;
                        // The displayed value is sent here, not the boolean or raw string,
                        // matching what OnSafeStopStatus_ValueChanged sends on later changes.
                        this.SendInfoToHmi("SafeStopStatus", this.safeStopStsAttribute.AsDisplayedValue());
                    }
                }

                // Force mode 1 needs the pair D771 and D771_1 plus attribute 18501. The pair
                // supplies the two booleans UpdateForce1Mode combines, but only 18501 is
                // subscribed, so the shown mode refreshes when 18501 changes or on
                // synchronization, not when D771 or D771_1 change by themselves.
                this.d771Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D771|ATB#Value") as IAttribute;
                this.d771_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D771_1|ATB#Value") as IAttribute;
                this.attribute18501 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value") as IAttribute;

                if (this.d771Attr != null && this.d771_1Attr != null && this.attribute18501 != null)
                {
                    // This single subscription also drives force mode 3, since its handler calls
                    // UpdateForce3Mode when the D772 pair is present. It is made only when the
                    // D771 pair was found, and that handler calls UpdateForce1Mode without a null
                    // check, so this condition is what keeps that call from reading null fields.
                    this.attribute18501.ValueChanged += this.OnForceModeStatus1And3Attribute_ValueChanged;
                    this.UpdateForce1Mode();
                }

                this.d774Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D774|ATB#Value") as IAttribute;
                this.d774_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D774_1|ATB#Value") as IAttribute;
                // Same shape for force mode 2 with D774, D774_1 and attribute 13201, whose handler
                // likewise refreshes mode 4.
                this.attribute13201 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value") as IAttribute;

                if (this.d774Attr != null && this.d774_1Attr != null && this.attribute13201 != null)
                {
                    this.attribute13201.ValueChanged += this.OnForceModeStatus2And4Attribute_ValueChanged;
                    this.UpdateForce2Mode();
                }

                this.d772Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D772|ATB#Value") as IAttribute;
                this.d772_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D772_1|ATB#Value") as IAttribute;
                // Mode 3 reuses attribute18501 from the mode 1 block and adds no subscription of
                // its own; here it only pushes its initial state.
                if (this.d772Attr != null && this.d772_1Attr != null && this.attribute18501 != null)
                {
                    this.UpdateForce3Mode();
                }

                this.d776Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D776|ATB#Value") as IAttribute;
                this.d776_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D776_1|ATB#Value") as IAttribute;

                // Mode 4 likewise reuses attribute13201 and only sends its initial state here.
                if (this.d776Attr != null && this.d776_1Attr != null && this.attribute13201 != null)
                {
                    this.UpdateForce4Mode();
                }
            }

            return result;
        }

        /// <summary>
        /// Unlinks device parameters.
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            // Undoes the bit subscriptions made in Initialize and empties the map, so any event
            // that still arrives is dropped by the ContainsKey guard in OnAttribute_ValueChanged
            // and a later Initialize starts from an empty map.
            if (this.bitParameterMapping != null)
            {
                foreach (var mapping in this.bitParameterMapping)
                {
                    mapping.Key.ValueChanged -= this.OnAttribute_ValueChanged;
                }

                this.bitParameterMapping.Clear();
            }

            // Only the 18501 and 13201 handlers are removed for the force modes, since the D771 to
            // D776 pair attributes were never subscribed.
            if (this.attribute18501 != null)
            {
                this.attribute18501.ValueChanged -= this.OnForceModeStatus1And3Attribute_ValueChanged;
            }

            if (this.attribute13201 != null)
            {
                this.attribute13201.ValueChanged -= this.OnForceModeStatus2And4Attribute_ValueChanged;
            }

            // The base unlink runs last, after this class's own handlers are detached.
            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// Presenter action: Performs a wizard action.
        /// </summary>
        /// <param name="actionId">Identifier of the action to be performed.</param>
        /// <param name="arguments">Arguments of the action to be performed.</param>
        /// <returns>Response of the action</returns>
        public override KernelInterfaces.Techno.UiResponseMessage PerformAction(string actionId, object arguments)
        {
            // Any argument that is not a ToggleState, null included, is treated as Deactivate.
            ToggleState state = ToggleState.Deactivate;
            if (arguments is ToggleState)
            {
                state = (ToggleState)arguments;
            }

            // Each handled action id picks a target address and starting bit, then the toggle
            // state picks the value. ExecuteForceSwicth1Command writes 18501 from bit 0 and
            // ExecuteForceSwicth2Command writes 18501 from bit 8, each with 1, 0 or 2;
            // ExecuteForceSwicth1Status writes 13201 from bit 6 with 4, 0 or 8, and
            // ExecuteForceSwicth2Status writes 13201 from bit 8 with 1, 0 or 2. The case labels
            // must match the incoming ids character for character.
            switch (actionId)
            {
                case "ExecuteForceSwicth1Command":
                    // The response is built from panelId alone before the service call, so its
                    // content does not depend on what ExecuteService does.
                    var rsp = new UIMessagesLibrary.UISpecificMessages.PerformActionRspExt(panelId);
                    switch (state)
                    {
                        case ToggleState.Activate:
                            ushort d771Value = 1;
                            // The owner id is read fresh on every action; the as cast yields null
                            // for any non-string value, and that null is passed on unchanged.
                            var ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

                            ExecuteService(new ExecuteServiceArgs()
                            {
                                OwnerId = ownerId,
                                ServiceId = "ForceCommandService",
                                Address = 18501,
                                Value = d771Value,
                                StartingBit = 0,
                                ForceCommand = state,
                            });
                            break;

                        case ToggleState.Deactivate:
                            ushort d771_1Value = 0;

                            var ownerId1 = GetPropertyValue("CLIENT_OWNER_ID") as string;
                            ExecuteService(new ExecuteServiceArgs()
                            {
                                OwnerId = ownerId1,
                                ServiceId = "ForceCommandService",
                                Address = 18501,
                                Value = d771_1Value,
                                StartingBit = 0,
                                ForceCommand = state,
                            });
                            break;

                        // The default branch covers every ToggleState other than Activate and
                        // Deactivate and sends 2; ForceCommand still carries the actual state, so
                        // the service receives both.
                        default:
                            ushort d771OtherValue = 2;
                            var ownerId2 = GetPropertyValue("CLIENT_OWNER_ID") as string;
                            ExecuteService(new ExecuteServiceArgs()
                            {
                                OwnerId = ownerId2,
                                ServiceId = "ForceCommandService",
                                Address = 18501,
                                Value = d771OtherValue,
                                StartingBit = 0,
                                ForceCommand = state,
                            });
                            break;
                    }

                    return rsp;
                // Unlike the command action, this one writes address 13201 from starting bit 6,
                // with 4 for Activate and 8 for other states, so its values differ from those of
                // ExecuteForceSwicth1Command.
                case "ExecuteForceSwicth1Status":
                    var rsp1 = new UIMessagesLibrary.UISpecificMessages.PerformActionRspExt(panelId);
                    switch (state)
                    {
                        case ToggleState.Activate:
                            ushort d771_1 = 4;
                            var ownerId1 = GetPropertyValue("CLIENT_OWNER_ID") as string;

                            ExecuteService(new ExecuteServiceArgs()
                            {
                                OwnerId = ownerId1,
                                ServiceId = "ForceCommandService",
                                Address = 13201,
                                Value = d771_1,
                                StartingBit = 6,
                                ForceCommand = state,
                            });
                            break;

                        case ToggleState.Deactivate:
                            ushort d771_0 = 0;
                            var ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                            ExecuteService(new ExecuteServiceArgs()
                            {
                                OwnerId = ownerId,
                                ServiceId = "ForceCommandService",
                                Address = 13201,
                                Value = d771_0,
                                StartingBit = 6,
                                ForceCommand = state,
                            });
                            break;

                        default:
                            ushort d771Other = 8;
                            var ownerId2 = GetPropertyValue("CLIENT_OWNER_ID") as string;
                            ExecuteService(new ExecuteServiceArgs()
                            {
                                OwnerId = ownerId2,
                                ServiceId = "ForceCommandService",
                                Address = 13201,
                                Value = d771Other,
                                StartingBit = 6,
                                ForceCommand = state,
                            });
                            break;
                    }

                    return rsp1;

                // Same values as the switch 1 command, 1, 0 and 2, but from starting bit 8 of
                // 18501, which separates it from ExecuteForceSwicth1Command writing the same
                // address from bit 0.
                case "ExecuteForceSwicth2Command":
                    var rsp2 = new UIMessagesLibrary.UISpecificMessages.PerformActionRspExt(panelId);
                    switch (state)
                    {
                        case ToggleState.Activate:
                            ushort d774 = 1;
                            var ownerId1 = GetPropertyValue("CLIENT_OWNER_ID") as string;

                            ExecuteService(new ExecuteServiceArgs()
                            {
                                OwnerId = ownerId1,
                                ServiceId = "ForceCommandService",
                                Address = 18501,
                                Value = d774,
                                StartingBit = 8,
                                ForceCommand = state,
                            });
                            break;

                        case ToggleState.Deactivate:
                            ushort d774_1 = 0;
                            var ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                            ExecuteService(new ExecuteServiceArgs()
                            {
                                OwnerId = ownerId,
                                ServiceId = "ForceCommandService",
                                Address = 18501,
                                Value = d774_1,
                                StartingBit = 8,
                                ForceCommand = state,
                            });

                            break;

                        default:
                            ushort d774Other = 2;
                            var ownerId2 = GetPropertyValue("CLIENT_OWNER_ID") as string;
                            ExecuteService(new ExecuteServiceArgs()
                            {
                                OwnerId = ownerId2,
                                ServiceId = "ForceCommandService",
                                Address = 18501,
                                Value = d774Other,
                                StartingBit = 8,
                                ForceCommand = state,
                            });

                            break;
                    }

                    return rsp2;
                // Writes 13201 from bit 8 with 1, 0 or 2, whereas ExecuteForceSwicth1Status writes
                // the same address from bit 6 with 4, 0 or 8.
                case "ExecuteForceSwicth2Status":
                    var rsp3 = new UIMessagesLibrary.UISpecificMessages.PerformActionRspExt(panelId);
                    switch (state)
                    {
                        case ToggleState.Activate:
                            ushort d774Status1 = 1;
                            var ownerId1 = GetPropertyValue("CLIENT_OWNER_ID") as string;

                            ExecuteService(new ExecuteServiceArgs()
                            {
                                OwnerId = ownerId1,
                                ServiceId = "ForceCommandService",
                                Address = 13201,
                                Value = d774Status1,
                                StartingBit = 8,
                                ForceCommand = state,
                            });
                            break;

                        case ToggleState.Deactivate:
                            ushort d774_0 = 0;
                            var ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                            ExecuteService(new ExecuteServiceArgs()
                            {
                                OwnerId = ownerId,
                                ServiceId = "ForceCommandService",
                                Address = 13201,
                                Value = d774_0,
                                StartingBit = 8,
                                ForceCommand = state,
                            });

                            break;

                        default:
                            ushort d774StatusOther = 2;
                            var ownerId2 = GetPropertyValue("CLIENT_OWNER_ID") as string;
                            ExecuteService(new ExecuteServiceArgs()
                            {
                                OwnerId = ownerId2,
                                ServiceId = "ForceCommandService",
                                Address = 13201,
                                Value = d774StatusOther,
                                StartingBit = 8,
                                ForceCommand = state,
                            });

                            break;
                    }

                    return rsp3;

                // Unknown action ids go to the base class, whose response is returned as is.
                default:
                    return base.PerformAction(actionId, arguments);
            }
        }
        #endregion

        #region Overriden protected methods

        /// <summary>
        /// Updates avatar from device parameter.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">The attribute.</param>
        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            // The base handler runs first; the replay below only happens when the attribute's
            // string equals SynchronizedYes, and any other value leaves the HMI as it was.
            base.SynchronizedAttributeValueChanged(sender, attribute);

            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                // Replays each mapped bit through OnAttribute_ValueChanged, passing this presenter
                // as sender, so the HMI receives the current booleans after the device
                // synchronizes.
                foreach (var mapping in this.bitParameterMapping)
                {
                    this.OnAttribute_ValueChanged(this, mapping.Key);
                }

                // Only the pair attributes are checked here, not 18501 or 13201, so a mode whose
                // pair exists is refreshed even when its trigger attribute was not found during
                // Initialize.
                if (this.d771Attr != null && this.d771_1Attr != null)
                {
                    this.UpdateForce1Mode();
                }

                if (this.d774Attr != null && this.d774_1Attr != null)
                {
                    this.UpdateForce2Mode();
                }

                if (this.d772Attr != null && this.d772_1Attr != null)
                {
                    this.UpdateForce3Mode();
                }

                if (this.d776Attr != null && this.d776_1Attr != null)
                {
                    this.UpdateForce4Mode();
                }
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Called when safeGroup changed on device.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">The attribute.</param>
        private void OnSafeGroup_ValueChanged(object sender, IAttribute attribute)
        {
            // The attribute's current string is the key into safeStatusParameterMapping.
            var value = attribute.AsString();
            // The status attribute is swapped only when the new value is mapped and maps to a
            // different attribute than the one held; an unmapped value keeps the previous one, and
            // the same attribute is not subscribed twice.
            if (safeStatusParameterMapping.ContainsKey(value) && this.safeStopStsAttribute != safeStatusParameterMapping[value])
            {
                if (this.safeStopStsAttribute != null)
                {
                    // The old status attribute is detached before the new one is attached, so
                    // within this class only one status attribute drives SafeStopStatus at a time.
                    this.safeStopStsAttribute.ValueChanged -= this.OnSafeStopStatus_ValueChanged;
                }

                this.safeStopStsAttribute = safeStatusParameterMapping[value];
                this.safeStopStsAttribute.ValueChanged += this.OnSafeStopStatus_ValueChanged;
                this.SendInfoToHmi("SafeStopStatus", this.safeStopStsAttribute.AsDisplayedValue());
            }

            // The raw D527 string is sent on every change, mapped or not, under the id of the
            // attribute's parent rather than a fixed key.
            this.SendInfoToHmi(attribute.Parent.Id, attribute.AsString());
        }

        /// <summary>
        /// Called when safetystop status changed on device.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">The attribute.</param>
        private void OnSafeStopStatus_ValueChanged(object sender, IAttribute attribute)
        {
            // Sends the displayed form of whichever status attribute is currently subscribed.
            this.SendInfoToHmi("SafeStopStatus", attribute.AsDisplayedValue());
        }

        /// <summary>
        /// Called when status of a device parameter changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">The attribute.</param>
        private void OnAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            // Attributes missing from the map, including every one after UnlinkDeviceParameters
            // clears it, are ignored; for a mapped one the boolean is sent under its HMI id, so
            // D510 turning true sends true under "D510".
            if (attribute != null && this.bitParameterMapping != null && this.bitParameterMapping.ContainsKey(attribute))
            {
                this.SendInfoToHmi(this.bitParameterMapping[attribute], attribute.AsBoolean());
            }   
        }

        /// <summary>
        /// Called when the forceModeStatus2&4 parameter value changes.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="attribute">Attribute.</param>
        private void OnForceModeStatus2And4Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            // Mode 2 needs no null check because this handler is attached only when D774, D774_1
            // and 13201 were all found; mode 4 is checked because its pair may be missing.
            this.UpdateForce2Mode();
            if (this.d776Attr != null && this.d776_1Attr != null)
            {
                this.UpdateForce4Mode();
            }
        }

        /// <summary>
        /// Called when the forceModeStatus1&3 parameter value changes.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="attribute">Attribute.</param>
        private void OnForceModeStatus1And3Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            // Mode 1 is called unguarded for the same reason: this handler is attached to 18501
            // only after D771 and D771_1 were found, while mode 3 depends on its own pair and is
            // guarded.
            this.UpdateForce1Mode();
            if (this.d772Attr != null && this.d772_1Attr != null)
            {
                this.UpdateForce3Mode();
            }
        }

        /// <summary>
        /// Update the Force switches 1 UI.
        /// </summary>
        /// <param name="updateUi">updateUI or not.</param>
        /// <returns>force mode 1.</returns>
        private ToggleState UpdateForce1Mode(bool updateUi = true)
        {
            // Both pair attributes must be non-null, which every caller checks first.
            // GetToggleStateMode turns the two booleans into one ToggleState, which is sent under
            // FORCEMODE1 and returned.
            var d771Value = this.d771Attr.AsBoolean();
            var d771_1Value = this.d771_1Attr.AsBoolean();

            var mode = this.GetToggleStateMode(d771Value, d771_1Value);
            // Every call in this class uses the default true, so the HMI is always updated;
            // passing false would only compute and return the mode.
            if (updateUi)
            {
                this.SendInfoToHmi("FORCEMODE1", mode);
            }

            return mode;
        }

        /// <summary>
        /// Update the Force switches 2 UI.
        /// </summary>
        /// <param name="updateUi">updateUI or not.</param>
        /// <returns>force mode 2.</returns>
        private ToggleState UpdateForce2Mode(bool updateUi = true)
        {
            // Same as mode 1 but for the D774 pair, sent under FORCEMODE2; only reached once the
            // pair is known to be non-null.
            var d774Value = this.d774Attr.AsBoolean();
            var d774_1Value = this.d774_1Attr.AsBoolean();
            var mode = this.GetToggleStateMode(d774Value, d774_1Value);
            if (updateUi)
            {
                this.SendInfoToHmi("FORCEMODE2", mode);
            }

            return mode;
        }

        /// <summary>
        /// Update the Force switches 3 UI.
        /// </summary>
        /// <param name="updateUi">updateUI or not.</param>
        /// <returns>force mode 3.</returns>
        private ToggleState UpdateForce3Mode(bool updateUi = true)
        {
            // Reads the D772 pair and sends under FORCEMODE3; it shares the 18501 trigger with
            // mode 1.
            var d772Value = this.d772Attr.AsBoolean();
            var d772_1Value = this.d772_1Attr.AsBoolean();
            var mode = this.GetToggleStateMode(d772Value, d772_1Value);
            if (updateUi)
            {
                this.SendInfoToHmi("FORCEMODE3", mode);
            }

            return mode;
        }

        /// <summary>
        /// Update the Force switches 4 UI.
        /// </summary>
        /// <param name="updateUi">updateUI or not.</param>
        /// <returns>force mode 4.</returns>
        private ToggleState UpdateForce4Mode(bool updateUi = true)
        {
            // Reads the D776 pair and sends under FORCEMODE4; it shares the 13201 trigger with
            // mode 2.
            var d776Value = this.d776Attr.AsBoolean();
            var d776_1Value = this.d776_1Attr.AsBoolean();
            var mode = this.GetToggleStateMode(d776Value, d776_1Value);
            if (updateUi)
            {
                this.SendInfoToHmi("FORCEMODE4", mode);
            }

            return mode;
        }
        #endregion
    }
}
