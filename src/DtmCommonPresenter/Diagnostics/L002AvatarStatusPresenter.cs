/*
 * Mirrors forced-mode and I/O bit parameters of a device model onto the HMI, and turns HMI force
 * actions into ForceCommandService requests. Initialize resolves each attribute by path,
 * subscribes to its changes and pushes its current value at once. Single bits go through
 * bitParameterMapping and OnAttribute_ValueChanged, while the Update methods fold pairs of bits
 * into one ToggleState per force channel. Those pair updates rerun when register parameter 18501
 * or 13201 changes, and, like every mapped bit, when synchronization reports SynchronizedYes.
 * UnlinkDeviceParameters removes the subscriptions Initialize added before the base class unlinks.
 */
using System;
using System.Collections.Generic;
using DtmCommonPresenter.Properties;
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations.Attributes;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Fields hold the attributes for the paired force bits, a main bit and its _1 companion, so
    /// the Update methods can read them again on each refresh.
    /// </summary>
    public class L002AvatarStatusPresenter : AvatarStatusPresenter
    {
        private IAttribute d801Attr;
        private IAttribute d801_1Attr;

        private IAttribute d802Attr;
        private IAttribute d802_1Attr;

        private IAttribute attribute18501;

        private IAttribute d805Attr;
        private IAttribute d805_1Attr;

        private IAttribute d807Attr;
        private IAttribute d807_1Attr;

        private IAttribute d817Attr;
        private IAttribute d817_1Attr;

        private IAttribute d819Attr;
        private IAttribute d819_1Attr;

        private IAttribute attribute13201;

        /// <summary>
        /// Maps each subscribed single-bit attribute to the HMI key its value is sent under. The
        /// attribute is the key, so registering the same attribute twice replaces the earlier key
        /// instead of adding an entry. UnlinkDeviceParameters empties it.
        /// </summary>
        private Dictionary<IAttribute, string> bitParameterMapping = new Dictionary<IAttribute, string>();

        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // Base initialization runs first because avatarDeviceModel is read right after. Its
            // result is returned unchanged, whatever the lookups below find.
            bool rVal = base.Initialize(controlsInfo);

            var ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

            // all the bit parameters ready to handle events
            if (avatarDeviceModel != null)
            {
                // Each bit takes the same three steps: record it in bitParameterMapping, subscribe
                // to changes, and push its current value so the HMI starts in step without waiting
                // for a change. A path that does not resolve to an IAttribute is skipped.
                var attribute = avatarDeviceModel.GetChild("CFG#DOMANAGEMENT|PRM#D74|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D74";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    SendInfoToHmi("D74", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#DOMANAGEMENT|PRM#D75|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D75";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    this.SendInfoToHmi("D75", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D806|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D806";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    SendInfoToHmi("D806", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#DIMANAGEMENT|PRM#D95|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D95";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    SendInfoToHmi("D95", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D808|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D808";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    SendInfoToHmi("D808", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#DIMANAGEMENT|PRM#D96|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D96";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    SendInfoToHmi("D96", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D818|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D818";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    SendInfoToHmi("D818", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#DOMANAGEMENT|PRM#D294|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D294";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    SendInfoToHmi("D294", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D820|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D820";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    SendInfoToHmi("D820", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#DOMANAGEMENT|PRM#D295|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D295";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    SendInfoToHmi("D295", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D88|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D88";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    SendInfoToHmi("D88", attribute.AsBoolean());
                }

                // ForceOutput1Command
                d801Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D801|ATB#Value") as IAttribute;
                // The D801/D801_1 pair gets no handler of its own. The ForceOutput1 command is
                // recomputed only when parameter 18501 changes or on synchronization.
                d801_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D801_1|ATB#Value") as IAttribute;

                attribute18501 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value") as IAttribute;
                // All three attributes must exist before 18501 is subscribed. If either D801
                // attribute is missing, the handler is never attached, even when the D802 pair is
                // present.
                if (d801Attr != null && d801_1Attr != null && attribute18501 != null)
                {
                    attribute18501.ValueChanged += this.OnForceOutput1And2Command_ValueChanged;

                    this.UpdateForceOutput1Command();
                }

                // ForceOutput2Command
                d802Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D802|ATB#Value") as IAttribute;
                d802_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D802_1|ATB#Value") as IAttribute;

                // No subscription is added here, because the 18501 handler above also refreshes
                // Output2. This only pushes the initial state, and only when 18501 was found.
                if (d802Attr != null && d802_1Attr != null && attribute18501 != null)
                {
                    this.UpdateForceOutput2Command();
                }

                // ForceInput1Status
                d805Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D805|ATB#Value") as IAttribute;
                d805_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D805_1|ATB#Value") as IAttribute;

                // Parameter 13201 drives all four status refreshes through
                // OnForceInputOutputStatus_ValueChanged. It is subscribed only when the D805 pair
                // also resolves.
                attribute13201 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value") as IAttribute;
                if (d805Attr != null && d805_1Attr != null && attribute13201 != null)
                {
                    attribute13201.ValueChanged += this.OnForceInputOutputStatus_ValueChanged;

                    this.UpdateForceInput1Status();
                }

                d807Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D807|ATB#Value") as IAttribute;
                d807_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D807_1|ATB#Value") as IAttribute;

                // Unlike the D805 check, this one does not require 13201, so the initial Input2
                // state is pushed anyway. Without 13201, later refreshes of this pair come only
                // from synchronization.
                if (d807Attr != null && d807_1Attr != null)
                {
                    this.UpdateForceInput2Status();
                }

                // ForceOutput1Status
                d817Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D817|ATB#Value") as IAttribute;
                d817_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D817_1|ATB#Value") as IAttribute;

                if (d817Attr != null && d817_1Attr != null)
                {
                    this.UpdateForceOutput1Status();
                }

                // ForceOutput2Status
                d819Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D819|ATB#Value") as IAttribute;
                d819_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D819_1|ATB#Value") as IAttribute;

                if (d819Attr != null && d819_1Attr != null)
                {
                    this.UpdateForceOutput2Status();
                }
            }

            return rVal;
        }

        /// <summary>
        /// Removes the handlers Initialize attached, then lets the base unlink. Clearing the
        /// mapping also makes any late OnAttribute_ValueChanged call, and the loop in
        /// SynchronizedAttributeValueChanged, do nothing.
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            if (bitParameterMapping != null)
            {
                foreach (KeyValuePair<IAttribute, string> pair in bitParameterMapping)
                {
                    pair.Key.ValueChanged -= this.OnAttribute_ValueChanged;
                }
                bitParameterMapping.Clear();
            }

            if (attribute18501 != null)
            {
                attribute18501.ValueChanged -= this.OnForceOutput1And2Command_ValueChanged;
            }

            if (attribute13201 != null)
            {
                attribute13201.ValueChanged -= OnForceInputOutputStatus_ValueChanged;
            }

            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// Maps an HMI action id to a write of a two-bit field in register 18501 or 13201. Any
        /// other id goes to the base class.
        /// </summary>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            // An argument that is not a ToggleState counts as OFF, so a null or wrongly typed
            // argument writes value 0.
            ToggleState forceCommand = ToggleState.OFF;
            if (arguments is ToggleState)
            {
                forceCommand = (ToggleState)arguments;
            }

            UiResponseMessage retVal;

            switch (actionId)
            {
                case "ExecuteForceOutput1Command":
                    // The response is built before the service call and is returned regardless of
                    // what the call does.
                    retVal = new PerformActionRspExt(panelId);
                    // OFF writes 0, ON sets the lower bit of the field (256 = 1 << 8), and any
                    // other state sets the upper bit (512 = 1 << 9), which matches StartingBit 8.
                    UInt16 value1_0 = forceCommand == ToggleState.OFF ? (UInt16)0 : forceCommand == ToggleState.ON ? (UInt16)256 : (UInt16)512;
                var ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                ExecuteService(new ExecuteServiceArgs
                    {
                        OwnerId = ownerId,
                        ServiceId = "ForceCommandService",
                        Address = 18501,
                        Value = value1_0,
                        StartingBit = 8,
                        ForceCommand = forceCommand,
                    });
                break;
                case "ExecuteForceOutput2Command":
                    retVal = new PerformActionRspExt(panelId);
                    // Same scheme at bit 10: ON gives 1024 = 1 << 10, and any other non-OFF state
                    // gives 2048 = 1 << 11.
                    UInt16 value2_0 = forceCommand == ToggleState.OFF ? (UInt16)0 : forceCommand == ToggleState.ON ? (UInt16)1024 : (UInt16)2048;
                    var ownerId2 = GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(new ExecuteServiceArgs
                    {
                        OwnerId = ownerId2,
                        ServiceId = "ForceCommandService",
                        Address = 18501,
                        Value = value2_0,
                        StartingBit = 10,
                        ForceCommand = forceCommand,
                    });
                    break;
                case "ExecuteForceInput1Status":
                    retVal = new PerformActionRspExt(panelId);
                    // Register 13201 holds the status fields. This one spans bits 2–3: ON gives 4
                    // = 1 << 2, and any other non-OFF state gives 8 = 1 << 3.
                    UInt16 value3_0 = forceCommand == ToggleState.OFF ? (UInt16)0 : forceCommand == ToggleState.ON ? (UInt16)4 : (UInt16)8;
                    var ownerId3 = GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(new ExecuteServiceArgs
                    {
                        OwnerId = ownerId3,
                        ServiceId = "ForceCommandService",
                        Address = 13201,
                        Value = value3_0,
                        StartingBit = 2,
                        ForceCommand = forceCommand,
                    });
                    break;
                case "ExecuteForceInput2Status":
                    retVal = new PerformActionRspExt(panelId);
                    // Bits 4–5 of 13201: ON gives 16 = 1 << 4, and any other non-OFF state gives
                    // 32 = 1 << 5.
                    UInt16 value4_0 = forceCommand == ToggleState.OFF ? (UInt16)0 : forceCommand == ToggleState.ON ? (UInt16)16 : (UInt16)32;
                    var ownerId4 = GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(new ExecuteServiceArgs
                    {
                        OwnerId = ownerId4,
                        ServiceId = "ForceCommandService",
                        Address = 13201,
                        Value = value4_0,
                        StartingBit = 4,
                        ForceCommand = forceCommand,
                    });
                    break;
                case "ExecuteForceOutput1Status":
                    retVal = new PerformActionRspExt(panelId);
                    // The values equal those of ExecuteForceOutput2Command, but the target
                    // register is 13201 instead of 18501, at bits 10–11.
                    UInt16 value5_0 = forceCommand == ToggleState.OFF ? (UInt16)0 : forceCommand == ToggleState.ON ? (UInt16)1024 : (UInt16)2048;
                    var ownerId5 = GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(new ExecuteServiceArgs
                    {
                        OwnerId = ownerId5,
                        ServiceId = "ForceCommandService",
                        Address = 13201,
                        Value = value5_0,
                        StartingBit = 10,
                        ForceCommand = forceCommand,
                    });
                    break;
                case "ExecuteForceOutput2Status":
                    retVal = new PerformActionRspExt(panelId);
                    // Bits 12–13 of 13201: ON gives 4096 = 1 << 12, and any other non-OFF state
                    // gives 8192 = 1 << 13.
                    UInt16 value6_0 = forceCommand == ToggleState.OFF ? (UInt16)0 : forceCommand == ToggleState.ON ? (UInt16)4096 : (UInt16)8192;
                    var ownerId6 = GetPropertyValue("CLIENT_OWNER_ID") as string;
                    ExecuteService(new ExecuteServiceArgs
                    {
                        OwnerId = ownerId6,
                        ServiceId = "ForceCommandService",
                        Address = 13201,
                        Value = value6_0,
                        StartingBit = 12,
                        ForceCommand = forceCommand,
                    });
                    break;
                default:
                    retVal = base.PerformAction(actionId, arguments);
                       break;
            }

            return retVal;
        }

        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            // Base handling runs first. A refresh follows only when the attribute's string equals
            // SynchronizedYes, and then every mapped bit and every pair is sent to the HMI again.
            base.SynchronizedAttributeValueChanged(sender, attribute);

            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                foreach (KeyValuePair<IAttribute, string> pair in bitParameterMapping)
                {
                    // Reuses the change handler, which ignores its sender, so each bit goes out
                    // under its mapped key.
                    OnAttribute_ValueChanged(this, pair.Key);
                }

                // ForceOutput1Command
                this.UpdateForceOutput1Command();

                // ForceOutput2Command
                this.UpdateForceOutput2Command();

                // ForceInput1Status
                this.UpdateForceInput1Status();

                // ForceInput2Status
                this.UpdateForceInput2Status();

                // ForceOutput1Status
                this.UpdateForceOutput1Status();

                //ForceOutput2Status
                this.UpdateForceOutput2Status();
            }
        }

        /// <summary>
        /// Handler for parameter 13201, the register the four status actions write. It recomputes
        /// all four status pairs, since the handler does not look at which field changed.
        /// </summary>
        private void OnForceInputOutputStatus_ValueChanged(object sender, IAttribute attribute)
        {
            // ForceInput1Status
            this.UpdateForceInput1Status();

            // ForceInput2Status
            this.UpdateForceInput2Status();

            // ForceOutput1Status
            this.UpdateForceOutput1Status();

            //ForceOutput2Status
            this.UpdateForceOutput2Status();
        }

        /// <summary>
        /// Handler for parameter 18501, the register both output command actions write. It
        /// recomputes both command pairs.
        /// </summary>
        private void OnForceOutput1And2Command_ValueChanged(object sender, IAttribute attribute)
        {
            // ForceOutput1Command
            this.UpdateForceOutput1Command();

            // ForceOutput2Command
            this.UpdateForceOutput2Command();
        }

        /// <summary>
        /// Combines D801 and D801_1 into one ToggleState through GetToggleStateMode and sends it as
        /// FORCEMODE1_1. It returns early when either attribute is missing, so the synchronization
        /// and change paths can call it without checks.
        /// </summary>
        private void UpdateForceOutput1Command()
        {
            if (d801Attr == null || d801_1Attr == null)
            {
                return;
            }
            bool d801Value = d801Attr.AsBoolean();
            bool d801_1Value = d801_1Attr.AsBoolean();

            ToggleState forceOutput1Command = GetToggleStateMode(d801Value, d801_1Value);

            this.SendInfoToHmi("FORCEMODE1_1", forceOutput1Command);
        }

        /// <summary>
        /// Same as the Output1 command, for the D802 pair, sent as FORCEMODE2_1.
        /// </summary>
        private void UpdateForceOutput2Command()
        {
            if (d802Attr == null || d802_1Attr == null)
            {
                return;
            }
            bool d802Value = d802Attr.AsBoolean();
            bool d802_1Value = d802_1Attr.AsBoolean();

            ToggleState forceOutput2Command = GetToggleStateMode(d802Value, d802_1Value);

            this.SendInfoToHmi("FORCEMODE2_1", forceOutput2Command);
        }

        /// <summary>
        /// The D817 pair feeds FORCEMODE3_2. Its only triggers are initialization, parameter 13201
        /// and synchronization.
        /// </summary>
        private void UpdateForceOutput1Status()
        {
            if (d817Attr == null || d817_1Attr == null)
            {
                return;
            }
            bool d817Value = d817Attr.AsBoolean();
            bool d817_1Value = d817_1Attr.AsBoolean();

            ToggleState forceOutput1Status = GetToggleStateMode(d817Value, d817_1Value);

            this.SendInfoToHmi("FORCEMODE3_2", forceOutput1Status);
        }

        /// <summary>
        /// The D819 pair feeds FORCEMODE4_2, and the early return covers a missing attribute.
        /// </summary>
        private void UpdateForceOutput2Status()
        {
            if (d819Attr == null || d819_1Attr == null)
            {
                return;
            }
            bool d819Value = d819Attr.AsBoolean();
            bool d819_1Value = d819_1Attr.AsBoolean();

            ToggleState forceOutput2Status = GetToggleStateMode(d819Value, d819_1Value);

            this.SendInfoToHmi("FORCEMODE4_2", forceOutput2Status);
        }

        /// <summary>
        /// The D805 pair feeds FORCEMODE1_2.
        /// </summary>
        private void UpdateForceInput1Status()
        {
            if (d805Attr == null || d805_1Attr == null)
            {
                return;
            }
            bool d805Value = d805Attr.AsBoolean();
            bool d805_1Value = d805_1Attr.AsBoolean();

            ToggleState forceInput1Status = GetToggleStateMode(d805Value, d805_1Value);

            this.SendInfoToHmi("FORCEMODE1_2", forceInput1Status);
        }

        /// <summary>
        /// The D807 pair feeds FORCEMODE2_2.
        /// </summary>
        private void UpdateForceInput2Status()
        {
            if (d807Attr == null || d807_1Attr == null)
            {
                return;
            }
            bool d807Value = d807Attr.AsBoolean();
            bool d807_1Value = d807_1Attr.AsBoolean();

            ToggleState forceInput2Status = GetToggleStateMode(d807Value, d807_1Value);

            this.SendInfoToHmi("FORCEMODE2_2", forceInput2Status);
        }

        /// <summary>
        /// Sends the bit under its mapped key. An attribute not in the mapping is ignored,
        /// including any attribute after UnlinkDeviceParameters has cleared it.
        /// </summary>
        private void OnAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null && bitParameterMapping != null && bitParameterMapping.ContainsKey(attribute))
            {
                this.SendInfoToHmi(bitParameterMapping[attribute], attribute.AsBoolean());
            }
        }
    }
}
