/*
 * Shows a drive's diagnostic status: device name tags, current and status texts, line and motor
 * status messages, a chain of gate indicator images, four force-mode toggle buttons and a motor
 * image that follows power status. BuildLayout reads the starting settings from hmiPresenter,
 * attaches a PV status sub-panel and builds the optional motor overheat and thermal capacity
 * sub-panels through ShowHidePanels. Live values then arrive through SetInfo, keyed by info id and
 * moved onto the UI thread. The stored run-command flags for D70 and D71 are shared with the force
 * modes of toggles 1 and 3 to colour gates 2 and 6. Going offline disables and resets the toggles
 * and greys every gate, and toggle clicks send force action requests to the presenter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonShared.Diagnostics;
using GarneVik.src.CustomControls;

namespace DtmCommonPanels.Diagnostics
{
    public partial class A008AvatarStatus : DtmCommonPanel
    {
        #region Private Members
        /// <summary>
        /// Sub-panels are fetched the first time ShowHidePanels sees their enable flag at 1, and
        /// stay null until then, which is why Unload and DestroyLayout test them first.
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;
        private DtmCommonPanel motorThermalCapacityPanel;
        private DtmCommonPanel pvStatusPanel;

        /// <summary>
        /// Enable flags: only the value 1 shows the matching sub-panel container, and any other
        /// value hides it. They are read in BuildLayout and replaced by the "MotorOverheat" and
        /// "MotorThermalCapacity" updates.
        /// </summary>
        private ushort motorOverheatEnable;
        private ushort motorThermalCapcityEnable;
        /// <summary>
        /// Labels searched by their Tag, which holds a device PMId, when a "NameTag" update
        /// arrives.
        /// </summary>
        private List<Label> deviceNameTagControls;

        /// <summary>
        /// Format string whose placeholder UpdateMotorImage fills with "SELECTED" or "DISABLED";
        /// while it is null or empty no motor image is loaded.
        /// </summary>
        private string powerStatusImageFilePath;
        private bool powerStatus;

        /// <summary>
        /// Last run forward and run reverse command values, kept so gates 2 and 6 can be recomputed
        /// when a force mode changes without a new D70 or D71 value.
        /// </summary>
        private bool d70_RunFwdCmd_Status = false;
        private bool d71_RunRevCmd_Status = false;

        #endregion

        #region Constructor
        public A008AvatarStatus()
        {
            InitializeComponent();
            // Built after InitializeComponent, since the designer creates the two labels there.
            deviceNameTagControls = new List<Label>() { labelDeviceNameTag1, labelDeviceNameTag2 };
        }
        #endregion

        #region Overriden Methods
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            if (hmiPresenter != null)
            {
                // These casts unbox, so GetInfo must return a boxed ushort for both ids or an
                // InvalidCastException is thrown.
                motorOverheatEnable = (ushort)hmiPresenter.GetInfo("MotorOverheat");
                motorThermalCapcityEnable = (ushort)hmiPresenter.GetInfo("MotorThermalCapacity");

                AvatarStatus avatarStatus = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;
                if (avatarStatus != null)
                {
                    powerStatusImageFilePath = avatarStatus.AvatarImageFilePath;
                    // powerStatus is still false here unless D88 has already arrived, so the first
                    // image is the "DISABLED" variant.
                    UpdateMotorImage();

                    // Only a list of exactly three devices fills the labels: entries 1 and 2 go to
                    // the two labels and entry 0 is not shown. Each label's Tag gets the PMId so
                    // later "NameTag" updates can find it.
                    if (avatarStatus.Devices.Count == 3)
                    {
                        labelDeviceNameTag1.Text = avatarStatus.Devices[1].NameTag;
                        labelDeviceNameTag1.Tag = avatarStatus.Devices[1].PMId;

                        labelDeviceNameTag2.Text = avatarStatus.Devices[2].NameTag;
                        labelDeviceNameTag2.Tag = avatarStatus.Devices[2].PMId;
                    }
                }
            }

            // The PV status sub-panel gets the same client owner id, sits at a fixed spot inside
            // panel1 and is built with an empty context.
            pvStatusPanel = GetPanel("PVStatusPanel") as PVStatus;
            if (pvStatusPanel != null)
            {
                pvStatusPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                pvStatusPanel.Location = new Point(284, 2);
                panel1.Controls.Add(pvStatusPanel);
                pvStatusPanel.BuildLayout(string.Empty);
            }

            // Runs after the presenter values are read, so the enable flags it checks are current.
            ShowHidePanels();
        }
        /// <summary>
        /// Sub-panels are unloaded before the base, and the same order is used in DestroyLayout.
        /// </summary>
        public override void Unload()
        {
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

            base.Unload();
        }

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

            if (pvStatusPanel != null)
            {
                pvStatusPanel.DestroyLayout();
            }

            base.DestroyLayout();
        }

        /// <summary>
        /// Every value reaches base.SetInfo first. When called off the UI thread the call is
        /// reposted with BeginInvoke, and the reposted call runs the switch. Values that arrive
        /// before the handle exists, or with an empty id or null value, stop after the base call.
        /// </summary>
        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    SetInfo(infoId, newValue);
                }));
            }
            else if (IsHandleCreated)
            {
              if (string.IsNullOrEmpty(infoId) || newValue == null || !IsHandleCreated)
                  return;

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

                    // The label is found with object.Equals, so a boxed PMId matches by value; an
                    // unknown PMId or a non-Device value changes nothing.
                    case "NameTag":
                        Device device = newValue as Device;
                        if (device != null)
                        {
                            Label matchedControl = deviceNameTagControls.FirstOrDefault(control => object.Equals(control.Tag, device.PMId));
                            if (matchedControl != null)
                            {
                                matchedControl.Text = device.NameTag;
                            }
                        }
                        break;

                    case "D58":
                        lblIRMS.Text = newValue?.ToString();
                        break;

                    case "D527":
                        lblStatusGroup.Text = newValue?.ToString();
                        break;

                    case "SafeStopStatus":
                        labelSafeStopStatus.Text = newValue?.ToString();
                        break;

                    // Expects a one-element object array holding a list of exactly two messages:
                    // the first fills the device 1 labels and the second the device 2 labels, and
                    // any other shape is ignored.
                    case "DeviceStatus":
                        object[] deviceStatuses = newValue as object[];
                        if (deviceStatuses != null && deviceStatuses.Length == 1)
                        {
                            List<StatusMessage> statusMessages = deviceStatuses[0] as List<StatusMessage>;
                            if (statusMessages != null && statusMessages.Count == 2)
                            {
                                device1Status1.Text = statusMessages[0].Line1;
                                device1Status2.Text = statusMessages[0].Line2;
                                toolTip.SetToolTip(device1Status1, statusMessages[0].Line1);
                                toolTip.SetToolTip(device1Status2, statusMessages[0].Line2);

                                device2Status1.Text = statusMessages[1].Line1;
                                device2Status2.Text = statusMessages[1].Line2;
                                toolTip.SetToolTip(device2Status1, statusMessages[1].Line1);
                                toolTip.SetToolTip(device2Status2, statusMessages[1].Line2);
                            }
                        }
                        break;

                    case "LineStatus":
                        object[] lineStatuses = newValue as object[];
                        if (lineStatuses != null && lineStatuses.Length == 1)
                        {
                            StatusMessage statusMessage = lineStatuses[0] as StatusMessage;
                            if (statusMessage != null)
                            {
                                lblElecLineStatus1.Text = statusMessage.Line1;
                                // The "• " bullet is removed only from the shown text; the tooltip
                                // keeps the original second line.
                                lblElecLineStatus2.Text = statusMessage.Line2.Replace("• ", string.Empty);
                                toolTip.SetToolTip(lblElecLineStatus1, statusMessage.Line1);
                                toolTip.SetToolTip(lblElecLineStatus2, statusMessage.Line2);
                            }
                        }
                        break;

                    case "MotorStatus":
                        object[] motorStatuses = newValue as object[];
                        if (motorStatuses != null && motorStatuses.Length == 1)
                        {
                            StatusMessage statusMessage = motorStatuses[0] as StatusMessage;
                            if (statusMessage != null)
                            {
                                lblMotorStatus1.Text = statusMessage.Line1;
                                lblMotorStatus2.Text = statusMessage.Line2.Replace("• ", string.Empty);
                                toolTip.SetToolTip(lblMotorStatus1, statusMessage.Line1);
                                toolTip.SetToolTip(lblMotorStatus2, statusMessage.Line2);
                            }
                        }
                        break;

                    case "D70":
                        // Gate updates are dropped while offline, so the grey images set by
                        // UpdateButtonState stay until the panel is online again.
                        if (!(newValue is bool) || !isOnline)
                            return;
                        d70_RunFwdCmd_Status = (bool)newValue;
                        gate1.Image = d70_RunFwdCmd_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        // Gate 2 is green when toggle 1 is forced ON, or is in Auto while the run
                        // forward command is set, and grey in any other state. Example: Auto with
                        // D70 true gives green, while a state other than ON or Auto with D70 true
                        // gives grey.
                        gate2.Image = (stateToggleButton1.StateToggleButtonValue == ToggleState.ON || (stateToggleButton1.StateToggleButtonValue == ToggleState.Auto && d70_RunFwdCmd_Status)) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;
                    case "D71":
                        if (!(newValue is bool) || !isOnline)
                            return;
                        d71_RunRevCmd_Status = (bool)newValue;
                        gate5.Image = d71_RunRevCmd_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        // Same rule as gate 2, using toggle 3 and the stored run reverse command.
                        gate6.Image = (stateToggleButton3.StateToggleButtonValue == ToggleState.ON || (stateToggleButton3.StateToggleButtonValue == ToggleState.Auto && d71_RunRevCmd_Status)) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;

                    case "D770":
                        if (!(newValue is bool) || !isOnline)
                            return;
                        gate3.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;

                    case "D877":
                        if (!(newValue is bool) || !isOnline)
                            return;
                        gate7.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;

                    case "D84":
                        if (!(newValue is bool) || !isOnline)
                            return;
                        gate4.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;

                    case "D90":
                        if (!(newValue is bool) || !isOnline)
                            return;
                        gate8.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;

                    case "D88":
                        // Unlike the gate values, this one is taken online or offline, and the
                        // motor image is redrawn at once.
                        if (!(newValue is bool))
                            return;
                        powerStatus = (bool)newValue;
                        UpdateMotorImage();
                        break;

                    case "FORCEMODE1":
                        // Only ToggleState values are accepted; parsing the enum's own name gives
                        // back the same value.
                        if (!(newValue is ToggleState) || !isOnline)
                            return;
                        stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        // Gate 2 is recomputed with the stored D70 value, so a force mode change
                        // shows at once.
                        gate2.Image = (stateToggleButton1.StateToggleButtonValue == ToggleState.ON || (stateToggleButton1.StateToggleButtonValue == ToggleState.Auto && d70_RunFwdCmd_Status)) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;

                    case "FORCEMODE2":
                        if (!(newValue is ToggleState) || !isOnline)
                            return;
                        // Toggles 2 and 4 have no gate that depends on their force mode, so only
                        // the button changes.
                        stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        break;

                    case "FORCEMODE3":
                        if (!(newValue is ToggleState) || !isOnline)
                            return;
                        stateToggleButton3.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        gate6.Image = (stateToggleButton3.StateToggleButtonValue == ToggleState.ON || (stateToggleButton3.StateToggleButtonValue == ToggleState.Auto && d71_RunRevCmd_Status)) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;

                    case "FORCEMODE4":
                        if (!(newValue is ToggleState) || !isOnline)
                            return;
                        stateToggleButton4.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        break;

                    case "VoltagePresence":
                        if (!(newValue is bool))
                            return;
                        // true shows the ok image and false the critical one, and this is taken
                        // whether or not the panel is online.
                        deviceStatus.Image = (bool)newValue ? Properties.Resources.ok_unselected : Properties.Resources.critical;
                        break;

                    case "D1042":
                        if (!(newValue is bool) || !isOnline)
                            return;
                        gate10.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;

                    case "D1043_D1044":
                        if (!(newValue is bool) || !isOnline)
                            return;
                        gate9.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        break;
                    case "DeviceFaultStatusIndication":
                        if (!(newValue is bool) || !isOnline)
                            return;
                        // The fault label is hidden when the value is false.
                        lblDeviceFaultStatus.Visible = (bool)newValue;
                        break;
                    // Unmatched ids are passed to the base a second time, after the call at the
                    // top of the method.
                    default:
                        base.SetInfo(infoId, newValue);
                        break;
                }
            }
        }

        /// <summary>
        /// Toggle enabling depends on both AllowModification and isOnline, so a change in either
        /// one re-runs UpdateButtonState.
        /// </summary>
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Container visibility follows the flags. For an enabled flag the sub-panel is fetched and
        /// added once, then on every call it gets the owner id and data source again and is
        /// rebuilt. A flag that is not 1 only hides the container and keeps the sub-panel.
        /// </summary>
        private void ShowHidePanels()
        {
            pnlMotorOverheat.Visible = (motorOverheatEnable == 1);
            pnlMotorThermalCapacity.Visible = (motorThermalCapcityEnable == 1);
            if (motorOverheatEnable == 1)
            {
                if (motorOverheatPanel == null)
                {
                    motorOverheatPanel = GetPanel("A008MotorOverheatPanel") as DtmCommonPanel;
                    motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    pnlMotorOverheat.Controls.Add(motorOverheatPanel);
                }
                else
                {
                    motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                }

                motorOverheatPanel.BuildLayout("");
            }

            if (motorThermalCapcityEnable == 1)
            {
                if (motorThermalCapacityPanel == null)
                {
                    motorThermalCapacityPanel = GetPanel("A008MotorThermalCapacityPanel") as DtmCommonPanel;
                    motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                    pnlMotorThermalCapacity.Controls.Add(motorThermalCapacityPanel);
                }
                else
                {
                    motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                }

                motorThermalCapacityPanel.BuildLayout("");
            }
        }

        /// <summary>
        /// Example: a path of "motor_{0}.png" with powerStatus true loads "motor_SELECTED.png", and
        /// with it false loads "motor_DISABLED.png".
        /// </summary>
        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
            {
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        /// <summary>
        /// Reposts itself to the UI thread when needed. Toggles are enabled only while modification
        /// is allowed and the panel is online. Going offline also resets all four toggles to Auto
        /// and greys every gate.
        /// </summary>
        private void UpdateButtonState()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)(() =>
                {
                    UpdateButtonState();
                }));
                return;
            }
            stateToggleButton1.Enabled = AllowModification && isOnline;
            stateToggleButton2.Enabled = AllowModification && isOnline;
            stateToggleButton3.Enabled = AllowModification && isOnline;
            stateToggleButton4.Enabled = AllowModification && isOnline;

            if (!isOnline)
            {
                stateToggleButton1.StateToggleButtonValue = ToggleState.Auto;
                stateToggleButton2.StateToggleButtonValue = ToggleState.Auto;
                stateToggleButton3.StateToggleButtonValue = ToggleState.Auto;
                stateToggleButton4.StateToggleButtonValue = ToggleState.Auto;

                gate1.Image = Properties.Resources.grey_tag;
                gate2.Image = Properties.Resources.grey_tag;
                gate3.Image = Properties.Resources.grey_tag;
                gate4.Image = Properties.Resources.grey_tag;
                gate5.Image = Properties.Resources.grey_tag;
                gate6.Image = Properties.Resources.grey_tag;
                gate7.Image = Properties.Resources.grey_tag;
                gate8.Image = Properties.Resources.grey_tag;
                gate9.Image = Properties.Resources.grey_tag;
                gate10.Image = Properties.Resources.grey_tag;
                // Power status is cleared so the motor shows the "DISABLED" image until a new D88
                // value arrives.
                powerStatus = false;
                UpdateMotorImage();
            }
        }

        /// <summary>
        /// Each toggle sends its own action: toggle 1 sends the force forward command, toggle 2 the
        /// forward status, toggle 3 the reverse command and toggle 4 the reverse status. A null
        /// event argument is ignored, and the returned task is not awaited.
        /// </summary>
        private void StateToggleButton1_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
        }

        private void StateToggleButton2_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
            }
        }

        private void StateToggleButton3_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseCommand", e.Command);
            }
        }

        private void StateToggleButton4_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseStatus", e.Command);
            }
        }
        #endregion
    }
}
