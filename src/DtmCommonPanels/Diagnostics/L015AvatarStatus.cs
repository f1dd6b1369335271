/*
 * Drives a Windows Forms diagnostic panel that shows four devices' name tags and status texts,
 * line and motor status, a motor image, gate indicator images and eight force toggle buttons, plus
 * two optional child panels. BuildLayout pulls the starting values from hmiPresenter. Later values
 * arrive through SetInfo by info id and are applied on the UI thread. Some gate images combine a
 * command bit with a toggle button's state, so the bit fields and the buttons must stay in step.
 * Online and modification changes go through UpdateButtonState, which clears the indicators when
 * offline. The child panels are created lazily and are unloaded and destroyed before the base
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarneVik.src.CustomControls;
using GUILibraryInterfaces.Common.PropertyModel;
using DtmCommonPanels.Common;
using DtmCommonShared.Diagnostics;
using UIMessagesLibrary;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.Diagnostics
{
    public partial class L015AvatarStatus : DtmCommonPanel
    {
        
        #region Private Fields
        /// <summary>
        /// Child panel created on first need by ShowHidePanels and hosted in pnlMotorOverheat. It
        /// stays null until the overheat flag has been 1, which is why Unload and DestroyLayout
        /// check it.
        /// </summary>
        private DtmCommonPanel motorOverheatPanel = null;
        private DtmCommonPanel motorThermalCapacityPanel = null;
        /// <summary>
        /// Visibility flag for the overheat area. Only the value 1 shows it; 0 or any other value
        /// hides it.
        /// </summary>
        private ushort motorOverheatEnable=0;
        private ushort motorThermalCapcityEnable = 0;
        /// <summary>
        /// Name tag labels in device order, so index 0 matches Devices[0]. NameTag updates search
        /// this list by each label's Tag.
        /// </summary>
        private List<Label> deviceNameTagControls;
        /// <summary>
        /// Format string with one placeholder, filled with "SELECTED" or "DISABLED" by
        /// UpdateMotorImage. When it is null or empty the motor image is never set.
        /// </summary>
        private string powerStatusImageFilePath;
        private bool powerStatus;
        /// <summary>
        /// Last command bit values received for the four forward and reverse command gates. Each is
        /// combined with a toggle button state to colour gate2, gate6, gate10 or gate14.
        /// </summary>
        private bool d347_RunFwdLowSpeed_Cmd = false;
        private bool d348_RunFwdHighSpeed_Cmd = false;
        private bool d644_RunRevLowSpeed_Cmd = false;
        private bool d353_RunRevHighSpeed_Cmd = false;

        /// <summary>
        /// Maps an info id to the numeric suffix of a PictureBox named "gate" plus that suffix. For
        /// example "D347" maps to "1", so its value colours gate1. The even gates 2, 6, 10 and 14
        /// are not listed because they are derived from a bit and a button. Lookups are case
        /// sensitive.
        /// </summary>
        Dictionary<string, string> bitAttributeIdMappings = new Dictionary<string, string>() { { "D347", "1" }, { "D348", "5" }, { "D644", "9" }, { "D353", "13" }, { "D810", "3" }, { "D812", "7" }, { "D822", "11" }, { "D824", "15" }, { "D349","4" }, { "D350", "8" }, {"D642","12" },{"D643","16" } };


        #endregion

        #region Constructor

        public L015AvatarStatus()
        {
            // The name tag labels only exist after InitializeComponent, so the list must be built
            // after this call.
            InitializeComponent();
            deviceNameTagControls = new List<Label>() { labelDeviceNameTag1, labelDeviceNameTag2, labelDeviceNameTag3, labelDeviceNameTag4 };
        }

        #endregion        

        #region Public Methods

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            // Without a presenter nothing is read, and ShowHidePanels below still runs with the
            // current flags. On a first build both flags are 0, so both child areas are hidden.
            if (hmiPresenter != null)
            {
               
                // GetInfo must return a boxed ushort for both ids, because unboxing to ushort
                // fails for any other type or for null.
                motorOverheatEnable = (ushort)hmiPresenter.GetInfo("MotorOverheat");
                motorThermalCapcityEnable = (ushort)hmiPresenter.GetInfo("MotorThermalCapacity");

                var avatarStatus = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;

                if (avatarStatus != null)
                {
                    // Set before UpdateMotorImage so the first motor image uses the configured
                    // format string. powerStatus is still false at that point, so the "DISABLED"
                    // variant is shown.
                    powerStatusImageFilePath = avatarStatus.AvatarImageFilePath;

                    UpdateMotorImage();

                    // Name tags are filled only when at least four devices are reported; with
                    // fewer, all four labels keep their designer text. Devices beyond the fourth
                    // are ignored.
                    if (avatarStatus.Devices.Count >= 4)
                    {

                        labelDeviceNameTag1.Text = avatarStatus.Devices[0].NameTag;
                        // The PMId stored in Tag is the key that the NameTag case of SetInfo uses
                        // to find this label later.
                        labelDeviceNameTag1.Tag = avatarStatus.Devices[0].PMId;

                        labelDeviceNameTag2.Text = avatarStatus.Devices[1].NameTag;
                        labelDeviceNameTag2.Tag = avatarStatus.Devices[1].PMId;

                        labelDeviceNameTag3.Text = avatarStatus.Devices[2].NameTag;
                        labelDeviceNameTag3.Tag = avatarStatus.Devices[2].PMId;

                        labelDeviceNameTag4.Text = avatarStatus.Devices[3].NameTag;
                        labelDeviceNameTag4.Tag = avatarStatus.Devices[3].PMId;
                    }
                }
            }
            // Applies the flags read above, creating and building any child panel whose flag is 1.
            ShowHidePanels();
        }

        /// <summary>
        /// Child panels are unloaded before the base panel, and only if they were ever created.
        /// </summary>
        public override void Unload()
        {
            if (motorOverheatPanel!= null)
            {
                motorOverheatPanel.Unload();
            }
            if (motorThermalCapacityPanel!= null)
            {
                motorThermalCapacityPanel.Unload();
            }
            base.Unload();

        }

        /// <summary>
        /// Same order as Unload: each created child panel is destroyed, then the base layout.
        /// </summary>
        public override void DestroyLayout()
        {
            if (motorOverheatPanel != null)
            {
                motorOverheatPanel.DestroyLayout();
 
            }
            if (motorThermalCapacityPanel != null)
            {
                motorThermalCapacityPanel.DestroyLayout();

            }
            base.DestroyLayout();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            // The base implementation sees every update first, on the caller's thread, before any
            // marshaling or handle check.
            base.SetInfo(infoId, newValue);

            // When called off the UI thread, the whole call is posted back to the UI thread and
            // runs again there, including the base call above. Control updates only happen once
            // the window handle exists; until then they are dropped.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() => SetInfo(infoId, newValue)));
            }
            else if (this.IsHandleCreated)
            {
                // Mapped bit ids update their gate image first and then still go through the
                // switch. No case matches them there, so they reach the default branch.
                if (bitAttributeIdMappings.Any(x => x.Key.Equals(infoId)))
                {
                    UpdateGateImages(bitAttributeIdMappings[infoId], newValue);
                }
                // Null or empty ids and null values skip every case below, including the default.
                if (!string.IsNullOrEmpty(infoId) && newValue != null)
                {
                    switch (infoId)
                    {
                        case "MotorOverheat":

                            motorOverheatEnable = (ushort)newValue;
                            ShowHidePanels();
                            break;

                        case "MotorThermalCapacity":

                            motorThermalCapcityEnable = (ushort)newValue;
                            ShowHidePanels();
                            break;

                        case "NameTag":

                            // The label is found by comparing its Tag with the device's PMId using
                            // object.Equals, so boxed values of equal content match. If no label
                            // matches, the update is ignored.
                            var device = newValue as Device;
                            if (device != null)
                            {
                                var control = deviceNameTagControls.FirstOrDefault(label => Equals(label.Tag, device.PMId));
                                if (control != null)
                                {
                                    control.Text = device.NameTag;
                                }
                            }
                            break;

                        case "D58":
                            lblIRMS.Text = newValue?.ToString();
                            break;

                        case "DeviceStatus":
                            // Expects a one-element object array whose element is a list of
                            // exactly four messages, one per device in display order. Any other
                            // shape or count is ignored and leaves the texts unchanged.
                            if (newValue is object[] && ((object[])newValue).Length == 1)
                            {
                                if (((object[])newValue)[0] is List<StatusMessage> deviceStatusMessage && deviceStatusMessage.Count == 4)
                                {
                                    device1Status1.Text = deviceStatusMessage[0].Line1;
                                    device1Status2.Text = deviceStatusMessage[0].Line2;
                                    // Each tooltip repeats its label's text so the full line can
                                    // be read when the label is too narrow.
                                    toolTip.SetToolTip(device1Status1, deviceStatusMessage[0].Line1);
                                    toolTip.SetToolTip(device1Status2, deviceStatusMessage[0].Line2);
                                    device2Status1.Text = deviceStatusMessage[1].Line1;
                                    device2Status2.Text = deviceStatusMessage[1].Line2;
                                    toolTip.SetToolTip(device2Status1, deviceStatusMessage[1].Line1);
                                    toolTip.SetToolTip(device2Status2, deviceStatusMessage[1].Line2);
                                    device3Status1.Text = deviceStatusMessage[2].Line1;
                                    device3Status2.Text = deviceStatusMessage[2].Line2;
                                    toolTip.SetToolTip(device3Status1, deviceStatusMessage[2].Line1);
                                    toolTip.SetToolTip(device3Status2, deviceStatusMessage[2].Line2);
                                    device4Status1.Text = deviceStatusMessage[3].Line1;
                                    device4Status2.Text = deviceStatusMessage[3].Line2;
                                    toolTip.SetToolTip(device4Status1, deviceStatusMessage[3].Line1);
                                    toolTip.SetToolTip(device4Status2, deviceStatusMessage[3].Line2);
                                }
                            }
                            break;

                        case "LineStatus":
                            if (newValue is object[] && ((object[])newValue).Length == 1)
                            {
                                // Only a single StatusMessage element is accepted. Line2 is shown
                                // with every "• " removed, so "• Fault" displays as "Fault", while
                                // the tooltip keeps the original text.
                                if (((object[])newValue)[0] is StatusMessage lineStatusMessage)
                                {
                                    lblElecLineStatus1.Text = lineStatusMessage.Line1;
                                    lblElecLineStatus2.Text = lineStatusMessage.Line2.Replace("• ", string.Empty);
                                    toolTip.SetToolTip(lblElecLineStatus1, lineStatusMessage.Line1);
                                    toolTip.SetToolTip(lblElecLineStatus2, lineStatusMessage.Line2);
                                }
                            }
                            break;

                        case "MotorStatus":
                            if (newValue is object[] && ((object[])newValue).Length == 1)
                            {
                                if (((object[])newValue)[0] is StatusMessage motorStatusMessage)
                                {
                                    lblMotorStatus1.Text = motorStatusMessage.Line1;
                                    lblMotorStatus2.Text = motorStatusMessage.Line2.Replace("• ", string.Empty);
                                    toolTip.SetToolTip(lblMotorStatus1, motorStatusMessage.Line1);
                                    toolTip.SetToolTip(lblMotorStatus2, motorStatusMessage.Line2);
                                }
                            }
                            break;

                        // Ignores any non-bool value. A bool sets the power state and reloads the
                        // motor image from the format string.
                        case "D88":
                           if(newValue is bool)
                           {
                               powerStatus = (bool)newValue;
                            UpdateMotorImage();
                           }
                            break;

                        case "FORCEMODE1":
                            // Force states are only applied while online. The value is already a
                            // ToggleState; parsing its name gives back the same value. The
                            // odd-numbered buttons also recolour their derived gate.
                            if (newValue is ToggleState && isOnline)
                            {
                                stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                // Gate2 is green when button 1 is SELECTED, or when it is
                                // UNSELECTED and the D347 bit is set. For example, UNSELECTED with
                                // D347 true gives green, UNSELECTED with D347 false gives grey,
                                // and any other state gives grey.
                                gate2.Image = stateToggleButton1.StateToggleButtonValue == ToggleState.SELECTED || (stateToggleButton1.StateToggleButtonValue == ToggleState.UNSELECTED && d347_RunFwdLowSpeed_Cmd) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                            }
                            break;

                        case "FORCEMODE2":
                            if (newValue is ToggleState && isOnline)
                            {
                                // Buttons 2, 4, 6 and 8 have no derived gate, so only their
                                // displayed state changes.
                                stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            }
                            break;

                        case "FORCEMODE3":
                            if (newValue is ToggleState && isOnline)
                            {
                                stateToggleButton3.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                // Same rule as gate2, using button 3 and the D348 bit.
                                gate6.Image = stateToggleButton3.StateToggleButtonValue == ToggleState.SELECTED || (stateToggleButton3.StateToggleButtonValue == ToggleState.UNSELECTED && d348_RunFwdHighSpeed_Cmd) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                            }
                            break;

                        case "FORCEMODE4":
                            if (newValue is ToggleState && isOnline)
                            {
                                stateToggleButton4.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            }
                            break;

                        case "FORCEMODE5":
                            if (newValue is ToggleState && isOnline)
                            {
                                stateToggleButton5.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                // Same rule as gate2, using button 5 and the D644 bit.
                                gate10.Image = (stateToggleButton5.StateToggleButtonValue == ToggleState.SELECTED ||(stateToggleButton5.StateToggleButtonValue == ToggleState.UNSELECTED && d644_RunRevLowSpeed_Cmd)) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                            }
                            break;

                        case "FORCEMODE6":
                            if (newValue is ToggleState && isOnline)
                            {
                                stateToggleButton6.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            }
                            break;

                        case "FORCEMODE7":
                            if (newValue is ToggleState && isOnline)
                            {
                                stateToggleButton7.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                // Same rule as gate2, using button 7 and the D353 bit.
                                gate14.Image = (stateToggleButton7.StateToggleButtonValue == ToggleState.SELECTED || (stateToggleButton7.StateToggleButtonValue == ToggleState.UNSELECTED && d353_RunRevHighSpeed_Cmd)) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                            }
                            break;

                        case "FORCEMODE8":
                            if (newValue is ToggleState && isOnline)
                            {
                                stateToggleButton8.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            }
                            break;

                        case "VoltagePresence":
                            if (newValue is bool)
                            {
                                // True shows the ok image and false the critical image. Non-bool
                                // values leave the image as it is.
                                deviceStatus.Image = ((bool)newValue) ? Properties.Resources.ok_unselected : Properties.Resources.critical;
                            }
                            break;
                        case "D527":
                            lblStatusGroup.Text = newValue?.ToString();
                            break;
                        
                        case "SafeStopStatus":
                            labelSafeStopStatus.Text = newValue?.ToString();
                            break;

                        case "DeviceFaultStatusIndication":
                            // The fault indication is only changed while online. Going offline
                            // does not hide it.
                            if (newValue is bool && isOnline)
                            {
                                lblDeviceFaultStatus.Visible = (bool)newValue;
                            }
                            break;

                        // Ids not handled above, including the mapped bit ids, are passed to the
                        // base implementation.
                        default:
                            base.SetInfo(infoId, newValue);
                            break;
                    }
                }
            }

        }

       

        /// <summary>
        /// The base call runs first, then UpdateButtonState reads AllowModification and isOnline.
        /// </summary>
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            UpdateButtonState();
        }

        /// <summary>
        /// Runs the base handling first, then recomputes button availability and, when offline,
        /// resets the indicators.
        /// </summary>
        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Receives the gate suffix looked up from bitAttributeIdMappings. Non-bool values and
        /// offline updates are ignored, so offline bits are not stored.
        /// </summary>
        private void UpdateGateImages(string gateNameSuffix, object newValue)
        {
            if (newValue is bool && isOnline)
            {
                // Searches all nested controls for the name. A missing control or one that is not
                // a PictureBox skips the update, including the stored bit.
                var gateImage = Controls.Find($"gate{gateNameSuffix}", true)?.FirstOrDefault() as PictureBox;
                if (gateImage != null)
                {
                    gateImage.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    // For the four command bits, the bit is also stored and the paired derived
                    // gate is recomputed with the same rule used by the FORCEMODE cases. This
                    // keeps the result correct whichever of the bit or the button arrives last.
                    if("1".Equals(gateNameSuffix)) 
                    {
                        d347_RunFwdLowSpeed_Cmd = (bool)newValue;
                        gate2.Image = stateToggleButton1.StateToggleButtonValue == ToggleState.SELECTED || (stateToggleButton1.StateToggleButtonValue == ToggleState.UNSELECTED && d347_RunFwdLowSpeed_Cmd) ? Properties.Resources.green_tag : Properties.Resources.grey_tag; 
                    }
                    else if("5".Equals(gateNameSuffix))
                    {
                        d348_RunFwdHighSpeed_Cmd= (bool)newValue;
                        gate6.Image = stateToggleButton3.StateToggleButtonValue == ToggleState.SELECTED || (stateToggleButton3.StateToggleButtonValue == ToggleState.UNSELECTED && d348_RunFwdHighSpeed_Cmd) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    else if ("9".Equals(gateNameSuffix))
                    {
                        d644_RunRevLowSpeed_Cmd = (bool)newValue;
                        gate10.Image = stateToggleButton5.StateToggleButtonValue == ToggleState.SELECTED || (stateToggleButton5.StateToggleButtonValue == ToggleState.UNSELECTED && d644_RunRevLowSpeed_Cmd) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    else if ("13".Equals(gateNameSuffix))
                    {
                        d353_RunRevHighSpeed_Cmd = (bool)newValue;
                        gate14.Image = stateToggleButton7.StateToggleButtonValue == ToggleState.SELECTED || (stateToggleButton7.StateToggleButtonValue == ToggleState.UNSELECTED && d353_RunRevHighSpeed_Cmd) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                }
            }
        }

        private void UpdateButtonState()
        {
            // Can be called from any thread; off the UI thread it reposts itself and returns, so
            // the work below only runs on the UI thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() => UpdateButtonState()));
                return;
            }

            // A button is enabled only when modification is allowed and the panel is online.
            stateToggleButton3.Enabled = AllowModification && isOnline;
            stateToggleButton1.Enabled = AllowModification && isOnline;
            stateToggleButton2.Enabled = AllowModification && isOnline;
            stateToggleButton4.Enabled = AllowModification && isOnline;
            stateToggleButton8.Enabled = AllowModification && isOnline;
            stateToggleButton6.Enabled = AllowModification && isOnline;
            stateToggleButton5.Enabled = AllowModification && isOnline;
            stateToggleButton7.Enabled = AllowModification && isOnline;

            // Going offline clears every indicator: all buttons to UNSELECTED, all twelve mapped
            // gates and the four derived gates to grey, the stored bits to false, and the motor
            // image to its "DISABLED" variant. Nothing is restored on reconnect until new values
            // arrive.
            if (!isOnline)
            {
                stateToggleButton3.StateToggleButtonValue = ToggleState.UNSELECTED;
                stateToggleButton1.StateToggleButtonValue = ToggleState.UNSELECTED;
                stateToggleButton2.StateToggleButtonValue = ToggleState.UNSELECTED;
                stateToggleButton4.StateToggleButtonValue = ToggleState.UNSELECTED;
                stateToggleButton8.StateToggleButtonValue = ToggleState.UNSELECTED;
                stateToggleButton6.StateToggleButtonValue = ToggleState.UNSELECTED;
                stateToggleButton5.StateToggleButtonValue = ToggleState.UNSELECTED;
                stateToggleButton7.StateToggleButtonValue = ToggleState.UNSELECTED;
                foreach (var mapping in bitAttributeIdMappings)
                {
                    if (Controls.Find($"gate{mapping.Value}", true)?.FirstOrDefault() is PictureBox gateImage)
                    {
                        gateImage.Image = Properties.Resources.grey_tag;
                    }
                }
                d347_RunFwdLowSpeed_Cmd = false;
                d348_RunFwdHighSpeed_Cmd = false;
                d644_RunRevLowSpeed_Cmd = false;
                d353_RunRevHighSpeed_Cmd = false;
                // The derived gates are not in the mapping, so they are greyed separately here.
                gate2.Image = Properties.Resources.grey_tag;
                gate6.Image = Properties.Resources.grey_tag;
                gate10.Image = Properties.Resources.grey_tag;
                gate14.Image = Properties.Resources.grey_tag;
                powerStatus = false;
                UpdateMotorImage();
            }

        }

        /// <summary>
        /// Substitutes the power state into the format string. For a path such as "motor_{0}.png",
        /// true loads "motor_SELECTED.png" and false loads "motor_DISABLED.png".
        /// </summary>
        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
            {
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        /// <summary>
        /// Each toggle button sends its own named action with the command carried by the event,
        /// without waiting for the result. Events without arguments send nothing.
        /// </summary>
        private void StateToggleButton1_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardLSCommand", e.Command);
            }
        }

        /// <summary>
        /// Button 2 sends the status action for forward low speed. The odd-numbered buttons send
        /// the matching command actions.
        /// </summary>
        private void StateToggleButton2_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardLSStatus", e.Command);
            }
        }

        /// <summary>
        /// Button 3 sends the forward high speed command action.
        /// </summary>
        private void StateToggleButton3_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardHSCommand", e.Command);
            }
        }

        /// <summary>
        /// Button 4 sends the forward high speed status action.
        /// </summary>
        private void StateToggleButton4_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardHSStatus", e.Command);
            }
        }

        /// <summary>
        /// Button 5 sends the reverse low speed command action.
        /// </summary>
        private void StateToggleButton5_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseLSCommand", e.Command);
            }
        }

        /// <summary>
        /// Button 6 sends the reverse low speed status action.
        /// </summary>
        private void StateToggleButton6_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseLSStatus", e.Command);
            }
        }

        /// <summary>
        /// Button 7 sends the reverse high speed command action.
        /// </summary>
        private void StateToggleButton7_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseHSCommand", e.Command);
            }
        }

        /// <summary>
        /// Button 8 sends the reverse high speed status action.
        /// </summary>
        private void StateToggleButton8_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseHSStatus", e.Command);
            }
        }

        /// <summary>
        /// Called from BuildLayout and whenever either flag changes. A flag of 1 shows its host
        /// panel and rebuilds the child panel; any other value only hides the host and leaves an
        /// existing child in place.
        /// </summary>
        private void ShowHidePanels()
        {
            pnlMotorOverheat.Visible = motorOverheatEnable == 1;
            pnlMotorThermalCapacity.Visible = motorThermalCapcityEnable == 1;
            if(motorOverheatEnable == 1)
            {
                if (motorOverheatPanel == null)
                {
                    // GetPanel must return a DtmCommonPanel for this name, since the result is
                    // used below without a null check. The child is added to its host only once,
                    // on creation.
                    motorOverheatPanel = GetPanel("L015MotorOverheatPanel") as DtmCommonPanel;
                    motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"),true);
                    motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", $"Diagnostic.MotorOverheat",true);
                    pnlMotorOverheat.Controls.Add(motorOverheatPanel);
                }
                // The owner and data source are applied again on every call, so a child created
                // earlier picks up the current owner id before it is rebuilt.
                motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"),true);
                motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", $"Diagnostic.MotorOverheat",true);
                // The child layout is rebuilt each time the flag is set to 1, not only on
                // creation.
                motorOverheatPanel.BuildLayout("");
            }
            if(motorThermalCapcityEnable == 1)
            {
                if (motorThermalCapacityPanel == null)
                {
                    // Same lazy creation as the overheat panel, with its own panel name and data
                    // source.
                    motorThermalCapacityPanel = GetPanel("L015MotorThermalCapacityPanel") as DtmCommonPanel;
                    motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", $"Diagnostic.MotorThermalCapacity", true);
                    pnlMotorThermalCapacity.Controls.Add(motorThermalCapacityPanel);
                }
                motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", $"Diagnostic.MotorThermalCapacity", true);
                // Rebuilt on every call while the thermal capacity flag is 1.
                motorThermalCapacityPanel.BuildLayout("");
            }
        }

      

        private void labelDeviceNameTag3_Click(object sender, EventArgs e)
        {

        }

        #endregion
    }

}
