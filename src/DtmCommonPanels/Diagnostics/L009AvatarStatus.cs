/*
 * Shows a diagnostics status panel made of gate indicator images, motor and line status text,
 * three device rows and four force-mode toggle buttons, and it hosts up to four child panels.
 * BuildLayout reads the starting values from the HMI presenter, fills in the device name tags and
 * embeds the PV status and predictive alarm panels. It then lets ShowHidePanels create the motor
 * overheat and thermal capacity panels. After that, SetInfo takes each attribute update, moves it
 * onto the UI thread and sends it by id to a label, an image or a toggle. Online state and the
 * modification permission both feed UpdateButtonState, which enables the toggles and, when
 * offline, resets them and greys the indicators. Clicking a toggle sends a named force command
 * back through the presenter.
 */
namespace DtmCommonPanels.Diagnostics {
    public class L009AvatarStatus : DtmCommonPanels.Common.DtmCommonPanel {
        /// <summary>
        /// Created by ShowHidePanels the first time the overheat flag equals 1, and kept for later
        /// rebuilds. It stays null until then, which is why Unload and DestroyLayout check it.
        /// </summary>
        private DtmCommonPanels.Common.DtmCommonPanel motorOverheatPanel;
        private DtmCommonPanels.Common.DtmCommonPanel motorThermalCapacityPanel;
        private DtmCommonPanels.Common.DtmCommonPanel pvStatusPanel;
        private DtmCommonPanels.Common.DtmCommonPanel predictiveAlarmsPanel;
        /// <summary>
        /// Flags read from the presenter as ushort. Only the value 1 shows the matching motor
        /// panel; any other value hides it.
        /// </summary>
        private ushort motorOverheatEnable;
        private ushort motorThermalCapcityEnable;
        /// <summary>
        /// The name-tag labels of the three device rows, in row order. The NameTag update searches
        /// this list for the label whose Tag holds a given PMId.
        /// </summary>
        private System.Collections.Generic.List<System.Windows.Forms.Label> deviceNameTagControls;
        /// <summary>
        /// Format string for the motor picture. UpdateMotorImage fills its {0} slot with SELECTED
        /// or DISABLED, and a null or empty path leaves the picture unchanged.
        /// </summary>
        private string powerStatusImageFilePath;
        /// <summary>
        /// Last boolean received for D88. UpdateButtonState forces it to false when offline, and it
        /// chooses the motor image variant.
        /// </summary>
        private bool powerStatus;
        /// <summary>
        /// Last boolean drawn on gate1. UpdateForwardGateImage combines it with toggle 1's state to
        /// colour gate2.
        /// </summary>
        private bool d70_RunFwdCmd_Status;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panelContain;
        private System.Windows.Forms.Label lblMotorStatus2;
        private System.Windows.Forms.Label lblMotorStatus1;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton2;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton1;
        private System.Windows.Forms.Label lblElecLineStatus2;
        private System.Windows.Forms.Label labelForward1;
        private System.Windows.Forms.Label labelOff;
        private System.Windows.Forms.Label labelOn;
        private System.Windows.Forms.PictureBox gateLabelOff;
        private System.Windows.Forms.PictureBox gateLabelOn;
        private System.Windows.Forms.Label labelToPLC;
        private System.Windows.Forms.Label labelFromPLC;
        private System.Windows.Forms.PictureBox gate4;
        private System.Windows.Forms.PictureBox gate3;
        private System.Windows.Forms.PictureBox gate2;
        private System.Windows.Forms.PictureBox gate1;
        private System.Windows.Forms.PictureBox deviceStatus;
        private System.Windows.Forms.Label device1Status2;
        private System.Windows.Forms.Label device1Status1;
        private System.Windows.Forms.Label labelDeviceNameTag1;
        private System.Windows.Forms.Label lblIRMS;
        private System.Windows.Forms.Label lblElecLineStatus1;
        private System.Windows.Forms.PictureBox pbMotorStatus;
        private System.Windows.Forms.PictureBox gate12;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton3;
        private System.Windows.Forms.Label device2Status2;
        private System.Windows.Forms.Label device2Status1;
        private System.Windows.Forms.Label labelDeviceNameTag2;
        private System.Windows.Forms.PictureBox gate6;
        private System.Windows.Forms.PictureBox gate5;
        private System.Windows.Forms.Label labelDeviceNameTag3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label device3Status2;
        private System.Windows.Forms.Label device3Status1;
        private System.Windows.Forms.PictureBox gate8;
        private System.Windows.Forms.PictureBox gate7;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton4;
        private System.Windows.Forms.Panel pnlMotorOverheat;
        private System.Windows.Forms.Panel pnlMotorThermalCapacity;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label10;
        private GarneVik.src.CustomControls.CustomToolTip toolTip;
        private System.Windows.Forms.Label lblDeviceFaultStatus;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.PictureBox gate11;
        private System.Windows.Forms.PictureBox gate10;
        private System.Windows.Forms.PictureBox gate13;
        /// <summary>
        /// Maps each attribute id whose boolean value drives a gate picture to the numeric suffix
        /// of that PictureBox's name, so D70 drives gate1 and D814 drives gate5. UpdateGateImages
        /// finds the control by the composed name, so a gate renamed in the designer no longer
        /// receives its updates. gate2 is not listed because it is derived from toggle 1. gate10,
        /// gate11 and gate13 have their own SetInfo cases.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, string> bitAttributeIdMappings = new System.Collections.Generic.Dictionary<string, string>() { { "D70", "1" }, { "D804", "3" }, { "D639", "4" }, { "D814", "5" }, { "D640", "6" }, { "D816", "7" }, { "D641", "8" } };

