using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{ /// <summary>
  /// Class for Avatar status.
  /// </summary>
    public class L011AvatarStatusPresenter : AvatarStatusPresenter
    {

        #region Constants

        /// <summary>
        /// Active configuration prefix
        /// </summary>
        private const string ConfigPrefix = "CFG#{0}|PRM#{1}|ATB#Value";

        /// <summary>
        /// FORCEDMODE configuration
        /// </summary>
        private const string ForcedMode = "FORCEDMODE";

        #endregion

        #region Members

        /// <summary>
        /// Force Parameters
        /// </summary>
        private IAttribute d780Attr;
        private IAttribute d780_1Attr;

        private IAttribute d781Attr;
        private IAttribute d781_1Attr;

        private IAttribute attribute18501;

        private IAttribute d809Attr;
        private IAttribute d809_1Attr;

        private IAttribute d811Attr;
        private IAttribute d811_1Attr;

        private IAttribute attribute13201;

        private IAttribute atb_LocalControlEnabled;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor of presenter
        /// </summary>
        public L011AvatarStatusPresenter() : base()
        {
        }

        #endregion

        #region Protected members

        /// <summary>
        /// Bit attribute Ids
        /// // For the list of html fields and their mapping to configuration parameters, refer to the description in the SafetyDiagnostics.js script attached to the UI page.
        /// </summary>
        protected Dictionary<string, string> bitAttributeIdMappings = new Dictionary<string, string>()
        {
            //CONTROL
            {"D347", "CONTROL" },
            {"D348", "CONTROL" },
            {"D810", "FORCEDMODE" },
            {"D812", "FORCEDMODE" },

            //STATUS
            {"D349", "STATUS" },
            {"D350", "STATUS" },
            {"D88", "STATUS" },
            {"D1043" , "STATUS" },
            {"D1042", "STATUS" },
            {"D1110", "STATUS" },
        };

        /// <summary>
        /// Dictionary gate position attribute with the related name
        /// </summary>
        protected Dictionary<IAttribute, string> bitAttributesMapping = new Dictionary<IAttribute, string>();

        /// <summary>
        /// Force Modes Id
        /// </summary>
        protected Dictionary<string, IAttribute> forceModeAttributesMapping = new Dictionary<string, IAttribute>();

        /// <summary>
        /// Force Modes Id
        /// </summary>
        protected List<string> forceCmdAttributeIdMappings = new List<string>()
        {
            "D780", "D780_1",
            "D809", "D809_1",
            "D781", "D781_1",
            "D811", "D811_1",
        };

        #endregion

        #region Public methods

        /// <summary>
        /// Initialize the presenter.
        /// </summary>
        /// <param name="controlsInfo">Controls info dictionary</param>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            var retVal = base.Initialize(controlsInfo);

            if (avatarDeviceModel != null)
            {
                UpdateBitParameters();
                UpdateForceModeParameters();
            }

            atb_LocalControlEnabled = avatarDeviceModel?.GetChild("CFG#CONFIGURATION|PRM#D1194|ATB#Value") as IAttribute;
            if (atb_LocalControlEnabled != null)
            {
                atb_LocalControlEnabled.ValueChanged += Atb_LocalControlEnabledValueChanged;
                UpdateUiForLocalControlMode();
            }

            return retVal;
        }

        /// <summary>
        /// Unlink all the  device event handlers.
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            // Unlink gates position attributes.
            if (bitAttributesMapping != null)
            {
                bitAttributesMapping.ToList().ForEach(bitAttribute =>
                {
                    bitAttribute.Key.ValueChanged -= OnGateBitAttribute_ValueChanged;
                });
                bitAttributesMapping.Clear();
            }

            forceModeAttributesMapping.Clear();

            if (attribute18501 != null)
            {
                attribute18501.ValueChanged -= OnForceModeStatus1And3Attribute_ValueChanged;
            }

            if (attribute13201 != null)
            {
                attribute13201.ValueChanged -= OnForceModeStatus2And4Attribute_ValueChanged;
            }

            if (atb_LocalControlEnabled != null)
            {
                atb_LocalControlEnabled.ValueChanged -= Atb_LocalControlEnabledValueChanged;
            }

            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// Method that will be called when a request has to be performed on the presenter.
        /// </summary>
        /// <param name="actionId">Action Id</param>
        /// <param name="arguments">not used on Avatar</param>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            ToggleState toggleState = ToggleState.Off;
            if (arguments is ToggleState)
            {
                toggleState = (ToggleState)arguments;
            }

            UiResponseMessage response;

            switch (actionId)
            {
                case "ExecuteForceLowSpeedCommand":
                    {
                        response = new PerformActionRspExt(panelId);

                        UInt16 deviceCmd = (UInt16)(toggleState == ToggleState.On ? 16 : toggleState == ToggleState.Off ? 0 : 32); // 18501: Bit 4

                        //Mantra ForceMode command will be executed through ForceCommand Service
                        var ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs()
                        {
                            OwnerId = ownerId,
                            ServiceId = "ForceCommandService",
                            Address = 18501,
                            Value = deviceCmd,
                            StartingBit = 4, // This is required for Mantra forcemode command
                            ForceCommand = toggleState // This is set to support Mantra Force 3 setting the values on all soft forces
                        });
                    }
                    break;

                case "ExecuteForceLowSpeedStatus":
                    {
                        response = new PerformActionRspExt(panelId);

                        UInt16 deviceCmd = (UInt16)(toggleState == ToggleState.On ? 16 : toggleState == ToggleState.Off ? 0 : 32); // 13201: Bit 4

                        //Mantra ForceMode command will be executed through ForceCommand Service
                        var ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs()
                        {
                            OwnerId = ownerId,
                            ServiceId = "ForceCommandService",
                            Address = 13201,
                            Value = deviceCmd,
                            StartingBit = 4, // This is required for Mantra forcemode command
                            ForceCommand = toggleState // This is set to support Mantra Force 4 setting the values on all soft forces
                        });
                    }
                    break;

                case "ExecuteForceHighSpeedCommand":
                    {
                        response = new PerformActionRspExt(panelId);

                        UInt16 deviceCmd = (UInt16)(toggleState == ToggleState.On ? 1 : toggleState == ToggleState.Off ? 0 : 2); // 18501: Bit 0

                        //Mantra ForceMode command will be executed through ForceCommand Service
                        var ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs()
                        {
                            OwnerId = ownerId,
                            ServiceId = "ForceCommandService",
                            Address = 18501,
                            Value = deviceCmd,
                            StartingBit = 0, // This is required for Mantra forcemode command
                            ForceCommand = toggleState // This is set to support Mantra Force 1 setting the values on all soft forces
                        });
                    }
                    break;

                case "ExecuteForceHighSpeedStatus":
                    {
                        response = new PerformActionRspExt(panelId);

                        UInt16 deviceCmd = (UInt16)(toggleState == ToggleState.On ? 64 : toggleState == ToggleState.Off ? 0 : 128); // 13201: Bit 6

                        //Mantra ForceMode command will be executed through ForceCommand Service
                        var ownerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                        ExecuteService(new ExecuteServiceArgs()
                        {
                            OwnerId = ownerId,
                            ServiceId = "ForceCommandService",
                            Address = 13201,
                            Value = deviceCmd,
                            StartingBit = 6, // This is required for Mantra ForceMode command
                            ForceCommand = toggleState // This is set to support Mantra Force 2 setting the values on all soft forces
                        });
                    }
                    break;

                default:
                    {
                        response = base.PerformAction(actionId, arguments);
                    }
                    break;
            }

            return response;
        }

        #endregion

        #region Private and protected methods

        /// <summary>
        /// Synchronized Attribute Value was changed. Only for ID values which are bit attributes
        /// </summary>
        /// <param name="sender">refering elemennt</param>
        /// <param name="attribute">refering attribute</param>
        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            base.SynchronizedAttributeValueChanged(sender, attribute);

            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                // Populate first time Controls changes
                foreach (var bitAttribute in bitAttributesMapping)
                {
                    OnGateBitAttribute_ValueChanged(this, bitAttribute.Key);
                }

                // Populate first time Controls changes
                if (d780Attr != null && d780_1Attr != null)
                {
                    UpdateForce1Mode();
                }
                if (d809Attr != null && d809_1Attr != null)
                {
                    UpdateForce2Mode();
                }
                if (d781Attr != null && d781_1Attr != null)
                {
                    UpdateForce3Mode();
                }
                if (d811Attr != null && d811_1Attr != null)
                {
                    UpdateForce4Mode();
                }
            }
        }

        private void OnGateBitAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null && bitAttributesMapping != null && bitAttributesMapping.ContainsKey(attribute))
            {
                SendInfoToHmi(bitAttributesMapping[attribute], attribute.AsBoolean());
            }
        }

        private void OnForceModeStatus1And3Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            UpdateForce1Mode();
            if (d781Attr != null && d781_1Attr != null)
            {
                UpdateForce3Mode();
            }
        }

        private void OnForceModeStatus2And4Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            UpdateForce2Mode();
            if (d811Attr != null && d811_1Attr != null)
            {
                UpdateForce4Mode();
            }
        }


        /// <summary>
        /// Update Force Mode Parameters references
        /// </summary>
        private void UpdateForceModeParameters()
        {
            // Store other force Attribute references
            forceCmdAttributeIdMappings.ForEach(id =>
            {
                var forcedModeAttr = avatarDeviceModel.GetChild(string.Format(ConfigPrefix, ForcedMode, id)) as IAttribute;
                if (forcedModeAttr != null && !forceModeAttributesMapping.ContainsKey(id))
                {
                    forceModeAttributesMapping[id] = forcedModeAttr;                    
                }
            });

            // override status
            attribute18501 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_18501|ATB#Value") as IAttribute;
            attribute13201 = avatarDeviceModel.GetChild("CFG#RegParamConfig|PRM#Parameter_13201|ATB#Value") as IAttribute;

            forceModeAttributesMapping.TryGetValue("D780", out d780Attr);
            forceModeAttributesMapping.TryGetValue("D780_1", out d780_1Attr);

            if (d780Attr != null && d780_1Attr != null && attribute18501 != null)
            {
                attribute18501.ValueChanged += OnForceModeStatus1And3Attribute_ValueChanged;
                UpdateForce1Mode();
            }

            forceModeAttributesMapping.TryGetValue("D809", out d809Attr);
            forceModeAttributesMapping.TryGetValue("D809_1", out d809_1Attr);

            if (d809Attr != null && d809_1Attr != null && attribute13201 != null)
            {
                attribute13201.ValueChanged += OnForceModeStatus2And4Attribute_ValueChanged;
                UpdateForce2Mode();
            }

            forceModeAttributesMapping.TryGetValue("D781", out d781Attr);
            forceModeAttributesMapping.TryGetValue("D781_1", out d781_1Attr);

            if (d781Attr != null && d781_1Attr != null)
            {
                UpdateForce3Mode();
            }

            forceModeAttributesMapping.TryGetValue("D811", out d811Attr);
            forceModeAttributesMapping.TryGetValue("D811_1", out d811_1Attr);
            if (d811Attr != null && d811_1Attr != null)
            {
                UpdateForce4Mode();
            }
        }

        /// <summary>
        /// Update Bit Parameters references
        /// </summary>
        private void UpdateBitParameters()
        {
            bitAttributeIdMappings.ToList().ForEach(bitAttribute =>
            {
                var path = string.Format(ConfigPrefix, bitAttribute.Value, bitAttribute.Key);
                var bitAttr = avatarDeviceModel.GetChild(path) as IAttribute;
                if (bitAttr != null && !bitAttributesMapping.ContainsKey(bitAttr))
                {
                    bitAttributesMapping[bitAttr] = bitAttribute.Key;
                    bitAttr.ValueChanged += OnGateBitAttribute_ValueChanged;
                    SendInfoToHmi(bitAttribute.Key, bitAttr.AsBoolean());
                }
            });
        }

        /// <summary>
        /// Update force mode 1 current status and update ui if needed
        /// </summary>
        /// <param name="updateUi"></param>
        /// <returns></returns>
        private ToggleState UpdateForce1Mode(bool updateUi = true)
        {
            bool d780 = d780Attr.AsBoolean();
            bool d780_1 = d780_1Attr.AsBoolean();
            var state = GetToggleStateMode(d780, d780_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE1", state);
            }

            return state;
        }

        /// <summary>
        /// Update force mode 2 current status and update ui if needed
        /// </summary>
        /// <param name="updateUi"></param>
        /// <returns></returns>
        private ToggleState UpdateForce2Mode(bool updateUi = true)
        {
            var d809 = d809Attr.AsBoolean();
            var d809_1 = d809_1Attr.AsBoolean();
            var state = GetToggleStateMode(d809, d809_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE2", state);
            }

            return state;
        }

        /// <summary>
        /// Update force mode 3 current status and update ui if needed
        /// </summary>
        /// <param name="updateUi"></param>
        /// <returns></returns>
        private ToggleState UpdateForce3Mode(bool updateUi = true)
        {
            var d781 = d781Attr.AsBoolean();
            var d781_1 = d781_1Attr.AsBoolean();
            var state = GetToggleStateMode(d781, d781_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE3", state);
            }

            return state;
        }

        /// <summary>
        /// Update force mode 4 current status and update ui if needed
        /// </summary>
        /// <param name="updateUi"></param>
        /// <returns></returns>
        private ToggleState UpdateForce4Mode(bool updateUi = true)
        {
            var d811 = d811Attr.AsBoolean();
            var d811_1 = d811_1Attr.AsBoolean();
            var state = GetToggleStateMode(d811, d811_1);

            if (updateUi)
            {
                SendInfoToHmi("FORCEMODE4", state);
            }

            return state;
        }

        /// <summary>
        /// Triggered when enable disable changes.
        /// </summary>
        /// <param name="sender">sender element</param>
        /// <param name="notUsed">Not used Attribute</param>
        private void Atb_LocalControlEnabledValueChanged(object sender, IAttribute notUsed)
        {
            UpdateUiForLocalControlMode();
        }

        /// <summary>
        /// Update Local Control mode Ui
        /// </summary>
        private void UpdateUiForLocalControlMode()
        {
            var enabled = "Yes".Equals(atb_LocalControlEnabled?.AsString());
            SendInfoToHmi("LOCAL_CONTROL_MODE_UPDATED", enabled);
        }

        #endregion
    }
}
