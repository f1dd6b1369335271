/*
 * Shows a diagnostic view for a unit with two devices: name tags, status text, green or grey gate
 * indicators, a motor image and four force-mode toggle buttons. BuildLayout reads the first values
 * from the presenter with GetInfo. It then hosts the PV status and predictive alarm sub-panels in
 * panel1, and ShowHidePanels creates the motor overheat and thermal capacity sub-panels when they
 * are enabled. SetInfo is the live update path: it moves each call onto the UI thread and switches
 * on the info id to update controls. The stored D70/D71 flags and the toggle states together
 * decide gate2 and gate6. UpdateButtonState ties editing rights and online state to the toggles,
 * and resets the whole view when offline.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using GarneVik.CustomControls;
using GarneVik.src.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// L006 Diagnostics Avatar Status
    /// </summary>
    public class L006AvatarStatus : DtmCommonPanel
    {
        #region Private Field

        /// <summary>
        /// Motor Overheat Panel
        /// </summary>
        private DtmCommonPanel motorOverheatPanel = null;

        /// <summary>
        /// Motor Thermal Capacity Panel
        /// </summary>
        private DtmCommonPanel motorThermalCapacityPanel = null;

        /// <summary>
        /// PVS Status Panel
        /// </summary>
        private DtmCommonPanel pvStatusPanel = null;

        /// <summary>
        /// Predictive Alarm Status Panel
        /// </summary>
        private DtmCommonPanel predictiveAlarmsPanel = null;

        /// <summary>
        /// Motor Overheat Information Status
        /// </summary>
        private ushort motorOverheatEnable = 0;

        /// <summary>
        /// Motor Thermal Capacity Information Status
        /// </summary>
        private ushort motorThermalCapcityEnable = 0;

        /// <summary>
        /// List of device name tag controls on the panel
        /// </summary>
        private List<Label> deviceNameTagControls = null;

        /// <summary>
        /// Power Status Image file path
        /// </summary>
        private string powerStatusImageFilePath = string.Empty;

        /// <summary>
        /// Power of the device
        /// </summary>
        private bool powerStatus = false;

        /// <summary>
        /// The d70_ run FWD command_ status
        /// </summary>        
        private bool d70_RunFwdCmd_Status = false;

        /// <summary>
        /// The d71_ run rev command_ status
        /// </summary>        
        private bool d71_RunRevCmd_Status = false;
        
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="L006AvatarStatus"/> class.
        /// </summary>
        public L006AvatarStatus()
        {
            // InitializeComponent must run first so that both name-tag labels exist; otherwise the
            // lookup list below would hold nulls.
            InitializeComponent();
            // SetInfo("NameTag") searches only this list, matching each label's Tag, so only these
            // two labels can be renamed by a later update.
            deviceNameTagControls = new List<Label> { labelDeviceNameTag1, labelDeviceNameTag2 };
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Handles layout building
        /// </summary>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            // Without a presenter, both enable flags stay 0, so the two motor sub-panels stay
            // hidden and no motor image is loaded.
            if (hmiPresenter != null)
            {
                // The presenter value is unboxed straight to ushort, so the boxed value must be
                // exactly a ushort; a boxed int would throw InvalidCastException.
                motorOverheatEnable = (ushort)hmiPresenter.GetInfo("MotorOverheat"); ;
                motorThermalCapcityEnable = (ushort)hmiPresenter.GetInfo("MotorThermalCapacity"); ;
                // The 'as' cast yields null for any other type, which skips both the motor image
                // and the name tags.
                AvatarStatus avatarStatus = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;
                if (avatarStatus != null)
                {
                    // The path is later used as a composite format string whose first placeholder
                    // receives SELECTED or DISABLED.
                    powerStatusImageFilePath = avatarStatus.AvatarImageFilePath;
                    // Loads the image for the current powerStatus, which stays false until a D88
                    // update sets it.
                    UpdateMotorImage();

                    // With fewer than two devices both labels keep their designer text; any
                    // devices past the second are ignored. The PMId stored in Tag is the key that
                    // later NameTag updates match against.
                    if (avatarStatus.Devices.Count >= 2)
                    {
                        labelDeviceNameTag1.Text = avatarStatus.Devices[0].NameTag;
                        labelDeviceNameTag1.Tag = avatarStatus.Devices[0].PMId;
                        labelDeviceNameTag2.Text = avatarStatus.Devices[1].NameTag;
                        labelDeviceNameTag2.Tag = avatarStatus.Devices[1].PMId;
                    }
                }
            }

            // The 'as PVStatus' cast leaves the field null if the panel is missing or of another
            // type; Unload and DestroyLayout then skip it.
            pvStatusPanel = GetPanel("PVStatusPanel") as PVStatus;
            if (pvStatusPanel != null)
            {
                // Owner and data source are copied from this panel before the child's BuildLayout
                // runs, so the child builds against the same source.
                pvStatusPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                pvStatusPanel.SetPropertyValue("DATA_SOURCE_ID", GetPropertyValue("DATA_SOURCE_ID"), true);
                // Children are placed at fixed offsets inside panel1: PV status at x=5 and
                // predictive alarms at x=500, both at y=2.
                pvStatusPanel.Location = new Point(5, 2);
                panel1.Controls.Add(pvStatusPanel);
                pvStatusPanel.BuildLayout(string.Empty);
            }

            // Handled the same way as the PV status panel, but placed further right.
            predictiveAlarmsPanel = GetPanel("PredictiveAlarmsStatusPanel") as PredictiveAlarmsStatus;
            if (predictiveAlarmsPanel != null)
            {
                predictiveAlarmsPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                predictiveAlarmsPanel.SetPropertyValue("DATA_SOURCE_ID", GetPropertyValue("DATA_SOURCE_ID"), true);
                predictiveAlarmsPanel.Location = new Point(500, 2);
                panel1.Controls.Add(predictiveAlarmsPanel);
                predictiveAlarmsPanel.BuildLayout(string.Empty);
            }

            // Show hide of panels based on data from config file
            ShowHidePanels();
        }

        /// <summary>
        /// Handles unload
        /// </summary>
        public override void Unload()
        {
            // Each child is unloaded before the base. The null checks matter because the motor
            // panels exist only after their enable flag has been 1 at least once.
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
        /// Destroys the layout.
        /// </summary>
        public override void DestroyLayout()
        {
            // Children are torn down in the same order as Unload, before the base layout is
            // destroyed.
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
        /// Handles information being sent from the presenter
        /// </summary>
        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);

            // Updates arriving on another thread are queued to the UI thread, and the method
            // re-enters there. The return stops this call from touching controls on the wrong
            // thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    SetInfo(infoId, newValue);
                }));
                return;
            }

            // Updates are dropped, not queued, while the handle is not yet created, the id is
            // empty or the value is null. So the D58 branch never actually sees null.
            if (this.IsHandleCreated && !string.IsNullOrEmpty(infoId) && newValue != null)
            {
                switch (infoId)
                {
                    case "MotorOverheat":
                        // Only the exact value 1 shows the overheat panel; 0 or any other value
                        // hides it.
                        motorOverheatEnable = (ushort)newValue;
                        this.ShowHidePanels();
                        break;

                    case "MotorThermalCapacity":
                        motorThermalCapcityEnable = (ushort)newValue;
                        this.ShowHidePanels();
                        break;

                    case "NameTag":
                        Device device = newValue as Device;

                        if (device != null)
                        {
                            // The static object.Equals compares the label's Tag with the device
                            // PMId. A label whose Tag was never set fails to match, and with no
                            // match nothing changes.
                            var control = deviceNameTagControls.FirstOrDefault(c => Equals(c.Tag, device.PMId));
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
                        // The expected shape is a one-element object[] wrapping a
                        // List<StatusMessage> of exactly two entries: index 0 goes to device 1 and
                        // index 1 to device 2. Any other shape is ignored.
                        object[] deviceStatusData = newValue as object[];

                        if (deviceStatusData != null && deviceStatusData.Length == 1)
                        {
                            List<StatusMessage> deviceStatuses = deviceStatusData[0] as List<StatusMessage>;

                            if (deviceStatuses != null && deviceStatuses.Count == 2)
                            {
                                device1Status1.Text = deviceStatuses[0].Line1;
                                device1Status2.Text = deviceStatuses[0].Line2;
                                // These labels use AutoEllipsis, so the tooltips keep the full
                                // text visible when it is cut off.
                                toolTip.SetToolTip(device1Status1, deviceStatuses[0].Line1);
                                toolTip.SetToolTip(device1Status2, deviceStatuses[0].Line2);

                                device2Status1.Text = deviceStatuses[1].Line1;
                                device2Status2.Text = deviceStatuses[1].Line2;
                                toolTip.SetToolTip(device2Status1, deviceStatuses[1].Line1);
                                toolTip.SetToolTip(device2Status2, deviceStatuses[1].Line2);
                            }
                        }

                        break;

                    case "LineStatus":
                        object[] lineStatus = newValue as object[];

                        if (lineStatus != null && lineStatus.Length == 1)
                        {
                            StatusMessage statusMessage = lineStatus[0] as StatusMessage;
                            if (statusMessage != null)
                            {
                                lblElecLineStatus1.Text = statusMessage.Line1;
                                // Only the label drops the "• " marker; the tooltip keeps the
                                // original text. For example, "• Overload" displays as "Overload".
                                lblElecLineStatus2.Text = statusMessage.Line2.Replace("• ", string.Empty);
                                toolTip.SetToolTip(lblElecLineStatus1, statusMessage.Line1);
                                toolTip.SetToolTip(lblElecLineStatus2, statusMessage.Line2);
                            }
                        }

                        break;

                    case "MotorStatus":
                        object[] motorStatus = newValue as object[];

                        if (motorStatus != null && motorStatus.Length == 1)
                        {
                            StatusMessage statusMessage = motorStatus[0] as StatusMessage;
                            if (statusMessage != null)
                            {
                                lblMotorStatus1.Text = statusMessage.Line1;
                                // Same handling as the line status: the bullet marker is removed
                                // for display and kept in the tooltip.
                                lblMotorStatus2.Text = statusMessage.Line2.Replace("• ", string.Empty);
                                toolTip.SetToolTip(lblMotorStatus1, statusMessage.Line1);
                                toolTip.SetToolTip(lblMotorStatus2, statusMessage.Line2);
                            }
                        }

                        break;

                    case "D70":
                        // Gate updates are applied only while online, so offline values cannot
                        // undo the grey reset done by UpdateButtonState. The flag is stored
                        // because FORCEMODE1 recomputes gate2 from it.
                        if (newValue is bool && isOnline)
                        {
                            d70_RunFwdCmd_Status = (bool)newValue;

                            gate1.Image = d70_RunFwdCmd_Status.Equals(true) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;

                            // gate2 is green when toggle 1 is ON, or when it is AUTO and D70 is
                            // true; any other combination is grey. For example, AUTO with D70
                            // false gives grey, and ON with D70 false gives green.
                            gate2.Image = stateToggleButton1.StateToggleButtonValue == ToggleState.ON ? Properties.Resources.green_tag : stateToggleButton1.StateToggleButtonValue == ToggleState.AUTO && d70_RunFwdCmd_Status.Equals(true) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "D71":
                        if (newValue is bool && isOnline)
                        {
                            d71_RunRevCmd_Status = (bool)newValue;

                            gate5.Image = d71_RunRevCmd_Status.Equals(true) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;

                            // Same rule for gate6, using toggle 3 and the stored D71 flag.
                            gate6.Image = stateToggleButton3.StateToggleButtonValue == ToggleState.ON ? Properties.Resources.green_tag : stateToggleButton3.StateToggleButtonValue == ToggleState.AUTO && d71_RunRevCmd_Status.Equals(true) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "D770":
                        if (newValue is bool && isOnline)
                        {
                            // The remaining boolean ids each drive exactly one gate: green for
                            // true and grey for false, and only while online.
                            gate3.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "D877":
                        if (newValue is bool && isOnline)
                        {
                            gate7.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "D84":
                        if (newValue is bool && isOnline)
                        {
                            gate4.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "D90":
                        if (newValue is bool && isOnline)
                        {
                            gate8.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "D88":
                        // D88 is accepted even offline, unlike the gates. Going offline still
                        // forces powerStatus to false in UpdateButtonState.
                        if (newValue is bool)
                        {
                            powerStatus = (bool)newValue;
                            UpdateMotorImage();
                        }

                        break;

                    case "FORCEMODE1":
                        if (newValue is ToggleState && isOnline)
                        {
                            // Parsing the value's name converts back to the same ToggleState that
                            // newValue already holds, so the button shows the received mode.
                            stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());

                            // gate2 is recomputed here because it depends on both toggle 1 and the
                            // last D70 value.
                            gate2.Image = stateToggleButton1.StateToggleButtonValue == ToggleState.ON ? Properties.Resources.green_tag : stateToggleButton1.StateToggleButtonValue == ToggleState.AUTO && d70_RunFwdCmd_Status.Equals(true) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "FORCEMODE2":
                        if (newValue is ToggleState && isOnline)
                        {
                            // Toggles 2 and 4 only update their buttons; no gate depends on them.
                            stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        }

                        break;

                    case "FORCEMODE3":
                        if (newValue is ToggleState && isOnline)
                        {
                            stateToggleButton3.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());

                            gate6.Image = stateToggleButton3.StateToggleButtonValue == ToggleState.ON ? Properties.Resources.green_tag : stateToggleButton3.StateToggleButtonValue == ToggleState.AUTO && d71_RunRevCmd_Status.Equals(true) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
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
                            // This is not gated on online state: true shows the OK image and false
                            // shows the critical image.
                            deviceStatus.Image = (bool)newValue ? Properties.Resources.ok_unselected : Properties.Resources.critical;
                        }

                        break;

                    case "DeviceFaultStatusIndication":
                        if (newValue is bool && isOnline)
                        {
                            // Only the fault label's visibility changes; its text comes from the
                            // resources.
                            lblDeviceFaultStatus.Visible = (bool)newValue;
                        }

                        break;

                    case "D1043":
                        if (newValue is bool && isOnline)
                        {
                            gate12.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "D1042":
                        if (newValue is bool && isOnline)
                        {
                            gate10.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "D1110":
                        if (newValue is bool && isOnline)
                        {
                            gate11.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "LOCAL_CONTROL_MODE_UPDATED":
                        if (newValue is bool)
                        {
                            // Gates 10–12 and labels 1, 2 and 9 are shown or hidden as one group,
                            // whatever the online state. Their images are still updated while
                            // hidden.
                            gate12.Visible = (bool)newValue;
                            gate10.Visible = (bool)newValue;
                            gate11.Visible = (bool)newValue;
                            label9.Visible = (bool)newValue;
                            label1.Visible = (bool)newValue;
                            label2.Visible = (bool)newValue;
                        }

                        break;

                    default:
                        // Ids not matched by any case fall through to the base handler.
                        base.SetInfo(infoId, newValue);
                        break;
                }
            }
        }

        /// <summary>
        /// Sets whether widget is in edit mode.
        /// </summary>
        /// <param name="allowModification">Whether this widget can be edited.</param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            // Runs after the base so that the toggle refresh sees whatever the base has updated.
            base.SetAllowModificationValue(allowModification);
            this.UpdateButtonState();
        }

        /// <summary>
        /// Synchronizeds the state changed.
        /// </summary>
        /// <param name="online">if set to <c>true</c> [online].</param>
        public override void SynchronizedStateChanged(bool online)
        {
            // Runs after the base for the same reason, so the online-dependent reset below uses
            // the current state.
            base.SynchronizedStateChanged(online);
            this.UpdateButtonState();
        }

        /// <summary>
        /// Updates the control based on edit mode
        /// </summary>
        private void UpdateButtonState()
        {
            // Marshals onto the UI thread the same way SetInfo does, because both callers may run
            // on other threads.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.UpdateButtonState();
                }));

                return;
            }

            // Enable / disable all button as per AllowModification
            stateToggleButton1.Enabled = AllowModification && isOnline;
            // A toggle is clickable only when editing is allowed and the device is online; either
            // condition false disables all four.
            stateToggleButton2.Enabled = AllowModification && isOnline;
            stateToggleButton3.Enabled = AllowModification && isOnline;
            stateToggleButton4.Enabled = AllowModification && isOnline;

            // Going offline resets the whole view: all four toggles go to AUTO, all eleven gates
            // go grey, and the motor shows its DISABLED image. None of this is sent to the
            // presenter.
            if (!isOnline)
            {
                stateToggleButton1.StateToggleButtonValue = ToggleState.AUTO;
                stateToggleButton2.StateToggleButtonValue = ToggleState.AUTO;
                stateToggleButton3.StateToggleButtonValue = ToggleState.AUTO;
                stateToggleButton4.StateToggleButtonValue = ToggleState.AUTO;

                gate1.Image = Properties.Resources.grey_tag;
                gate2.Image = Properties.Resources.grey_tag;
                gate3.Image = Properties.Resources.grey_tag;
                gate4.Image = Properties.Resources.grey_tag;
                gate5.Image = Properties.Resources.grey_tag;
                gate6.Image = Properties.Resources.grey_tag;
                gate7.Image = Properties.Resources.grey_tag;
                gate8.Image = Properties.Resources.grey_tag;
                gate10.Image = Properties.Resources.grey_tag;
                gate11.Image = Properties.Resources.grey_tag;
                gate12.Image = Properties.Resources.grey_tag;
                powerStatus = false;
                UpdateMotorImage();
            }
        }

        /// <summary>
        /// Updates the motor image.
        /// </summary>
        private void UpdateMotorImage()
        {
            // With no path from BuildLayout, the motor image is left unchanged.
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
            {
                // For example, a path of "motor_{0}.png" becomes "motor_SELECTED.png" when powered
                // and "motor_DISABLED.png" otherwise.
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        /// <summary>
        /// Handles Mode1 button click toggle event
        /// </summary>
        private void StateToggleButton1_OnClick(object sender, ForceCommandEventArgs e)
        {
            // Each toggle sends its own action name with the command carried by the event; the
            // request's result is not awaited here. The presenter must be set before any click.
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
        }

        /// <summary>
        /// Handles Mode2 button click toggle event
        /// </summary>
        private void StateToggleButton2_OnClick(object sender, ForceCommandEventArgs e)
        {
            // Toggle 2 sends the forward status action.
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
            }
        }

        /// <summary>
        /// Handles Mode3 button click toggle event
        /// </summary>
        private void StateToggleButton3_OnClick(object sender, ForceCommandEventArgs e)
        {
            // Toggle 3 sends the reverse command action.
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseCommand", e.Command);
            }
        }

        /// <summary>
        /// Handles Mode4 button click toggle event
        /// </summary>
        private void StateToggleButton4_OnClick(object sender, ForceCommandEventArgs e)
        {
            // Toggle 4 sends the reverse status action.
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseStatus", e.Command);
            }
        }

        /// <summary>
        /// Show or hide the panels
        /// </summary>
        private void ShowHidePanels()
        {
            // Motor Overheat
            pnlMotorOverheat.Visible = motorOverheatEnable == 1;

            // Motor Thermal Capacity
            pnlMotorThermalCapacity.Visible = motorThermalCapcityEnable == 1;

            // The child panel is created only on the first enable and reused afterwards. Disabling
            // only hides the container; the child is neither unloaded nor removed.
            if (this.motorOverheatEnable == 1)
            {
                if (this.motorOverheatPanel == null)
                {
                    // The result is used without a null check, so this panel name must resolve to
                    // a panel.
                    this.motorOverheatPanel = GetPanel("L006MotorOverheatPanel") as DtmCommonPanel;
                    this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    this.pnlMotorOverheat.Controls.Add(this.motorOverheatPanel);
                }

                // Properties are reapplied and BuildLayout runs again on every call while enabled.
                // So each repeated MotorOverheat=1 or MotorThermalCapacity update rebuilds the
                // child.
                this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                this.motorOverheatPanel.BuildLayout("");
            }

            // Same lazy create, reuse and rebuild pattern for the thermal capacity child.
            if (this.motorThermalCapcityEnable == 1)
            {
                if (this.motorThermalCapacityPanel == null)
                {
                    this.motorThermalCapacityPanel = GetPanel("L006MotorThermalCapacityPanel") as DtmCommonPanel;
                    this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                    this.pnlMotorThermalCapacity.Controls.Add(this.motorThermalCapacityPanel);
                }

                this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                this.motorThermalCapacityPanel.BuildLayout("");
            }
        }

        #endregion
        #region Dispose Method
        /// <summary>Clean up any resources being used.</summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, which was created with this container, so disposing it
            // also disposes the tooltip.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion
        #region Windows Forms Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(L006AvatarStatus));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelContain = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.gate11 = new System.Windows.Forms.PictureBox();
            this.gate10 = new System.Windows.Forms.PictureBox();
            this.gate12 = new System.Windows.Forms.PictureBox();
            this.lblDeviceFaultStatus = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labelForward2 = new System.Windows.Forms.Label();
            this.labelForward1 = new System.Windows.Forms.Label();
            this.pnlMotorOverheat = new System.Windows.Forms.Panel();
            this.pnlMotorThermalCapacity = new System.Windows.Forms.Panel();
            this.device2Status2 = new System.Windows.Forms.Label();
            this.device2Status1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag2 = new System.Windows.Forms.Label();
            this.gate5 = new System.Windows.Forms.PictureBox();
            this.gate8 = new System.Windows.Forms.PictureBox();
            this.gate7 = new System.Windows.Forms.PictureBox();
            this.gate6 = new System.Windows.Forms.PictureBox();
            this.stateToggleButton4 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton3 = new GarneVik.CustomControls.StateToggleButton();
            this.lblMotorStatus2 = new System.Windows.Forms.Label();
            this.lblMotorStatus1 = new System.Windows.Forms.Label();
            this.stateToggleButton2 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton1 = new GarneVik.CustomControls.StateToggleButton();
            this.lblElecLineStatus2 = new System.Windows.Forms.Label();
            this.labelOff = new System.Windows.Forms.Label();
            this.labelOn = new System.Windows.Forms.Label();
            this.gateLabelOff = new System.Windows.Forms.PictureBox();
            this.gateLabelOn = new System.Windows.Forms.PictureBox();
            this.labelToPLC = new System.Windows.Forms.Label();
            this.labelFromPLC = new System.Windows.Forms.Label();
            this.gate4 = new System.Windows.Forms.PictureBox();
            this.gate3 = new System.Windows.Forms.PictureBox();
            this.gate2 = new System.Windows.Forms.PictureBox();
            this.gate1 = new System.Windows.Forms.PictureBox();
            this.deviceStatus = new System.Windows.Forms.PictureBox();
            this.device1Status2 = new System.Windows.Forms.Label();
            this.device1Status1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag1 = new System.Windows.Forms.Label();
            this.lblIRMS = new System.Windows.Forms.Label();
            this.lblElecLineStatus1 = new System.Windows.Forms.Label();
            this.pbMotorStatus = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolTip = new GarneVik.src.CustomControls.CustomToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.panelContain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gate11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panelContain, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelContain
            // 
            this.panelContain.Controls.Add(this.label1);
            this.panelContain.Controls.Add(this.label2);
            this.panelContain.Controls.Add(this.label9);
            this.panelContain.Controls.Add(this.gate11);
            this.panelContain.Controls.Add(this.gate10);
            this.panelContain.Controls.Add(this.gate12);
            this.panelContain.Controls.Add(this.lblDeviceFaultStatus);
            this.panelContain.Controls.Add(this.label8);
            this.panelContain.Controls.Add(this.label4);
            this.panelContain.Controls.Add(this.labelForward2);
            this.panelContain.Controls.Add(this.labelForward1);
            this.panelContain.Controls.Add(this.pnlMotorOverheat);
            this.panelContain.Controls.Add(this.pnlMotorThermalCapacity);
            this.panelContain.Controls.Add(this.device2Status2);
            this.panelContain.Controls.Add(this.device2Status1);
            this.panelContain.Controls.Add(this.labelDeviceNameTag2);
            this.panelContain.Controls.Add(this.gate5);
            this.panelContain.Controls.Add(this.gate8);
            this.panelContain.Controls.Add(this.gate7);
            this.panelContain.Controls.Add(this.gate6);
            this.panelContain.Controls.Add(this.stateToggleButton4);
            this.panelContain.Controls.Add(this.stateToggleButton3);
            this.panelContain.Controls.Add(this.lblMotorStatus2);
            this.panelContain.Controls.Add(this.lblMotorStatus1);
            this.panelContain.Controls.Add(this.stateToggleButton2);
            this.panelContain.Controls.Add(this.stateToggleButton1);
            this.panelContain.Controls.Add(this.lblElecLineStatus2);
            this.panelContain.Controls.Add(this.labelOff);
            this.panelContain.Controls.Add(this.labelOn);
            this.panelContain.Controls.Add(this.gateLabelOff);
            this.panelContain.Controls.Add(this.gateLabelOn);
            this.panelContain.Controls.Add(this.labelToPLC);
            this.panelContain.Controls.Add(this.labelFromPLC);
            this.panelContain.Controls.Add(this.gate4);
            this.panelContain.Controls.Add(this.gate3);
            this.panelContain.Controls.Add(this.gate2);
            this.panelContain.Controls.Add(this.gate1);
            this.panelContain.Controls.Add(this.deviceStatus);
            this.panelContain.Controls.Add(this.device1Status2);
            this.panelContain.Controls.Add(this.device1Status1);
            this.panelContain.Controls.Add(this.labelDeviceNameTag1);
            this.panelContain.Controls.Add(this.lblIRMS);
            this.panelContain.Controls.Add(this.lblElecLineStatus1);
            this.panelContain.Controls.Add(this.pbMotorStatus);
            this.panelContain.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panelContain, "panelContain");
            this.panelContain.Name = "panelContain";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // gate11
            // 
            resources.ApplyResources(this.gate11, "gate11");
            this.gate11.Name = "gate11";
            this.gate11.TabStop = false;
            // 
            // gate10
            // 
            resources.ApplyResources(this.gate10, "gate10");
            this.gate10.Name = "gate10";
            this.gate10.TabStop = false;
            // 
            // gate12
            // 
            resources.ApplyResources(this.gate12, "gate12");
            this.gate12.Name = "gate12";
            this.gate12.TabStop = false;
            // 
            // lblDeviceFaultStatus
            // 
            resources.ApplyResources(this.lblDeviceFaultStatus, "lblDeviceFaultStatus");
            this.lblDeviceFaultStatus.ForeColor = System.Drawing.Color.Red;
            this.lblDeviceFaultStatus.Name = "lblDeviceFaultStatus";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // labelForward2
            // 
            resources.ApplyResources(this.labelForward2, "labelForward2");
            this.labelForward2.Name = "labelForward2";
            // 
            // labelForward1
            // 
            resources.ApplyResources(this.labelForward1, "labelForward1");
            this.labelForward1.Name = "labelForward1";
            // 
            // pnlMotorOverheat
            // 
            resources.ApplyResources(this.pnlMotorOverheat, "pnlMotorOverheat");
            this.pnlMotorOverheat.Name = "pnlMotorOverheat";
            // 
            // pnlMotorThermalCapacity
            // 
            resources.ApplyResources(this.pnlMotorThermalCapacity, "pnlMotorThermalCapacity");
            this.pnlMotorThermalCapacity.Name = "pnlMotorThermalCapacity";
            // 
            // device2Status2
            // 
            this.device2Status2.AutoEllipsis = true;
            resources.ApplyResources(this.device2Status2, "device2Status2");
            this.device2Status2.Name = "device2Status2";
            // 
            // device2Status1
            // 
            this.device2Status1.AutoEllipsis = true;
            resources.ApplyResources(this.device2Status1, "device2Status1");
            this.device2Status1.Name = "device2Status1";
            // 
            // labelDeviceNameTag2
            // 
            this.labelDeviceNameTag2.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceNameTag2, "labelDeviceNameTag2");
            this.labelDeviceNameTag2.Name = "labelDeviceNameTag2";
            // 
            // gate5
            // 
            resources.ApplyResources(this.gate5, "gate5");
            this.gate5.Name = "gate5";
            this.gate5.TabStop = false;
            // 
            // gate8
            // 
            resources.ApplyResources(this.gate8, "gate8");
            this.gate8.Name = "gate8";
            this.gate8.TabStop = false;
            // 
            // gate7
            // 
            resources.ApplyResources(this.gate7, "gate7");
            this.gate7.Name = "gate7";
            this.gate7.TabStop = false;
            // 
            // gate6
            // 
            resources.ApplyResources(this.gate6, "gate6");
            this.gate6.Name = "gate6";
            this.gate6.TabStop = false;
            // 
            // stateToggleButton4
            // 
            resources.ApplyResources(this.stateToggleButton4, "stateToggleButton4");
            this.stateToggleButton4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton4.Name = "stateToggleButton4";
            this.stateToggleButton4.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton4.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton4.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.AUTO;
            this.stateToggleButton4.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton4.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton4.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton4_OnClick);
            // 
            // stateToggleButton3
            // 
            resources.ApplyResources(this.stateToggleButton3, "stateToggleButton3");
            this.stateToggleButton3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton3.Name = "stateToggleButton3";
            this.stateToggleButton3.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton3.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton3.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.AUTO;
            this.stateToggleButton3.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton3.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton3.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton3_OnClick);
            // 
            // lblMotorStatus2
            // 
            resources.ApplyResources(this.lblMotorStatus2, "lblMotorStatus2");
            this.lblMotorStatus2.Name = "lblMotorStatus2";
            // 
            // lblMotorStatus1
            // 
            resources.ApplyResources(this.lblMotorStatus1, "lblMotorStatus1");
            this.lblMotorStatus1.Name = "lblMotorStatus1";
            // 
            // stateToggleButton2
            // 
            resources.ApplyResources(this.stateToggleButton2, "stateToggleButton2");
            this.stateToggleButton2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton2.Name = "stateToggleButton2";
            this.stateToggleButton2.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton2.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton2.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.AUTO;
            this.stateToggleButton2.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton2.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton2.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton2_OnClick);
            // 
            // stateToggleButton1
            // 
            resources.ApplyResources(this.stateToggleButton1, "stateToggleButton1");
            this.stateToggleButton1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton1.Name = "stateToggleButton1";
            this.stateToggleButton1.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton1.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton1.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.AUTO;
            this.stateToggleButton1.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton1.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton1.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton1_OnClick);
            // 
            // lblElecLineStatus2
            // 
            resources.ApplyResources(this.lblElecLineStatus2, "lblElecLineStatus2");
            this.lblElecLineStatus2.Name = "lblElecLineStatus2";
            // 
            // labelOff
            // 
            resources.ApplyResources(this.labelOff, "labelOff");
            this.labelOff.Name = "labelOff";
            // 
            // labelOn
            // 
            resources.ApplyResources(this.labelOn, "labelOn");
            this.labelOn.Name = "labelOn";
            // 
            // gateLabelOff
            // 
            resources.ApplyResources(this.gateLabelOff, "gateLabelOff");
            this.gateLabelOff.Name = "gateLabelOff";
            this.gateLabelOff.TabStop = false;
            // 
            // gateLabelOn
            // 
            this.gateLabelOn.Image = global::DtmCommonPanels.Properties.Resources.green_tag;
            resources.ApplyResources(this.gateLabelOn, "gateLabelOn");
            this.gateLabelOn.Name = "gateLabelOn";
            this.gateLabelOn.TabStop = false;
            // 
            // labelToPLC
            // 
            resources.ApplyResources(this.labelToPLC, "labelToPLC");
            this.labelToPLC.Name = "labelToPLC";
            // 
            // labelFromPLC
            // 
            resources.ApplyResources(this.labelFromPLC, "labelFromPLC");
            this.labelFromPLC.Name = "labelFromPLC";
            // 
            // gate4
            // 
            resources.ApplyResources(this.gate4, "gate4");
            this.gate4.Name = "gate4";
            this.gate4.TabStop = false;
            // 
            // gate3
            // 
            resources.ApplyResources(this.gate3, "gate3");
            this.gate3.Name = "gate3";
            this.gate3.TabStop = false;
            // 
            // gate2
            // 
            resources.ApplyResources(this.gate2, "gate2");
            this.gate2.Name = "gate2";
            this.gate2.TabStop = false;
            // 
            // gate1
            // 
            resources.ApplyResources(this.gate1, "gate1");
            this.gate1.Name = "gate1";
            this.gate1.TabStop = false;
            // 
            // deviceStatus
            // 
            this.deviceStatus.Image = global::DtmCommonPanels.Properties.Resources.ok_unselected;
            resources.ApplyResources(this.deviceStatus, "deviceStatus");
            this.deviceStatus.Name = "deviceStatus";
            this.deviceStatus.TabStop = false;
            // 
            // device1Status2
            // 
            this.device1Status2.AutoEllipsis = true;
            resources.ApplyResources(this.device1Status2, "device1Status2");
            this.device1Status2.Name = "device1Status2";
            // 
            // device1Status1
            // 
            this.device1Status1.AutoEllipsis = true;
            resources.ApplyResources(this.device1Status1, "device1Status1");
            this.device1Status1.Name = "device1Status1";
            // 
            // labelDeviceNameTag1
            // 
            this.labelDeviceNameTag1.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceNameTag1, "labelDeviceNameTag1");
            this.labelDeviceNameTag1.Name = "labelDeviceNameTag1";
            // 
            // lblIRMS
            // 
            resources.ApplyResources(this.lblIRMS, "lblIRMS");
            this.lblIRMS.Name = "lblIRMS";
            // 
            // lblElecLineStatus1
            // 
            resources.ApplyResources(this.lblElecLineStatus1, "lblElecLineStatus1");
            this.lblElecLineStatus1.Name = "lblElecLineStatus1";
            // 
            // pbMotorStatus
            // 
            resources.ApplyResources(this.pbMotorStatus, "pbMotorStatus");
            this.pbMotorStatus.Name = "pbMotorStatus";
            this.pbMotorStatus.TabStop = false;
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::DtmCommonPanels.Properties.Resources.L006;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.OwnerDraw = true;
            this.toolTip.ReshowDelay = 100;
            // 
            // L006AvatarStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "L006AvatarStatus";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equal;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equal;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equal;
            resources.ApplyResources(this, "$this");
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelContain.ResumeLayout(false);
            this.panelContain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gate11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Holds panelContain in cell (1,1) and panel1 in cell (1,2).
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panelContain;
        private System.Windows.Forms.Label lblMotorStatus2;
        private System.Windows.Forms.Label lblMotorStatus1;
        /// <summary>
        /// Toggle 2 and toggle 4 reflect FORCEMODE2 and FORCEMODE4 and send the status actions when
        /// clicked.
        /// </summary>
        private GarneVik.CustomControls.StateToggleButton stateToggleButton2;
        /// <summary>
        /// Toggle 1 sends the forward command action, and together with D70 it decides gate2.
        /// </summary>
        private GarneVik.CustomControls.StateToggleButton stateToggleButton1;
        private System.Windows.Forms.Label lblElecLineStatus2;
        private System.Windows.Forms.Label labelForward2;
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
        /// <summary>
        /// gate1 mirrors D70 directly, while gate2 combines D70 with toggle 1.
        /// </summary>
        private System.Windows.Forms.PictureBox gate1;
        private System.Windows.Forms.PictureBox deviceStatus;
        private System.Windows.Forms.Label device1Status2;
        private System.Windows.Forms.Label device1Status1;
        private System.Windows.Forms.Label labelDeviceNameTag1;
        private System.Windows.Forms.Label lblIRMS;
        private System.Windows.Forms.Label lblElecLineStatus1;
        /// <summary>
        /// Shows the motor image loaded from the formatted path, chosen by powerStatus.
        /// </summary>
        private System.Windows.Forms.PictureBox pbMotorStatus;
        private System.Windows.Forms.PictureBox pictureBox1;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton4;
        /// <summary>
        /// Toggle 3 sends the reverse command action, and together with D71 it decides gate6.
        /// </summary>
        private GarneVik.CustomControls.StateToggleButton stateToggleButton3;
        private System.Windows.Forms.Label device2Status2;
        private System.Windows.Forms.Label device2Status1;
        private System.Windows.Forms.Label labelDeviceNameTag2;
        /// <summary>
        /// gate5 mirrors D71 directly, while gate6 combines D71 with toggle 3.
        /// </summary>
        private System.Windows.Forms.PictureBox gate5;
        private System.Windows.Forms.PictureBox gate8;
        private System.Windows.Forms.PictureBox gate7;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox gate6;
        private System.Windows.Forms.Label label8;
        /// <summary>
        /// Container for the overheat child panel; its visibility follows the MotorOverheat flag
        /// being exactly 1.
        /// </summary>
        private System.Windows.Forms.Panel pnlMotorOverheat;
        /// <summary>
        /// Container for the thermal capacity child; its visibility follows the
        /// MotorThermalCapacity flag being exactly 1.
        /// </summary>
        private System.Windows.Forms.Panel pnlMotorThermalCapacity;
        /// <summary>
        /// Carries the full status text for labels that may be cut off with an ellipsis.
        /// </summary>
        private GarneVik.src.CustomControls.CustomToolTip toolTip;
        private System.Windows.Forms.Label lblDeviceFaultStatus;
        /// <summary>
        /// Hosts the PV status and predictive alarm child panels that BuildLayout adds.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// gate10, gate11 and gate12 are the group shown or hidden by LOCAL_CONTROL_MODE_UPDATED.
        /// </summary>
        private System.Windows.Forms.PictureBox gate11;
        private System.Windows.Forms.PictureBox gate10;
        private System.Windows.Forms.PictureBox gate12;

        #endregion
    }
}