        public L009AvatarStatus() {
            InitializeComponent();
            // Built after InitializeComponent because the labels do not exist before it runs. The
            // list order decides which device index each label shows.
            deviceNameTagControls = new System.Collections.Generic.List<System.Windows.Forms.Label>(){labelDeviceNameTag1, labelDeviceNameTag2, labelDeviceNameTag3};
        }

        /// <summary>
        /// Reads the enable flags and the avatar description from the presenter, fills the device
        /// rows and embeds the two fixed child panels into panel1. It finishes with ShowHidePanels
        /// so the motor panels match the flags just read.
        /// </summary>
        public override void BuildLayout(string context) {
            base.BuildLayout(context);
            if (hmiPresenter != null) {
                GUILibraryInterfaces.UIPresenter.HMIPresenter presenter = hmiPresenter;
                // Unboxing needs the exact type, so these casts succeed only when the presenter
                // returns boxed ushort values; any other boxed type throws InvalidCastException.
                motorOverheatEnable = (ushort)presenter.GetInfo("MotorOverheat");
                motorThermalCapcityEnable = (ushort)presenter.GetInfo("MotorThermalCapacity");
                // The as cast gives null for a missing or differently typed value. That skips the
                // motor image and the name tags, but the child panels are still built.
                DtmCommonShared.Diagnostics.AvatarStatus avatarStatus = presenter.GetInfo("AvatarDiagnosticStatus") as DtmCommonShared.Diagnostics.AvatarStatus;
                if (avatarStatus != null) {
                    powerStatusImageFilePath = avatarStatus.AvatarImageFilePath;
                    // Uses the current powerStatus, which stays false until a D88 update arrives,
                    // so the DISABLED variant is drawn at first.
                    UpdateMotorImage();
                    // Names are applied only when there are at least three devices, and only the
                    // first three are used. With fewer devices the designer texts remain. The PMId
                    // stored in each Tag is what later NameTag updates match on.
                    if (avatarStatus.Devices.Count >= 3) {
                        labelDeviceNameTag1.Text = avatarStatus.Devices[0].NameTag;
                        labelDeviceNameTag1.Tag = avatarStatus.Devices[0].PMId;
                        labelDeviceNameTag2.Text = avatarStatus.Devices[1].NameTag;
                        labelDeviceNameTag2.Tag = avatarStatus.Devices[1].PMId;
                        labelDeviceNameTag3.Text = avatarStatus.Devices[2].NameTag;
                        labelDeviceNameTag3.Tag = avatarStatus.Devices[2].PMId;
                    }
                }
            }
            // Each child gets this panel's owner and data source ids before its own BuildLayout
            // runs. PV status sits at x = 5 in panel1 and predictive alarms at x = 500.
            pvStatusPanel = GetPanel("PVStatusPanel") as PVStatus;
            if (pvStatusPanel != null) {
                pvStatusPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                pvStatusPanel.SetPropertyValue("DATA_SOURCE_ID", GetPropertyValue("DATA_SOURCE_ID"), true);
                pvStatusPanel.Location = new System.Drawing.Point(5, 2);
                panel1.Controls.Add(pvStatusPanel);
                pvStatusPanel.BuildLayout(string.Empty);
            }
            predictiveAlarmsPanel = GetPanel("PredictiveAlarmsStatusPanel") as PredictiveAlarmsStatus;
            if (predictiveAlarmsPanel != null) {
                predictiveAlarmsPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                predictiveAlarmsPanel.SetPropertyValue("DATA_SOURCE_ID", GetPropertyValue("DATA_SOURCE_ID"), true);
                predictiveAlarmsPanel.Location = new System.Drawing.Point(500, 2);
                panel1.Controls.Add(predictiveAlarmsPanel);
                predictiveAlarmsPanel.BuildLayout(string.Empty);
            }
            ShowHidePanels();
        }

        /// <summary>
        /// Unloads each child panel that has been created, then the base panel last.
        /// </summary>
        public override void Unload() {
            if (motorOverheatPanel != null) {
                motorOverheatPanel.Unload();
            }
            if (motorThermalCapacityPanel != null) {
                motorThermalCapacityPanel.Unload();
            }
            if (pvStatusPanel != null) {
                pvStatusPanel.Unload();
            }
            if (predictiveAlarmsPanel != null) {
                predictiveAlarmsPanel.Unload();
            }
            base.Unload();
        }

        /// <summary>
        /// Destroys the layout of each created child panel before the base layout.
        /// </summary>
        public override void DestroyLayout() {
            if (motorOverheatPanel != null) {
                motorOverheatPanel.DestroyLayout();
            }
            if (motorThermalCapacityPanel != null) {
                motorThermalCapacityPanel.DestroyLayout();
            }
            if (pvStatusPanel != null) {
                pvStatusPanel.DestroyLayout();
            }
            if (predictiveAlarmsPanel != null) {
                predictiveAlarmsPanel.DestroyLayout();
            }
            base.DestroyLayout();
        }

