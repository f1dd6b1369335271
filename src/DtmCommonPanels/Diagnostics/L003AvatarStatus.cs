/*
 * Builds and drives a diagnostic status panel for one device: on layout it reads configuration
 * from the presenter, places PV-status and predictive-alarm child panels, and shows or hides
 * optional motor-overheat and thermal-capacity panels. After that, named values pushed through
 * SetInfo are applied on the UI thread to labels, gate images, toggle buttons and the motor image.
 * Some state is shared across calls: the two enable flags decide which optional panels exist, the
 * last D70 value and the first toggle button together decide gate2, and powerStatus with the image
 * path template decides the motor picture. Going offline, as seen by UpdateButtonState, disables
 * both toggles, greys all state images and clears powerStatus. Unload and DestroyLayout pass to
 * each child panel that was created, then to the base class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.Diagnostics
{
    public partial class L003AvatarStatus : DtmCommonPanel
    {
        #region Private Members
        /// <summary>
        /// Child panels. The two motor panels are created on demand in ShowHidePanels, and the
        /// other two are created in BuildLayout. Each stays null until created, so teardown
        /// null-checks every one.
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;
        private DtmCommonPanel motorThermalCapacityPanel;
        private DtmCommonPanel pvStatusPanel;
        private DtmCommonPanel predictiveAlarmsPanel;

        /// <summary>
        /// Enable flags read from the presenter and from SetInfo. Only the value 1 shows the
        /// matching host panel; any other value hides it but leaves an existing child panel in
        /// place.
        /// </summary>
        private UInt16 motorOverheatEnable;
        private UInt16 motorThermalCapcityEnable;

        /// <summary>
        /// Labels that NameTag updates search by their Tag. Only labelDeviceNameTag is registered,
        /// and it gets its Tag in BuildLayout.
        /// </summary>
        private List<Label> deviceNameTagControls;

        /// <summary>
        /// Composite format string whose {0} is filled with "SELECTED" or "DISABLED" to choose the
        /// motor image file; null or empty means the motor image is never set.
        /// </summary>
        private string powerStatusImageFilePath;
        /// <summary>
        /// Set by D88 updates and forced to false when offline; it picks the SELECTED or DISABLED
        /// image.
        /// </summary>
        private bool powerStatus;

        /// <summary>
        /// Last D70 value received while online, kept so gate2 can be recomputed when FORCEMODE1
        /// changes the first toggle button.
        /// </summary>
        private bool d70_RunFwdCmd_Status = false;
        #endregion

        #region Constructor

        public L003AvatarStatus()
        {
            InitializeComponent();
            deviceNameTagControls = new List<Label>() { labelDeviceNameTag };
        }
        #endregion

        #region PanelContainer

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            if (hmiPresenter != null)
            {
                // Unboxing requires GetInfo to return a boxed UInt16 for both ids; any other boxed
                // type throws here.
                motorOverheatEnable = (UInt16)hmiPresenter.GetInfo("MotorOverheat");
                motorThermalCapcityEnable = (UInt16)hmiPresenter.GetInfo("MotorThermalCapacity");
                AvatarStatus avatarStatus = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;
                if (avatarStatus != null)
                {
                    powerStatusImageFilePath = avatarStatus.AvatarImageFilePath;
                    // Renders with whatever powerStatus holds at this point, so the DISABLED image
                    // is shown unless a D88 true already arrived.
                    UpdateMotorImage();
                    // Only the first device is shown. Its PMId goes into the label's Tag so that
                    // later NameTag updates for that device can find the label.
                    if (avatarStatus.Devices.Count >= 1)
                    {
                        labelDeviceNameTag.Text = avatarStatus.Devices[0].NameTag;
                        labelDeviceNameTag.Tag = avatarStatus.Devices[0].PMId;
                    }
                }
            }

            // The cast yields null if GetPanel returns no PVStatus, and in that case the PV area
            // is skipped.
            pvStatusPanel = GetPanel("PVStatusPanel") as PVStatus;
            if (pvStatusPanel != null)
            {
                // The child inherits this panel's owner and data source ids before its layout is
                // built.
                pvStatusPanel.SetPropertyValue("CLIENT_OWNER_ID", (string)this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                pvStatusPanel.SetPropertyValue("DATA_SOURCE_ID", (string)this.GetPropertyValue("DATA_SOURCE_ID"), true);
                // Fixed placement inside panel1: the PV panel goes at x=5 and the alarms panel at
                // x=500, both 2 pixels from the top.
                pvStatusPanel.Location = new Point(5, 2);
                this.panel1.Controls.Add(pvStatusPanel);
                pvStatusPanel.BuildLayout(string.Empty);
            }

            predictiveAlarmsPanel = GetPanel("PredictiveAlarmsStatusPanel") as PredictiveAlarmsStatus;
            if (predictiveAlarmsPanel != null)
            {
                predictiveAlarmsPanel.SetPropertyValue("CLIENT_OWNER_ID", (string)this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                predictiveAlarmsPanel.SetPropertyValue("DATA_SOURCE_ID", (string)this.GetPropertyValue("DATA_SOURCE_ID"), true);
                predictiveAlarmsPanel.Location = new Point(500, 2);
                this.panel1.Controls.Add(predictiveAlarmsPanel);
                predictiveAlarmsPanel.BuildLayout(string.Empty);
            }

            // Runs after the enable flags are read above. Without the presenter both flags stay 0
            // and both motor host panels are hidden.
            ShowHidePanels();
        }

        /// <summary>
        /// Unloads every child that was created, then this panel.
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
            if (predictiveAlarmsPanel != null)
            {
                predictiveAlarmsPanel.Unload();
            }
            base.Unload();
        }

        /// <summary>
        /// Same order as Unload: children first, then the base layout.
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
        #endregion

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            // When called off the UI thread, the whole call is queued to the UI thread with
            // BeginInvoke and this call returns at once, so the controls below are only touched on
            // the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate ()
                {
                    SetInfo(infoId, newValue);
                }));
                return;
            }
            // Updates that arrive before the window handle exists, or that have an empty id or a
            // null value, are dropped rather than queued.
            if (IsHandleCreated && !string.IsNullOrEmpty(infoId) && newValue != null)
            {
                switch (infoId)
                {
                    case "MotorOverheat":
                        // Like BuildLayout, this needs a boxed UInt16. A change to either flag
                        // re-runs ShowHidePanels.
                        motorOverheatEnable = (UInt16)newValue;
                        ShowHidePanels();
                        break;
                    case "MotorThermalCapacity":
                        motorThermalCapcityEnable = (UInt16)newValue;
                        ShowHidePanels();
                        break;
                    case "NameTag":
                        DtmCommonShared.Diagnostics.Device device = newValue as DtmCommonShared.Diagnostics.Device;
                        if (device != null)
                        {
                            // object.Equals compares boxed PMIds by value. If no registered label
                            // matches, the update is ignored.
                            Label control = deviceNameTagControls.FirstOrDefault(tagControl => object.Equals(tagControl.Tag, device.PMId));
                            if (control != null)
                            {
                                if (control is Label label)
                                {
                                    label.Text = device.NameTag;
                                }
                            }
                        }
                        break;
                    case "D58":
                        lblIRMS.Text = newValue?.ToString();
                        break;
                    case "DeviceStatus":
                        {
                            // Accepts only an object[] of length 1 whose element is a
                            // List<StatusMessage> holding exactly one message. Any other shape
                            // leaves the labels as they are.
                            object[] objects = newValue as object[];
                            if (objects != null && objects.Length == 1)
                            {
                                var lsitStatus = objects[0] as List<StatusMessage>;
                                if (lsitStatus != null && lsitStatus.Count == 1)
                                {
                                    labelDeviceStatus1.Text = lsitStatus[0].Line1;
                                    labelDeviceStatus2.Text = lsitStatus[0].Line2;
                                    toolTip.SetToolTip(labelDeviceStatus1, lsitStatus[0].Line1);
                                    toolTip.SetToolTip(labelDeviceStatus2, lsitStatus[0].Line2);
                                }
                            }
                        }
                        break;
                    case "LineStatus":
                        {
                            object[] objects = newValue as object[];
                            if (objects != null && objects.Length == 1)
                            {
                                StatusMessage statusMessage = objects[0] as StatusMessage;
                                if (statusMessage != null)
                                {
                                    lblElecLineStatus1.Text = statusMessage.Line1;
                                    // Every "• " sequence is removed from the visible second line,
                                    // while the tooltip keeps the full text.
                                    lblElecLineStatus2.Text = statusMessage.Line2.Replace("• ", string.Empty);
                                    toolTip.SetToolTip(lblElecLineStatus1, statusMessage.Line1);
                                    toolTip.SetToolTip(lblElecLineStatus2, statusMessage.Line2);
                                }
                            }
                        }
                        break;
                    case "MotorStatus":
                        {
                            object[] objects = newValue as object[];
                            if (objects != null && objects.Length == 1)
                            {
                                StatusMessage statusMessage = objects[0] as StatusMessage;
                                if (statusMessage != null)
                                {
                                    lblMotorStatus1.Text = statusMessage.Line1;
                                    lblMotorStatus2.Text = statusMessage.Line2.Replace("• ", string.Empty);
                                    toolTip.SetToolTip(lblMotorStatus1, statusMessage.Line1);
                                    toolTip.SetToolTip(lblMotorStatus2, statusMessage.Line2);
                                }
                            }
                        }
                        break;
                    case "D70":
                        // Ignored while offline, so the grey images set by UpdateButtonState
                        // remain until a value arrives online.
                        if (newValue is bool && isOnline)
                        {
                            d70_RunFwdCmd_Status = (bool)newValue;
                            gate1.Image = d70_RunFwdCmd_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                            // gate2 is green when toggle 1 is ON, or when toggle 1 is None and D70
                            // is true; any other toggle state gives grey. Example: toggle None
                            // with D70 false gives grey, and toggle ON with D70 false gives green.
                            gate2.Image = (stateToggleButton1.StateToggleButtonValue == ToggleState.ON) ? Properties.Resources.green_tag : ((stateToggleButton1.StateToggleButtonValue == ToggleState.None) && d70_RunFwdCmd_Status) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }
                        break;
                    case "D770":
                        if (newValue is bool && isOnline)
                        {
                            gate3.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }
                        break;
                    case "D84":
                        if (newValue is bool && isOnline)
                        {
                            gate4.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }
                        break;
                    case "D88":
                        // Not gated by isOnline, so the motor image follows D88 even offline,
                        // although going offline resets powerStatus to false.
                        if (newValue is bool)
                        {
                            powerStatus = (bool)newValue;
                            UpdateMotorImage();
                        }
                        break;
                    case "FORCEMODE1":
                        if (newValue is ToggleState && isOnline)
                        {
                            // Parsing the value's own name back through Enum.Parse yields the same
                            // ToggleState value.
                            stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            // Recomputes gate2 with the same rule as the D70 case, because the
                            // toggle state it depends on has just changed.
                            gate2.Image = (stateToggleButton1.StateToggleButtonValue == ToggleState.ON) ? Properties.Resources.green_tag : ((stateToggleButton1.StateToggleButtonValue == ToggleState.None) && d70_RunFwdCmd_Status) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }
                        break;
                    case "FORCEMODE2":
                        if (newValue is ToggleState && isOnline)
                        {
                            stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        }
                        break;
                    case "VoltagePresence":
                        // Not gated by isOnline: true shows the ok image and false shows the
                        // critical image.
                        if (newValue is bool)
                        {
                            deviceStatus.Image = (bool)newValue ? Properties.Resources.ok_unselected : Properties.Resources.critical;
                        }
                        break;
                    case "DeviceFaultStatusIndication":
                        if (newValue is bool && isOnline)
                        {
                            // The fault label is visible only while the last online value was
                            // true.
                            lblDeviceFaultStatus.Visible = (bool)newValue;
                        }
                        break;

                    case "D1043":
                        if (newValue is bool && isOnline)
                        {
                            gate7.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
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
                    // Shows or hides gates 7, 10 and 11 together with labels 9, 8 and 1. This does
                    // not depend on being online.
                    case "LOCAL_CONTROL_MODE_UPDATED":
                        if (newValue is bool)
                        {
                            gate7.Visible = (bool)newValue;
                            gate10.Visible = (bool)newValue;
                            gate11.Visible = (bool)newValue;

                            label9.Visible = (bool)newValue;
                            label8.Visible = (bool)newValue;
                            label1.Visible = (bool)newValue;

                        }
                        break;
                    default:
                        // Ids not handled above are passed to the base class.
                        base.SetInfo(infoId, newValue);
                        break;
                }
            }
        }

        /// <summary>
        /// A change in modification permission re-evaluates whether the toggle buttons can be used.
        /// </summary>
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            UpdateButtonState();
        }

        /// <summary>
        /// Each online/offline change re-runs UpdateButtonState; going offline greys the state
        /// images.
        /// </summary>
        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }

        /// <summary>
        /// Sets host panel visibility from the flags. Each child is fetched and added only once,
        /// but while its flag is 1, every call re-applies its ids and runs BuildLayout again.
        /// </summary>
        private void ShowHidePanels()
        {
            pnlMotorOverheat.Visible = (motorOverheatEnable == 1);
            pnlMotorThermalCapacity.Visible = (motorThermalCapcityEnable == 1);
            if (motorOverheatEnable == 1)
            {
                if (motorOverheatPanel == null)
                {
                    motorOverheatPanel = GetPanel("L003MotorOverheatPanel") as DtmCommonPanel;
                    motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", (string)this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    pnlMotorOverheat.Controls.Add(motorOverheatPanel);
                }
                // Re-applied on every call, so a child created earlier picks up the current owner
                // id before it is rebuilt.
                motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", (string)this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                motorOverheatPanel.BuildLayout("");
            }
            if (motorThermalCapcityEnable == 1)
            {
                if (motorThermalCapacityPanel == null)
                {
                    motorThermalCapacityPanel = GetPanel("L003MotorThermalCapacityPanel") as DtmCommonPanel;
                    motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", (string)this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                    pnlMotorThermalCapacity.Controls.Add(motorThermalCapacityPanel);
                }
                motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", (string)this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                motorThermalCapacityPanel.BuildLayout("");
            }
        }

        /// <summary>
        /// The path is used as a format string. Example: a template ending in "{0}.png" with
        /// powerStatus true loads the file ending "SELECTED.png".
        /// </summary>
        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
            {
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        private void UpdateButtonState()
        {
            // Marshals to the UI thread in the same way as SetInfo, because it is called from
            // presenter callbacks.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate ()
                {
                    UpdateButtonState();
                }));
                return;
            }
            // Both toggle buttons can be used only when modification is allowed and the panel is
            // online.
            stateToggleButton1.Enabled = AllowModification && isOnline;
            stateToggleButton2.Enabled = AllowModification && isOnline;
            // When offline, both toggles are reset to None and every gate image is greyed.
            // powerStatus is cleared so the motor image switches to DISABLED; gate visibility is
            // left unchanged.
            if (!isOnline)
            {
                stateToggleButton1.StateToggleButtonValue = ToggleState.None;
                stateToggleButton2.StateToggleButtonValue = ToggleState.None;
                gate1.Image = Properties.Resources.grey_tag;
                gate2.Image = Properties.Resources.grey_tag;
                gate3.Image = Properties.Resources.grey_tag;
                gate4.Image = Properties.Resources.grey_tag;
                gate7.Image = Properties.Resources.grey_tag;
                gate10.Image = Properties.Resources.grey_tag;
                gate11.Image = Properties.Resources.grey_tag;
                powerStatus = false;
                UpdateMotorImage();
            }
        }

        /// <summary>
        /// Forwards the clicked command to the presenter as an asynchronous action request; null
        /// event args are ignored.
        /// </summary>
        private void StateToggleButton1_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
        }

        /// <summary>
        /// Same as the first button, but sends the ExecuteForceForwardStatus action.
        /// </summary>
        private void StateToggleButton2_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
            }
        }
    }
}
