/*
 * Drives a diagnostics panel that shows a motor drive's line, motor and device status, its signal
 * gates and four force toggles, all fed by the presenter. BuildLayout reads the initial settings,
 * the motor image path and the two device name tags from hmiPresenter, then calls ShowHidePanels
 * to create and build the optional overheat and thermal capacity child panels. After that, SetInfo
 * routes each incoming value by its id to the matching label, picture box or toggle on the UI
 * thread. Going offline or losing modification rights passes through UpdateButtonState, which
 * disables the toggles and, when offline, resets them and greys every gate. Toggle clicks go back
 * to the presenter as action requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common;
using GUILibraryInterfaces.FunctionalPanel;

namespace DtmCommonPanels.Diagnostics
{
    public partial class L005AvatarStatus : DtmCommonPanel
    {
        /// <summary>
        /// Child panels are created on first need by ShowHidePanels and kept after that; Unload and
        /// DestroyLayout pass through to them only when they exist.
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;
        private DtmCommonPanel motorThermalCapacityPanel;
        /// <summary>
        /// Enable flags read from the presenter or SetInfo; only the value 1 shows the matching
        /// child panel, and any other value hides it.
        /// </summary>
        private ushort motorOverheatEnable;
        private ushort motorThermalCapcityEnable;
        /// <summary>
        /// Name tag labels in device order, so the label for device index 0 comes first; SetInfo's
        /// "NameTag" case searches this list by Tag.
        /// </summary>
        private List<System.Windows.Forms.Label> deviceNameTagControls;
        /// <summary>
        /// Format string for the motor image; UpdateMotorImage puts "SELECTED" or "DISABLED" into
        /// its placeholder.
        /// </summary>
        private string powerStatusImageFilePath;
        private bool powerStatus;
        /// <summary>
        /// Last PLC values received for D497 and D499, cached so gate2 and gate6 can be recomputed
        /// when a force mode changes without a new PLC value.
        /// </summary>
        private bool d497_Plc_On_Off_Status = false;
        private bool d499_Plc_On_Off_Status = false;

        public L005AvatarStatus()
        {
            InitializeComponent();
            // The list can only be built after InitializeComponent, because the labels are null
            // until then.
            deviceNameTagControls = new List<System.Windows.Forms.Label>()
                {labelDeviceNameTag1, labelDeviceNameTag2};
        }

        #region Public Methods

        public override void BuildLayout(string context)
        {
            // The base call runs first so that hmiPresenter and the other base state are ready
            // before this panel reads from it.
            base.BuildLayout(context);

            if (hmiPresenter != null)
            {
                // These unboxing casts need the presenter to return a boxed ushort; any other
                // boxed type throws InvalidCastException.
                motorOverheatEnable = (ushort)hmiPresenter.GetInfo("MotorOverheat");
                motorThermalCapcityEnable = (ushort)hmiPresenter.GetInfo("MotorThermalCapacity");

                AvatarStatus avatarStatus = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;

                if (avatarStatus != null)
                {
                    powerStatusImageFilePath = avatarStatus.AvatarImageFilePath;
                    // The motor image is drawn once here with powerStatus still false, so it shows
                    // the "DISABLED" variant until D88 arrives.
                    UpdateMotorImage();

                    // Name tags are filled only when there are at least two devices; with fewer,
                    // both labels keep their designer text and a null Tag, so later NameTag
                    // updates cannot find them by PMId.
                    if (avatarStatus.Devices.Count >= 2)
                    {
                        labelDeviceNameTag1.Text = avatarStatus.Devices[0].NameTag;
                        // The PMId is stored in Tag so that a later "NameTag" update can find its
                        // label without relying on position.
                        labelDeviceNameTag1.Tag = avatarStatus.Devices[0].PMId;
                        labelDeviceNameTag2.Text = avatarStatus.Devices[1].NameTag;
                        labelDeviceNameTag2.Tag = avatarStatus.Devices[1].PMId;
                    }
                }
            }

            // Runs even without a presenter; the flags then stay at their default 0 and both child
            // panels are hidden.
            ShowHidePanels();
        }

        public override void Unload()
        {
            // Child panels are unloaded before the base so they are released while this panel is
            // still loaded.
            if (motorOverheatPanel != null)
            {
                motorOverheatPanel.Unload();
            }

            if (motorThermalCapacityPanel != null)
            {
                motorThermalCapacityPanel.Unload();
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

            base.DestroyLayout();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            // The base sees every value first, before the thread check and the filters below.
            base.SetInfo(infoId, newValue);
            if (InvokeRequired)
            {
                // Calls from another thread are queued onto the UI thread and handled there, since
                // the controls may only be touched from the thread that owns them.
                BeginInvoke((MethodInvoker)delegate
                {
                    SetInfo(infoId, newValue);
                });
                return;
            }

            // Values that arrive before the window handle exists are dropped, as BeginInvoke and
            // control updates need a handle.
            if (!IsHandleCreated)
            {
                return;
            }

            // An empty id or a null value is ignored, so no case below has to handle null.
            if (string.IsNullOrEmpty(infoId) || newValue == null)
            {
                return;
            }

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
                    Device device = newValue as Device;
                    if (device == null)
                    {
                        return;
                    }
                    // Finds the label whose Tag equals the device's PMId; when no label carries
                    // that PMId the update is ignored.
                    System.Windows.Forms.Label lblNameTag = deviceNameTagControls.FirstOrDefault(control => Equals(control.Tag, device.PMId));
                    if (lblNameTag == null)
                    {
                        return;
                    }
                    lblNameTag.Text = device.NameTag;
                    break;
                case "D58":
                    lblIRMS.Text = newValue?.ToString();
                    break;
                case "DeviceStatus":
                    // Expects an object[] holding one List<StatusMessage> with exactly two
                    // entries, first for device 1 and second for device 2; any other shape is
                    // ignored and the labels keep their text.
                    object[] deviceStatusValues = newValue as object[];
                    if (deviceStatusValues == null || deviceStatusValues.Length != 1)
                    {
                        return;
                    }
                    List<StatusMessage> statusMessages = deviceStatusValues[0] as List<StatusMessage>;
                    if (statusMessages == null || statusMessages.Count != 2)
                    {
                        return;
                    }
                    device1Status1.Text = statusMessages[0].Line1;
                    device1Status2.Text = statusMessages[0].Line2;
                    // The device labels use AutoEllipsis, so the tooltip holds the full text when
                    // the label shortens it.
                    toolTip.SetToolTip(device1Status1, statusMessages[0].Line1);
                    toolTip.SetToolTip(device1Status2, statusMessages[0].Line2);
                    device2Status1.Text = statusMessages[1].Line1;
                    device2Status2.Text = statusMessages[1].Line2;
                    toolTip.SetToolTip(device2Status1, statusMessages[1].Line1);
                    toolTip.SetToolTip(device2Status2, statusMessages[1].Line2);
                    break;
                case "LineStatus":
                    object[] lineStatus = newValue as object[];
                    if (lineStatus == null || lineStatus.Length != 1)
                    {
                        return;
                    }
                    StatusMessage lineStatusMessage = lineStatus[0] as StatusMessage;
                    if (lineStatusMessage == null)
                    {
                        return;
                    }
                    lblElecLineStatus1.Text = lineStatusMessage.Line1;
                    // Only the label drops the "• " marker; the tooltip keeps the full line. For
                    // example, a Line2 of "• Overload" shows "Overload" on the label and "•
                    // Overload" in the tooltip.
                    lblElecLineStatus2.Text = lineStatusMessage.Line2.Replace("• ", string.Empty);
                    toolTip.SetToolTip(lblElecLineStatus1, lineStatusMessage.Line1);
                    toolTip.SetToolTip(lblElecLineStatus2, lineStatusMessage.Line2);
                    break;
                case "MotorStatus":
                    object[] motorStatus = newValue as object[];
                    if (motorStatus == null || motorStatus.Length != 1)
                    {
                        return;
                    }
                    StatusMessage motorStatusMessage = motorStatus[0] as StatusMessage;
                    if (motorStatusMessage == null)
                    {
                        return;
                    }
                    lblMotorStatus1.Text = motorStatusMessage.Line1;
                    lblMotorStatus2.Text = motorStatusMessage.Line2.Replace("• ", string.Empty);
                    toolTip.SetToolTip(lblMotorStatus1, motorStatusMessage.Line1);
                    toolTip.SetToolTip(lblMotorStatus2, motorStatusMessage.Line2);
                    break;
                case "D497":
                    // Gate updates need a bool and an online connection; offline values are
                    // ignored so the grey state set by UpdateButtonState stays.
                    if (!(newValue is bool) || !isOnline)
                    {
                        return;
                    }
                    d497_Plc_On_Off_Status = (bool)newValue;
                    gate1.Image = d497_Plc_On_Off_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    // gate2 is green when toggle 1 is On, or when it is Off and the cached D497 is
                    // true; any other toggle value shows grey. For example, toggle Off with D497
                    // false gives grey.
                    gate2.Image = stateToggleButton1.StateToggleButtonValue == ToggleState.On ? Properties.Resources.green_tag :
                        (stateToggleButton1.StateToggleButtonValue == ToggleState.Off && d497_Plc_On_Off_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag);
                    break;
                case "D499":
                    if (!(newValue is bool) || !isOnline)
                    {
                        return;
                    }
                    d499_Plc_On_Off_Status= (bool)newValue;
                    // Same rule as D497, with toggle 3 and the cached D499 deciding gate6.
                    gate5.Image = d499_Plc_On_Off_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    gate6.Image = stateToggleButton3.StateToggleButtonValue == ToggleState.On ? Properties.Resources.green_tag :
                        (stateToggleButton3.StateToggleButtonValue == ToggleState.Off && d499_Plc_On_Off_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag);
                    break;
                case "D770":
                    if (!(newValue is bool) || !isOnline)
                    {
                        return;
                    }
                    gate3.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    break;
                case "D510":
                    if (!(newValue is bool) || !isOnline)
                    {
                        return;
                    }
                    gate4.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    break;
                case "D511":
                    if (!(newValue is bool) || !isOnline)
                    {
                        return;
                    }
                    gate8.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    break;
                case "D775":
                    if (!(newValue is bool) || !isOnline)
                    {
                        return;
                    }
                    // D775 writes gate3 just like D770, so gate3 shows whichever of the two
                    // arrived last.
                    gate3.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    break;
                case "D777":
                    if (!(newValue is bool) || !isOnline)
                    {
                        return;
                    }
                    gate7.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    break;
                case "D88":
                    // Unlike the gate ids, D88 is accepted while offline, and it redraws the motor
                    // image right away.
                    if (!(newValue is bool))
                    {
                        return;
                    }
                    powerStatus = (bool)newValue;
                    UpdateMotorImage();
                    break;
                case "FORCEMODE1":
                    if (!(newValue is ToggleState) || !isOnline)
                    {
                        return;
                    }
                    // The value is turned into its name and parsed back into a ToggleState before
                    // it is assigned to the button.
                    stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    // gate2 is recomputed here as well, because its colour depends on toggle 1 and
                    // not only on D497.
                    gate2.Image = stateToggleButton1.StateToggleButtonValue == ToggleState.On ? Properties.Resources.green_tag :
                        (stateToggleButton1.StateToggleButtonValue == ToggleState.Off && d497_Plc_On_Off_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag);
                    break;
                case "FORCEMODE2":
                    if (!(newValue is ToggleState) || !isOnline)
                    {
                        return;
                    }
                    stateToggleButton3.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    // Same recomputation for gate6, using toggle 3 and the cached D499.
                    gate6.Image = stateToggleButton3.StateToggleButtonValue == ToggleState.On ? Properties.Resources.green_tag :
                        (stateToggleButton3.StateToggleButtonValue == ToggleState.Off && d499_Plc_On_Off_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag);
                    break;
                case "FORCEMODE3":
                    if (!(newValue is ToggleState) || !isOnline)
                    {
                        return;
                    }
                    stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    break;
                case "FORCEMODE4":
                    if (!(newValue is ToggleState) || !isOnline)
                    {
                        return;
                    }
                    stateToggleButton4.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    break;
                case "VoltagePresence":
                    if (!(newValue is bool))
                    {
                        return;
                    }
                    // True shows the ok image and false the critical image.
                    deviceStatus.Image = ((bool)newValue) ? Properties.Resources.ok_unselected : Properties.Resources.critical;
                    break;
                case "D527":
                    lblStatusGroup.Text = newValue?.ToString();
                    break;
                case "SafeStopStatus":
                    labelSafeStopStatus.Text = newValue?.ToString();
                    break;
                case "DeviceFaultStatusIndication":
                    if (!(newValue is bool) || !isOnline)
                    {
                        return;
                    }
                    // Shows or hides the fault label; the designer colours it red.
                    lblDeviceFaultStatus.Visible = (bool)newValue;
                    break;
                default:
                    base.SetInfo(infoId, newValue);
                    break;
            }
        }

        public override void SetAllowModificationValue(bool allowModification)
        {
            // Button state depends on both modification rights and the online flag, so it is
            // refreshed whenever either one changes.
            base.SetAllowModificationValue(allowModification);

            UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);

            UpdateButtonState();
        }

        private void UpdateButtonState()
        {
            // Can be called from a non-UI thread through the two overrides above, so the work is
            // queued onto the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate
                {
                    UpdateButtonState();
                });
                return;
            }

            // A toggle is usable only when modification is allowed and the panel is online.
            stateToggleButton1.Enabled = AllowModification && isOnline;
            stateToggleButton2.Enabled = AllowModification && isOnline;
            stateToggleButton3.Enabled = AllowModification && isOnline;
            stateToggleButton4.Enabled = AllowModification && isOnline;

            // When offline, all shown state is reset: toggles to Off, every gate grey and the
            // motor image back to the "DISABLED" variant.
            if (!isOnline)
            {
                stateToggleButton1.StateToggleButtonValue = ToggleState.Off;
                stateToggleButton2.StateToggleButtonValue = ToggleState.Off;
                stateToggleButton3.StateToggleButtonValue = ToggleState.Off;
                stateToggleButton4.StateToggleButtonValue = ToggleState.Off;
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

        private void UpdateMotorImage()
        {
            // Nothing is drawn until BuildLayout has stored a path. As an example, a path of
            // "motor_{0}.png" becomes "motor_SELECTED.png" when powerStatus is true.
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
            {
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        private void StateToggleButton1_OnClick(object sender, ForceCommandEventArgs e)
        {
            // A click with no event args sends nothing; otherwise the button's command goes to the
            // presenter as the named action.
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceSwicth1Command", e.Command);
            }
        }

        private void StateToggleButton2_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceSwicth2Command", e.Command);
            }
        }
        private void StateToggleButton3_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Toggle 3 sends the "ExecuteForceSwicth1Status" action, while toggle 1 sends
                // "ExecuteForceSwicth1Command".
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceSwicth1Status", e.Command);
            }
        }

        private void StateToggleButton4_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceSwicth2Status", e.Command);
            }
        }
        private void ShowHidePanels()
        {
            // Visibility follows the flags on every call, but a hidden child panel is kept and not
            // unloaded.
            pnlMotorOverheat.Visible = (motorOverheatEnable == 1);
            pnlMotorThermalCapacity.Visible = (motorThermalCapcityEnable == 1);

            if (motorOverheatEnable == 1)
            {
                // The child panel is fetched by name and added to its host only once; later calls
                // reuse it.
                if (motorOverheatPanel == null)
                {
                    motorOverheatPanel = GetPanel("L005MotorOverheatPanel") as DtmCommonPanel;
                    motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    pnlMotorOverheat.Controls.Add(motorOverheatPanel);
                }
                // Owner and data source are set again on each call, so a change of CLIENT_OWNER_ID
                // on this panel reaches the child before it is rebuilt.
                motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                // The child is rebuilt on every call while its flag is 1, including repeated
                // SetInfo updates that carry the same value.
                motorOverheatPanel.BuildLayout(String.Empty);
            }

            if (motorThermalCapcityEnable == 1)
            {
                if (motorThermalCapacityPanel == null)
                {
                    // Same lazy creation for the thermal capacity panel, which is bound to the
                    // "Diagnostic.MotorThermalCapacity" data source.
                    motorThermalCapacityPanel = GetPanel("L005MotorThermalCapacityPanel") as DtmCommonPanel;
                    motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                    pnlMotorThermalCapacity.Controls.Add(motorThermalCapacityPanel);
                }
                motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                motorThermalCapacityPanel.BuildLayout(String.Empty);
            }
        }
        #endregion
    }
}
