/*
 * Drives a diagnostic status panel for a two-device L011 avatar. When the layout is built, it
 * reads setup values and device name tags from the presenter and hosts child panels for PV status,
 * predictive alarms, motor overheat and motor thermal capacity. After that it repaints labels,
 * gate images and the motor image as SetInfo pushes values in. SetInfo moves itself onto the UI
 * thread and routes each info ID either through the bit-to-gate mapping or through its switch. The
 * D347 and D348 values are kept so gates 2 and 6 can be recomputed together with force toggle
 * buttons 1 and 3. When UpdateButtonState sees the panel offline, it disables the toggles, resets
 * them to AUTO, and greys the mapped gates, gates 10 to 12 and the motor image.
 */
using DtmCommonPanels.Common;
using DtmCommonPanels.Diagnostics;
using DtmCommonPanels.Properties;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// Class of L011 avatar diagnostic status panel.
    /// </summary>
    public partial class L011AvatarStatus : DtmCommonPanel
    {
        /// <summary>
        /// Child panels; each stays null until it is fetched, which is why Unload and DestroyLayout
        /// check them for null.
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;
        private DtmCommonPanel motorThermalCapacityPanel;
        private DtmCommonPanel pvStatusPanel;
        private DtmCommonPanel predictiveAlarmsPanel;

        /// <summary>
        /// Enable flags read as ushort from the presenter and updated by SetInfo; ShowHidePanels
        /// shows the matching motor panel only when the value is exactly 1, so 0 or any other value
        /// hides it.
        /// </summary>
        private ushort motorOverheatEnable;
        private ushort motorThermalCapcityEnable;

        /// <summary>
        /// Labels searched by NameTag updates; each label's Tag holds the PMId of the device it
        /// shows, set in BuildLayout.
        /// </summary>
        private List<Label> deviceNameTagControls;
        /// <summary>
        /// Format string filled by UpdateMotorImage; it is empty until BuildLayout reads the avatar
        /// status, and while it is empty the motor image is never changed.
        /// </summary>
        private string powerStatusImageFilePath;
        /// <summary>
        /// Last D88 value; reset to false when going offline.
        /// </summary>
        private bool powerStatus;
        /// <summary>
        /// Last D347 and D348 values that UpdateGateImages let through, kept so gate2 and gate6 can
        /// be recomputed when force toggles 1 or 3 change, not only when these bits arrive.
        /// </summary>
        private bool d347_RunFwdLowSpeed_Cmd;
        private bool d348_RunFwdHighSpeed_Cmd;
        /// <summary>
        /// Contains the mapping between the infoIds to the image number.
        /// </summary>
        private Dictionary<string, string> bitAttributeIdMappings =
            new Dictionary<string, string>()
            {
                { "D347","1" },
                { "D348","5" },
                { "D810","3" },
                { "D812","7" },
                { "D349","4" },
                { "D350","8" }
            };

        /// <summary>
        /// Constructor of L011AvatarStatus.
        /// </summary>
        public L011AvatarStatus()
        {
            InitializeComponent();
            // Only these two labels take part in NameTag lookups.
            deviceNameTagControls = new List<Label>() { labelDeviceNameTag1, labelDeviceNameTag2 };
        }

        /// <summary>
        ///  Building layout for widget L011AvatarStatus
        /// </summary>
        /// <param name="context">The context that needs to build to render in the widget</param>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            // Without a presenter the enable flags stay 0, so ShowHidePanels below hides both
            // motor panels, and no avatar image or name tags are set.
            if (hmiPresenter != null)
            {
                // Unboxing needs each value to be a boxed ushort; any other boxed type throws
                // InvalidCastException.
                motorOverheatEnable = (ushort)hmiPresenter.GetInfo("MotorOverheat");
                motorThermalCapcityEnable = (ushort)hmiPresenter.GetInfo("MotorThermalCapacity");

                if (hmiPresenter.GetInfo("AvatarDiagnosticStatus") is AvatarStatus avatarStatus)
                {
                    powerStatusImageFilePath = avatarStatus.AvatarImageFilePath;
                    // Draws the motor image at once using the current powerStatus, which stays
                    // false until D88 arrives.
                    UpdateMotorImage();

                    // Name tags are filled only when at least two devices are listed, and entries
                    // past the second are ignored. The PMId goes into Tag so later NameTag updates
                    // can find the right label.
                    if (avatarStatus.Devices.Count >= 2)
                    {
                        labelDeviceNameTag1.Text = avatarStatus.Devices[0].NameTag;
                        labelDeviceNameTag1.Tag = avatarStatus.Devices[0].PMId;

                        labelDeviceNameTag2.Text = avatarStatus.Devices[1].NameTag;
                        labelDeviceNameTag2.Tag = avatarStatus.Devices[1].PMId;
                    }
                }
            }

            // The as cast leaves the field null when the returned panel is not a PVStatus; it is
            // then neither shown nor unloaded later.
            pvStatusPanel = GetPanel("PVStatusPanel") as PVStatus;
            if (pvStatusPanel != null)
            {
                // The child takes this panel's owner and data source before its own BuildLayout
                // runs.
                pvStatusPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                pvStatusPanel.SetPropertyValue("DATA_SOURCE_ID", GetPropertyValue("DATA_SOURCE_ID"), true);
                // Placed at x 5 inside panel1, while predictive alarms sit at x 500 in the same
                // container.
                pvStatusPanel.Location = new System.Drawing.Point(5, 2);
                panel1.Controls.Add(pvStatusPanel);
                pvStatusPanel.BuildLayout(string.Empty);
            }
            
            predictiveAlarmsPanel = GetPanel("PredictiveAlarmsStatusPanel") as PredictiveAlarmsStatus;
            if (predictiveAlarmsPanel != null)
            {
                predictiveAlarmsPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                predictiveAlarmsPanel.SetPropertyValue("DATA_SOURCE_ID", GetPropertyValue("DATA_SOURCE_ID"), true);
                predictiveAlarmsPanel.Location = new System.Drawing.Point(500, 2);
                panel1.Controls.Add(predictiveAlarmsPanel);
                predictiveAlarmsPanel.BuildLayout(string.Empty);
            }
            // Runs last so the motor panels reflect the enable flags just read.
            ShowHidePanels();
        }

        /// <summary>
        /// Clean up the layout before the widget is closed.
        /// </summary>        
        public override void Unload()
        {
            // Each child that exists is unloaded before the base; null checks skip panels never
            // created, such as a motor panel whose enable flag never reached 1.
            if (motorOverheatPanel != null)
            {
                motorOverheatPanel.Unload();
            }

            if (motorThermalCapacityPanel != null)
            {
                motorThermalCapacityPanel.Unload();
            }
            if (pvStatusPanel != null)
            {
                pvStatusPanel.Unload();
            }

            if (predictiveAlarmsPanel != null)
            {
                predictiveAlarmsPanel.Unload();
            }
            base.Unload();
        }

        /// <summary>
        /// Clean up the layout. The widget should zero the reference to every object it creates before clean up.
        /// </summary>
        public override void DestroyLayout()
        {
            // Same order as Unload: children first, then the base.
            if (motorOverheatPanel != null)
            {
                motorOverheatPanel.DestroyLayout();
            }

            if (motorThermalCapacityPanel != null)
            {
                motorThermalCapacityPanel.DestroyLayout();
            }
            if (pvStatusPanel != null)
            {
                pvStatusPanel.DestroyLayout();
            }

            if (predictiveAlarmsPanel != null)
            {
                predictiveAlarmsPanel.DestroyLayout();
            }
            
            base.DestroyLayout();
        }

        /// <summary>
        /// Pass the information retrieved to the Panel. 
        /// Each Panel can have a different implementation for each Information ID.
        /// </summary>
        /// <param name="infoId">The identifier of the information</param>
        /// <param name="newValue">The value of the information</param>        
        public override void SetInfo(string infoId, object newValue)
        {
            // base.SetInfo runs on the calling thread before any marshaling.
            base.SetInfo(infoId, newValue);
            // Values from other threads are re-posted with BeginInvoke, which returns at once, and
            // the posted call enters SetInfo again on the UI thread. When no handle exists,
            // InvokeRequired is false and neither branch runs, so the value is dropped.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    SetInfo(infoId, newValue);
                }));
            }
            else if (IsHandleCreated)
            {
                // A mapped bit ID picks its gate by suffix: "D810" maps to "3", so
                // UpdateGateImages looks for a control named gate3. A null value reaches this call
                // but fails its bool check and changes nothing.
                if (bitAttributeIdMappings.Any(x => x.Key.Equals(infoId)))
                {
                    UpdateGateImages(bitAttributeIdMappings[infoId], newValue);
                }

                // Empty IDs and null values stop here.
                if (!string.IsNullOrEmpty(infoId) && newValue != null)
                {
                    switch (infoId)
                    {
                        case "MotorOverheat":
                            // Same ushort unboxing rule as in BuildLayout; the new flag shows or
                            // hides the panel and rebuilds it when the flag is 1.
                            motorOverheatEnable = (ushort)newValue;
                            ShowHidePanels();
                            break;
                        case "MotorThermalCapacity":
                            motorThermalCapcityEnable = (ushort)newValue;
                            ShowHidePanels();
                            break;
                        case "NameTag":
                            // Matches the device to a label by PMId using object.Equals, so boxed
                            // values compare by value; a device with no matching label is ignored.
                            var device = newValue as Device;
                            if (device != null)
                            {
                                var nameTagControl = deviceNameTagControls.FirstOrDefault(control => Equals(control.Tag, device.PMId));
                                if (nameTagControl != null)
                                {
                                    nameTagControl.Text = device.NameTag;
                                }
                            }
                            break;
                        case "D58":
                            lblIRMS.Text = newValue.ToString();
                            break;
                        case "DeviceStatus":
                            // Expects a one-element object array wrapping a list of exactly two
                            // StatusMessage entries, the first for device 1 and the second for
                            // device 2; any other shape leaves the labels unchanged.
                            if (newValue is object[] values && values.Length == 1)
                            {
                                if (values[0] is List<StatusMessage> deviceStatus && deviceStatus.Count == 2)
                                {
                                    device1Status1.Text = deviceStatus[0].Line1;
                                    device1Status2.Text = deviceStatus[0].Line2;
                                    toolTip.SetToolTip(device1Status1, deviceStatus[0].Line1);
                                    toolTip.SetToolTip(device1Status2, deviceStatus[0].Line2);

                                    device2Status1.Text = deviceStatus[1].Line1;
                                    device2Status2.Text = deviceStatus[1].Line2;
                                    toolTip.SetToolTip(device2Status1, deviceStatus[1].Line1);
                                    toolTip.SetToolTip(device2Status2, deviceStatus[1].Line2);
                                }
                            }
                            break;
                        case "LineStatus":
                            // Same one-element wrapper as DeviceStatus, but holding a single
                            // StatusMessage.
                            if (newValue is object[] statusMessageValue && statusMessageValue.Length == 1)
                            {
                                if (statusMessageValue[0] is StatusMessage statusMessage)
                                {
                                    lblElecLineStatus1.Text = statusMessage.Line1;
                                    // The second label drops every "• " occurrence, while its
                                    // tooltip keeps the original Line2.
                                    lblElecLineStatus2.Text = statusMessage.Line2.Replace("• ", string.Empty);
                                    toolTip.SetToolTip(lblElecLineStatus1, statusMessage.Line1);
                                    toolTip.SetToolTip(lblElecLineStatus2, statusMessage.Line2);
                                }
                            }
                            break;
                        case "MotorStatus":
                            if (newValue is object[] motorStatusValue && motorStatusValue.Length == 1)
                            {
                                if (motorStatusValue[0] is StatusMessage statusMessage)
                                {
                                    lblMotorStatus1.Text = statusMessage.Line1;
                                    lblMotorStatus2.Text = statusMessage.Line2.Replace("• ", string.Empty);
                                    toolTip.SetToolTip(lblMotorStatus1, statusMessage.Line1);
                                    toolTip.SetToolTip(lblMotorStatus2, statusMessage.Line2);
                                }
                            }
                            break;
                        case "D88":
                            // Non-bool values are ignored; true switches the motor image to its
                            // SELECTED form.
                            if (newValue is bool)
                            {
                                powerStatus = (bool)newValue;
                                UpdateMotorImage();
                            }
                            break;
                        case "FORCEMODE1":
                            // Force modes apply only while online, so offline the toggles keep the
                            // AUTO state UpdateButtonState sets. Enum.Parse of the value's own
                            // name gives back the same ToggleState.
                            if (newValue is ToggleState && isOnline)
                            {
                                stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                // Gate2 is green when toggle 1 is ON, or when it is AUTO while the
                                // last D347 was true; any other state greys it. UpdateGateImages
                                // applies the same rule when D347 arrives, so the later of the two
                                // updates decides.
                                switch (stateToggleButton1.StateToggleButtonValue)
                                {
                                    case ToggleState.ON:
                                        gate2.Image = Resources.green_tag;
                                        break;
                                    case ToggleState.AUTO when d347_RunFwdLowSpeed_Cmd:
                                        gate2.Image = Resources.green_tag;
                                        break;
                                    default:
                                        gate2.Image = Resources.grey_tag;
                                        break;
                                }
                            }
                            break;
                        case "FORCEMODE2":
                            if (newValue is ToggleState && isOnline)
                            {
                                // Toggles 2 and 4 only change state; no gate follows them here.
                                stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            }
                            break;
                        case "FORCEMODE3":
                            if (newValue is ToggleState && isOnline)
                            {
                                stateToggleButton3.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                // Same rule for gate6, using toggle 3 and the last D348 value.
                                switch (stateToggleButton3.StateToggleButtonValue)
                                {
                                    case ToggleState.ON:
                                        gate6.Image = Resources.green_tag;
                                        break;
                                    case ToggleState.AUTO when d348_RunFwdHighSpeed_Cmd:
                                        gate6.Image = Resources.green_tag;
                                        break;
                                    default:
                                        gate6.Image = Resources.grey_tag;
                                        break;
                                }
                            }
                            break;
                        case "FORCEMODE4":
                            if (newValue is ToggleState && isOnline)
                            {
                                stateToggleButton4.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            }
                            break;
                        case "VoltagePresence":
                            if (newValue is bool)
                            {
                                // Not gated on online state, so the device status icon also
                                // updates while offline.
                                deviceStatus.Image = (bool)newValue ? Resources.ok_unselected : Resources.critical;
                            }
                            break;
                        case "DeviceFaultStatusIndication":
                            // Only while online; offline the fault label keeps its last
                            // visibility.
                            if (newValue is bool && isOnline)
                            {
                                lblDeviceFaultStatus.Visible = (bool)newValue;
                            }
                            break;
                        // Gates 10 to 12 follow their bits directly and only while online;
                        // UpdateButtonState greys them when going offline.
                        case "D1043":
                            if (newValue is bool && isOnline)
                            {
                                gate12.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                            }
                            break;
                        case "D1042":
                            if (newValue is bool && isOnline)
                            {
                                gate10.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                            }
                            break;
                        case "D1110":
                            if (newValue is bool && isOnline)
                            {
                                gate11.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                            }
                            break;
                        case "LOCAL_CONTROL_MODE_UPDATED":
                            if (newValue is bool)
                            {
                                // Shows or hides gates 10 to 12 together with label9, label2 and
                                // label1 as one group, online or not.
                                gate12.Visible = (bool)newValue;
                                gate10.Visible = (bool)newValue;
                                gate11.Visible = (bool)newValue;
                                label9.Visible = (bool)newValue;
                                label2.Visible = (bool)newValue;
                                label1.Visible = (bool)newValue;
                            }
                            break;
                        default:
                            base.SetInfo(infoId, newValue);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Update the control to be modifiable or readonly.
        /// </summary>
        /// <param name="allowModification">Enable or disable the modification controls.</param>        
        public override void SetAllowModificationValue(bool allowModification)
        {
            // UpdateButtonState runs after the base call, so it reads AllowModification and
            // isOnline as the base leaves them.
            base.SetAllowModificationValue(allowModification);
            UpdateButtonState();
        }

        /// <summary>
        /// Update the control to be modifiable or readonly.
        /// </summary>
        /// <param name="online">Enable or disable the modification controls.</param>        
        public override void SynchronizedStateChanged(bool online)
        {
            // Same order as SetAllowModificationValue; going offline also resets toggles, gates
            // and the motor image through UpdateButtonState.
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }

        /// <summary>
        /// Updates the Gate Images based on the infoId and value passed.
        /// </summary>
        /// <param name="gateNameSuffix">The gate image name suffix.</param>
        /// <param name="newValue">The value of the information.</param>
        private void UpdateGateImages(string gateNameSuffix, object newValue)
        {
            // Offline, only false values pass, so a gate can be greyed but never lit; online, both
            // values apply. Non-bool values do nothing.
            if (newValue is bool && (isOnline || !(bool)newValue))
            {
                // Searches all nested controls by name, so suffix "7" finds gate7; if no
                // PictureBox is found, nothing changes and no D347 or D348 flag is stored.
                var gateControl = Controls.Find($"gate{gateNameSuffix}", true).FirstOrDefault();
                if (gateControl is PictureBox gate)
                {
                    gate.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;

                    // In bitAttributeIdMappings, suffix "1" is D347 and "5" is D348; their values
                    // are stored and the dependent gate is recomputed with the current toggle
                    // state.
                    if ("1".Equals(gateNameSuffix))
                    {
                        d347_RunFwdLowSpeed_Cmd = (bool)newValue;
                        switch (stateToggleButton1.StateToggleButtonValue)
                        {
                            case ToggleState.ON:
                                gate2.Image = Resources.green_tag;
                                break;
                            case ToggleState.AUTO when d347_RunFwdLowSpeed_Cmd:
                                gate2.Image = Resources.green_tag;
                                break;
                            default:
                                gate2.Image = Resources.grey_tag;
                                break;
                        }

                    }
                    else if ("5".Equals(gateNameSuffix))
                    {
                        d348_RunFwdHighSpeed_Cmd = (bool)newValue;
                        switch (stateToggleButton3.StateToggleButtonValue)
                        {
                            case ToggleState.ON:
                                gate6.Image = Resources.green_tag;
                                break;
                            case ToggleState.AUTO when d348_RunFwdHighSpeed_Cmd:
                                gate6.Image = Resources.green_tag;
                                break;
                            default:
                                gate6.Image = Resources.grey_tag;
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the State Toggle Button controls' enabled value based on the online and modifiable values.
        /// </summary>
        private void UpdateButtonState()
        {
            // Re-posts itself to the UI thread and returns, so the updates below always run there.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateButtonState();
                }));
                return;
            }

            // Toggles are usable only when modification is allowed and the panel is online.
            stateToggleButton1.Enabled = AllowModification && isOnline;
            stateToggleButton2.Enabled = AllowModification && isOnline;
            stateToggleButton3.Enabled = AllowModification && isOnline;
            stateToggleButton4.Enabled = AllowModification && isOnline;

            if (!isOnline)
            {
                // Toggles must be AUTO before the gate pass below, so gate2 and gate6 are
                // recomputed grey once D347 and D348 are forced to false.
                stateToggleButton1.StateToggleButtonValue = ToggleState.AUTO;
                stateToggleButton2.StateToggleButtonValue = ToggleState.AUTO;
                stateToggleButton3.StateToggleButtonValue = ToggleState.AUTO;
                stateToggleButton4.StateToggleButtonValue = ToggleState.AUTO;
                // Passing false gets through the offline check in UpdateGateImages, greying each
                // mapped gate and clearing both stored flags; ToList iterates a copy of the
                // dictionary.
                bitAttributeIdMappings.ToList().ForEach(infoId => UpdateGateImages(infoId.Value, false));
                gate10.Image = Resources.grey_tag;
                gate11.Image = Resources.grey_tag;
                gate12.Image = Resources.grey_tag;
                // With powerStatus false, the motor image switches to its DISABLED form.
                powerStatus = false;

                UpdateMotorImage();
            }
        }

        /// <summary>
        /// Fills the {0} placeholder of the path with "SELECTED" or "DISABLED": for a path
        /// "motor_{0}.png" and powerStatus true it loads "motor_SELECTED.png". Does nothing while
        /// no path has been read.
        /// </summary>
        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
            {
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        /// <summary>
        /// Sends the button's command under "ExecuteForceLowSpeedCommand" without waiting for the
        /// result; a null argument sends nothing.
        /// </summary>
        private void StateToggleButton1_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceLowSpeedCommand", e.Command);
            }
        }

        /// <summary>
        /// Toggle 2 sends under "ExecuteForceLowSpeedStatus", with the same null guard.
        /// </summary>
        private void StateToggleButton2_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceLowSpeedStatus", e.Command);
            }
        }

        /// <summary>
        /// Toggle 3 sends under "ExecuteForceHighSpeedCommand".
        /// </summary>
        private void StateToggleButton3_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceHighSpeedCommand", e.Command);
            }
        }

        /// <summary>
        /// Toggle 4 sends under "ExecuteForceHighSpeedStatus".
        /// </summary>
        private void StateToggleButton4_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceHighSpeedStatus", e.Command);
            }
        }

        /// <summary>
        /// Visibility follows the flags on every call, but each motor panel is fetched by name and
        /// added to its container only once, on the first call with its flag at 1.
        /// </summary>
        private void ShowHidePanels()
        {
            pnlMotorOverheat.Visible = motorOverheatEnable == 1;
            pnlMotorThermalCapacity.Visible = motorThermalCapcityEnable == 1;

            if (motorOverheatEnable == 1)
            {
                if (motorOverheatPanel == null)
                {
                    motorOverheatPanel = GetPanel("L011MotorOverheatPanel") as DtmCommonPanel;
                    motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    // The child reads from the fixed source "Diagnostic.MotorOverheat", not this
                    // panel's DATA_SOURCE_ID.
                    motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    pnlMotorOverheat.Controls.Add(motorOverheatPanel);
                }

                // Owner and data source are set again and the layout is rebuilt on every call with
                // the flag at 1, so each MotorOverheat update and each BuildLayout rebuilds the
                // child. A panel that is later hidden stays in its container for reuse.
                motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                motorOverheatPanel.BuildLayout("");
            }

            if (motorThermalCapcityEnable == 1)
            {
                if (motorThermalCapacityPanel == null)
                {
                    motorThermalCapacityPanel = GetPanel("L011MotorThermalCapacityPanel") as DtmCommonPanel;
                    motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    // The thermal capacity child reads from the fixed source
                    // "Diagnostic.MotorThermalCapacity".
                    motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                    pnlMotorThermalCapacity.Controls.Add(motorThermalCapacityPanel);
                }
                // As for the overheat panel, every call with the flag at 1 resets its properties
                // and rebuilds it.
                motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                motorThermalCapacityPanel.BuildLayout("");
            }
        }
    }
}
