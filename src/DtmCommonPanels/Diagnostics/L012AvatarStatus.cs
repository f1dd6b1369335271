/*
 * Shows live diagnostic status for a motor driven by two devices: device name tags, status text,
 * gate indicator images, a motor power image, and four force-mode toggle buttons. BuildLayout
 * pulls the starting values from hmiPresenter, and SetInfo then applies pushed updates by info id
 * after moving each call onto the UI thread. Gate bits reach their picture boxes through
 * bitAttributeIdMappings. The indicators gate2 and gate6 are worked out from a toggle state
 * together with the remembered D347 or D348 bit. When the panel goes offline, the toggles and
 * indicators are reset. Two optional child panels are created on demand and receive this panel's
 * Unload and DestroyLayout calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarneVik.CustomControls;
using GarneVik.src.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Diagnostics;

namespace DtmCommonPanels.Diagnostics
{
    public partial class L012AvatarStatus : DtmCommonPanel
    {
        /// <summary>
        /// Child panels are created in ShowHidePanels the first time their enable flag equals 1 and
        /// stay null until then, which is why Unload and DestroyLayout check them first.
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;
        private DtmCommonPanel motorThermalCapacityPanel;
        /// <summary>
        /// Only the value 1 shows the matching container and builds its child panel; any other
        /// value hides it. These are set by BuildLayout and by the MotorOverheat and
        /// MotorThermalCapacity updates.
        /// </summary>
        private ushort motorOverheatEnable;
        private ushort motorThermalCapcityEnable;
        /// <summary>
        /// The labels are in device order, and each label's Tag holds its device's PMId. NameTag
        /// updates use that Tag to find which label to change.
        /// </summary>
        private List<Label> deviceNameTagControls;
        /// <summary>
        /// A format string with one placeholder, which UpdateMotorImage fills with SELECTED or
        /// DISABLED.
        /// </summary>
        private string powerStatusImageFilePath;
        private bool powerStatus;
        /// <summary>
        /// The last known D347 and D348 values are kept so that gate2 and gate6 can be recomputed
        /// when either the bit or its toggle state changes.
        /// </summary>
        private bool d347_RunFwdLowSpeed_Cmd;
        private bool d348_RunFwdHighSpeed_Cmd;

        /// <summary>
        /// Maps an info id to the suffix of a gate picture box name; for example, an update for
        /// D810 sets gate3. The same entries are used to turn every gate grey when the panel goes
        /// offline.
        /// </summary>
        private Dictionary<string, string> bitAttributeIdMappings = new Dictionary<string, string>
        {
            { "D347", "1" },
            { "D348", "5" },
            { "D810", "3" },
            { "D812", "7" },
            { "D349", "4" },
            { "D350", "8" }
        };

        public L012AvatarStatus()
        {
            // The list has to be built after InitializeComponent, because until then the label
            // fields are still null.
            InitializeComponent();
            deviceNameTagControls = new List<Label>
            {
                labelDeviceNameTag1,
                labelDeviceNameTag2
            };
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            if (hmiPresenter != null)
            {
                // These casts unbox directly, so the presenter must return a boxed ushort for
                // these ids.
                motorOverheatEnable = (ushort)hmiPresenter.GetInfo("MotorOverheat");
                motorThermalCapcityEnable = (ushort)hmiPresenter.GetInfo("MotorThermalCapacity");

                // If no AvatarStatus comes back, the image path stays empty, so UpdateMotorImage
                // does nothing and the labels keep their designer text.
                var toSource = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;
                if (toSource != null)
                {
                    powerStatusImageFilePath = toSource.AvatarImageFilePath;
                    UpdateMotorImage();
                    // Only the first two devices are shown. With fewer than two, no label gets a
                    // PMId tag, so later NameTag updates find no label to change.
                    if (toSource.Devices.Count >= 2)
                    {
                        labelDeviceNameTag1.Text = toSource.Devices[0].NameTag;
                        labelDeviceNameTag1.Tag = toSource.Devices[0].PMId;
                        labelDeviceNameTag2.Text = toSource.Devices[1].NameTag;
                        labelDeviceNameTag2.Tag = toSource.Devices[1].PMId;
                    }
                }
            }

            // This runs even without a presenter; both flags then stay 0, so both containers are
            // hidden.
            ShowHidePanels();
        }

        public override void Unload()
        {
            // The child panels are unloaded before this panel's own base unload.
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

        /// <summary>
        /// The base method runs first on the calling thread; when the call is posted to the UI
        /// thread below, the re-entry runs it again there.
        /// </summary>
        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);

            // Controls may only be touched on the UI thread, so the call is posted with
            // BeginInvoke and returns without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetInfo(infoId, newValue)));
                return;
            }

            // Updates that arrive before the window handle exists are dropped rather than queued.
            if (!IsHandleCreated) return;

            // Gate ids are handled before the null check below, so a null value still reaches
            // UpdateGateImages, which ignores anything that is not a bool.
            if (bitAttributeIdMappings.Any(x => x.Key.Equals(infoId)))
            {
                UpdateGateImages(bitAttributeIdMappings[infoId], newValue);
            }

            if (string.IsNullOrEmpty(infoId) || newValue == null) return;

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
                    var tdevice = newValue as Device;
                    if (tdevice == null) break;
                    // The static object.Equals is used, so a null Tag does not throw and boxed
                    // PMId values are compared by value.
                    var control = deviceNameTagControls.FirstOrDefault(control1 => Equals(control1.Tag, tdevice.PMId));
                    if (control == null) break;
                    control.Text = tdevice.NameTag;
                    break;
                case "D58":
                    lblIRMS.Text = newValue?.ToString();
                    break;
                case "DeviceStatus":
                    var deviceStatuses = newValue as object[];
                    // Device status arrives as a one-element array that wraps a list of exactly
                    // two messages, one per device. Any other shape is ignored.
                    if (deviceStatuses == null || deviceStatuses.Length != 1) break;
                    var deviceStatusList = deviceStatuses[0] as List<StatusMessage>;
                    if (deviceStatusList == null || deviceStatusList.Count != 2) break;

                    device1Status1.Text = deviceStatusList[0].Line1;
                    device1Status2.Text = deviceStatusList[0].Line2;
                    toolTip.SetToolTip(device1Status1, deviceStatusList[0].Line1);
                    toolTip.SetToolTip(device1Status2, deviceStatusList[0].Line2);

                    device2Status1.Text = deviceStatusList[1].Line1;
                    device2Status2.Text = deviceStatusList[1].Line2;
                    toolTip.SetToolTip(device2Status1, deviceStatusList[1].Line1);
                    toolTip.SetToolTip(device2Status2, deviceStatusList[1].Line2);
                    break;
                case "LineStatus":
                    var lineStatuses = newValue as object[];
                    if (lineStatuses == null || lineStatuses.Length != 1) break;
                    var lineStatus = lineStatuses[0] as StatusMessage;
                    if (lineStatus == null) break;

                    lblElecLineStatus1.Text = lineStatus.Line1;
                    // The label shows Line2 with the bullet-and-space prefix removed, while the
                    // tooltip keeps the full text.
                    lblElecLineStatus2.Text = lineStatus.Line2.Replace("• ", string.Empty);
                    toolTip.SetToolTip(lblElecLineStatus1, lineStatus.Line1);
                    toolTip.SetToolTip(lblElecLineStatus2, lineStatus.Line2);
                    break;
                case "MotorStatus":
                    var motorStatuses = newValue as object[];
                    if (motorStatuses == null || motorStatuses.Length != 1) break;
                    var motorStatus = motorStatuses[0] as StatusMessage;
                    if (motorStatus == null) break;

                    lblMotorStatus1.Text = motorStatus.Line1;
                    lblMotorStatus2.Text = motorStatus.Line2.Replace("• ", string.Empty);
                    toolTip.SetToolTip(lblMotorStatus1, motorStatus.Line1);
                    toolTip.SetToolTip(lblMotorStatus2, motorStatus.Line2);
                    break;
                case "D88":
                    if (!(newValue is bool)) break;
                    powerStatus = (bool)newValue;
                    UpdateMotorImage();
                    break;
                case "FORCEMODE1":
                    // Force-mode updates are ignored while offline, so the toggles keep the
                    // Unknown state set by UpdateButtonState.
                    if (!(newValue is ToggleState) || !isOnline) break;
                    stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    // gate2 is green when toggle 1 is OFF, or when it is Unknown and D347 is set.
                    // Every other combination gives grey.
                    gate2.Image = stateToggleButton1.StateToggleButtonValue == ToggleState.OFF
                        ? Resources.green_tag : (stateToggleButton1.StateToggleButtonValue == ToggleState.Unknown && d347_RunFwdLowSpeed_Cmd) 
                        ? Resources.green_tag : Resources.grey_tag;
                    break;
                case "FORCEMODE2":
                    if (!(newValue is ToggleState) || !isOnline) break;
                    stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    break;
                case "FORCEMODE3":
                    if (!(newValue is ToggleState) || !isOnline) break;
                    stateToggleButton3.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    // Same rule as gate2, using toggle 3 and the D348 bit.
                    gate6.Image = stateToggleButton3.StateToggleButtonValue == ToggleState.OFF
                        ? Resources.green_tag : (stateToggleButton3.StateToggleButtonValue == ToggleState.Unknown && d348_RunFwdHighSpeed_Cmd) 
                        ? Resources.green_tag : Resources.grey_tag;
                    break;
                case "FORCEMODE4":
                    if (!(newValue is ToggleState) || !isOnline) break;
                    stateToggleButton4.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    break;
                case "VoltagePresence":
                    if (!(newValue is bool)) break;
                    // true shows the ok image and false shows the critical image; non-bool values
                    // leave the image as it is.
                    deviceStatus.Image = ((bool)newValue) ? Resources.ok_unselected : Resources.critical;
                    break;
                case "D527":
                    lblStatusGroup.Text = newValue?.ToString();
                    break;
                case "SafeStopStatus":
                    labelSafeStopStatus.Text = newValue?.ToString();
                    break;
                case "DeviceFaultStatusIndication":
                    // The fault label's visibility changes only while online.
                    if (!(newValue is bool) || !isOnline) break;
                    lblDeviceFaultStatus.Visible = (bool)newValue;
                    break;
                default:
                    base.SetInfo(infoId, newValue);
                    break;
            }
        }

        /// <summary>
        /// The toggle buttons depend on both the modification permission and the online state, so a
        /// change to either one recomputes them.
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

        /// <summary>
        /// Only bool values take effect. While offline only false is accepted, so a gate can be
        /// cleared but not lit. The picture box is found by a recursive name search, and a missing
        /// control is skipped.
        /// </summary>
        private void UpdateGateImages(string gateNameSuffix, object newValue)
        {
            if (newValue is bool && (isOnline || !(bool)newValue))
            {
                var control = Controls.Find(string.Format("gate{0}", gateNameSuffix), true)?.FirstOrDefault();
                var pictureBox = control as PictureBox;
                if (pictureBox != null)
                {
                    pictureBox.Image = ((bool)newValue) ? Resources.green_tag : Resources.grey_tag;
                    // Suffixes 1 and 5 come from D347 and D348, so they also store the bit and
                    // recompute the derived gate2 or gate6.
                    if ("1".Equals(gateNameSuffix))
                    {
                        d347_RunFwdLowSpeed_Cmd = (bool)newValue;
                        gate2.Image = stateToggleButton1.StateToggleButtonValue == ToggleState.OFF
                            ? Resources.green_tag : (stateToggleButton1.StateToggleButtonValue == ToggleState.Unknown && d347_RunFwdLowSpeed_Cmd ) 
                            ? Resources.green_tag : Resources.grey_tag;
                    }
                    else if ("5".Equals(gateNameSuffix))
                    {
                        d348_RunFwdHighSpeed_Cmd = (bool)newValue;
                        gate6.Image = stateToggleButton3.StateToggleButtonValue == ToggleState.OFF
                            ? Resources.green_tag : (stateToggleButton3.StateToggleButtonValue == ToggleState.Unknown && d348_RunFwdHighSpeed_Cmd) 
                            ? Resources.green_tag : Resources.grey_tag;
                    }
                }
            }
        }

        private void UpdateButtonState()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => UpdateButtonState()));
                return;
            }

            // Each button is enabled only when modification is allowed and the panel is online.
            stateToggleButton1.Enabled = AllowModification && isOnline;
            stateToggleButton2.Enabled = AllowModification && isOnline;
            stateToggleButton3.Enabled = AllowModification && isOnline;
            stateToggleButton4.Enabled = AllowModification && isOnline;
            // The toggles are set to Unknown before the gates are cleared. Clearing gate1 to false
            // therefore recomputes gate2 as Unknown with D347 false, which gives grey; gate6 works
            // the same way through gate5. The motor is then shown as unpowered.
            if (!isOnline)
            {
                stateToggleButton1.StateToggleButtonValue = ToggleState.Unknown;
                stateToggleButton2.StateToggleButtonValue = ToggleState.Unknown;
                stateToggleButton3.StateToggleButtonValue = ToggleState.Unknown;
                stateToggleButton4.StateToggleButtonValue = ToggleState.Unknown;
                bitAttributeIdMappings.ToList().ForEach(infoId => UpdateGateImages(infoId.Value, false));

                powerStatus = false;
                UpdateMotorImage();
            }
        }

        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
            {
                // The placeholder becomes SELECTED when powerStatus is true and DISABLED
                // otherwise.
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        /// <summary>
        /// Each toggle sends its own action name with the command from the event arguments, and
        /// null arguments send nothing. Buttons 1 and 3 send the command actions; buttons 2 and 4
        /// send the status actions.
        /// </summary>
        private void StateToggleButton1_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceLowSpeedCommand", e.Command);
            }
        }

        private void StateToggleButton2_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceLowSpeedStatus", e.Command);
            }
        }

        private void StateToggleButton3_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceHighSpeedCommand", e.Command);
            }
        }

        private void StateToggleButton4_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceHighSpeedStatus", e.Command);
            }
        }

        private void ShowHidePanels()
        {
            // Each container is visible only while its flag equals 1.
            pnlMotorOverheat.Visible = motorOverheatEnable == 1;
            pnlMotorThermalCapacity.Visible = motorThermalCapcityEnable == 1;
            if (motorOverheatEnable == 1)
            {
                // The child is created and added to its container only once. Its properties are
                // reapplied and BuildLayout is called on every pass where the flag is 1, so each
                // repeated MotorOverheat value of 1 rebuilds it.
                if (motorOverheatPanel == null)
                {
                    motorOverheatPanel = GetPanel("L012MotorOverheatPanel") as DtmCommonPanel;
                    motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    pnlMotorOverheat.Controls.Add(motorOverheatPanel);
                }
                motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                motorOverheatPanel.BuildLayout(string.Empty);
            }
            // Same create-once, rebuild-every-time pattern as above, for the thermal capacity
            // child panel.
            if (motorThermalCapcityEnable == 1)
            {
                if (motorThermalCapacityPanel == null)
                {
                    motorThermalCapacityPanel = GetPanel("L012MotorThermalCapacityPanel") as DtmCommonPanel;
                    motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                    pnlMotorThermalCapacity.Controls.Add(motorThermalCapacityPanel);
                }
                motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                motorThermalCapacityPanel.BuildLayout(string.Empty);
            }
        }
    }
}
