/*
 * Extends the L007 avatar status presenter with more diagnostic bits and two forced-mode states.
 * Initialize looks up each attribute in the avatar's device model, maps the single-bit attributes
 * to their HMI keys, subscribes the shared value-changed handler and sends the current value at
 * once. The force mode 5 and 6 attribute pairs are kept in fields and combined into a ToggleState
 * by GetToggleStateMode. They are sent again when the base forced-mode handlers fire or when
 * synchronization reports SynchronizedYes. PerformAction turns HMI toggle commands into
 * ForceCommandService writes of a two-bit field and passes any other action to the base.
 */
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using System.Collections.Generic;
using KernelInterfaces.Techno;
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// L008 Diagnostics avatar status ui logic
    /// </summary>
    public class L008AvatarStatusPresenter : L007AvatarStatusPresenter
    {
        #region Private fields
        /// <summary>
        /// The D772 pair is read together for force mode 5. Either may be null when the model lacks
        /// it, and UpdateForce5Mode then returns Off without sending anything.
        /// </summary>
        private IAttribute d772Attr;
        private IAttribute d772_1Attr;
        /// <summary>
        /// The D776 pair is read together for force mode 6, with the same null rule, applied by
        /// UpdateForce6Mode.
        /// </summary>
        private IAttribute d776Attr;
        private IAttribute d776_1Attr;
        #endregion Private fields

        #region Public methods
        /// <summary>
        /// Initialize plugIn control
        /// </summary>
        /// <returns>True if initialization success, false otherwise</returns>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // Base initialization runs first. Its result is returned unchanged at the end,
            // whatever the lookups below find, so a missing attribute here never makes
            // initialization fail.
            bool r = base.Initialize(controlsInfo);

            this.GetPropertyValue("CLIENT_OWNER_ID");

            // Without a device model nothing here is mapped or subscribed, and the force-mode
            // fields are not assigned.
            if (avatarDeviceModel != null)
            {
                // STATUS 1
                var devparAttr = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D511|ATB#Value") as IAttribute;
                // Each found attribute goes through the same three steps. Its HMI key is recorded
                // so the shared handler knows what to send, the handler is subscribed, and the
                // current value is sent so the HMI does not wait for the first change. An
                // attribute absent from the model is skipped.
                if (devparAttr != null)
                {
                    bitParameterMapping[devparAttr] = "D511";
                    // Set event handler for value changed
                    devparAttr.ValueChanged += OnAttribute_ValueChanged;

                    SendInfoToHmi("D511", devparAttr.AsBoolean());
                }

                // CONTROL 3
                devparAttr = avatarDeviceModel.GetChild("CFG#CONTROL|PRM#D499|ATB#Value") as IAttribute;
                if (devparAttr != null)
                {
                    bitParameterMapping[devparAttr] = "D499";
                    // Set event handler for value changed
                    devparAttr.ValueChanged += OnAttribute_ValueChanged;

                    SendInfoToHmi("D499", devparAttr.AsBoolean());
                }

                // STATUS 3
                devparAttr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D777|ATB#Value") as IAttribute;
                if (devparAttr != null)
                {
                    bitParameterMapping[devparAttr] = "D777";
                    // Set event handler for value changed
                    devparAttr.ValueChanged += OnAttribute_ValueChanged;

                    SendInfoToHmi("D777", devparAttr.AsBoolean());
                }

                // STATUS 4
                devparAttr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D877|ATB#Value") as IAttribute;
                if (devparAttr != null)
                {
                    bitParameterMapping[devparAttr] = "D877";
                    // Set event handler for value changed
                    devparAttr.ValueChanged += OnAttribute_ValueChanged;

                    SendInfoToHmi("D877", devparAttr.AsBoolean());
                }

                // Force mode 5
                // 772
                d772Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D772|ATB#Value") as IAttribute;

                // 772_1
                d772_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D772_1|ATB#Value") as IAttribute;

                // Both halves are needed to compute the state, so the first refresh is sent only
                // when both exist. These attributes get no subscription in this class; later
                // refreshes come from the overridden base handlers below.
                if (d772Attr != null && d772_1Attr != null)
                {
                    // refresh Force mode 5 status ui
                    UpdateForce5Mode();
                }

                // Force mode 6
                // 776
                d776Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D776|ATB#Value") as IAttribute;

                // 776_1
                d776_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D776_1|ATB#Value") as IAttribute;

                // Same rule as force mode 5, applied to the D776 pair.
                if (d776Attr != null && d776_1Attr != null)
                {
                    // refresh Force mode 6 status ui
                    UpdateForce6Mode();
                }

                // D770
                devparAttr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D770|ATB#Value") as IAttribute;
                if (devparAttr != null)
                {
                    bitParameterMapping[devparAttr] = "D770";
                    // Set event handler for value changed
                    devparAttr.ValueChanged += OnAttribute_ValueChanged;

                    SendInfoToHmi("D770", devparAttr.AsBoolean());
                }
            }

            return r;
        }

        /// <summary>
        /// Perform a specific command from the HMI on the mapped Attribute. If attribute isn't mapped then call base implementation
        /// </summary>
        /// <param name="actionId">Action id</param>
        /// <param name="arguments">Argument</param>
        /// <returns>The ResponseMessage from implementation</returns>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            // Any argument that is not a ToggleState, null included, is treated as Disable, so the
            // command writes 0 to its field.
            ToggleState value = ToggleState.Disable;

            if (arguments is ToggleState)
            {
                value = (ToggleState)arguments;
            }

            switch (actionId)
            {
                case "ExecuteForceForwardCommandSw1":
                    {
                        var result = new PerformActionRspExt(panelId);

                        // This is a two-bit field starting at bit 8, matching StartingBit. Disable
                        // writes 0, Enable sets bit 8 (1 << 8 = 256), and any other state sets bit
                        // 9 (512).
                        ushort data = (ushort)((value == ToggleState.Disable) ? 0 : (value == ToggleState.Enable) ? 256 : 512);
                        // The owner id is read on every command. The as-cast gives null when the
                        // property value is not a string.
                        string ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;

                        // Launch service to execute
                        ExecuteService(new ExecuteServiceArgs
                        {
                            OwnerId = ownerId,
                            ServiceId = "ForceCommandService",
                            Address = 18501,
                            Value = data,
                            StartingBit = 8,
                            ForceCommand = value
                        });

                        // The response is built before the service call and returned without
                        // looking at the call's outcome.
                        return result;
                    }
                // Same bit pair and values as the previous case, written to address 13201 instead
                // of 18501.
                case "ExecuteForceForwardCommandSW1Status":
                    {
                        var result = new PerformActionRspExt(panelId);

                        ushort data = (ushort)((value == ToggleState.Disable) ? 0 : (value == ToggleState.Enable) ? 256 : 512);
                        string ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;

                        // Launch service to execute
                        ExecuteService(new ExecuteServiceArgs
                        {
                            OwnerId = ownerId,
                            ServiceId = "ForceCommandService",
                            Address = 13201,
                            Value = data,
                            StartingBit = 8,
                            ForceCommand = value
                        });

                        return result;
                    }
                case "ExecuteForceForwardCommand":
                    {
                        var result = new PerformActionRspExt(panelId);

                        // Uses bits 0 and 1 of address 18501. Enable gives 1, and any other state
                        // except Disable gives 2.
                        ushort data = (ushort)((value == ToggleState.Disable) ? 0 : (value == ToggleState.Enable) ? 1 : 2);
                        string ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;

                        // Launch service to execute
                        ExecuteService(new ExecuteServiceArgs
                        {
                            OwnerId = ownerId,
                            ServiceId = "ForceCommandService",
                            Address = 18501,
                            Value = data,
                            StartingBit = 0,
                            ForceCommand = value
                        });

                        return result;
                    }

                case "ExecuteForceReverseCommand":
                    {
                        var result = new PerformActionRspExt(panelId);

                        // Uses bits 2 and 3 of the same address. Enable gives 4 and the other
                        // state gives 8, so forward and reverse have separate fields at 18501.
                        ushort data = (ushort)((value == ToggleState.Disable) ? 0 : (value == ToggleState.Enable) ? 4 : 8);
                        string ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;

                        // Launch service to execute
                        ExecuteService(new ExecuteServiceArgs
                        {
                            OwnerId = ownerId,
                            ServiceId = "ForceCommandService",
                            Address = 18501,
                            Value = data,
                            StartingBit = 2,
                            ForceCommand = value
                        });

                        return result;
                    }

                // Uses bits 0 and 1 of address 13201, with the same 1 and 2 values as the forward
                // command.
                case "ExecuteForceForwardStatus":
                    {
                        var result = new PerformActionRspExt(panelId);

                        ushort data = (ushort)((value == ToggleState.Disable) ? 0 : (value == ToggleState.Enable) ? 1 : 2);
                        string ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;

                        // Launch service to execute
                        ExecuteService(new ExecuteServiceArgs
                        {
                            OwnerId = ownerId,
                            ServiceId = "ForceCommandService",
                            Address = 13201,
                            Value = data,
                            StartingBit = 0,
                            ForceCommand = value
                        });

                        return result;
                    }

                // Same values as the forward status, written to address 13202.
                case "ExecuteForceReverseStatus":
                    {
                        var result = new PerformActionRspExt(panelId);

                        ushort data = (ushort)((value == ToggleState.Disable) ? 0 : (value == ToggleState.Enable) ? 1 : 2);
                        string ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;

                        // Launch service to execute
                        ExecuteService(new ExecuteServiceArgs
                        {
                            OwnerId = ownerId,
                            ServiceId = "ForceCommandService",
                            Address = 13202,
                            Value = data,
                            StartingBit = 0,
                            ForceCommand = value
                        });

                        return result;
                    }

                // Any other action id goes to the base implementation with the original arguments,
                // not the defaulted ToggleState.
                default:
                    // Map not found, call base implementation
                    return base.PerformAction(actionId, arguments);
            }
        }
        #endregion

        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            // Base handling runs first. Both force modes are recomputed only when the attribute's
            // string equals SynchronizedYes; any other value sends nothing from this override.
            base.SynchronizedAttributeValueChanged(sender, attribute);

            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                UpdateForce5Mode();
                UpdateForce6Mode();
            }
        }

        protected override void OnForceModeStatus1And3Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            // The base handler for status 1 and 3 changes is used as the trigger for force mode 5,
            // since D772 and D772_1 have no handler of their own in this class.
            base.OnForceModeStatus1And3Attribute_ValueChanged(sender, attribute);

            // refresh Force mode 5 status ui
            UpdateForce5Mode();
        }

        protected override void OnForceModeStatus2Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            // The same pattern applies here: the status 2 change handler triggers the force mode 6
            // refresh.
            base.OnForceModeStatus2Attribute_ValueChanged(sender, attribute);

            // refresh Force mode 6 status ui
            UpdateForce6Mode();
        }

        /// <summary>
        /// Combines D772 and D772_1 through GetToggleStateMode and, by default, sends the result
        /// under FORCEMODE5. Passing false returns the state without sending it.
        /// </summary>
        private ToggleState UpdateForce5Mode(bool updateUi = true)
        {
            // If either half is missing, the method returns Off and sends nothing, so the HMI
            // keeps its last FORCEMODE5 value.
            if (d772Attr == null || d772_1Attr == null)
            {
                return ToggleState.Off;
            }
            bool d772 = d772Attr.AsBoolean();
            bool d772_1 = d772_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(d772, d772_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE5", mode);
            }

            return mode;
        }

        /// <summary>
        /// Works like UpdateForce5Mode, using the D776 pair and the FORCEMODE6 key.
        /// </summary>
        private ToggleState UpdateForce6Mode(bool updateUi = true)
        {
            if (d776Attr == null || d776_1Attr == null)
            {
                return ToggleState.Off;
            }
            bool d776 = d776Attr.AsBoolean();
            bool d776_1 = d776_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(d776, d776_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE6", mode);
            }

            return mode;
        }
    }
}