        /// <summary>
        /// Receives every attribute update, possibly from a non-UI thread. Off the UI thread, the
        /// call is posted again with BeginInvoke and this pass does nothing more. On the UI thread
        /// but before the handle exists, the control update is skipped. Gate-mapped ids are handled
        /// first and then go through the switch, where a null value or empty id is skipped.
        /// </summary>
        public override void SetInfo(string infoId, object newValue) {
            base.SetInfo(infoId, newValue);
            if (InvokeRequired) {
                BeginInvoke(new System.Windows.Forms.MethodInvoker(() => SetInfo(infoId, newValue)));
            } else if (IsHandleCreated) {
                // Keys are compared exactly and case-sensitively. These gate ids have no case of
                // their own, so they also reach the switch's default branch.
                if (System.Linq.Enumerable.Any(bitAttributeIdMappings, mapping => mapping.Key.Equals(infoId))) {
                    UpdateGateImages(bitAttributeIdMappings[infoId], newValue);
                }
                if (!string.IsNullOrEmpty(infoId) && newValue != null) {
                    switch (infoId) {
                    case "MotorOverheat":
                        // The value must again be a boxed ushort. Each change re-runs
                        // ShowHidePanels, which also rebuilds the shown child panel's layout.
                        motorOverheatEnable = (ushort)newValue;
                        ShowHidePanels();
                        break;
                    case "MotorThermalCapacity":
                        motorThermalCapcityEnable = (ushort)newValue;
                        ShowHidePanels();
                        break;
                    case "NameTag":
                        DtmCommonShared.Diagnostics.Device device = newValue as DtmCommonShared.Diagnostics.Device;
                        if (device != null) {
                            // Matches with object.Equals, so the Tag and PMId must be equal values
                            // of the same type. An unknown PMId changes nothing.
                            System.Windows.Forms.Label nameTagLabel = System.Linq.Enumerable.FirstOrDefault(deviceNameTagControls, control => object.Equals(control.Tag, device.PMId));
                            if (nameTagLabel != null) {
                                nameTagLabel.Text = device.NameTag;
                            }
                        }
                        break;
                    case "D58":
                        lblIRMS.Text = newValue?.ToString();
                        break;
                    case "DeviceStatus":
                        object[] deviceStatusValues = newValue as object[];
                        // The value must be an object[] with exactly one element holding a list of
                        // exactly three messages, one per device row in order; any other shape is
                        // ignored. Each line is also set as its label's tooltip, so text cut short
                        // by AutoEllipsis can still be read.
                        if (deviceStatusValues != null && deviceStatusValues.Length == 1) {
                            System.Collections.Generic.List<DtmCommonShared.Diagnostics.StatusMessage> messages = deviceStatusValues[0] as System.Collections.Generic.List<DtmCommonShared.Diagnostics.StatusMessage>;
                            if (messages != null && messages.Count == 3) {
                                device1Status1.Text = messages[0].Line1;
                                device1Status2.Text = messages[0].Line2;
                                toolTip.SetToolTip(device1Status1, messages[0].Line1);
                                toolTip.SetToolTip(device1Status2, messages[0].Line2);
                                device2Status1.Text = messages[1].Line1;
                                device2Status2.Text = messages[1].Line2;
                                toolTip.SetToolTip(device2Status1, messages[1].Line1);
                                toolTip.SetToolTip(device2Status2, messages[1].Line2);
                                device3Status1.Text = messages[2].Line1;
                                device3Status2.Text = messages[2].Line2;
                                toolTip.SetToolTip(device3Status1, messages[2].Line1);
                                toolTip.SetToolTip(device3Status2, messages[2].Line2);
                            }
                        }
                        break;
                    case "LineStatus":
                        object[] lineStatusValues = newValue as object[];
                        if (lineStatusValues != null && lineStatusValues.Length == 1) {
                            DtmCommonShared.Diagnostics.StatusMessage lineStatus = lineStatusValues[0] as DtmCommonShared.Diagnostics.StatusMessage;
                            if (lineStatus != null) {
                                lblElecLineStatus1.Text = lineStatus.Line1;
                                // Every "• " sequence is removed from the label text only, while
                                // the tooltip keeps the full Line2; for example "• Fault" is shown
                                // as "Fault".
                                lblElecLineStatus2.Text = lineStatus.Line2.Replace("• ", string.Empty);
                                toolTip.SetToolTip(lblElecLineStatus1, lineStatus.Line1);
                                toolTip.SetToolTip(lblElecLineStatus2, lineStatus.Line2);
                            }
                        }
                        break;
                    case "MotorStatus":
                        object[] motorStatusValues = newValue as object[];
                        if (motorStatusValues != null && motorStatusValues.Length == 1) {
                            DtmCommonShared.Diagnostics.StatusMessage motorStatus = motorStatusValues[0] as DtmCommonShared.Diagnostics.StatusMessage;
                            if (motorStatus != null) {
                                lblMotorStatus1.Text = motorStatus.Line1;
                                // Same bullet removal as the line status: the label drops "• " and
                                // the tooltip keeps the original text.
                                lblMotorStatus2.Text = motorStatus.Line2.Replace("• ", string.Empty);
                                toolTip.SetToolTip(lblMotorStatus1, motorStatus.Line1);
                                toolTip.SetToolTip(lblMotorStatus2, motorStatus.Line2);
                            }
                        }
                        break;
                    case "D88":
                        if (newValue is bool) {
                            // Only a boxed bool is accepted, and the motor image is redrawn with
                            // the new state.
                            powerStatus = (bool)newValue;
                            UpdateMotorImage();
                        }
                        break;
                    case "FORCEMODE1":
                        // Force-mode values are applied only while online, because offline
                        // UpdateButtonState holds every toggle at Auto. Parsing the value's name
                        // back into ToggleState gives the same member. Only toggle 1 affects
                        // gate2, so only this case redraws it.
                        if (newValue is DtmCommonShared.Diagnostics.ToggleState && isOnline) {
                            stateToggleButton1.StateToggleButtonValue = (DtmCommonShared.Diagnostics.ToggleState)System.Enum.Parse(typeof(DtmCommonShared.Diagnostics.ToggleState), newValue.ToString());
                            UpdateForwardGateImage();
                        }
                        break;
                    case "FORCEMODE2":
                        if (newValue is DtmCommonShared.Diagnostics.ToggleState && isOnline) {
                            stateToggleButton2.StateToggleButtonValue = (DtmCommonShared.Diagnostics.ToggleState)System.Enum.Parse(typeof(DtmCommonShared.Diagnostics.ToggleState), newValue.ToString());
                        }
                        break;
                    case "FORCEMODE3":
                        if (newValue is DtmCommonShared.Diagnostics.ToggleState && isOnline) {
                            stateToggleButton3.StateToggleButtonValue = (DtmCommonShared.Diagnostics.ToggleState)System.Enum.Parse(typeof(DtmCommonShared.Diagnostics.ToggleState), newValue.ToString());
                        }
                        break;
                    case "FORCEMODE4":
                        if (newValue is DtmCommonShared.Diagnostics.ToggleState && isOnline) {
                            stateToggleButton4.StateToggleButtonValue = (DtmCommonShared.Diagnostics.ToggleState)System.Enum.Parse(typeof(DtmCommonShared.Diagnostics.ToggleState), newValue.ToString());
                        }
                        break;
                    case "VoltagePresence":
                        if (newValue is bool) {
                            // Applied even offline: true shows the OK image and false the critical
                            // one.
                            deviceStatus.Image = (bool)newValue ? DtmCommonPanels.Properties.Resources.ok_unselected : DtmCommonPanels.Properties.Resources.critical;
                        }
                        break;
                    case "DeviceFaultStatusIndication":
                        // Offline updates are ignored, so the label keeps its last visibility.
                        if (newValue is bool && isOnline) {
                            lblDeviceFaultStatus.Visible = (bool)newValue;
                        }
                        break;
                    case "D1043":
                        if (newValue is bool && isOnline) {
                            // These three gates are not in the mapping and update only while
                            // online. UpdateButtonState greys them when the panel goes offline.
                            gate13.Image = (bool)newValue ? DtmCommonPanels.Properties.Resources.green_tag : DtmCommonPanels.Properties.Resources.grey_tag;
                        }
                        break;
                    case "D1042":
                        if (newValue is bool && isOnline) {
                            gate10.Image = (bool)newValue ? DtmCommonPanels.Properties.Resources.green_tag : DtmCommonPanels.Properties.Resources.grey_tag;
                        }
                        break;
                    case "D1110":
                        if (newValue is bool && isOnline) {
                            gate11.Image = (bool)newValue ? DtmCommonPanels.Properties.Resources.green_tag : DtmCommonPanels.Properties.Resources.grey_tag;
                        }
                        break;
                    case "LOCAL_CONTROL_MODE_UPDATED":
                        // Shows or hides gates 13, 10 and 11 together with label9, label8 and
                        // label2. This visibility does not depend on online state.
                        if (newValue is bool) {
                            bool localControlMode = (bool)newValue;
                            gate13.Visible = localControlMode;
                            gate10.Visible = localControlMode;
                            gate11.Visible = localControlMode;
                            label9.Visible = localControlMode;
                            label8.Visible = localControlMode;
                            label2.Visible = localControlMode;
                        }
                        break;
                    default:
                        // Any id not handled above goes to the base panel.
                        base.SetInfo(infoId, newValue);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Re-evaluates toggle enabling each time the modification permission changes.
        /// </summary>
        public override void SetAllowModificationValue(bool allowModification) {
            base.SetAllowModificationValue(allowModification);
            UpdateButtonState();
        }

        /// <summary>
        /// Besides enabling, this also resets the toggles and indicators when the panel goes
        /// offline.
        /// </summary>
        public override void SynchronizedStateChanged(bool online) {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }

        /// <summary>
        /// Sets the named gate to green for true or grey for false. While offline, only false is
        /// drawn, so a late true cannot turn a gate green, and UpdateButtonState can grey every
        /// mapped gate by passing false. Controls.Find with true searches nested children, which is
        /// needed because the gates sit inside panelContain. A name with no match changes nothing.
        /// </summary>
        private void UpdateGateImages(string gateNameSuffix, object newValue) {
            if (newValue is bool && (isOnline || !(bool)newValue)) {
                System.Windows.Forms.Control[] foundControls = Controls.Find(string.Format("gate{0}", gateNameSuffix), true);
                System.Windows.Forms.PictureBox gate = (foundControls == null ? null : System.Linq.Enumerable.FirstOrDefault(foundControls)) as System.Windows.Forms.PictureBox;
                if (gate != null) {
                    gate.Image = (bool)newValue ? DtmCommonPanels.Properties.Resources.green_tag : DtmCommonPanels.Properties.Resources.grey_tag;
                    // Suffix "1" (id D70) is also remembered, because gate2 depends on both this
                    // value and toggle 1.
                    if ("1".Equals(gateNameSuffix)) {
                        d70_RunFwdCmd_Status = (bool)newValue;
                        UpdateForwardGateImage();
                    }
                }
            }
        }

        /// <summary>
        /// gate2 is green when toggle 1 is ForceOn, or when it is Auto and the gate1 value is true;
        /// every other combination gives grey. Example: Auto with true gives green, Auto with false
        /// gives grey, and ForceOn gives green whatever the gate1 value is.
        /// </summary>
        private void UpdateForwardGateImage() {
            bool forwardActive = stateToggleButton1.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.ForceOn
                || (stateToggleButton1.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.Auto && d70_RunFwdCmd_Status);
            gate2.Image = forwardActive ? DtmCommonPanels.Properties.Resources.green_tag : DtmCommonPanels.Properties.Resources.grey_tag;
        }

        /// <summary>
        /// Posts itself to the UI thread when needed. Toggles are enabled only when modification is
        /// allowed and the panel is online.
        /// </summary>
        private void UpdateButtonState() {
            if (InvokeRequired) {
                BeginInvoke(new System.Windows.Forms.MethodInvoker(() => UpdateButtonState()));
                return;
            }
            stateToggleButton1.Enabled = AllowModification && isOnline;
            stateToggleButton2.Enabled = AllowModification && isOnline;
            stateToggleButton3.Enabled = AllowModification && isOnline;
            stateToggleButton4.Enabled = AllowModification && isOnline;
            // Going offline returns every toggle to Auto, greys all mapped gates plus gates 10, 11
            // and 13, and shows the motor unpowered. The toggles are reset first, so the gate1
            // update below recomputes gate2 as Auto with false and draws it grey.
            if (!isOnline) {
                stateToggleButton1.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Auto;
                stateToggleButton2.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Auto;
                stateToggleButton3.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Auto;
                stateToggleButton4.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Auto;
                System.Linq.Enumerable.ToList(bitAttributeIdMappings).ForEach(mapping => UpdateGateImages(mapping.Value, false));
                gate10.Image = DtmCommonPanels.Properties.Resources.grey_tag;
                gate11.Image = DtmCommonPanels.Properties.Resources.grey_tag;
                gate13.Image = DtmCommonPanels.Properties.Resources.grey_tag;
                powerStatus = false;
                UpdateMotorImage();
            }
        }

        private void UpdateMotorImage() {
            if (!string.IsNullOrEmpty(powerStatusImageFilePath)) {
                // Fills the path format with SELECTED when powered and DISABLED otherwise; for
                // instance, a format "motor_{0}.png" becomes "motor_SELECTED.png".
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        /// <summary>
        /// Each toggle sends its command to the presenter under its own action name. A null event
        /// argument sends nothing.
        /// </summary>
        private void StateToggleButton1_OnClick(object sender, DtmCommonShared.Diagnostics.ForceCommandEventArgs e) {
            if (e != null) {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
        }

        private void StateToggleButton2_OnClick(object sender, DtmCommonShared.Diagnostics.ForceCommandEventArgs e) {
            if (e != null) {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteLineSwitchClosedCommand", e.Command);
            }
        }

        private void StateToggleButton3_OnClick(object sender, DtmCommonShared.Diagnostics.ForceCommandEventArgs e) {
            if (e != null) {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteYSwitchClosedCommand", e.Command);
            }
        }

        private void StateToggleButton4_OnClick(object sender, DtmCommonShared.Diagnostics.ForceCommandEventArgs e) {
            if (e != null) {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteDSwitchClosedCommand", e.Command);
            }
        }

        /// <summary>
        /// Visibility follows the flags at once. Each enabled child panel is fetched and added to
        /// its host only on the first call. On every call its ids are applied again and its layout
        /// rebuilt, so repeated flag updates rebuild the existing panel rather than adding a second
        /// one. A flag other than 1 only hides the host panel, and an existing child stays
        /// attached.
        /// </summary>
        private void ShowHidePanels() {
            pnlMotorOverheat.Visible = motorOverheatEnable == 1;
            pnlMotorThermalCapacity.Visible = motorThermalCapcityEnable == 1;
            if (motorOverheatEnable == 1) {
                if (motorOverheatPanel == null) {
                    motorOverheatPanel = GetPanel("L009MotorOverheatPanel") as DtmCommonPanels.Common.DtmCommonPanel;
                    motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    // The motor panels use a fixed data source id instead of this panel's own
                    // DATA_SOURCE_ID.
                    motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    pnlMotorOverheat.Controls.Add(motorOverheatPanel);
                }
                motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                motorOverheatPanel.BuildLayout("");
            }
            if (motorThermalCapcityEnable == 1) {
                if (motorThermalCapacityPanel == null) {
                    motorThermalCapacityPanel = GetPanel("L009MotorThermalCapacityPanel") as DtmCommonPanels.Common.DtmCommonPanel;
                    motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                    pnlMotorThermalCapacity.Controls.Add(motorThermalCapacityPanel);
                }
                motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                motorThermalCapacityPanel.BuildLayout("");
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip, before the base control
        /// disposes the rest.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control and places panelContain and panel1 in the table layout. It applies
        /// the resource layout to each control and connects each toggle's OnToggleClick to its
        /// handler. Layout is suspended while controls are added and resumed at the end.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(L009AvatarStatus));
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            panelContain = new System.Windows.Forms.Panel();
            label2 = new System.Windows.Forms.Label();
            lblDeviceFaultStatus = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            gate11 = new System.Windows.Forms.PictureBox();
            label10 = new System.Windows.Forms.Label();
            gate10 = new System.Windows.Forms.PictureBox();
            label1 = new System.Windows.Forms.Label();
            gate13 = new System.Windows.Forms.PictureBox();
            labelForward1 = new System.Windows.Forms.Label();
            pnlMotorOverheat = new System.Windows.Forms.Panel();
            pnlMotorThermalCapacity = new System.Windows.Forms.Panel();
            label4 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            device3Status2 = new System.Windows.Forms.Label();
            device3Status1 = new System.Windows.Forms.Label();
            gate8 = new System.Windows.Forms.PictureBox();
            gate7 = new System.Windows.Forms.PictureBox();
            stateToggleButton4 = new GarneVik.CustomControls.StateToggleButton();
            labelDeviceNameTag3 = new System.Windows.Forms.Label();
            device2Status2 = new System.Windows.Forms.Label();
            device2Status1 = new System.Windows.Forms.Label();
            labelDeviceNameTag2 = new System.Windows.Forms.Label();
            gate6 = new System.Windows.Forms.PictureBox();
            gate5 = new System.Windows.Forms.PictureBox();
            stateToggleButton3 = new GarneVik.CustomControls.StateToggleButton();
            lblMotorStatus2 = new System.Windows.Forms.Label();
            lblMotorStatus1 = new System.Windows.Forms.Label();
            stateToggleButton2 = new GarneVik.CustomControls.StateToggleButton();
            stateToggleButton1 = new GarneVik.CustomControls.StateToggleButton();
            lblElecLineStatus2 = new System.Windows.Forms.Label();
            labelOff = new System.Windows.Forms.Label();
            labelOn = new System.Windows.Forms.Label();
            gateLabelOff = new System.Windows.Forms.PictureBox();
            gateLabelOn = new System.Windows.Forms.PictureBox();
            labelToPLC = new System.Windows.Forms.Label();
            labelFromPLC = new System.Windows.Forms.Label();
            gate4 = new System.Windows.Forms.PictureBox();
            gate3 = new System.Windows.Forms.PictureBox();
            gate2 = new System.Windows.Forms.PictureBox();
            gate1 = new System.Windows.Forms.PictureBox();
            deviceStatus = new System.Windows.Forms.PictureBox();
            device1Status2 = new System.Windows.Forms.Label();
            device1Status1 = new System.Windows.Forms.Label();
            labelDeviceNameTag1 = new System.Windows.Forms.Label();
            lblIRMS = new System.Windows.Forms.Label();
            lblElecLineStatus1 = new System.Windows.Forms.Label();
            pbMotorStatus = new System.Windows.Forms.PictureBox();
            gate12 = new System.Windows.Forms.PictureBox();
            panel1 = new System.Windows.Forms.Panel();
            toolTip = new GarneVik.src.CustomControls.CustomToolTip(components);
            tableLayoutPanel1.SuspendLayout();
            panelContain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gate11).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate10).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate13).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate8).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate7).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate6).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate5).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gateLabelOff).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gateLabelOn).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deviceStatus).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pbMotorStatus).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate12).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(panelContain, 1, 1);
            tableLayoutPanel1.Controls.Add(panel1, 1, 2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelContain
            // 
            panelContain.Controls.Add(label2);
            panelContain.Controls.Add(lblDeviceFaultStatus);
            panelContain.Controls.Add(label8);
            panelContain.Controls.Add(label15);
            panelContain.Controls.Add(label9);
            panelContain.Controls.Add(gate11);
            panelContain.Controls.Add(label10);
            panelContain.Controls.Add(gate10);
            panelContain.Controls.Add(label1);
            panelContain.Controls.Add(gate13);
            panelContain.Controls.Add(labelForward1);
            panelContain.Controls.Add(pnlMotorOverheat);
            panelContain.Controls.Add(pnlMotorThermalCapacity);
            panelContain.Controls.Add(label4);
            panelContain.Controls.Add(label14);
            panelContain.Controls.Add(device3Status2);
            panelContain.Controls.Add(device3Status1);
            panelContain.Controls.Add(gate8);
            panelContain.Controls.Add(gate7);
            panelContain.Controls.Add(stateToggleButton4);
            panelContain.Controls.Add(labelDeviceNameTag3);
            panelContain.Controls.Add(device2Status2);
            panelContain.Controls.Add(device2Status1);
            panelContain.Controls.Add(labelDeviceNameTag2);
            panelContain.Controls.Add(gate6);
            panelContain.Controls.Add(gate5);
            panelContain.Controls.Add(stateToggleButton3);
            panelContain.Controls.Add(lblMotorStatus2);
            panelContain.Controls.Add(lblMotorStatus1);
            panelContain.Controls.Add(stateToggleButton2);
            panelContain.Controls.Add(stateToggleButton1);
            panelContain.Controls.Add(lblElecLineStatus2);
            panelContain.Controls.Add(labelOff);
            panelContain.Controls.Add(labelOn);
            panelContain.Controls.Add(gateLabelOff);
            panelContain.Controls.Add(gateLabelOn);
            panelContain.Controls.Add(labelToPLC);
            panelContain.Controls.Add(labelFromPLC);
            panelContain.Controls.Add(gate4);
            panelContain.Controls.Add(gate3);
            panelContain.Controls.Add(gate2);
            panelContain.Controls.Add(gate1);
            panelContain.Controls.Add(deviceStatus);
            panelContain.Controls.Add(device1Status2);
            panelContain.Controls.Add(device1Status1);
            panelContain.Controls.Add(labelDeviceNameTag1);
            panelContain.Controls.Add(lblIRMS);
            panelContain.Controls.Add(lblElecLineStatus1);
            panelContain.Controls.Add(pbMotorStatus);
            panelContain.Controls.Add(gate12);
            resources.ApplyResources(panelContain, "panelContain");
            panelContain.Name = "panelContain";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // lblDeviceFaultStatus
            // 
            resources.ApplyResources(lblDeviceFaultStatus, "lblDeviceFaultStatus");
            lblDeviceFaultStatus.ForeColor = System.Drawing.Color.Red;
            lblDeviceFaultStatus.Name = "lblDeviceFaultStatus";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label15
            // 
            resources.ApplyResources(label15, "label15");
            label15.Name = "label15";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // gate11
            // 
            resources.ApplyResources(gate11, "gate11");
            gate11.Name = "gate11";
            gate11.TabStop = false;
            // 
            // label10
            // 
            resources.ApplyResources(label10, "label10");
            label10.Name = "label10";
            // 
            // gate10
            // 
            resources.ApplyResources(gate10, "gate10");
            gate10.Name = "gate10";
            gate10.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // gate13
            // 
            resources.ApplyResources(gate13, "gate13");
            gate13.Name = "gate13";
            gate13.TabStop = false;
            // 
            // labelForward1
            // 
            resources.ApplyResources(labelForward1, "labelForward1");
            labelForward1.Name = "labelForward1";
            // 
            // pnlMotorOverheat
            // 
            resources.ApplyResources(pnlMotorOverheat, "pnlMotorOverheat");
            pnlMotorOverheat.Name = "pnlMotorOverheat";
            // 
            // pnlMotorThermalCapacity
            // 
            resources.ApplyResources(pnlMotorThermalCapacity, "pnlMotorThermalCapacity");
            pnlMotorThermalCapacity.Name = "pnlMotorThermalCapacity";
            // 
            // label4
            // 
            label4.AutoEllipsis = true;
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label14
            // 
            label14.AutoEllipsis = true;
            resources.ApplyResources(label14, "label14");
            label14.Name = "label14";
            // 
            // device3Status2
            // 
            device3Status2.AutoEllipsis = true;
            resources.ApplyResources(device3Status2, "device3Status2");
            device3Status2.Name = "device3Status2";
            // 
            // device3Status1
            // 
            device3Status1.AutoEllipsis = true;
            resources.ApplyResources(device3Status1, "device3Status1");
            device3Status1.Name = "device3Status1";
            // 
            // gate8
            // 
            resources.ApplyResources(gate8, "gate8");
            gate8.Name = "gate8";
            gate8.TabStop = false;
            // 
            // gate7
            // 
            resources.ApplyResources(gate7, "gate7");
            gate7.Name = "gate7";
            gate7.TabStop = false;
            // 
            // stateToggleButton4
            // 
            resources.ApplyResources(stateToggleButton4, "stateToggleButton4");
            stateToggleButton4.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            stateToggleButton4.Name = "stateToggleButton4";
            stateToggleButton4.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            stateToggleButton4.SelectedForeColor = System.Drawing.Color.White;
            stateToggleButton4.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Auto;
            stateToggleButton4.UnSelectedBackColor = System.Drawing.Color.White;
            stateToggleButton4.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            stateToggleButton4.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(StateToggleButton4_OnClick);
            // 
            // labelDeviceNameTag3
            // 
            labelDeviceNameTag3.AutoEllipsis = true;
            resources.ApplyResources(labelDeviceNameTag3, "labelDeviceNameTag3");
            labelDeviceNameTag3.Name = "labelDeviceNameTag3";
            // 
            // device2Status2
            // 
            device2Status2.AutoEllipsis = true;
            resources.ApplyResources(device2Status2, "device2Status2");
            device2Status2.Name = "device2Status2";
            // 
            // device2Status1
            // 
            device2Status1.AutoEllipsis = true;
            resources.ApplyResources(device2Status1, "device2Status1");
            device2Status1.Name = "device2Status1";
            // 
            // labelDeviceNameTag2
            // 
            labelDeviceNameTag2.AutoEllipsis = true;
            resources.ApplyResources(labelDeviceNameTag2, "labelDeviceNameTag2");
            labelDeviceNameTag2.Name = "labelDeviceNameTag2";
            // 
            // gate6
            // 
            resources.ApplyResources(gate6, "gate6");
            gate6.Name = "gate6";
            gate6.TabStop = false;
            // 
            // gate5
            // 
            resources.ApplyResources(gate5, "gate5");
            gate5.Name = "gate5";
            gate5.TabStop = false;
            // 
            // stateToggleButton3
            // 
            resources.ApplyResources(stateToggleButton3, "stateToggleButton3");
            stateToggleButton3.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            stateToggleButton3.Name = "stateToggleButton3";
            stateToggleButton3.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            stateToggleButton3.SelectedForeColor = System.Drawing.Color.White;
            stateToggleButton3.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Auto;
            stateToggleButton3.UnSelectedBackColor = System.Drawing.Color.White;
            stateToggleButton3.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            stateToggleButton3.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(StateToggleButton3_OnClick);
            // 
            // lblMotorStatus2
            // 
            resources.ApplyResources(lblMotorStatus2, "lblMotorStatus2");
            lblMotorStatus2.Name = "lblMotorStatus2";
            // 
            // lblMotorStatus1
            // 
            resources.ApplyResources(lblMotorStatus1, "lblMotorStatus1");
            lblMotorStatus1.Name = "lblMotorStatus1";
            // 
            // stateToggleButton2
            // 
            resources.ApplyResources(stateToggleButton2, "stateToggleButton2");
            stateToggleButton2.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            stateToggleButton2.Name = "stateToggleButton2";
            stateToggleButton2.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            stateToggleButton2.SelectedForeColor = System.Drawing.Color.White;
            stateToggleButton2.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Auto;
            stateToggleButton2.UnSelectedBackColor = System.Drawing.Color.White;
            stateToggleButton2.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            stateToggleButton2.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(StateToggleButton2_OnClick);
            // 
            // stateToggleButton1
            // 
            resources.ApplyResources(stateToggleButton1, "stateToggleButton1");
            stateToggleButton1.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            stateToggleButton1.Name = "stateToggleButton1";
            stateToggleButton1.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            stateToggleButton1.SelectedForeColor = System.Drawing.Color.White;
            stateToggleButton1.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Auto;
            stateToggleButton1.UnSelectedBackColor = System.Drawing.Color.White;
            stateToggleButton1.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            stateToggleButton1.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(StateToggleButton1_OnClick);
            // 
            // lblElecLineStatus2
            // 
            resources.ApplyResources(lblElecLineStatus2, "lblElecLineStatus2");
            lblElecLineStatus2.Name = "lblElecLineStatus2";
            // 
            // labelOff
            // 
            resources.ApplyResources(labelOff, "labelOff");
            labelOff.Name = "labelOff";
            // 
            // labelOn
            // 
            resources.ApplyResources(labelOn, "labelOn");
            labelOn.Name = "labelOn";
            // 
            // gateLabelOff
            // 
            resources.ApplyResources(gateLabelOff, "gateLabelOff");
            gateLabelOff.Name = "gateLabelOff";
            gateLabelOff.TabStop = false;
            // 
            // gateLabelOn
            // 
            gateLabelOn.Image = DtmCommonPanels.Properties.Resources.green_tag;
            resources.ApplyResources(gateLabelOn, "gateLabelOn");
            gateLabelOn.Name = "gateLabelOn";
            gateLabelOn.TabStop = false;
            // 
            // labelToPLC
            // 
            resources.ApplyResources(labelToPLC, "labelToPLC");
            labelToPLC.Name = "labelToPLC";
            // 
            // labelFromPLC
            // 
            resources.ApplyResources(labelFromPLC, "labelFromPLC");
            labelFromPLC.Name = "labelFromPLC";
            // 
            // gate4
            // 
            resources.ApplyResources(gate4, "gate4");
            gate4.Name = "gate4";
            gate4.TabStop = false;
            // 
            // gate3
            // 
            resources.ApplyResources(gate3, "gate3");
            gate3.Name = "gate3";
            gate3.TabStop = false;
            // 
            // gate2
            // 
            resources.ApplyResources(gate2, "gate2");
            gate2.Name = "gate2";
            gate2.TabStop = false;
            // 
            // gate1
            // 
            resources.ApplyResources(gate1, "gate1");
            gate1.Name = "gate1";
            gate1.TabStop = false;
            // 
            // deviceStatus
            // 
            deviceStatus.Image = DtmCommonPanels.Properties.Resources.ok_unselected;
            resources.ApplyResources(deviceStatus, "deviceStatus");
            deviceStatus.Name = "deviceStatus";
            deviceStatus.TabStop = false;
            // 
            // device1Status2
            // 
            device1Status2.AutoEllipsis = true;
            resources.ApplyResources(device1Status2, "device1Status2");
            device1Status2.Name = "device1Status2";
            // 
            // device1Status1
            // 
            device1Status1.AutoEllipsis = true;
            resources.ApplyResources(device1Status1, "device1Status1");
            device1Status1.Name = "device1Status1";
            // 
            // labelDeviceNameTag1
            // 
            labelDeviceNameTag1.AutoEllipsis = true;
            resources.ApplyResources(labelDeviceNameTag1, "labelDeviceNameTag1");
            labelDeviceNameTag1.Name = "labelDeviceNameTag1";
            // 
            // lblIRMS
            // 
            resources.ApplyResources(lblIRMS, "lblIRMS");
            lblIRMS.Name = "lblIRMS";
            // 
            // lblElecLineStatus1
            // 
            resources.ApplyResources(lblElecLineStatus1, "lblElecLineStatus1");
            lblElecLineStatus1.Name = "lblElecLineStatus1";
            // 
            // pbMotorStatus
            // 
            resources.ApplyResources(pbMotorStatus, "pbMotorStatus");
            pbMotorStatus.Name = "pbMotorStatus";
            pbMotorStatus.TabStop = false;
            // 
            // gate12
            // 
            resources.ApplyResources(gate12, "gate12");
            gate12.Image = DtmCommonPanels.Properties.Resources.L009;
            gate12.Name = "gate12";
            gate12.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(panel1, "panel1");
            panel1.Name = "panel1";
            // 
            // toolTip
            // 
            toolTip.OwnerDraw = true;
            // 
            // L009AvatarStatus
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            Controls.Add(tableLayoutPanel1);
            Name = "L009AvatarStatus";
            PSBackColor.AttributeName = "";
            PSBackColor.AttributeType = "";
            PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            PSVisible.AttributeName = "";
            PSVisible.AttributeType = "";
            PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            PSWidgetIdentifer.AttributeName = "";
            PSWidgetIdentifer.AttributeType = "";
            PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            resources.ApplyResources(this, "$this");
            tableLayoutPanel1.ResumeLayout(false);
            panelContain.ResumeLayout(false);
            panelContain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)gate11).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate10).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate13).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate8).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate7).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate6).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate5).EndInit();
            ((System.ComponentModel.ISupportInitialize)gateLabelOff).EndInit();
            ((System.ComponentModel.ISupportInitialize)gateLabelOn).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate4).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate3).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate2).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate1).EndInit();
            ((System.ComponentModel.ISupportInitialize)deviceStatus).EndInit();
            ((System.ComponentModel.ISupportInitialize)pbMotorStatus).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate12).EndInit();
            ResumeLayout(false);
        }
    }
}
