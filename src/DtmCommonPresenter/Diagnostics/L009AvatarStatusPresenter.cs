/*
 * Presents the diagnostic status of an L009 device to the HMI. Initialize resolves attributes of
 * the avatar device model by path, subscribes to their ValueChanged events and pushes their
 * current values. After that, each change is forwarded to the HMI under a tag. Bit attributes are
 * sent as booleans tagged with their register address. Four forced-mode indicators are each
 * derived from a pair of attributes and refreshed when command registers 18501 or 13201 change.
 * PerformAction turns four force actions into ForceCommandService calls that encode a ToggleState
 * into a bit field of those registers; UnlinkDeviceParameters detaches the handlers and clears the
 * mappings.
 */
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using System.Collections.Generic;
using System.Linq;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Handles UI diagnostics and events
    /// Made for L009 device type.
    /// </summary>
    public class L009AvatarStatusPresenter : AvatarStatusPresenter
    {
        #region Private - Member(s)
        /// <summary>
        /// Path format of a configuration attribute value: {0} = configuration, {1} = parameter.
        /// </summary>
        private const string ConfigPrefix = "CFG#{0}|PRM#{1}|ATB#Value";

        /// <summary>
        /// Configuration holding the forced gate mode parameters.
        /// </summary>
        private const string ForcedMode = "FORCEDMODE";

        /// <summary>
        /// Gets or sets bit attribute ID mappings for updating HMI's diagram appearance
        /// </summary>
        /// <remarks>key = AttributeID (In this case register address), also sent to the HMI as tag,
        /// value = configuration in which the attribute is defined.
        /// </remarks>
        private Dictionary<string, string> bitAttributeIdMappings = new Dictionary<string, string>
        {
            { "D70", "CONTROL" },
            { "D804", "FORCEDMODE" },
            { "D814", "FORCEDMODE" },
            { "D816", "FORCEDMODE" },
            { "D639", "STATUS" },
            { "D640", "STATUS" },
            { "D641", "STATUS" },
            { "D88", "STATUS" },
            { "D1043", "STATUS" },
            { "D1042", "STATUS" },
            { "D1110", "STATUS" }
        };

        /// <summary>
        /// Gets or sets bit attributes to monitor (link to parameters manager and receive callbacks when the value attributes has changed)
        /// </summary>
        private Dictionary<IAttribute, string> bitAttributesMapping = new Dictionary<IAttribute, string>();

        /// <summary>
        /// The resulting mapping of forced gate mode attributes.
        /// Key: Attribute address
        /// Value: IAttribute
        /// </summary>
        private Dictionary<string, IAttribute> forceModeAttributesMapping = new Dictionary<string, IAttribute>();

        /// <summary>
        /// The list of forced gate mode attribute addresses.
        /// </summary>
        private List<string> forceCmdAttributeIdMappings = new List<string>()
        {
            "D768",
            "D768_1",
            "D803",
            "D803_1",
            "D813",
            "D813_1",
            "D815",
            "D815_1",
        };

        /// <summary>
        /// First forced-mode pair, read from forceModeAttributesMapping in
        /// UpdateForceModeParameters; both stay null when the model lacks the address, and each
        /// call of UpdateForce1Mode is reached only when both are set.
        /// </summary>
        private IAttribute d768Attr;
        private IAttribute d768_1Attr;
        /// <summary>
        /// Command register written by ExecuteForceForwardCommand; a change to its value re-derives
        /// force mode 1 from the D768 pair.
        /// </summary>
        private IAttribute attribute18501;

        /// <summary>
        /// Pairs for force modes 2, 3 and 4; like the D768 pair, each field is null when its
        /// address is missing from the FORCEDMODE configuration.
        /// </summary>
        private IAttribute d803Attr;
        private IAttribute d803_1Attr;
        private IAttribute d813Attr;
        private IAttribute d813_1Attr;
        private IAttribute d815Attr;
        private IAttribute d815_1Attr;
        /// <summary>
        /// Command register shared by three actions at bit offsets 0, 6 and 8; its change handler
        /// refreshes force modes 2 to 4.
        /// </summary>
        private IAttribute attribute13201;
        /// <summary>
        /// D1194 value of the CONFIGURATION set; only the exact string Yes counts as local control
        /// enabled.
        /// </summary>
        private IAttribute atb_LocalControlEnabled;
        #endregion Private - Member(s)

        #region Public - Constructor(s)
        /// <summary>
        /// Initializes a new instance of the <see cref="L009AvatarStatusPresenter"/> class.
        /// </summary>
        public L009AvatarStatusPresenter() { }
        #endregion Public - Constructor(s)

        #region Public - Method(s)
        /// <summary>
        /// Sets parameters. Performs basic initialize, then if the avatar device model is not null then updates diagram by parameters if needed
        /// </summary>
        /// <param name="controlsInfo">Control information</param>
        /// <returns>Initialization result</returns>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // The base result is returned unchanged, whatever the L009 setup below finds.
            bool result = base.Initialize(controlsInfo);

            // Both helpers dereference avatarDeviceModel directly, so they only run when the base
            // initialization provided one.
            if (avatarDeviceModel != null)
            {
                // Prepare the bit attributes and send their values to HMI
                UpdateBitParameters();
                UpdateForceModeParameters();
            }

            // The conditional cast and null-conditional call make this lookup yield null rather
            // than throw when the model is missing or is not an IElement.
            atb_LocalControlEnabled = (avatarDeviceModel as IElement)?.GetChild("CFG#CONFIGURATION|PRM#D1194|ATB#Value") as IAttribute;
            if (atb_LocalControlEnabled != null)
            {
                atb_LocalControlEnabled.ValueChanged += Atb_LocalControlEnabledValueChanged;
                // Pushes the current state at once, since the handler only fires on later changes.
                UpdateUiForLocalControlMode();
            }

            return result;
        }

        /// <summary>
        /// Unlinks device parameters (by device type dictionary) in XAML with device parameters
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            if (bitAttributesMapping != null)
            {
                // Handlers are removed before Clear because the dictionary is the record of which
                // attributes were subscribed; ToList iterates over a snapshot of the entries.
                bitAttributesMapping.ToList().ForEach(bitAttribute => {
                    bitAttribute.Key.ValueChanged -= OnGateBitAttribute_ValueChanged;
                });

                bitAttributesMapping.Clear();
            }

            // Only the lookup table is cleared here; the forced-mode handlers sit on registers
            // 18501 and 13201 and are detached below.
            forceModeAttributesMapping.Clear();

            if (attribute18501 != null)
            {
                attribute18501.ValueChanged -= OnForceModeStatus1Attribute_ValueChanged;
            }

            if (attribute13201 != null)
            {
                attribute13201.ValueChanged -= OnForceModeStatus234Attribute_ValueChanged;
            }

            if (atb_LocalControlEnabled != null)
            {
                atb_LocalControlEnabled.ValueChanged -= Atb_LocalControlEnabledValueChanged;
            }

            // Base unlinking runs last, after every L009 handler is detached.
            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// Maps the four L009 force actions onto ForceCommandService writes and returns a
        /// PerformActionRspExt for panelId; any other action id goes to the base presenter.
        /// </summary>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            UiResponseMessage responseMessage = null;
            // Any argument that is not a ToggleState, including null, leaves force at Deactivated,
            // which encodes to 0.
            ToggleState force = ToggleState.Deactivated;

            if (arguments is ToggleState)
            {
                force = (ToggleState)arguments;
            }

            switch (actionId)
            {
                case "ExecuteForceForwardCommand":
                    {
                        responseMessage = new PerformActionRspExt(panelId);

                        // Two-bit code at bit 0 of register 18501: Deactivated gives 0, Activated
                        // 1 and any other ToggleState 2.
                        ushort val = (ToggleState.Deactivated == force) ? (ushort)0 : (ToggleState.Activated == force) ? (ushort)1 : (ushort)2;
                        // The requesting client's owner id travels with the request; a value that
                        // is not a string becomes null through the as cast.
                        string ownerid = GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs
                        {
                            OwnerId = ownerid,
                            ServiceId = "ForceCommandService",
                            Address = 18501,
                            Value = val,
                            StartingBit = 0,
                            ForceCommand = force
                        });
                        break;
                    }
                case "ExecuteLineSwitchClosedCommand":
                    {
                        responseMessage = new PerformActionRspExt(panelId);

                        // Same 0/1/2 coding as the forward command, at bit 0 of register 13201.
                        ushort val = (ToggleState.Deactivated == force) ? (ushort)0 : (ToggleState.Activated == force) ? (ushort)1 : (ushort)2;
                        string ownerid = GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs
                        {
                            OwnerId = ownerid,
                            ServiceId = "ForceCommandService",
                            Address = 13201,
                            Value = val,
                            StartingBit = 0,
                            ForceCommand = force
                        });
                        break;
                    }
                case "ExecuteYSwitchClosedCommand":
                    {
                        responseMessage = new PerformActionRspExt(panelId);

                        // Same code shifted to StartingBit 6: 1 << 6 = 64 for Activated and 2 << 6
                        // = 128 for any other active state, so the field occupies bits 6 and 7 of
                        // register 13201.
                        ushort val = (ToggleState.Deactivated == force) ? (ushort)0 : (ToggleState.Activated == force) ? (ushort)64 : (ushort)128;
                        string ownerid = GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs
                        {
                            OwnerId = ownerid,
                            ServiceId = "ForceCommandService",
                            Address = 13201,
                            Value = val,
                            StartingBit = 6,
                            ForceCommand = force
                        });
                        break;
                    }
                case "ExecuteDSwitchClosedCommand":
                    {
                        responseMessage = new PerformActionRspExt(panelId);

                        // Shifted to StartingBit 8: 1 << 8 = 256 and 2 << 8 = 512, so the field
                        // occupies bits 8 and 9 of register 13201, beside the line switch and Y
                        // switch fields.
                        ushort val = (ToggleState.Deactivated == force) ? (ushort)0 : (ToggleState.Activated == force) ? (ushort)256 : (ushort)512;
                        string ownerid = GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs
                        {
                            OwnerId = ownerid,
                            ServiceId = "ForceCommandService",
                            Address = 13201,
                            Value = val,
                            StartingBit = 8,
                            ForceCommand = force
                        });
                        break;
                    }
                default:
                    {
                        // Unknown action ids keep the base presenter's behavior and response.
                        responseMessage = base.PerformAction(actionId, arguments);
                        break;
                    }
            }

            return responseMessage;
        }
        #endregion Public - Method(s)

        /// <inheritdoc/>
        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            // Base handling runs first; the L009 values are replayed only when the attribute reads
            // SynchronizedYes.
            base.SynchronizedAttributeValueChanged(sender, attribute);
            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                // Resends every monitored bit through the same handler used for live changes, so
                // the HMI matches the device after synchronization.
                foreach (var bitAttribute in bitAttributesMapping)
                {
                    OnGateBitAttribute_ValueChanged(this, bitAttribute.Key);
                }

                // Each mode is refreshed only when both of its attributes were resolved, because
                // UpdateForce1Mode to UpdateForce4Mode read them without null checks.
                if (d768Attr != null && d768_1Attr != null)
                {
                    UpdateForce1Mode(true);
                }
                if (d803Attr != null && d803_1Attr != null)
                {
                    UpdateForce2Mode(true);
                }
                if (d813Attr != null && d813_1Attr != null)
                {
                    UpdateForce3Mode(true);
                }
                if (d815Attr != null && d815_1Attr != null)
                {
                    UpdateForce4Mode(true);
                }
            }
        }

        private void OnGateBitAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            // Ignores attributes not registered by UpdateBitParameters; the tag sent is the
            // register address stored as the mapping value, for example D639 with its boolean
            // value.
            if ((attribute != null) && (bitAttributesMapping != null) && bitAttributesMapping.ContainsKey(attribute))
            {
                SendInfoToHmi(bitAttributesMapping[attribute], attribute.AsBoolean());
            }
        }
        private void OnForceModeStatus1Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            // This handler is attached only when the D768 pair exists, so both attributes that
            // UpdateForce1Mode reads are present.
            UpdateForce1Mode(true);
        }

        private void OnForceModeStatus234Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            // Left unguarded because this handler is attached only when the D803 pair exists.
            // Modes 3 and 4 are checked because their pairs are resolved independently, and this
            // handler is their only refresh on register changes.
            UpdateForce2Mode(true);
            if (d813Attr != null && d813_1Attr != null)
            {
                UpdateForce3Mode(true);
            }
            if (d815Attr != null && d815_1Attr != null)
            {
                UpdateForce4Mode(true);
            }
        }

        /// <summary>
        /// Properly hooks the value changed event to the attributes that require it.
        /// </summary>
        private void UpdateForceModeParameters()
        {
            // The first attribute found for each id is kept, and ids absent from the model are
            // skipped; for example, D768 resolves CFG#FORCEDMODE|PRM#D768|ATB#Value.
            forceCmdAttributeIdMappings.ForEach(id =>
            {
                IAttribute attribute = avatarDeviceModel
                .GetChild(string.Format(ConfigPrefix, ForcedMode, id)) as IAttribute;

                if (attribute != null)
                {
                    if (!forceModeAttributesMapping.ContainsKey(id))
                    {
                        forceModeAttributesMapping[id] = attribute;
                    }
                }
            });

            attribute18501 = avatarDeviceModel.GetChild(
                "CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value"
            ) as IAttribute;

            attribute13201 = avatarDeviceModel.GetChild(
                "CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value"
            ) as IAttribute;

            // TryGetValue sets the field to null when the id was not found, which the null checks
            // below rely on.
            forceModeAttributesMapping.TryGetValue("D768", out d768Attr);
            forceModeAttributesMapping.TryGetValue("D768_1", out d768_1Attr);

            // Register 18501 must also exist before subscribing; the initial UpdateForce1Mode
            // sends the current mode to the HMI.
            if (d768Attr != null && d768_1Attr != null && attribute18501 != null)
            {
                attribute18501.ValueChanged += OnForceModeStatus1Attribute_ValueChanged;
                UpdateForce1Mode();
            }

            forceModeAttributesMapping.TryGetValue("D803", out d803Attr);
            forceModeAttributesMapping.TryGetValue("D803_1", out d803_1Attr);

            // Register 13201 drives modes 2 to 4, but its handler is attached only when the D803
            // pair is present.
            if (d803Attr != null && d803_1Attr != null && attribute13201 != null)
            {
                attribute13201.ValueChanged += OnForceModeStatus234Attribute_ValueChanged;
                UpdateForce2Mode();
            }

            forceModeAttributesMapping.TryGetValue("D813", out d813Attr);
            forceModeAttributesMapping.TryGetValue("D813_1", out d813_1Attr);

            // Modes 3 and 4 need only their own pair for the initial send, not register 13201.
            if (d813Attr != null && d813_1Attr != null)
            {
                UpdateForce3Mode();
            }

            forceModeAttributesMapping.TryGetValue("D815", out d815Attr);
            forceModeAttributesMapping.TryGetValue("D815_1", out d815_1Attr);

            if (d815Attr != null && d815_1Attr != null)
            {
                UpdateForce4Mode();
            }
        }

        /// <summary>
        /// Properly hooks the value changed event to the attributes that require it.
        /// </summary>
        private void UpdateBitParameters()
        {
            bitAttributeIdMappings.ToList().ForEach(bitAttribute =>
            {
                // Each key is a register address and each value is its configuration; for example,
                // D639 with STATUS gives CFG#STATUS|PRM#D639|ATB#Value.
                string path = string.Format(ConfigPrefix, bitAttribute.Value, bitAttribute.Key);
                IAttribute attribute = avatarDeviceModel.GetChild(path) as IAttribute;

                if (attribute != null)
                {
                    // Keyed by attribute instance, so an attribute reached twice is subscribed and
                    // sent only once.
                    if (!bitAttributesMapping.ContainsKey(attribute))
                    {
                        bitAttributesMapping[attribute] = bitAttribute.Key; // Link to bit attribute so bit attributes dictionary has info later on
                        attribute.ValueChanged += OnGateBitAttribute_ValueChanged;
                        SendInfoToHmi(bitAttribute.Key, attribute.AsBoolean());  // Send initial values to HMI, as the value changed event may not pass them
                    }
                }
            });
        }

        private ToggleState UpdateForce1Mode(bool updateUi = true)
        {
            // Both attributes must be non-null; the two booleans are combined into one ToggleState
            // by GetToggleStateMode.
            bool forcedMode = d768Attr.AsBoolean();
            bool forcedModel21 = d768_1Attr.AsBoolean();

            ToggleState toggle = GetToggleStateMode(forcedMode, forcedModel21);

            if (updateUi)
            {
                // Tag FORCEMODE1 carries the ToggleState; modes 2 to 4 use FORCEMODE2 to
                // FORCEMODE4 in the same way.
                SendInfoToHmi("FORCEMODE1", toggle);
            }

            return toggle;
        }

        private ToggleState UpdateForce2Mode(bool updateUi = true)
        {
            bool forcedMode = d803Attr.AsBoolean();
            bool forcedModel21 = d803_1Attr.AsBoolean();

            ToggleState toggle = GetToggleStateMode(forcedMode, forcedModel21);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE2", toggle);
            }

            return toggle;
        }

        private ToggleState UpdateForce3Mode(bool updateUi = true)
        {
            bool forcedMode = d813Attr.AsBoolean();
            bool forcedModel21 = d813_1Attr.AsBoolean();

            ToggleState toggle = GetToggleStateMode(forcedMode, forcedModel21);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE3", toggle);
            }

            return toggle;
        }

        private ToggleState UpdateForce4Mode(bool updateUi = true)
        {
            bool forcedMode = d815Attr.AsBoolean();
            bool forcedModel21 = d815_1Attr.AsBoolean();

            ToggleState toggle = GetToggleStateMode(forcedMode, forcedModel21);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE4", toggle);
            }

            return toggle;
        }

        private void Atb_LocalControlEnabledValueChanged(object sender, IAttribute notUsed)
        {
            UpdateUiForLocalControlMode();
        }

        private void UpdateUiForLocalControlMode()
        {
            // The null-conditional call makes a missing attribute read as disabled; the string
            // comparison is ordinal and case-sensitive.
            bool isEnabled = "Yes".Equals(atb_LocalControlEnabled?.AsString());

            // Sent as a boolean under LOCAL_CONTROL_MODE_UPDATED, both at initialization and on
            // each change.
            SendInfoToHmi("LOCAL_CONTROL_MODE_UPDATED", isEnabled);
        }
    }
}
