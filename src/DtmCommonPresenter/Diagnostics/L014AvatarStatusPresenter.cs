/*
 * Presents a device model's status to the HMI. It binds named attributes of avatarDeviceModel,
 * pushes their current values through SendInfoToHmi, and re-sends them on each ValueChanged event
 * it subscribes to. After the base Initialize it resolves sixteen bit attributes keyed by
 * parameter id, eight forced modes each read from a pair of attributes, and the local control flag
 * D1194. PerformAction turns eight force actions into ForceCommandService calls that write two-bit
 * codes at address 18501 or 13201, and changes of the Parameter_18501 and Parameter_13201
 * attributes re-evaluate the forced modes. UnlinkDeviceParameters removes these handlers before
 * the base unlinks, and a SynchronizedYes notification replays every bound bit and forced mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations.Attributes;
using UIMessagesLibrary.UISpecificMessages;
using DevValAttribute = ParametersManager.Valorizations.Attributes.IAttribute;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Class for a L014 Avatar status presenter.
    /// </summary>
    /// <seealso cref="DtmCommonPresenter.Diagnostics.AvatarStatusPresenter" />
    public class L014AvatarStatusPresenter : AvatarStatusPresenter
    {

        #region Attributes

        /// <summary>
        /// Composite path to an attribute's value: {0} is the configuration group and {1} the
        /// parameter id, so group FORCEDMODE and id D780 give CFG#FORCEDMODE|PRM#D780|ATB#Value.
        /// </summary>
        private const string ConfigPrefix = "CFG#{0}|PRM#{1}|ATB#Value";

        /// <summary>
        /// Configuration group that UpdateForceModeParameters uses for every id in
        /// forceCmdAttributeIdMappings.
        /// </summary>
        private const string ForcedMode = "FORCEDMODE";

        /// <summary>
        /// Configuration attribute mapping.
        /// Key : BitAttribute Id.
        /// Value : Flag of attributes.
        /// </summary>
        private Dictionary<string, string> bitAttributeIdMappings = new Dictionary<string, string>
        {
            { "D347",  "CONTROL" },
            { "D348",  "CONTROL" },
            { "D644",  "CONTROL" },
            { "D353",  "CONTROL" },
            { "D810",  "FORCEDMODE" },
            { "D812",  "FORCEDMODE" },
            { "D822",  "FORCEDMODE" },
            { "D824",  "FORCEDMODE" },
            { "D349",  "STATUS" },
            { "D350",  "STATUS" },
            { "D642",  "STATUS" },
            { "D643",  "STATUS" },
            { "D88",   "STATUS" },
            { "D1043", "STATUS" },
            { "D1042", "STATUS" },
            { "D1110", "STATUS" }
        };

        /// <summary>
        /// Reverse of bitAttributeIdMappings, holding only the attributes actually found: resolved
        /// attribute to its parameter id. OnGateBitAttribute_ValueChanged uses the id as the HMI
        /// key, and UnlinkDeviceParameters walks the keys to unsubscribe. An id whose attribute is
        /// missing from the model has no entry.
        /// </summary>
        private Dictionary<DevValAttribute, string> bitAttributesMapping = new Dictionary<DevValAttribute, string>();


        /// <summary>
        /// Parameter id to resolved attribute for each id in forceCmdAttributeIdMappings; the value
        /// is null when the model has no such child. Non-null entries survive a repeated
        /// UpdateForceModeParameters, and UnlinkDeviceParameters empties the map.
        /// </summary>
        private Dictionary<string, DevValAttribute> forceModeAttributesMapping = new Dictionary<string, DevValAttribute>();

        /// <summary>
        /// Ids read in pairs, base id and its _1 variant, in forced-mode order 1 to 8: D780 for
        /// mode 1, D809 for 2, D781 for 3, D811 for 4, D783 for 5, D821 for 6, D782 for 7 and D823
        /// for 8.
        /// </summary>
        private List<string> forceCmdAttributeIdMappings = new List<string>
        {
            "D780",
            "D780_1",
            "D809",
            "D809_1",
            "D781",
            "D781_1",
            "D811",
            "D811_1",
            "D783",
            "D783_1",
            "D821",
            "D821_1",
            "D782",
            "D782_1",
            "D823",
            "D823_1"
        };


        /// <summary>
        /// Cached attributes for the forced-mode pairs, filled from forceModeAttributesMapping in
        /// UpdateForceModeParameters. Each UpdateForceNMode calls AsBoolean on both attributes of
        /// its pair without a null test, so every caller checks the pair first.
        /// </summary>
        private DevValAttribute d780Attr;

        private DevValAttribute d780_1Attr;

        private DevValAttribute d781Attr;


        private DevValAttribute d781_1Attr;

        private DevValAttribute d783Attr;

        private DevValAttribute d783_1Attr;

        private DevValAttribute d782Attr;

        private DevValAttribute d782_1Attr;

        /// <summary>
        /// Value of Parameter_18501 in RegParamConfig. Its ValueChanged re-evaluates forced modes
        /// 1, 3, 5 and 7, and it is subscribed only when the mode 1 pair is also present.
        /// </summary>
        private DevValAttribute attribute18501;

        private DevValAttribute d809Attr;

        private DevValAttribute d809_1Attr;

        private DevValAttribute d811Attr;

        private DevValAttribute d811_1Attr;

        private DevValAttribute d821Attr;
        private DevValAttribute d821_1Attr;

        private DevValAttribute d823Attr;

        private DevValAttribute d823_1Attr;

        /// <summary>
        /// Value of Parameter_13201 in RegParamConfig. Its ValueChanged re-evaluates forced modes
        /// 2, 4, 6 and 8, and it is subscribed only when the mode 2 pair is also present.
        /// </summary>
        private DevValAttribute attribute13201;

        /// <summary>
        /// D1194 from the CONFIGURATION group; a string value of exactly Yes means local control is
        /// enabled, as tested in UpdateUiForLocalControlMode.
        /// </summary>
        private DevValAttribute atb_LocalControlEnabled;
        #endregion

        #region Presenter adapter methods

        /// <inheritdoc />
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // The base setup runs first, and its result is returned unchanged whatever this
            // override manages to bind.
            var isInitialized = base.Initialize(controlsInfo);

            // Without a device model no bit or forced-mode attribute is bound, and the dNNN fields
            // and both register fields stay null.
            if (avatarDeviceModel != null)
            {
                UpdateBitParameters();
                UpdateForceModeParameters();
            }

            // The null-conditional lookup lets this step run even without a model; the flag then
            // stays null and no handler is attached.
            atb_LocalControlEnabled = avatarDeviceModel?.GetChild("CFG#CONFIGURATION|PRM#D1194|ATB#Value") as DevValAttribute;
            if (atb_LocalControlEnabled != null)
            {
                atb_LocalControlEnabled.ValueChanged += Atb_LocalControlEnabledValueChanged;
                // Sends the current local control state once, so the HMI does not wait for the
                // first change.
                UpdateUiForLocalControlMode();
            }

            return isInitialized;
        }

        /// <inheritdoc />
        /// <summary>
        /// Unlinks the device parameters.
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            // Each subscribed bit attribute loses its handler before the map is cleared, so a
            // later Initialize can subscribe again without doubled events; ToList gives a List
            // copy, which offers ForEach.
            if (bitAttributesMapping != null)
            {
                bitAttributesMapping.ToList()
                                    .ForEach(bitAttribute => { bitAttribute.Key.ValueChanged -= OnGateBitAttribute_ValueChanged; });
                bitAttributesMapping.Clear();
            }

            // Only the map is cleared here; the dNNN fields keep the previous attributes until
            // UpdateForceModeParameters reassigns them.
            forceModeAttributesMapping.Clear();

            // Removing a handler that was never added, for example when the mode 1 pair was
            // missing, leaves the event unchanged.
            if (attribute18501 != null)
            {
                attribute18501.ValueChanged -= OnForceModeStatus1357Attribute_ValueChanged;
            }

            if (attribute13201 != null)
            {
                attribute13201.ValueChanged -= OnForceModeStatus2468Attribute_ValueChanged;
            }

            if (atb_LocalControlEnabled != null)
            {
                atb_LocalControlEnabled.ValueChanged -= Atb_LocalControlEnabledValueChanged;
            }

            // The base unlink runs last, after this class has detached its own handlers.
            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// Any change of D1194 re-sends the whole local control state; the attribute argument is
        /// ignored.
        /// </summary>
        private void Atb_LocalControlEnabledValueChanged(object sender, ParametersManager.Valorizations.Attributes.IAttribute notUsed)
        {
            UpdateUiForLocalControlMode();
        }

        /// <inheritdoc />
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            UiResponseMessage response = null;
            // The default holds when arguments is not a boxed ToggleState, and every force case
            // still passes it on as ForceCommand.
            var toggleState = default(ToggleState);
            var toggleArgs = arguments as ToggleState?;

            if (toggleArgs != null)
            {
                toggleState = (ToggleState)toggleArgs;
            }

            // Each force case writes a two-bit code through ForceCommandService. SET gives 1 <<
            // StartingBit, RESET gives 2 << StartingBit, and anything else gives 0. For example,
            // StartingBit 12 gives SET 0x1000 and RESET 0x2000. Commands go to address 18501 at
            // bits 0, 2, 4 and 6, and status forces go to 13201 at bits 4, 6, 12 and 14.
            switch (actionId)
            {
                case "ExecuteForceForwardHSCommand":
                    response = new PerformActionRspExt(panelId);
                    // Forward HS uses bits 0 and 1 at 18501: SET sends 1, RESET sends 2.
                    ushort forwardHSCommand = (ushort)(toggleState == ToggleState.SET ? 1 : toggleState == ToggleState.RESET ? 2 : 0);
                    // The owner id is read again on every call; the as cast yields null when the
                    // property is not a string, and that null is passed on as OwnerId.
                    string ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

                    // The response object already exists and is returned whatever ExecuteService
                    // does, because its result is not inspected here.
                    ExecuteService(new ExecuteServiceArgs()
                    {
                        OwnerId = ownerId,
                        ServiceId = "ForceCommandService",
                        Address = 18501,
                        Value = forwardHSCommand,
                        StartingBit = 0,
                        ForceCommand = toggleState
                    });

                    break;
                case "ExecuteForceForwardLSCommand":
                    response = new PerformActionRspExt(panelId);
                    // Forward LS uses bits 4 and 5 at 18501: SET 0x10, RESET 0x20.
                    ushort forwardLSCommand = (ushort)(toggleState == ToggleState.SET ? 0x10 : toggleState == ToggleState.RESET ? 0x20 : 0);
                    string ownerIdDeviceInfo = GetPropertyValue("CLIENT_OWNER_ID") as string;

                    ExecuteService(new ExecuteServiceArgs()
                    {
                        OwnerId = ownerIdDeviceInfo,
                        ServiceId = "ForceCommandService",
                        Address = 18501,
                        Value = forwardLSCommand,
                        StartingBit = 4,
                        ForceCommand = toggleState
                    });

                    break;
                case "ExecuteForceReverseHSCommand":
                    response = new PerformActionRspExt(panelId);
                    // Reverse HS uses bits 2 and 3 at 18501: SET 0x04, RESET 0x08.
                    ushort intReverseHSCommand = (ushort)(toggleState == ToggleState.SET ? 0x04 : toggleState == ToggleState.RESET ? 0x08 : 0);
                    string ownerIdReverseHS = GetPropertyValue("CLIENT_OWNER_ID") as string;

                    ExecuteService(new ExecuteServiceArgs()
                    {
                        OwnerId = ownerIdReverseHS,
                        ServiceId = "ForceCommandService",
                        Address = 18501,
                        Value = intReverseHSCommand,
                        StartingBit = 2,
                        ForceCommand = toggleState
                    });

                    break;
                case "ExecuteForceReverseLSCommand":
                    response = new PerformActionRspExt(panelId);
                    // Reverse LS uses bits 6 and 7 at 18501: SET 0x40, RESET 0x80.
                    ushort intReverseLSCommand = (ushort)(toggleState == ToggleState.SET ? 0x40 : toggleState == ToggleState.RESET ? 0x80 : 0);
                    string ownerIdReverseLS = GetPropertyValue("CLIENT_OWNER_ID") as string;

                    ExecuteService(new ExecuteServiceArgs()
                    {
                        OwnerId = ownerIdReverseLS,
                        ServiceId = "ForceCommandService",
                        Address = 18501,
                        Value = intReverseLSCommand,
                        StartingBit = 6,
                        ForceCommand = toggleState
                    });

                    break;
                case "ExecuteForceForwardLSStatus":
                    response = new PerformActionRspExt(panelId);
                    // The status variants have the same shape at address 13201; forward LS status
                    // uses bits 4 and 5 there.
                    ushort intForwardLSCommandStatus2 = (ushort)(toggleState == ToggleState.SET ? 0x10 : toggleState == ToggleState.RESET ? 0x20 : 0);
                    string ownerIdForwardLSStatus = GetPropertyValue("CLIENT_OWNER_ID") as string;

                    ExecuteService(new ExecuteServiceArgs()
                    {
                        OwnerId = ownerIdForwardLSStatus,
                        ServiceId = "ForceCommandService",
                        Address = 13201,
                        Value = intForwardLSCommandStatus2,
                        StartingBit = 4,
                        ForceCommand = toggleState
                    });

                    break;
                case "ExecuteForceForwardHSStatus":
                    response = new PerformActionRspExt(panelId);
                    // Forward HS status uses bits 6 and 7 at 13201: SET 0x40, RESET 0x80.
                    ushort intForwardHSCommandStatus2 = (ushort)(toggleState == ToggleState.SET ? 0x40 : toggleState == ToggleState.RESET ? 0x80 : 0);
                    string ownerIdForwardHSStatus = GetPropertyValue("CLIENT_OWNER_ID") as string;

                    ExecuteService(new ExecuteServiceArgs()
                    {
                        OwnerId = ownerIdForwardHSStatus,
                        ServiceId = "ForceCommandService",
                        Address = 13201,
                        Value = intForwardHSCommandStatus2,
                        StartingBit = 6,
                        ForceCommand = toggleState
                    });

                    break;
                case "ExecuteForceReverseLSStatus":
                    response = new PerformActionRspExt(panelId);
                    ushort intReverseLSCommandStatus2 = (ushort)(toggleState == ToggleState.SET ? 0x1000 : toggleState == ToggleState.RESET ? 0x2000 : 0);
                    string ownerIdReverseLSStatus = GetPropertyValue("CLIENT_OWNER_ID") as string;

                    ExecuteService(new ExecuteServiceArgs()
                    {
                        OwnerId = ownerIdReverseLSStatus,
                        ServiceId = "ForceCommandService",
                        Address = 13201,
                        Value = intReverseLSCommandStatus2,
                        StartingBit = 12,
                        ForceCommand = toggleState
                    });

                    break;
                case "ExecuteForceReverseHSStatus":
                    response = new PerformActionRspExt(panelId);
                    // Reverse HS status uses the top two bits at 13201: SET 0x4000, RESET 0x8000.
                    ushort intReverseHSCommandStatus2 = (ushort)(toggleState == ToggleState.SET ? 0x4000 : toggleState == ToggleState.RESET ? 0x8000 : 0);
                    string ownerIdReverseHSStatus = GetPropertyValue("CLIENT_OWNER_ID") as string;

                    ExecuteService(new ExecuteServiceArgs()
                    {
                        OwnerId = ownerIdReverseHSStatus,
                        ServiceId = "ForceCommandService",
                        Address = 13201,
                        Value = intReverseHSCommandStatus2,
                        StartingBit = 14,
                        ForceCommand = toggleState
                    });

                    break;
                // Unknown action ids go to the base presenter, which then supplies the response.
                default:
                    response = base.PerformAction(actionId, arguments);
                    break;
            }

            return response;
        }

        /// <inheritdoc />
        protected override void SynchronizedAttributeValueChanged(object sender, DevValAttribute attribute)

        {
            // The base handles synchronization first; this override only adds the replay below.
            base.SynchronizedAttributeValueChanged(sender, attribute);

            // On SynchronizedYes, every bound bit attribute and every forced mode whose pair is
            // present is sent to the HMI again.
            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                foreach (var bitAttribute in bitAttributesMapping)
                {
                    OnGateBitAttribute_ValueChanged(this, bitAttribute.Key);
                }

                // Each pair is tested because UpdateForceNMode dereferences both attributes; a
                // mode with an incomplete pair is skipped.
                if (d780Attr != null && d780_1Attr != null) UpdateForce1Mode();
                if (d809Attr != null && d809_1Attr != null) UpdateForce2Mode();
                if (d781Attr != null && d781_1Attr != null) UpdateForce3Mode();
                if (d811Attr != null && d811_1Attr != null) UpdateForce4Mode();
                if (d783Attr != null && d783_1Attr != null) UpdateForce5Mode();
                if (d821Attr != null && d821_1Attr != null) UpdateForce6Mode();
                if (d782Attr != null && d782_1Attr != null) UpdateForce7Mode();
                if (d823Attr != null && d823_1Attr != null) UpdateForce8Mode();
            }
        }

        #endregion

        #region Attribute changed events, attribute mapping and notifications

        /// <summary>
        /// Handles the ValueChanged event of the OnGateBitAttribute control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="attribute">The gate bit attribute.</param>
        private void OnGateBitAttribute_ValueChanged(object sender, DevValAttribute attribute)

        {
            // Only attributes registered by UpdateBitParameters are forwarded, with their
            // parameter id, such as D347, as the HMI key and their value as a boolean.
            if (attribute != null
                && bitAttributesMapping != null
                && bitAttributesMapping.ContainsKey(attribute))
            {
                SendInfoToHmi(bitAttributesMapping[attribute], attribute.AsBoolean());
            }
        }

        /// <summary>
        /// Handles the ValueChanged event of the OnForceModeStatusAttribute control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="attribute">The Force mode 1, 3, 5 and 7 attribute.</param>
        private void OnForceModeStatus1357Attribute_ValueChanged(object sender, DevValAttribute attribute)

        {
            // Mode 1 runs without a pair test because this handler is only subscribed after D780
            // and D780_1 were found; the other odd modes are checked one by one.
            UpdateForce1Mode();
            if (d781Attr != null && d781_1Attr != null) UpdateForce3Mode();
            if (d783Attr != null && d783_1Attr != null) UpdateForce5Mode();
            if (d782Attr != null && d782_1Attr != null) UpdateForce7Mode();
        }

        /// <summary>
        /// Handles the ValueChanged event of the OnForceModeStatusAttribute control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="attribute">The Force mode 2, 4, 6 and 8 attribute.</param>
        private void OnForceModeStatus2468Attribute_ValueChanged(object sender, DevValAttribute attribute)

        {
            // Mode 2 runs without a pair test because this handler is only subscribed after D809
            // and D809_1 were found; modes 4, 6 and 8 are checked one by one.
            UpdateForce2Mode();
            if (d811Attr != null && d811_1Attr != null) UpdateForce4Mode();
            if (d821Attr != null && d821_1Attr != null) UpdateForce6Mode();
            if (d823Attr != null && d823_1Attr != null) UpdateForce8Mode();
        }

        #endregion

        #region UI Update methods

        /// <summary>
        /// Updates the force parameters.
        /// </summary>
        private void UpdateForceModeParameters()

        {
            // Every id gets a key, even with a null attribute, so the indexer reads below find all
            // sixteen ids. An entry that already holds an attribute is kept on a repeated call.
            forceCmdAttributeIdMappings.ForEach(id =>
            {
                // The as cast yields null when the child is missing or is not an IAttribute.
                var attribute = avatarDeviceModel.GetChild(string.Format(ConfigPrefix, ForcedMode, id)) as DevValAttribute;

                if (!forceModeAttributesMapping.ContainsKey(id) || forceModeAttributesMapping[id] == null)
                {
                    forceModeAttributesMapping[id] = attribute;
                }
            });


            // The two register attributes are looked up directly under RegParamConfig, not through
            // ConfigPrefix.
            attribute18501 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value") as DevValAttribute;
            attribute13201 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value") as DevValAttribute;

            #region Force Mode 1
            d780Attr = forceModeAttributesMapping["D780"];
            d780_1Attr = forceModeAttributesMapping["D780_1"];
            // Mode 1 also needs the 18501 attribute because it subscribes the handler shared by
            // modes 1, 3, 5 and 7; without it, mode 1 gets no initial value here.
            if (d780Attr != null
                && d780_1Attr != null
                && attribute18501 != null)
            {
                // Because this is the only subscription, modes 3, 5 and 7 follow register changes
                // only when mode 1 is bound as well.
                attribute18501.ValueChanged += OnForceModeStatus1357Attribute_ValueChanged;
                UpdateForce1Mode();
            }
            #endregion

            #region Force Mode 2
            d809Attr = forceModeAttributesMapping["D809"];
            d809_1Attr = forceModeAttributesMapping["D809_1"];
            if (d809Attr != null
                && d809_1Attr != null
                && attribute13201 != null)
            {
                // Likewise, modes 4, 6 and 8 follow register changes only when mode 2 and the
                // 13201 attribute are bound.
                attribute13201.ValueChanged += OnForceModeStatus2468Attribute_ValueChanged;
                UpdateForce2Mode();
            }
            #endregion

            #region Force Mode 3
            // Modes 3 to 8 need only their pair: they get their initial value here and later
            // updates through the register handler of their parity.
            d781Attr = forceModeAttributesMapping["D781"];
            d781_1Attr = forceModeAttributesMapping["D781_1"];
            if (d781Attr != null
                && d781_1Attr != null)
            {
                UpdateForce3Mode();
            }
            #endregion

            #region Force Mode 4
            d811Attr = forceModeAttributesMapping["D811"];
            d811_1Attr = forceModeAttributesMapping["D811_1"];
            if (d811Attr != null
                && d811_1Attr != null)
            {
                UpdateForce4Mode();
            }
            #endregion

            #region Force Mode 5
            d783Attr = forceModeAttributesMapping["D783"];
            d783_1Attr = forceModeAttributesMapping["D783_1"];
            if (d783Attr != null
                && d783_1Attr != null)
            {
                UpdateForce5Mode();
            }
            #endregion

            #region Force Mode 6
            d821Attr = forceModeAttributesMapping["D821"];
            d821_1Attr = forceModeAttributesMapping["D821_1"];
            if (d821Attr != null
                && d821_1Attr != null)
            {
                UpdateForce6Mode();
            }
            #endregion

            #region Force Mode 7
            d782Attr = forceModeAttributesMapping["D782"];
            d782_1Attr = forceModeAttributesMapping["D782_1"];
            if (d782Attr != null
                && d782_1Attr != null)
            {
                UpdateForce7Mode();
            }
            #endregion

            #region Force Mode 8
            d823Attr = forceModeAttributesMapping["D823"];
            d823_1Attr = forceModeAttributesMapping["D823_1"];

            if (d823Attr != null
                && d823_1Attr != null)
            {
                UpdateForce8Mode();
            }
            #endregion
        }

        /// <summary>
        /// Updates the gate parameters.
        /// </summary>
        private void UpdateBitParameters()

        {
            // Builds each path from group and id; for example STATUS and D349 give
            // CFG#STATUS|PRM#D349|ATB#Value. The ContainsKey test stops a second call from
            // subscribing the same attribute twice, and each new attribute sends its current
            // boolean at once.
            bitAttributeIdMappings.ToList().ForEach(bitAttribute =>
            {
                string attributeId = string.Format(ConfigPrefix, bitAttribute.Value, bitAttribute.Key);
                var attribute = avatarDeviceModel.GetChild(attributeId) as DevValAttribute;

                if (attribute != null && !bitAttributesMapping.ContainsKey(attribute))
                {
                    bitAttributesMapping[attribute] = bitAttribute.Key;
                    attribute.ValueChanged += OnGateBitAttribute_ValueChanged;
                    SendInfoToHmi(bitAttribute.Key, attribute.AsBoolean());
                }
            });
        }

        /// <summary>
        /// Updates the Force 1 mode. (Forced mode --> 780 and 780.1 )
        /// </summary>
        /// <returns></returns>
        private ToggleState UpdateForce1Mode(bool updateUi = true)

        {
            // The base id and its _1 variant are combined through GetToggleStateMode; updateUi
            // false computes the state without sending it. Modes 2 to 8 repeat this with their own
            // pair and FORCEMODE key.
            bool d780 = d780Attr.AsBoolean();
            bool d780_1 = d780_1Attr.AsBoolean();
            var toggleState = GetToggleStateMode(d780, d780_1);

            if (updateUi)
            {
                // The HMI key carries the mode number, here FORCEMODE1, and the value is the
                // combined ToggleState.
                SendInfoToHmi("FORCEMODE1", toggleState);
            }

            return toggleState;
        }

        /// <summary>
        /// Updates the Force 2 mode. (Forced mode --> 809 and 809.1 )
        /// </summary>
        /// <returns></returns>
        private ToggleState UpdateForce2Mode(bool updateUi = true)

        {
            bool d809 = d809Attr.AsBoolean();
            bool d809_1 = d809_1Attr.AsBoolean();
            var toggleState = GetToggleStateMode(d809, d809_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE2", toggleState);
            }

            return toggleState;
        }

        /// <summary>
        /// Updates the Force 3 mode. (Forced mode --> 781 and 781.1 )
        /// </summary>
        /// <returns></returns>
        private ToggleState UpdateForce3Mode(bool updateUi = true)

        {
            bool d781 = d781Attr.AsBoolean();
            bool d781_1 = d781_1Attr.AsBoolean();
            var toggleState = GetToggleStateMode(d781, d781_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE3", toggleState);
            }

            return toggleState;
        }

        /// <summary>
        /// Updates the Force 4 mode. (Forced mode --> 811 and 811.1 )
        /// </summary>
        /// <returns></returns>
        private ToggleState UpdateForce4Mode(bool updateUi = true)

        {
            bool d811 = d811Attr.AsBoolean();
            bool d811_1 = d811_1Attr.AsBoolean();
            var toggleState = GetToggleStateMode(d811, d811_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE4", toggleState);
            }

            return toggleState;
        }

        /// <summary>
        /// Updates the Force 5 mode. (Forced mode --> 783 and 783.1 )
        /// </summary>
        /// <returns></returns>
        private ToggleState UpdateForce5Mode(bool updateUi = true)

        {
            bool d783 = d783Attr.AsBoolean();
            bool d783_1 = d783_1Attr.AsBoolean();
            var toggleState = GetToggleStateMode(d783, d783_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE5", toggleState);
            }

            return toggleState;
        }

        /// <summary>
        /// Updates the Force 6 mode. (Forced mode --> 821 and 821.1 )
        /// </summary>
        /// <returns></returns>
        private ToggleState UpdateForce6Mode(bool updateUi = true)

        {
            bool d821 = d821Attr.AsBoolean();
            bool d821_1 = d821_1Attr.AsBoolean();
            var toggleState = GetToggleStateMode(d821, d821_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE6", toggleState);
            }

            return toggleState;
        }

        /// <summary>
        /// Updates the Force 7 mode. (Forced mode --> 782 and 782.1 )
        /// </summary>
        /// <returns></returns>
        private ToggleState UpdateForce7Mode(bool updateUi = true)

        {
            bool d782 = d782Attr.AsBoolean();
            bool d782_1 = d782_1Attr.AsBoolean();
            var toggleState = GetToggleStateMode(d782, d782_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE7", toggleState);
            }

            return toggleState;
        }

        /// <summary>
        /// Updates the Force 8 mode. (Forced mode --> 823 and 823.1 )
        /// </summary>
        /// <returns></returns>
        private ToggleState UpdateForce8Mode(bool updateUi = true)

        {
            bool d823 = d823Attr.AsBoolean();
            bool d823_1 = d823_1Attr.AsBoolean();
            var toggleState = GetToggleStateMode(d823, d823_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE8", toggleState);
            }

            return toggleState;
        }

        /// <summary>
        /// Updates the ui when the local control mode changes.
        /// </summary>
        private void UpdateUiForLocalControlMode()
        {
            // Check the condition for Normal mode display in the HMI
            var isLocalControlEnabled = "Yes".Equals(atb_LocalControlEnabled?.AsString());
            // A missing D1194 attribute, or any value other than exactly Yes, is sent as false.
            SendInfoToHmi("LOCAL_CONTROL_MODE_UPDATED", isLocalControlEnabled);
        }

        #endregion
    }
}
