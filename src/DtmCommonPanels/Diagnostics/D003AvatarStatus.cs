/*
 * Shows a diagnostic status panel for two devices in Windows Forms, fed by a presenter.
 * BuildLayout reads an AvatarStatus once to set the motor image path and to bind the two name-tag
 * labels to device PMIds. After that, SetInfo receives keyed updates, moves them onto the UI
 * thread, and updates labels, gate images and force-mode toggle buttons. Gate 2 and gate 6 combine
 * a toggle's state with a cached switch value, so the toggle updates and the switch updates must
 * both recompute them. When the panel goes offline or permissions change, the buttons are reset,
 * and toggle clicks are forwarded to the presenter as action requests.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using GarneVik.CustomControls;
using GUILibraryInterfaces.UIPresenter;
using DtmCommonShared.Diagnostics;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// Avatar status panel.
    /// </summary>
    public partial class D003AvatarStatus : DtmCommonPanel
    {
        #region Fields

        /// <summary>
        /// Holds the name-tag labels in device order, so that NameTag updates can find a label by
        /// its Tag, which holds the PMId.
        /// </summary>
        private List<Label> deviceNameTagControls;
        /// <summary>
        /// Chooses between the SELECTED and DISABLED motor image variants, and is forced back to
        /// false when the panel goes offline.
        /// </summary>
        private bool powerStatus;
        /// <summary>
        /// Used as a composite format string whose first placeholder receives SELECTED or DISABLED;
        /// when it is null or empty, the motor image is never redrawn from it.
        /// </summary>
        private string powerStatusImageFilePath;
        /// <summary>
        /// Last D497 value, kept so gate2 can be recomputed when FORCEMODE1 changes.
        /// </summary>
        private bool d497_Switch1_1_Status = false;
        /// <summary>
        /// Last D499 value, kept so gate6 can be recomputed when FORCEMODE3 changes.
        /// </summary>
        private bool d499_Switch2_1_Status = false;

        #endregion

        #region Constructors

        public D003AvatarStatus()
        {
            InitializeComponent();

            // Built after InitializeComponent, because that call creates the labels; any earlier,
            // the list would hold nulls.
            deviceNameTagControls = new List<Label>() { labelDeviceNameTag1,labelDeviceNameTag2 };
        }

        #endregion

        #region Methods

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            // Without a presenter, or when it returns something other than an AvatarStatus, the
            // designer defaults stay.
            if (hmiPresenter != null)
            {
                AvatarStatus avatarStatus = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;
                
                if (avatarStatus != null )
                {
                    powerStatusImageFilePath = avatarStatus.AvatarImageFilePath;
                    // powerStatus is still false here, so the DISABLED variant is shown first.
                    UpdateMotorImage();

                    // Only the first two devices are used. With a single device, label 2 keeps its
                    // text and its Tag stays unset, so NameTag updates never match it.
                    if (avatarStatus.Devices.Count >= 1)
                    { 
                        labelDeviceNameTag1.Text = avatarStatus.Devices[0].NameTag;
                        labelDeviceNameTag1.Tag = avatarStatus.Devices[0].PMId;

                        if (avatarStatus.Devices.Count >= 2)
                        {
                            labelDeviceNameTag2.Text = avatarStatus.Devices[1].NameTag;
                            labelDeviceNameTag2.Tag = avatarStatus.Devices[1].PMId;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Handle initial status update for the panel.
        /// </summary>
        /// <param name="infoId">
        /// Identifier for the informaton field to set value. 
        /// </param>
        /// <param name="newValue">
        /// The new information value for the infoId.
        /// </param>
        public override void SetInfo(string infoId, object newValue)
        {
            // BeginInvoke queues the call on the UI thread and returns at once, so the update from
            // a worker thread happens asynchronously.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate
                {
                    this.SetInfo(infoId, newValue);
                }));
                return;
            }

            // Updates that arrive before the window handle exists are dropped, not queued.
            if (!IsHandleCreated)
                return;

            switch (infoId)
            {
                case "ImageFilePath":
                    // This sets the image directly without changing powerStatusImageFilePath, so
                    // the next UpdateMotorImage call replaces it.
                    pbMotorStatus.Image = GetImageFromFile(newValue as string);
                    break;

                case "NameTag":
                    Device device = newValue as Device;
                    if (device != null)
                    {
                        // Object.Equals compares boxed PMIds by value; a PMId that matches no
                        // label is ignored.
                        Label deviceNameTag = deviceNameTagControls.FirstOrDefault((control) => Object.Equals(control.Tag, device.PMId));
                        if (deviceNameTag != null)
                        {
                            deviceNameTag.Text = device.NameTag;
                        }
                    }
                    break;

                case "D58":
                    lblIRMS.Text = newValue?.ToString();
                    break;

                case "DeviceStatus":
                    object[] deviceStatus = newValue as object[];

                    // Expects a one-element array that wraps a list of exactly two messages, the
                    // first for device 1 and the second for device 2; any other shape is ignored.
                    if (deviceStatus != null && deviceStatus.Length == 1)
                    {
                        List<StatusMessage> statusMessages = deviceStatus[0] as List<StatusMessage>;

                        if (statusMessages != null && statusMessages.Count == 2)
                        {
                            device1Status1.Text = statusMessages[0].Line1;
                            device1Status2.Text = statusMessages[0].Line2;
                            this.toolTip.SetToolTip(device1Status1, statusMessages[0].Line1);
                            this.toolTip.SetToolTip(device1Status2, statusMessages[0].Line2);

                            device2Status1.Text = statusMessages[1].Line1;
                            device2Status2.Text = statusMessages[1].Line2;
                            this.toolTip.SetToolTip(device2Status1, statusMessages[1].Line1);
                            this.toolTip.SetToolTip(device2Status2, statusMessages[1].Line2);
                        }
                    }
                    break;

                case "LineStatus":
                    object[] lineStatus = newValue as object[];

                    if (lineStatus != null && lineStatus.Length == 1)
                    {
                        StatusMessage status = lineStatus[0] as StatusMessage;

                        if (status != null)
                        {
                            lblElecLineStatus1.Text = status.Line1;
                            // Every "• " is removed from the shown text only; the tooltip below
                            // keeps it, e.g. "• Overload" displays as "Overload".
                            lblElecLineStatus2.Text = status.Line2.Replace("• ", string.Empty);
                            this.toolTip.SetToolTip(lblElecLineStatus1, status.Line1);
                            this.toolTip.SetToolTip(lblElecLineStatus2, status.Line2);
                        }
                    }
                    break;

                case "D497":
                    // Gate updates are applied only while online; values that arrive offline are
                    // discarded, and the gates stay grey from UpdateButtonState.
                    if (newValue is bool && isOnline)
                    {
                        d497_Switch1_1_Status = (bool)newValue;
                        gate1.Image = d497_Switch1_1_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        // gate2 is green when toggle 1 is SELECTED, or when it is NOT_SET and the
                        // switch is true; e.g. NOT_SET with true gives green, and any other toggle
                        // state gives grey whatever the switch says.
                        gate2.Image = (stateToggleButton1.StateToggleButtonValue == ToggleState.SELECTED ||
                                      (stateToggleButton1.StateToggleButtonValue == ToggleState.NOT_SET && d497_Switch1_1_Status)) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;

                case "D775":
                    if (newValue is bool && isOnline)
                    {
                        // gate3 mirrors the value directly, without any toggle override.
                        gate3.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;

                case "D499":
                    if (newValue is bool && isOnline)
                    {
                        d499_Switch2_1_Status = (bool)newValue;
                        gate5.Image = d499_Switch2_1_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        // Same rule as gate2, using toggle 3 and the cached D499 value.
                        gate6.Image = (stateToggleButton3.StateToggleButtonValue == ToggleState.SELECTED ||
                                      (stateToggleButton3.StateToggleButtonValue == ToggleState.NOT_SET && d499_Switch2_1_Status)) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;

                case "D777":
                    if (newValue is bool && isOnline)
                    {
                        gate7.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;

                case "VoltagePresence":
                    // Unlike the gate keys, this is applied whether or not the panel is online.
                    if (newValue is bool)
                    {
                        this.deviceStatus.Image = (bool)newValue ? Properties.Resources.ok_unselected : Properties.Resources.critical;
                    }
                    break;

                case "D510":
                    if (newValue is bool && isOnline)
                    {
                        gate4.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;

                case "D511":
                    if (newValue is bool && isOnline)
                    {
                        gate8.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;

                case "D88":
                    if (newValue is bool)
                    {
                        // Not gated on isOnline; the motor image is redrawn with the new state.
                        powerStatus = (bool)newValue;
                        UpdateMotorImage();
                    }
                    break;
                case "FORCEMODE1":
                    if (newValue is ToggleState && isOnline)
                    {
                        // Parsing the value's name gives back the same enum value. gate2 is then
                        // recomputed from the new toggle state and the cached D497 value.
                        stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        gate2.Image = (stateToggleButton1.StateToggleButtonValue == ToggleState.SELECTED ||
                                      (stateToggleButton1.StateToggleButtonValue == ToggleState.NOT_SET && d497_Switch1_1_Status)) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;

                case "FORCEMODE2":
                    if (newValue is ToggleState && isOnline)
                    {
                        // Toggles 2 and 4 drive no gate, so only the button state changes.
                        stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    }
                    break;

                case "FORCEMODE3":
                    if (newValue is ToggleState && isOnline)
                    {
                        stateToggleButton3.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        // Recomputes gate6 from the new toggle state and the cached D499 value, as
                        // FORCEMODE1 does for gate2.
                        gate6.Image = (stateToggleButton3.StateToggleButtonValue == ToggleState.SELECTED ||
                                      (stateToggleButton3.StateToggleButtonValue == ToggleState.NOT_SET && d499_Switch2_1_Status)) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;

                case "FORCEMODE4":
                    if (newValue is ToggleState && isOnline)
                    {
                        stateToggleButton4.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    }
                    break;

                case "D527":
                    // Label texts are set even offline; the null-conditional avoids an exception
                    // on a null value.
                    lblStatusGroup.Text = newValue?.ToString();
                    break;

                case "SafeStopStatus":
                    labelSafeStopStatus.Text = newValue?.ToString();
                    break;

                case "DeviceFaultStatusIndication":
                    // Only applied online, and UpdateButtonState does not reset it, so the last
                    // visibility remains after going offline.
                    if (newValue is bool && isOnline)
                    {
                        lblDeviceFaultStatus.Visible = (bool)newValue;
                    }
                    break;

                default:
                    // Keys not handled here go to the base panel.
                    base.SetInfo(infoId, newValue);
                    break;
            }
        }

        /// <summary>
        /// Handle behavior change related to allow modification setting.
        /// </summary>
        /// <param name="allowModification">True, if modification is allowed, otherwise False.</param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            // UpdateButtonState reads AllowModification, so the base call comes first.
            base.SetAllowModificationValue(allowModification);

            UpdateButtonState();
        }

        /// <summary>
        /// Handle behavior change related to synchronized state of the device.
        /// </summary>
        /// <param name="online">
        /// True, if device is online, otherwise False.
        /// </param>
        public override void SynchronizedStateChanged(bool online)
        {
            // The base call runs first so isOnline holds the new state when the buttons are
            // updated.
            base.SynchronizedStateChanged(online);

            //Check for the allownodification property and online status true
            UpdateButtonState();
        }

        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
            {
                // E.g. the path "motor_{0}.png" with powerStatus true gives "motor_SELECTED.png".
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        private void UpdateButtonState()
        {
            // Both state-change overrides can be called from any thread, so the work is moved onto
            // the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate
                {
                    this.UpdateButtonState();
                }));
                return;
            }

            // The toggle buttons can be used only when modification is allowed and the device is
            // online.
            stateToggleButton2.Enabled = AllowModification && isOnline;
            stateToggleButton1.Enabled = AllowModification && isOnline;
            stateToggleButton3.Enabled = AllowModification && isOnline;
            stateToggleButton4.Enabled = AllowModification && isOnline;

            // Going offline resets every toggle, greys all eight gates and shows the DISABLED
            // motor image. Coming back online restores nothing; the gates wait for fresh values.
            if (isOnline == false)
            {
                stateToggleButton2.StateToggleButtonValue = ToggleState.NOT_SET;
                stateToggleButton1.StateToggleButtonValue = ToggleState.NOT_SET;
                stateToggleButton3.StateToggleButtonValue = ToggleState.NOT_SET;
                stateToggleButton4.StateToggleButtonValue = ToggleState.NOT_SET;

                gate1.Image = Properties.Resources.grey_tag;
                gate2.Image = Properties.Resources.grey_tag;
                gate3.Image = Properties.Resources.grey_tag;
                gate4.Image = Properties.Resources.grey_tag;
                gate5.Image = Properties.Resources.grey_tag;
                gate6.Image = Properties.Resources.grey_tag;
                gate7.Image = Properties.Resources.grey_tag;
                gate8.Image = Properties.Resources.grey_tag;
                powerStatus = false;
                UpdateMotorImage();
            }
        }

        /// <summary>
        /// Toggles 1 and 3 send the command actions and toggles 2 and 4 send the status actions.
        /// Each passes e.Command on, and a null event argument sends nothing.
        /// </summary>
        private void stateToggleButton1_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // The request is started without being awaited, so its result is not observed
                // here.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceSwicth1Command", e.Command);
            }
        }

        private void stateToggleButton2_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceSwicth1Status", e.Command);
            }
        }

        private void stateToggleButton3_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceSwicth2Command", e.Command);
            }
        }

        private void stateToggleButton4_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceSwicth2Status", e.Command);
            }
        }

        #endregion
    }
}
