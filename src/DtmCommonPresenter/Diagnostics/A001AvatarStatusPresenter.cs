/*
 * Keeps the HMI status panel of the device avatar in sync with device parameters, and sends force
 * commands from that panel. Initialize looks up status bits, the forced-mode attribute pairs and
 * the D1085/D1086 selectors in avatarDeviceModel. It subscribes to their ValueChanged events and
 * pushes each current value once, so the HMI starts aligned; later events push again through
 * SendInfoToHmi. A selector holds a control name such as PVInput2, which pvControlToNameMap
 * resolves to that control's name attribute, while nameToSettingMap runs the other way so a
 * renamed input or switch refreshes the selector showing it. UnlinkDeviceParameters removes the
 * subscriptions made here before the base unlinks its own.
 */
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;
using System.Collections.Generic;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// A001 Diagnostics avatar status ui logic
    /// </summary>
    public class A001AvatarStatusPresenter : L003AvatarStatusPresenter
    {
        #region Private fields

        // Model elements
        private Dictionary<string, ParametersManager.Valorizations.Attributes.IAttribute> pvControlToNameMap;
        /// <summary>
        /// Holds five slots in the order D1078 to D1082. Null slots are kept so the index still
        /// gives the PVSwitch number.
        /// </summary>
        private List<ParametersManager.Valorizations.Attributes.IAttribute> pvSwitchNameAttributes;
        /// <summary>
        /// Uses the same layout for D1067 to D1071, giving PVInput0 to PVInput4. With the switch
        /// list, it is the only record of which name attributes got OnInputSwitchNameChanged, and
        /// UnlinkDeviceParameters relies on that.
        /// </summary>
        private List<ParametersManager.Valorizations.Attributes.IAttribute> pvInputNameAttributes;

        /// <summary>
        /// Forced mode 3 pair, read by UpdateForce3Mode, which must run only when both are
        /// non-null.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.IAttribute d1099Attr;
        private ParametersManager.Valorizations.Attributes.IAttribute d1099_1Attr;
        /// <summary>
        /// Forced mode 4 pair, read by UpdateForce4Mode under the same non-null rule.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.IAttribute d1101Attr;
        private ParametersManager.Valorizations.Attributes.IAttribute d1101_1Attr;

        // Input map: attribute name -> controlName
        private Dictionary<string, string> nameToSettingMap;

        /// <summary>
        /// The only watched attribute of the forced-mode logic. Its changes refresh both
        /// forced-mode states, and its handler is attached only when it and the D1099 pair are all
        /// non-null.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.IAttribute attribute13205;
        /// <summary>
        /// Selectors whose value is "None", a key of pvControlToNameMap, or any other value, which
        /// is shown through GetDisplayModeValue.
        /// </summary>
        private ParametersManager.Valorizations.Attributes.IAttribute d1085Attr;
        private ParametersManager.Valorizations.Attributes.IAttribute d1086Attr;

        #endregion Private fields

        #region Public methods

        /// <summary>
        /// Returns the result of base.Initialize unchanged; all linking below is skipped when
        /// avatarDeviceModel is null. The D1085/D1086 part must stay after both name loops, because
        /// their handlers read pvControlToNameMap on the first call.
        /// </summary>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            bool r = base.Initialize(controlsInfo);

            if (avatarDeviceModel != null)
            {
                // Each status bit follows the same steps: map the attribute to its HMI key,
                // subscribe to it, then send its current boolean so the panel does not wait for a
                // first change. A path that does not resolve leaves that key unsent.
                ParametersManager.Valorizations.Attributes.IAttribute devparAttr
                    = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D1043|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                if (devparAttr != null)
                {
                    bitParameterMapping[devparAttr] = "D1043";

                    // Set event handler for value changed
                    devparAttr.ValueChanged += OnAttribute_ValueChanged;

                    SendInfoToHmi("D1043", devparAttr.AsBoolean());
                }

                devparAttr = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D1042|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                if (devparAttr != null)
                {
                    bitParameterMapping[devparAttr] = "D1042";

                    // Set event handler for value changed
                    devparAttr.ValueChanged += OnAttribute_ValueChanged;

                    SendInfoToHmi("D1042", devparAttr.AsBoolean());
                }

                // D1100 and D1102 are not parameters of their own but bits 5 and 6 of
                // Parameter_13215, so their HMI keys differ from the path.
                devparAttr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13215|ATB#Value|BIT#Bit5") as ParametersManager.Valorizations.Attributes.IAttribute;

                if (devparAttr != null)
                {
                    bitParameterMapping[devparAttr] = "D1100";

                    // Set event handler for value changed
                    devparAttr.ValueChanged += OnAttribute_ValueChanged;

                    SendInfoToHmi("D1100", devparAttr.AsBoolean());
                }

                devparAttr = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13215|ATB#Value|BIT#Bit6") as ParametersManager.Valorizations.Attributes.IAttribute;

                if (devparAttr != null)
                {
                    bitParameterMapping[devparAttr] = "D1102";

                    // Set event handler for value changed
                    devparAttr.ValueChanged += OnAttribute_ValueChanged;

                    SendInfoToHmi("D1102", devparAttr.AsBoolean());
                }

                devparAttr = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D1103|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                if (devparAttr != null)
                {
                    bitParameterMapping[devparAttr] = "D1103";

                    // Set event handler for value changed
                    devparAttr.ValueChanged += OnAttribute_ValueChanged;

                    SendInfoToHmi("D1103", devparAttr.AsBoolean());
                }

                devparAttr = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D1104|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                if (devparAttr != null)
                {
                    bitParameterMapping[devparAttr] = "D1104";

                    // Set event handler for value changed
                    devparAttr.ValueChanged += OnAttribute_ValueChanged;

                    SendInfoToHmi("D1104", devparAttr.AsBoolean());
                }

                devparAttr = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D1110|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                if (devparAttr != null)
                {
                    bitParameterMapping[devparAttr] = "D1110";

                    // Set event handler for value changed
                    devparAttr.ValueChanged += OnAttribute_ValueChanged;

                    SendInfoToHmi("D1110", devparAttr.AsBoolean());
                }

                // D1099
                d1099Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D1099|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                // D1099_1
                d1099_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D1099_1|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                // 13205
                attribute13205 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13205|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                // Forced mode 3 is shown only when the D1099 pair and attribute13205 all resolve;
                // changes of attribute13205 then refresh it.
                if ((d1099Attr != null) && (d1099_1Attr != null) && attribute13205 != null)
                {
                    // Set event handler for value changed
                    attribute13205.ValueChanged += OnForceModeStatus3And4Attribute_ValueChanged;

                    // refresh Force mode 3 status ui
                    UpdateForce3Mode();
                }

                // D1101
                d1101Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D1101|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                // D1101_1
                d1101_1Attr = avatarDeviceModel.GetChild("CFG#FORCEDMODE|PRM#D1101_1|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                // Forced mode 4 gets no subscription of its own. After this first push it is
                // refreshed through attribute13205 changes, when that handler was attached, and
                // through SynchronizedAttributeValueChanged.
                if ((d1101Attr != null) && (d1101_1Attr != null))
                {
                    // refresh Force mode 4 status ui
                    UpdateForce4Mode();
                }

                // ANALOG INPUTS MANAGEMENT
                avatarDeviceModel.GetConfiguration("CONFIGURATION");

                // Get AI Management configuration
                IConfiguration aiManagement = avatarDeviceModel.GetConfiguration("AIMANAGEMENT");
               
                // Each null-conditional chain yields null when the configuration, parameter or
                // attribute is missing, and that null is kept in the list.
                var pvInput0 = aiManagement?.GetParameter("D1067")?.GetAttribute("Value");
                var pvInput1 = aiManagement?.GetParameter("D1068")?.GetAttribute("Value");
                var pvInput2 = aiManagement?.GetParameter("D1069")?.GetAttribute("Value");
                var pvInput3 = aiManagement?.GetParameter("D1070")?.GetAttribute("Value");
                var pvInput4 = aiManagement?.GetParameter("D1071")?.GetAttribute("Value");

                pvInputNameAttributes = new List<ParametersManager.Valorizations.Attributes.IAttribute>
                {
                    pvInput0, pvInput1, pvInput2, pvInput3, pvInput4
                };
               
                // Get DI Management configuration
                IConfiguration diManagement = avatarDeviceModel.GetConfiguration("DIMANAGEMENT");

                var pvSwitch0 = diManagement?.GetParameter("D1078")?.GetAttribute("Value");
                var pvSwitch1 = diManagement?.GetParameter("D1079")?.GetAttribute("Value");
                var pvSwitch2 = diManagement?.GetParameter("D1080")?.GetAttribute("Value");
                var pvSwitch3 = diManagement?.GetParameter("D1081")?.GetAttribute("Value");
                var pvSwitch4 = diManagement?.GetParameter("D1082")?.GetAttribute("Value");

                pvSwitchNameAttributes = new List<ParametersManager.Valorizations.Attributes.IAttribute>
                {
                    pvSwitch0, pvSwitch1, pvSwitch2, pvSwitch3, pvSwitch4
                };

                pvControlToNameMap = new Dictionary<string, ParametersManager.Valorizations.Attributes.IAttribute>();
                nameToSettingMap = new Dictionary<string, string>();

                // Null slots are skipped but i still advances, so each mapped name stays tied to
                // its position: with D1068 missing, D1069 still becomes PVInput2. The key added to
                // nameToSettingMap is the Id of the attribute's parent.
                for (int i = 0; i < pvInputNameAttributes.Count; i++)
                {
                    if (pvInputNameAttributes[i] == null)
                    {
                        continue;
                    }

                    // PVInputi
                    pvControlToNameMap.Add($"PVInput{i}", pvInputNameAttributes[i]);

                    // listen to changes
                    pvInputNameAttributes[i].ValueChanged += OnInputSwitchNameChanged;

                    // settingName -> PVInputi/PVSwitchi
                    nameToSettingMap.Add(pvInputNameAttributes[i].Parent.Id, $"PVInput{i}");
                }

                // Works like the input loop, turning the D1078 to D1082 names into PVSwitch0 to
                // PVSwitch4.
                for (int i = 0; i < pvSwitchNameAttributes.Count; i++)
                {
                    if (pvSwitchNameAttributes[i] == null)
                    {
                        continue;
                    }

                    // PVSwitchi
                    pvControlToNameMap.Add($"PVSwitch{i}", pvSwitchNameAttributes[i]);

                    // listen to changes
                    pvSwitchNameAttributes[i].ValueChanged += OnInputSwitchNameChanged;

                    // settingName -> PVInputi/PVSwitchi
                    nameToSettingMap.Add(pvSwitchNameAttributes[i].Parent.Id, $"PVSwitch{i}");
                }

                d1085Attr = avatarDeviceModel.GetChild("CFG#AIMANAGEMENT|PRM#D1085|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                if (d1085Attr != null)
                {
                    d1085Attr.ValueChanged += D1085Attr_ValueChanged;
                    // Called directly with the attribute to push the current selection before any
                    // change event arrives.
                    D1085Attr_ValueChanged(this, d1085Attr);
                }

                d1086Attr = avatarDeviceModel.GetChild("CFG#AIMANAGEMENT|PRM#D1086|ATB#Value") as ParametersManager.Valorizations.Attributes.IAttribute;

                if (d1086Attr != null)
                {
                    d1086Attr.ValueChanged += D1086Attr_ValueChanged;
                    D1086Attr_ValueChanged(this, d1086Attr);
                }
            }

            return r;
        }

        /// <summary>
        /// Detaches the handlers before clearing the lists and maps, because after Clear those
        /// attributes can no longer be reached to unsubscribe. Null entries are checked because the
        /// lists keep missing parameters as null slots.
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            pvInputNameAttributes?.ForEach(a => { if (a != null) a.ValueChanged -= OnInputSwitchNameChanged; });
            pvSwitchNameAttributes?.ForEach(a => { if (a != null) a.ValueChanged -= OnInputSwitchNameChanged; });

            pvInputNameAttributes?.Clear();
            pvSwitchNameAttributes?.Clear();

            pvControlToNameMap?.Clear();
            nameToSettingMap?.Clear();

            if (attribute13205 != null)
            {
                attribute13205.ValueChanged -= OnForceModeStatus3And4Attribute_ValueChanged;
            }

            if (d1085Attr != null)
            {
                d1085Attr.ValueChanged -= D1085Attr_ValueChanged;
            }

            if (d1086Attr != null)
            {
                d1086Attr.ValueChanged -= D1086Attr_ValueChanged;
            }

            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// Perform a specific command from the HMI on the mapped Attribute. If attribute isn't mapped then call base implementation
        /// </summary>
        /// <param name="actionId">Action id</param>
        /// <param name="arguments">Argument</param>
        /// <returns>The ResponseMessage from implementation</returns>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            // Both force actions return a PerformActionRspExt built before the service is
            // launched; any other action id goes to the base.
            UiResponseMessage result = null;

            // An argument that is not a ToggleState leaves the command at Disable.
            ToggleState value = ToggleState.Disable;

            if (arguments is ToggleState)
            {
                value = (ToggleState)arguments;
            }

            switch (actionId)
            {
                case "Execute_FM_PVControlInput0Status_Cmd":
                    {
                        result = new PerformActionRspExt(panelId);

                        // The request bits start at bit 10: Disable sends 0, Enable sends 1024
                        // (bit 10 set), and any other state sends 2048 (bit 11 set). All three go
                        // with Address 13205 and StartingBit 10.
                        ushort data = (ushort)((value == ToggleState.Disable) ? 0 : (value == ToggleState.Enable) ? 1024 : 2048);
                                     
                        string ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;

                        // Launch service to execute
                        ExecuteService(new ExecuteServiceArgs
                        {
                            OwnerId = ownerId,
                            ServiceId = "ForceCommandService",
                            Address = 13205,
                            Value = data,
                            StartingBit = 10,
                            ForceCommand = value
                        });
                        break;
                    }
                case "Execute_FM_PVControlInput1Status_Cmd":
                    {
                        result = new PerformActionRspExt(panelId);

                        // Uses the same scheme two bits higher: Enable sends 4096 (bit 12) and any
                        // other non-Disable state sends 8192 (bit 13), with StartingBit 12.
                        ushort dataToSend = (ushort)((value == ToggleState.Disable) ? 0 : (value == ToggleState.Enable) ? 4096 : 8192);

                        string ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;

                        // Launch service to execute
                        ExecuteService(new ExecuteServiceArgs
                        {
                            OwnerId = ownerId,
                            ServiceId = "ForceCommandService",
                            Address = 13205,
                            Value = dataToSend,
                            StartingBit = 12,
                            ForceCommand = value
                        });
                        break;
                    }
                default:
                    // Map not found, call base implementation
                    result = base.PerformAction(actionId, arguments);
                    break;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// The base handling runs first. Forced modes are sent again only when the attribute's
        /// string equals SynchronizedYes, each under its own pair's null check.
        /// </summary>
        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            base.SynchronizedAttributeValueChanged(sender, attribute);

            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                if ((d1099Attr != null) && (d1099_1Attr != null))
                {
                    UpdateForce3Mode();
                }

                if ((d1101Attr != null) && (d1101_1Attr != null))
                {
                    UpdateForce4Mode();
                }
            }            
        }

        /// <summary>
        /// Attached only when the D1099 pair is non-null, so UpdateForce3Mode needs no check here,
        /// whereas the D1101 pair may still be missing.
        /// </summary>
        private void OnForceModeStatus3And4Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            // refresh Force mode 3 status ui
            UpdateForce3Mode();

            // refresh Force mode 4 status ui
            if ((d1101Attr != null) && (d1101_1Attr != null))
            {
                UpdateForce4Mode();
            }
        }

        /// <summary>
        /// Worked case: D1085 = "PVSwitch0" finds the D1078 name attribute in pvControlToNameMap
        /// and sends its current string. "None" sends the hide token, and any other value goes
        /// through GetDisplayModeValue.
        /// </summary>
        private void D1085Attr_ValueChanged(object sender, IAttribute attribute)
        {
            var value = attribute.AsString();

            if ("None".Equals(value))
            {
                value = "Hide_PV_Control_Input0";
            }
            else if (pvControlToNameMap.ContainsKey(value))
            {
                value = pvControlToNameMap[value].AsString();
            }
            else
            {
                value = GetDisplayModeValue(attribute);
            }
            
            SendInfoToHmi("D1085", value);
        }

        /// <summary>
        /// Follows the same rule as D1085Attr_ValueChanged, with its own hide token and HMI key.
        /// </summary>
        private void D1086Attr_ValueChanged(object sender, IAttribute attribute)
        {
            var value = attribute.AsString();

            if ("None".Equals(value))
            {
                value = "Hide_PV_Control_Input1";
            }
            else if (pvControlToNameMap.ContainsKey(value))
            {
                value = pvControlToNameMap[value].AsString();
            }
            else
            {
                value = GetDisplayModeValue(attribute);   
            }
            
            SendInfoToHmi("D1086", value);
        }

        /// <summary>
        /// The changed attribute's parent Id gives the control name, and the selector currently
        /// holding that name is evaluated again so the HMI shows the new name. When both selectors
        /// hold the same name, only D1085 is refreshed because of the else branch.
        /// </summary>
        private void OnInputSwitchNameChanged(object sender, IAttribute attribute)
        {
            var name = attribute?.Parent?.Id;

            if (nameToSettingMap != null && nameToSettingMap.ContainsKey(name))
            {
                if (d1085Attr != null && string.Equals(nameToSettingMap[name], d1085Attr.AsString()))
                {
                    D1085Attr_ValueChanged(sender, d1085Attr);
                }
                else if (d1086Attr != null && string.Equals(nameToSettingMap[name], d1086Attr.AsString()))
                {
                    D1086Attr_ValueChanged(sender, d1086Attr);
                }
            }
        }

        /// <summary>
        /// Combines the two D1099 booleans through GetToggleStateMode into one state. With updateUi
        /// false it only computes and returns that state; the callers here use the default.
        /// </summary>
        private ToggleState UpdateForce3Mode(bool updateUi = true)
        {
            bool d1099 = d1099Attr.AsBoolean();
            bool d1099_1 = d1099_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(d1099, d1099_1);
            
            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE3", mode);
            }

            return mode;
        }

        /// <summary>
        /// Does the same for the D1101 pair and sends the result under FORCEMODE4.
        /// </summary>
        private ToggleState UpdateForce4Mode(bool updateUi = true)
        {
            bool d1101 = d1101Attr.AsBoolean();
            bool d1101_1 = d1101_1Attr.AsBoolean();

            ToggleState mode = GetToggleStateMode(d1101, d1101_1);
            
            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE4", mode);
            }

            return mode;
        }
    }
}
