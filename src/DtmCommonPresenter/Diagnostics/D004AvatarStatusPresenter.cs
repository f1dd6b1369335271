/*
 * Mirrors forced-mode and digital I/O bit attributes from the avatar device model onto the DT004
 * status page, and turns toggle actions from that page into ForceCommandService calls. Initialize
 * resolves attributes by path, subscribes to change events and pushes the first values through
 * SendInfoToHmi. UnlinkDeviceParameters removes those subscriptions before the base cleanup runs.
 * Each gate's forced mode is built from a pair of boolean attributes (D795/D795_1 for gate 1
 * through D793/D793_1 for gate 6) and sent under a FORCEMODE1 to FORCEMODE6 key. A change on
 * register 13201 or 18501 refreshes its gates, and a synchronization to SynchronizedYes replays
 * every bit attribute and all six gates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ParametersManager;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using DtmCommonShared.Diagnostics;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Classe d'avatar de DT004 status page
    /// </summary>
    /// <seealso cref="DtmCommonPresenter.AvatarStatusPresenter" />
    public class D004AvatarStatusPresenter : AvatarStatusPresenter
    {
        /// <summary>
        /// Path template where {0} is the configuration name and {1} the parameter id; for example
        /// "FORCEDMODE" and "D788" give "CFG#FORCEDMODE|PRM#D788|ATB#Value".
        /// </summary>
        private const string ConfigPrefix = "CFG#{0}|PRM#{1}|ATB#Value";
        
        /// <summary>
        /// Contains the attribute defines the Forced Mode Gate 3 Flank
        /// </summary>        
        private IAttribute d787Attr;

        /// <summary>
        /// Contains the attribute defines the Forced mode state of Gates 3 Reverse
        /// </summary>        
        private IAttribute d787_1Attr;

        /// <summary>
        /// Contains the attribute defines the Forced Mode Gate 4 Flank
        /// </summary>
        private IAttribute d789Attr;

        /// <summary>
        /// Contains the attribute defines the Forced mode state of Gates 4 Reverse
        /// </summary>        
        private IAttribute d789_1Attr;

        /// <summary>
        /// Contains the attribute defines the Forced Mode Gate 5 Flank
        /// </summary>
        private IAttribute d791Attr;

        /// <summary>
        /// Contains the attribute defines the Forced mode state of Gates 5 Reverse
        /// </summary>        
        private IAttribute d791_1Attr;

        /// <summary>
        /// Contains the attribute defines the Forced Mode Gate 6 Flank
        /// </summary>
        private IAttribute d793Attr;

        /// <summary>
        /// Contains the attribute defines the Forced mode state of Gates 6 Reverse
        /// </summary>      
        private IAttribute d793_1Attr;


        /// <summary>
        /// Contains the attribute defines the Forced mode state of Gates 3,4,5 and 6 Response Time
        /// </summary>
        private IAttribute attribute13201; //Parameter_13201

        /// <summary>
        /// Contains the attribute defines the Forced Mode Gate 1 Flank
        /// </summary>
        private IAttribute d795Attr;

        /// <summary>
        /// Contains the attribute defines the Forced mode state of Gates 1 Reverse
        /// </summary>   
        private IAttribute d795_1Attr;

        /// <summary>
        /// Contains the attribute defines the Forced Mode Gate 2 Flank
        /// </summary>
        private IAttribute d796Attr;
        
        /// <summary>
        /// Contains the attribute defines the Forced mode state of Gates 2 Reverse
        /// </summary>   
        private IAttribute d796_1Attr;

        /// <summary>
        /// Contains the attribute defines the Forced mode state of Gates 1 and 2 Response Time
        /// </summary>
        private IAttribute attribute18501; //Parameter_18501

        /// <summary>
        /// Maps each bit parameter id to the configuration that holds it; the id also serves as the
        /// key under which the bit's boolean is sent to the HMI.
        /// </summary>
        private Dictionary<string, string> bitAttributeIdMappings = new Dictionary<string, string>
            { 
                { "D788", "FORCEDMODE"},
                { "D790", "FORCEDMODE" },
                { "D792", "FORCEDMODE" },
                { "D794", "FORCEDMODE" },
                { "D760", "DOMANAGEMENT" },
                { "D761", "DOMANAGEMENT" },
                { "D758", "DIMANAGEMENT" },
                { "D759", "DIMANAGEMENT" },
                { "D97", "DIMANAGEMENT" },
                { "D98", "DIMANAGEMENT" }
            };



        /// <summary>
        /// Reverse lookup from each resolved and subscribed bit attribute to its parameter id,
        /// filled in Initialize. The change handler uses it to find the HMI key, and Initialize and
        /// UnlinkDeviceParameters use it to tell which attributes carry a subscription.
        /// </summary>
        private Dictionary<IAttribute, string> bitAttributesMapping = new Dictionary<IAttribute, string>();

        /// <summary>
        /// Initializes the presenter.
        /// </summary>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // The base result is returned unchanged, whatever the lookups below find.
            bool result = base.Initialize(controlsInfo);

            this.GetPropertyValue("CLIENT_OWNER_ID");

            // With no device model every attribute field stays null, so no subscription is made
            // and each UpdateForceNMode call returns early.
            if (avatarDeviceModel != null)
            {
                d787Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D787|ATB#Value") as IAttribute;
                d787_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D787_1|ATB#Value") as IAttribute;
                attribute13201 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value") as IAttribute;

                // Only register 13201 gets a subscription here, and its handler refreshes gates 3
                // to 6. That subscription is made only when gate 3's pair and 13201 all resolve,
                // so gates 4 to 6 depend on it for live updates, apart from synchronization.
                if (d787Attr != null && d787_1Attr != null && attribute13201 != null)
                {
                    attribute13201.ValueChanged += OnForceModeStatus3456Attribute_ValueChanged;
                    UpdateForce3Mode();
                }

                d789Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D789|ATB#Value") as IAttribute;
                d789_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D789_1|ATB#Value") as IAttribute;

                // Gates 4 to 6 only check their own pair before the first push; no event is
                // attached for them.
                if (d789Attr != null && d789_1Attr != null)
                {
                    UpdateForce4Mode();
                }

                d791Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D791|ATB#Value") as IAttribute;
                d791_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D791_1|ATB#Value") as IAttribute;

                if (d791Attr != null && d791_1Attr != null)
                {
                    UpdateForce5Mode();
                }

                d793Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D793|ATB#Value") as IAttribute;
                d793_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D793_1|ATB#Value") as IAttribute;

                if (d793Attr != null && d793_1Attr != null)
                {
                    UpdateForce6Mode();
                }

                d795Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D795|ATB#Value") as IAttribute;
                d795_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D795_1|ATB#Value") as IAttribute;
                attribute18501 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value") as IAttribute;

                // Register 18501 drives gates 1 and 2, and its handler is attached only when gate
                // 1's pair also resolves.
                if (d795Attr != null && d795_1Attr != null && attribute18501 != null)
                {
                    attribute18501.ValueChanged += OnForceModeStatus1And2Attribute_ValueChanged;
                    UpdateForce1Mode();
                }

                d796Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D796|ATB#Value") as IAttribute;
                d796_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D796_1|ATB#Value") as IAttribute;

                // Gate 2's first push also requires attribute18501, although UpdateForce2Mode
                // reads only the D796 pair.
                if (d796Attr != null && d796_1Attr != null && attribute18501 != null)
                {
                    UpdateForce2Mode();
                }

                // Builds each path from the template, skips ids that do not resolve, and uses the
                // ContainsKey guard so an attribute instance that is already mapped is not
                // subscribed a second time. The first state is sent at once under the parameter
                // id.
                bitAttributeIdMappings.ToList().ForEach(bitAttribute =>
                {
                    var targetAttributePath = string.Format(ConfigPrefix, bitAttribute.Value, bitAttribute.Key);
                    var bitIoAttribute = avatarDeviceModel.GetChild(targetAttributePath) as IAttribute;
                    if (bitIoAttribute != null && !bitAttributesMapping.ContainsKey(bitIoAttribute))
                    {
                        bitAttributesMapping[bitIoAttribute] = bitAttribute.Key;
                        bitIoAttribute.ValueChanged += OnGateBitAttribute_ValueChanged;
                        SendInfoToHmi(bitAttribute.Key, bitIoAttribute.AsBoolean());
                    }
                });

            }
            return result;
        }

        /// <summary>
        /// Unlink Device Parameters
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            // Looks each attribute up again by path instead of walking bitAttributesMapping, and
            // detaches only those found in the mapping. With a null device model the
            // null-conditional makes every lookup null, so nothing is detached here.
            bitAttributeIdMappings.ToList().ForEach(bitAttribute =>
            {
                var targetAttributePath = string.Format(ConfigPrefix, bitAttribute.Value, bitAttribute.Key);
                var bitIoAttribute = avatarDeviceModel?.GetChild(targetAttributePath) as IAttribute;
                if (bitIoAttribute != null && bitAttributesMapping.ContainsKey(bitIoAttribute))
                {
                    bitIoAttribute.ValueChanged -= OnGateBitAttribute_ValueChanged;
                }
            });
            // The register handlers are detached only when the field was resolved; which handler
            // goes with which register must match Initialize.
            if (attribute13201 != null)
            {
                attribute13201.ValueChanged -= OnForceModeStatus3456Attribute_ValueChanged;
            }

            if (attribute18501 != null)
            {
                attribute18501.ValueChanged -= OnForceModeStatus1And2Attribute_ValueChanged;
            }
            // The base cleanup runs after all local detaching.
            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// Performs the action corresponding to action Id.
        /// </summary>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            // Any argument that is not a ToggleState, null included, is treated as Off.
            var forceCommand = ToggleState.Off;
            if (arguments is ToggleState)
            {
                forceCommand = (ToggleState)arguments;
            }

            // Each force action occupies two bits of a register starting at StartingBit: Off sends
            // 0, On sends 1 << StartingBit, and any other state sends 2 << StartingBit. Outputs
            // use register 18501, bits 8 to 11. Inputs use register 13201, bits 2 to 9.
            switch (actionId)
            {
                case "ExecuteForceOutput0Command":
                    {
                        // The response carries only the panel id. It is built before the service
                        // call and returned no matter what ExecuteService does.
                        UiResponseMessage response = new PerformActionRspExt(panelId);
                        // StartingBit 8 gives On = 256 and any other non-Off state = 512; these
                        // literals must stay in step with the StartingBit passed below.
                        ushort convedVal16 = (ushort)(forceCommand == ToggleState.Off ? 0 : forceCommand == ToggleState.On ? 256 : 512);// 1 << 8 ;
                        // The owner id is read again on every action, so a value that changed
                        // after Initialize is still picked up.
                        var clientOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs { OwnerId = clientOwnerId, ServiceId = "ForceCommandService", Address = 18501, Value = convedVal16, StartingBit = 8, ForceCommand = forceCommand });
                        return response;
                    }
                case "ExecuteForceOutput1Command":
                    {
                        UiResponseMessage response = new PerformActionRspExt(panelId);
                        // Output 1 uses bits 10 and 11 of register 18501: On = 1024, other = 2048.
                        ushort convedVal16 = (ushort)(forceCommand == ToggleState.Off ? 0 : forceCommand == ToggleState.On ? 1024 : 2048);// 1 << 10 ;
                        var clientOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs { OwnerId = clientOwnerId, ServiceId = "ForceCommandService", Address = 18501, Value = convedVal16, StartingBit = 10,ForceCommand = forceCommand });
                        return response;
                    }
                case "ExecuteForceInput0Status":
                    {
                        UiResponseMessage response = new PerformActionRspExt(panelId);
                        // Input 0 uses bits 2 and 3 of register 13201: On = 4, other = 8.
                        ushort convedVal16 = (ushort)(forceCommand == ToggleState.Off ? 0 : forceCommand == ToggleState.On ? 4 : 8);// 1 << 2 ;
                        var clientOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs { OwnerId = clientOwnerId, ServiceId = "ForceCommandService", Address = 13201, Value = convedVal16, StartingBit = 2, ForceCommand = forceCommand });
                        return response;
                    }
                case "ExecuteForceInput1Status":
                    {
                        UiResponseMessage response = new PerformActionRspExt(panelId);
                        // Input 1 uses bits 4 and 5: On = 16, other = 32.
                        ushort convedVal16 = (ushort)(forceCommand == ToggleState.Off ? 0 : forceCommand == ToggleState.On ? 16 : 32);// 1 << 4;
                        var clientOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs { OwnerId = clientOwnerId, ServiceId = "ForceCommandService", Address = 13201, Value = convedVal16, StartingBit = 4, ForceCommand = forceCommand });
                        return response;
                    }
                case "ExecuteForceInput2Status":
                    {
                        UiResponseMessage response = new PerformActionRspExt(panelId);
                        // Input 2 uses bits 6 and 7: On = 64, other = 128.
                        ushort convedVal16 = (ushort)(forceCommand == ToggleState.Off ? 0 : forceCommand == ToggleState.On ? 64 : 128); //1 << 6;
                        var clientOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs { OwnerId = clientOwnerId, ServiceId = "ForceCommandService", Address = 13201, Value = convedVal16, StartingBit = 6, ForceCommand = forceCommand });
                        return response;
                    }
                case "ExecuteForceInput3Status":
                    {

                        UiResponseMessage response = new PerformActionRspExt(panelId);
                        // Input 3 uses bits 8 and 9 of register 13201. These are the same bit
                        // positions as output 0, but in a different register.
                        ushort convedVal16 = (ushort)(forceCommand == ToggleState.Off ? 0 : forceCommand == ToggleState.On ? 256 : 512); //1 << 8;

                        var clientOwnerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs { OwnerId = clientOwnerId, ServiceId = "ForceCommandService", Address = 13201, Value = convedVal16, StartingBit = 8, ForceCommand = forceCommand });
                        return response;
                    }
                default:
                    // Unknown action ids go to the base presenter with the original arguments.
                    return base.PerformAction(actionId, arguments);
            }
        }

        /// <summary>
        /// Update the value of all attributes when the synchronized attributes are changed
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="attribute">The synchronized attribute.</param>
        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            // The base handling always runs first, and the refresh below happens only when the
            // synchronized attribute reads SynchronizedYes.
            base.SynchronizedAttributeValueChanged(sender, attribute);
            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                // Replays every mapped bit attribute through the normal change handler, so the HMI
                // gets the current values after synchronization.
                foreach (var pair in bitAttributesMapping)
                {
                    OnGateBitAttribute_ValueChanged(this, pair.Key);
                }

                // All six gates are re-sent whether or not their register subscription exists;
                // gates whose pair did not resolve return early.
                UpdateForce1Mode();
                UpdateForce2Mode();
                UpdateForce3Mode();
                UpdateForce4Mode();
                UpdateForce5Mode();
                UpdateForce6Mode();
            }
        }

        /// <summary>
        /// Handles the ValueChanged event of the Available attributes.
        /// </summary>
        private void OnGateBitAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            // Attributes that were not registered in Initialize are ignored, so unrelated senders
            // cannot push HMI updates.
            if (attribute != null && bitAttributesMapping != null && bitAttributesMapping.ContainsKey(attribute))
            {
                SendInfoToHmi(bitAttributesMapping[attribute], attribute.AsBoolean());
            }
        }


        /// <summary>
        /// Updates the force1 mode.
        /// </summary>
        private void UpdateForce1Mode()
        {
            // If either attribute of the pair is missing, nothing is sent and the HMI keeps its
            // last FORCEMODE1 value.
            if (d795Attr == null || d795_1Attr == null)
            {
                return;
            }
            bool d795Val = d795Attr.AsBoolean();
            bool d795_1Val = d795_1Attr.AsBoolean();

            // GetToggleStateMode combines the pair's booleans (flank, reverse) into one
            // ToggleState, and the argument order must stay the same in all six methods.
            ToggleState mode = GetToggleStateMode(d795Val, d795_1Val);
            SendInfoToHmi("FORCEMODE1", mode);
        }

        /// <summary>
        /// Updates the force2 mode.
        /// </summary>
        private void UpdateForce2Mode()
        {
            // Gate 2 reads the D796 pair and reports under FORCEMODE2.
            if (d796Attr == null || d796_1Attr == null)
            {
                return;
            }
            bool d796Val = d796Attr.AsBoolean();
            bool d796_1Val = d796_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(d796Val, d796_1Val);
            SendInfoToHmi("FORCEMODE2", mode);

        }

        /// <summary>
        /// Updates the force3 mode.
        /// </summary>
        private void UpdateForce3Mode()
        {
            // Gate 3 uses D787, so gate numbers do not follow the parameter ids (gate 1 is D795).
            if (d787Attr == null || d787_1Attr == null)
            {
                return;
            }
            bool d787Val = d787Attr.AsBoolean();
            bool d787_1Val = d787_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(d787Val, d787_1Val);
            SendInfoToHmi("FORCEMODE3", mode);
        }

        /// <summary>
        /// Updates the force4 mode.
        /// </summary>
        private void UpdateForce4Mode()
        {
            // Gate 4 reads the D789 pair and reports under FORCEMODE4.
            if (d789Attr == null || d789_1Attr == null)
            {
                return;
            }
            bool d789Val = d789Attr.AsBoolean();
            bool d789_1Val = d789_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(d789Val, d789_1Val);
            SendInfoToHmi("FORCEMODE4", mode);
        }

        /// <summary>
        /// Updates the force5 mode.
        /// </summary>
        private void UpdateForce5Mode()
        {
            // Gate 5 reads the D791 pair and reports under FORCEMODE5.
            if (d791Attr == null || d791_1Attr == null)
            {
                return;
            }
            bool d791Val = d791Attr.AsBoolean();
            bool d791_1Val = d791_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(d791Val, d791_1Val);
            SendInfoToHmi("FORCEMODE5", mode);
        }


        /// <summary>
        /// Updates the force6 mode.
        /// </summary>
        private void UpdateForce6Mode()
        {
            // Gate 6 reads the D793 pair and reports under FORCEMODE6.
            if (d793Attr == null || d793_1Attr == null)
            {
                return;
            }
            bool d793Val = d793Attr.AsBoolean();
            bool d793_1Val = d793_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(d793Val, d793_1Val);
            SendInfoToHmi("FORCEMODE6", mode);
        }

        /// <summary>
        /// Event Handler for Force mode 3 4 5 and 6 bit
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="attribute">1 Bit Status Attribute</param>
        private void OnForceModeStatus3456Attribute_ValueChanged(Object sender, IAttribute attribute)
        {
            // Sender and attribute are ignored; all four pairs are reread, because one change to
            // register 13201 may concern any of gates 3 to 6.
            UpdateForce3Mode();
            UpdateForce4Mode();
            UpdateForce5Mode();
            UpdateForce6Mode();
        }

        /// <summary>
        /// Event Handler for Force mode 1 and 2 bit
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="attribute">1 Bit Status Attribute</param>
        private void OnForceModeStatus1And2Attribute_ValueChanged(Object sender, IAttribute attribute)
        {
            // Rereads both the gate 1 and gate 2 pairs, whatever changed in register 18501.
            UpdateForce1Mode();
            UpdateForce2Mode();
        }

    }
}
