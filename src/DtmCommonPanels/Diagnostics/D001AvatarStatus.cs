/*
 * Shows diagnostics for one device and lets the user send force commands for it. The panel shows a
 * motor image, line and device status messages, a current reading and four gate indicators.
 * BuildLayout reads the initial avatar status from the presenter. After that, SetInfo receives
 * pushed values keyed by info id and updates the matching controls on the UI thread. The fields
 * powerStatus, powerStatusImageFilePath and d70_RunFwdCmd_Status keep state between updates, so
 * the motor image and gate2 depend on earlier values. SetAllowModificationValue and
 * SynchronizedStateChanged both end in UpdateButtonState, which enables the toggles and, when
 * offline, resets the indicators.
 */
using GarneVik.src.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.UIPresenter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DtmCommonPanels.Diagnostics
{
    public partial class D001AvatarStatus : DtmCommonPanel
    {
        /// <summary>
        /// Labels searched by PMId when a "NameTag" update arrives. Only labelDeviceNameTag is in
        /// the list, so only a device whose PMId equals that label's Tag is renamed.
        /// </summary>
        private List<Label> deviceNameTagControls;
        private bool powerStatus;
        /// <summary>
        /// Format string whose {0} placeholder receives SELECTED or DISABLED in UpdateMotorImage.
        /// </summary>
        private string powerStatusImageFilePath;
        /// <summary>
        /// Last D70 value, kept so gate2 can be recomputed when FORCEMODE1 changes later.
        /// </summary>
        private bool d70_RunFwdCmd_Status;

        public D001AvatarStatus()
        {
            InitializeComponent();
            // Built after InitializeComponent because labelDeviceNameTag exists only from then on.
            deviceNameTagControls = new List<Label> { labelDeviceNameTag };
        }

        #region IDtmCommonPanel Implementation

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            // With no presenter, the designer defaults stay in place.
            if (hmiPresenter != null)
            {
                var avatarDiagStatus = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;

                if (avatarDiagStatus != null)
                {
                    powerStatusImageFilePath = avatarDiagStatus.AvatarImageFilePath;
                    // Unless D88 already arrived, powerStatus is still false here, so the DISABLED
                    // variant is loaded first.
                    UpdateMotorImage();

                    // Only the first device is used; with an empty list the label keeps its text
                    // and its Tag stays unset, so later NameTag updates match nothing.
                    if (avatarDiagStatus.Devices.Count >= 1)
                    {
                        labelDeviceNameTag.Text = avatarDiagStatus.Devices[0].NameTag;
                        labelDeviceNameTag.Tag = avatarDiagStatus.Devices[0].PMId;
                    }
                }
            }
        }

        public override void SetInfo(string infoId, object newValue)
        {
            // When called off the UI thread, base.SetInfo runs here and runs again in the
            // re-posted call.
            base.SetInfo(infoId, newValue);

            // Off-thread calls are posted asynchronously to the UI thread. Before the handle
            // exists, updates are dropped.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate
                {
                    SetInfo(infoId, newValue);
                }));
            }
            else if (IsHandleCreated)
            {
                switch (infoId)
                {
                    case "ImageFilePath":
                        // Uses the path as given, without formatting. It replaces the motor image
                        // until the next UpdateMotorImage call.
                        pbMotorStatus.Image = GetImageFromFile(newValue as string);
                        break;

                    case "NameTag":

                        var displayAvatarStatusDevice = (newValue as Device);
                        if (displayAvatarStatusDevice != null)
                        {
                            // The static Equals compares the boxed Tag with the id by value and
                            // tolerates a null Tag.
                            var displayDeviceStatusControl = deviceNameTagControls.FirstOrDefault(control => Equals(control.Tag, displayAvatarStatusDevice.PMId));
                            if (displayDeviceStatusControl != null)
                            {
                                displayDeviceStatusControl.Text = displayAvatarStatusDevice.NameTag;
                            }
                        }

                        break;

                    case "D58":

                        lblIRMS.Text = newValue?.ToString();
                        break;

                    case "DeviceStatus":

                        var messageArrarData = newValue as object[];
                        // Expects exactly one element wrapping a list of exactly one message; any
                        // other shape is ignored.
                        if (messageArrarData != null && messageArrarData.Length == 1)
                        {
                            var statusMessageArray = messageArrarData[0] as List<StatusMessage>;

                            if (statusMessageArray != null && statusMessageArray.Count == 1)
                            {
                                labelDeviceStatus1.Text = statusMessageArray[0].Line1;
                                labelDeviceStatus2.Text = statusMessageArray[0].Line2;

                                toolTip.SetToolTip(labelDeviceStatus1, statusMessageArray[0].Line1);
                                toolTip.SetToolTip(labelDeviceStatus2, statusMessageArray[0].Line2);
                            }
                        }

                        break;

                    case "LineStatus":

                        var messageArray = newValue as object[];
                        if (messageArray != null && messageArray.Length == 1)
                        {
                            var message = messageArray[0] as StatusMessage;

                            if (message != null)
                            {
                                lblElecLineStatus1.Text = message.Line1;
                                // The visible text drops the bullet prefix, but the tooltip below
                                // keeps the full Line2.
                                lblElecLineStatus2.Text = message.Line2.Replace("• ", string.Empty);

                                toolTip.SetToolTip(lblElecLineStatus1, message.Line1);
                                toolTip.SetToolTip(lblElecLineStatus2, message.Line2);
                            }
                        }

                        break;

                    case "D70":

                        // Gate updates are ignored while offline, so the grey reset from
                        // UpdateButtonState stays in place.
                        if (newValue is bool && isOnline)
                        {
                            d70_RunFwdCmd_Status = (bool)newValue;
                            gate1.Image = d70_RunFwdCmd_Status ? Resources.green_tag : Resources.grey_tag;
                            // gate2 is green when toggle 1 is Forced, or when it is Auto and D70
                            // is true. For example, Auto with D70 false gives grey, and any other
                            // toggle state gives grey.
                            gate2.Image = stateToggleButton1.StateToggleButtonValue == ToggleState.Forced
                                || (stateToggleButton1.StateToggleButtonValue == ToggleState.Auto && d70_RunFwdCmd_Status) ? Resources.green_tag : Resources.grey_tag;
                        }

                        break;

                    case "D770":

                        if (newValue is bool && isOnline)
                        {
                            gate3.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                        }

                        break;

                    case "VoltagePresence":

                        if (newValue is bool)
                        {
                            // Unlike the gate cases, this is applied even when offline.
                            deviceStatus.Image = (bool)newValue ? Resources.ok_unselected : Resources.critical;
                        }

                        break;

                    case "D84":

                        if (newValue is bool && isOnline)
                        {
                            gate4.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                        }

                        break;

                    case "D88":

                        if (newValue is bool)
                        {
                            // Not gated by isOnline. Going offline resets powerStatus to false in
                            // UpdateButtonState.
                            powerStatus = (bool)newValue;
                            UpdateMotorImage();
                        }

                        break;

                    case "FORCEMODE1":

                        if (newValue is ToggleState && isOnline)
                        {
                            // Parsing the value's name back into ToggleState yields the same value
                            // that was passed in.
                            stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            // Same rule as the D70 case, so gate2 reflects whichever of D70 or
                            // FORCEMODE1 arrived last.
                            gate2.Image = (stateToggleButton1.StateToggleButtonValue == ToggleState.Forced)
                                    || ((stateToggleButton1.StateToggleButtonValue == ToggleState.Auto) && d70_RunFwdCmd_Status) ? Resources.green_tag : Resources.grey_tag;
                        }

                        break;

                    case "FORCEMODE2":

                        if (newValue is ToggleState && isOnline)
                        {
                            stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        }

                        break;

                    case "DeviceFaultStatusIndication":

                        if (newValue is Boolean && isOnline)
                        {
                            lblDeviceFaultStatus.Visible = (bool)newValue;
                        }
                        break;
                }
            }
        }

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

        #endregion IDtmCommonPanel Implementation

        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
            {
                // The placeholder becomes SELECTED when powerStatus is true, otherwise DISABLED. A
                // path such as "m_{0}.png" becomes "m_SELECTED.png" when powerStatus is true.
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        private void UpdateButtonState()
        {
            // Re-posts itself to the UI thread and returns, so the control changes below run only
            // on that thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate
                {
                    UpdateButtonState();
                }));

                return;
            }

            // Both toggles need modification allowed and an online connection.
            stateToggleButton1.Enabled = AllowModification && isOnline;
            stateToggleButton2.Enabled = AllowModification && isOnline;

            // Offline resets both toggles to Auto, greys all four gates and shows the DISABLED
            // motor image. The status texts and the fault label are left as they were.
            if (!isOnline)
            {
                stateToggleButton1.StateToggleButtonValue = ToggleState.Auto;
                stateToggleButton2.StateToggleButtonValue = ToggleState.Auto;
                gate1.Image = Resources.grey_tag;
                gate2.Image = Resources.grey_tag;
                gate3.Image = Resources.grey_tag;
                gate4.Image = Resources.grey_tag;
                powerStatus = false;
                UpdateMotorImage();
            }
        }

        /// <summary>
        /// Toggle 2 sends ExecuteForceForwardStatus with the command from the event. This handler
        /// changes no button or gate itself; the display follows a later FORCEMODE2 value through
        /// SetInfo.
        /// </summary>
        private void StateToggleButton2_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
            }
        }

        /// <summary>
        /// Toggle 1 sends ExecuteForceForwardCommand. Its displayed state and gate2 change only
        /// when FORCEMODE1 comes back through SetInfo.
        /// </summary>
        private void StateToggleButton1_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
        }
    }
}
