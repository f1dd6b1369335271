/*
 * Shows a diagnostic status view with four named devices, gate indicator images, a motor image,
 * electrical line and motor status text, and six force toggle buttons. BuildLayout reads the
 * starting settings and device list from the presenter and fills the name tags. It also hosts the
 * PV status and predictive alarms child panels, and shows the motor overheat and thermal capacity
 * child panels only when they are enabled. SetInfo takes pushed values by id, moves them onto the
 * UI thread and updates gates, labels, tooltips, toggles and images. The enable flags, the two run
 * command flags and the power flag are kept between calls so that later updates can combine them.
 * UpdateButtonState ties the toggles to modification permission and online state and greys
 * everything when offline, while toggle clicks send force requests through the presenter.
 */
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.UIPresenter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// L010AvatarStatus.
    /// </summary>
    public partial class L010AvatarStatus : DtmCommonPanel
    {
        #region Member Variables

        /// <summary>
        /// Motor overheat panel.
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;

        /// <summary>
        /// Motor thermal capacity panel.
        /// </summary>
        private DtmCommonPanel motorThermalCapacityPanel;

        /// <summary>
        /// Power Status panel.
        /// </summary>
        private DtmCommonPanel pvStatusPanel;

        /// <summary>
        /// Child panel placed at the right side of panel1; it stays null when the factory does not
        /// return a PredictiveAlarmsStatus, and every later use checks for that.
        /// </summary>
        private DtmCommonPanel predictiveAlarmsPanel;

        /// <summary>
        /// The bit attribute identifier mappings.
        /// </summary>
        private Dictionary<string, string> bitAttributeIdMappings = new Dictionary<string, string>
        {
            { "D70", "1" },{ "D71", "5" },{ "D770", "3"},{ "D84", "4" },{ "D90", "8" },
            { "D814", "9" },{ "D640", "10" },{ "D816", "11"},{ "D641", "12" },
            { "D877", "7" },
        };

        /// <summary>
        /// Motor overheat.
        /// </summary>
        private ushort motorOverheatEnable;

        /// <summary>
        /// Motor thermal capacity.
        /// </summary>
        private ushort motorThermalCapcityEnable;

        /// <summary>
        /// The four device name labels, in the same order as the first four devices, searched by
        /// Tag when a NameTag update arrives.
        /// </summary>
        private List<Label> deviceNameTagControls;

        /// <summary>
        /// Composite format string for the motor picture; UpdateMotorImage fills its "{0}" slot,
        /// and an empty or null value means the motor image is never set.
        /// </summary>
        private string powerStatusImageFilePath;
        /// <summary>
        /// Last known power flag from the D88 update; it picks between the SELECTED and DISABLED
        /// motor images and is cleared when the panel goes offline.
        /// </summary>
        private bool powerStatus;
        /// <summary>
        /// Last value seen for "D70" (gate1), kept so that gate2 can still be drawn green while
        /// toggle 1 is off.
        /// </summary>
        private bool d70_RunFwdCmd_Status;
        /// <summary>
        /// Last value seen for "D71" (gate5), kept so that gate6 can still be drawn green while
        /// toggle 3 is off.
        /// </summary>
        private bool d71_RunRevCmd_Status;
        #endregion Member Variables

        #region Constructor
        /// <summary>
        /// Builds the designer controls first, because the label list below captures references to
        /// controls that InitializeComponent creates.
        /// </summary>
        public L010AvatarStatus()
        {
            InitializeComponent();
            deviceNameTagControls = new List<Label>() { this.labelDeviceNameTag1, this.labelDeviceNameTag2, this.labelDeviceNameTag3, this.labelDeviceNameTag4 };
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads the initial enable flags, motor image path and device names from the presenter,
        /// adds and builds the two fixed child panels, then shows or hides the optional motor
        /// panels.
        /// </summary>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            // Without a presenter, the enable flags stay at 0 and the name tags keep their
            // designer text, so ShowHidePanels ends up hiding both optional panels.
            if (hmiPresenter != null)
            {
                // The presenter must return these values as boxed ushort; the unboxing cast throws
                // if the value is boxed as any other numeric type, such as int.
                this.motorOverheatEnable = (ushort)hmiPresenter.GetInfo("MotorOverheat");
                this.motorThermalCapcityEnable = (ushort)hmiPresenter.GetInfo("MotorThermalCapacity");
                // Any result other than an AvatarStatus gives null here, which skips both the
                // motor image and the name tags.
                var deviceCollection = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;
                if (deviceCollection != null)
                {
                    this.powerStatusImageFilePath = deviceCollection.AvatarImageFilePath;
                    // powerStatus is still false at this point, so the first image drawn is the
                    // DISABLED variant.
                    UpdateMotorImage();
                    // Fewer than four devices leaves all four labels unchanged; with more than
                    // four, only the first four are shown. Each label's Tag gets the device PMId
                    // so that a later NameTag update can find the right label.
                    if (deviceCollection.Devices.Count >= 4)
                    {
                        this.labelDeviceNameTag1.Text = deviceCollection.Devices[0].NameTag;
                        this.labelDeviceNameTag1.Tag = deviceCollection.Devices[0].PMId;
                        this.labelDeviceNameTag2.Text = deviceCollection.Devices[1].NameTag;
                        this.labelDeviceNameTag2.Tag = deviceCollection.Devices[1].PMId;
                        this.labelDeviceNameTag3.Text = deviceCollection.Devices[2].NameTag;
                        this.labelDeviceNameTag3.Tag = deviceCollection.Devices[2].PMId;
                        this.labelDeviceNameTag4.Text = deviceCollection.Devices[3].NameTag;
                        this.labelDeviceNameTag4.Tag = deviceCollection.Devices[3].PMId;
                    }
                }
            }
            // The result is null unless the factory returns a PVStatus, and in that case the block
            // is skipped.
            pvStatusPanel = GetPanel("PVStatusPanel") as PVStatus;
            if (pvStatusPanel != null)
            {
                // The child gets the same owner and data source ids as this panel, so it reads
                // from the same source; these are set before its BuildLayout runs.
                pvStatusPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                pvStatusPanel.SetPropertyValue("DATA_SOURCE_ID", GetPropertyValue("DATA_SOURCE_ID"), true);
                // The two child panels sit side by side in panel1, at x = 5 and x = 500.
                pvStatusPanel.Location = new Point(5, 2);
                this.panel1.Controls.Add(pvStatusPanel);
                pvStatusPanel.BuildLayout(string.Empty);
            }

            predictiveAlarmsPanel = GetPanel("PredictiveAlarmsStatusPanel") as PredictiveAlarmsStatus;
            if (predictiveAlarmsPanel != null)
            {
                predictiveAlarmsPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                predictiveAlarmsPanel.SetPropertyValue("DATA_SOURCE_ID", GetPropertyValue("DATA_SOURCE_ID"), true);
                predictiveAlarmsPanel.Location = new Point(500, 2);
                this.panel1.Controls.Add(predictiveAlarmsPanel);
                predictiveAlarmsPanel.BuildLayout(string.Empty);
            }          

            // Runs after the enable flags above have been read, so it creates and builds only the
            // motor panels whose flag equals 1.
            ShowHidePanels();
        }

        /// <summary>
        /// Unloads every child panel that was created before unloading this panel. The motor panels
        /// are null when their flag was never 1, which is why each one is checked.
        /// </summary>
        public override void Unload()
        {
            if (this.motorOverheatPanel != null)
            {
                this.motorOverheatPanel.Unload();
            }

            if (this.motorThermalCapacityPanel != null)
            {
                this.motorThermalCapacityPanel.Unload();
            }
            if (pvStatusPanel != null)
            {
                pvStatusPanel.Unload();
            }
            if (predictiveAlarmsPanel != null)
            {
                predictiveAlarmsPanel.Unload();
            }

            // The base unload runs last, after all children have been unloaded.
            base.Unload();
        }

        /// <summary>
        /// Same order as Unload: child layouts are destroyed first and the base layout last, with
        /// children that were never created skipped.
        /// </summary>
        public override void DestroyLayout()
        {
            if (this.motorOverheatPanel != null)
            {
                this.motorOverheatPanel.DestroyLayout();
            }

            if (this.motorThermalCapacityPanel != null)
            {
                this.motorThermalCapacityPanel.DestroyLayout();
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
        /// Receives a pushed value by id and routes it to the matching display update. Ids that no
        /// case below handles go to the default branch.
        /// </summary>
        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);

            // On a worker thread the call is queued to the UI thread and then returns; the queued
            // call runs this method again and takes the else branch.
            if (InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.SetInfo(infoId, newValue);
                }));
            }
            else
            {
                // Updates that arrive before the window handle exists are dropped here, and none
                // of them are stored for later.
                if (IsHandleCreated)
                {
                    // A mapped id first repaints its gate. Because no case in the switch handles
                    // these ids, the same id then reaches the default branch.
                    if (this.bitAttributeIdMappings.Any(x => x.Key.Equals(infoId)))
                    {
                        this.UpdateGateImages(this.bitAttributeIdMappings[infoId], newValue);
                    }

                    // A null value or an empty id skips the whole switch, so a null can never
                    // clear a label.
                    if (!string.IsNullOrEmpty(infoId) && newValue != null)
                    {
                        switch (infoId)
                        {
                            // As in BuildLayout, the value must be a boxed ushort. Only the value
                            // 1 shows the panel; for example, 0 or 2 hides it.
                            case "MotorOverheat":
                                this.motorOverheatEnable = (ushort)newValue;
                                this.ShowHidePanels();
                                break;
                            case "MotorThermalCapacity":
                                this.motorThermalCapcityEnable = (ushort)newValue;
                                this.ShowHidePanels();
                                break;
                            // Finds the label whose Tag matches the device PMId set in
                            // BuildLayout, using value equality on the boxed ids. An unknown PMId,
                            // or a value that is not a Device, is ignored.
                            case "NameTag":
                                var device = newValue as Device;
                                if (device != null)
                                {
                                    var deviceControl = deviceNameTagControls.FirstOrDefault(control => Equals(control.Tag, device.PMId));
                                    if (deviceControl != null)
                                    {
                                        deviceControl.Text = device.NameTag;
                                    }
                                }
                                break;
                            // Shows the value's text as is, with no formatting or units added.
                            case "D58":
                                this.lblIRMS.Text = newValue?.ToString();
                                break;
                            // Expects an object[] holding exactly one element, which must be a
                            // List of StatusMessage with exactly four items. Item i fills the two
                            // labels and tooltips of device i+1. Any other shape leaves all labels
                            // unchanged.
                            case "DeviceStatus":
                                var valueList = (newValue as object[]);
                                if (valueList != null && valueList.Length == 1)
                                {
                                    var statusMessage = valueList[0] as List<DtmCommonShared.Diagnostics.StatusMessage>;
                                    if (statusMessage != null && statusMessage.Count == 4)
                                    {
                                        this.device1Status1.Text = statusMessage[0].Line1;
                                        this.device1Status2.Text = statusMessage[0].Line2;
                                        this.toolTip.SetToolTip(this.device1Status1, statusMessage[0].Line1);
                                        this.toolTip.SetToolTip(this.device1Status2, statusMessage[0].Line2);
                                        this.device2Status1.Text = statusMessage[1].Line1;
                                        this.device2Status2.Text = statusMessage[1].Line2;
                                        this.toolTip.SetToolTip(this.device2Status1, statusMessage[1].Line1);
                                        this.toolTip.SetToolTip(this.device2Status2, statusMessage[1].Line2);
                                        this.device3Status1.Text = statusMessage[2].Line1;
                                        this.device3Status2.Text = statusMessage[2].Line2;
                                        this.toolTip.SetToolTip(this.device3Status1, statusMessage[2].Line1);
                                        this.toolTip.SetToolTip(this.device3Status2, statusMessage[2].Line2);
                                        this.device4Status1.Text = statusMessage[3].Line1;
                                        this.device4Status2.Text = statusMessage[3].Line2;
                                        this.toolTip.SetToolTip(this.device4Status1, statusMessage[3].Line1);
                                        this.toolTip.SetToolTip(this.device4Status2, statusMessage[3].Line2);
                                    }
                                }
                                break;
                            // Expects an object[] holding exactly one StatusMessage; any other
                            // shape is ignored.
                            case "LineStatus":
                                var valueLineStatus = (newValue as object[]);
                                if (valueLineStatus != null && valueLineStatus.Length == 1)
                                {
                                    var line_1_Text = valueLineStatus[0] as DtmCommonShared.Diagnostics.StatusMessage;
                                    if (line_1_Text != null)
                                    {
                                        this.lblElecLineStatus1.Text = line_1_Text.Line1;
                                        // The label drops every "• " sequence from Line2, so "•
                                        // Supply ok" shows as "Supply ok", while the tooltip keeps
                                        // the original text.
                                        this.lblElecLineStatus2.Text = line_1_Text.Line2.Replace("• ", string.Empty);

                                        this.toolTip.SetToolTip(this.lblElecLineStatus1, line_1_Text.Line1);
                                        this.toolTip.SetToolTip(this.lblElecLineStatus2, line_1_Text.Line2);
                                    }
                                }
                                break;
                            // Same shape and bullet handling as LineStatus, applied to the motor
                            // status labels.
                            case "MotorStatus":
                                var valueMotorStatus = (newValue as object[]);
                                if (valueMotorStatus != null && valueMotorStatus.Length == 1)
                                {
                                    var motor_Status = valueMotorStatus[0] as DtmCommonShared.Diagnostics.StatusMessage;
                                    if (motor_Status != null)
                                    {
                                        this.lblMotorStatus1.Text = motor_Status.Line1;
                                        this.lblMotorStatus2.Text = motor_Status.Line2.Replace("• ", string.Empty);

                                        this.toolTip.SetToolTip(this.lblMotorStatus1, motor_Status.Line1);
                                        this.toolTip.SetToolTip(this.lblMotorStatus2, motor_Status.Line2);
                                    }
                                }
                                break;
                            // Only a bool value is accepted; it is stored so that later redraws,
                            // including the one done when going offline, use the latest state.
                            case "D88":
                                if (newValue is bool)
                                {
                                    this.powerStatus = (bool)newValue;
                                    UpdateMotorImage();
                                }
                                break;
                            // Updates are accepted only while online, because going offline forces
                            // every toggle to off. gate2 is green when toggle 1 is on, or when it
                            // is off and the D70 flag is true. For example, off with D70 false
                            // gives grey.
                            case "FORCEMODE1":
                                if (newValue is ToggleState && isOnline)
                                {
                                    // The value is already a ToggleState; parsing its name returns
                                    // the same enum member.
                                    this.stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                    this.gate2.Image = stateToggleButton1.StateToggleButtonValue == ToggleState.Toggle_ON ? Resources.green_tag : stateToggleButton1.StateToggleButtonValue == ToggleState.Toggle_OFF && d70_RunFwdCmd_Status ? Resources.green_tag : Resources.grey_tag;
                                }
                                break;
                            // Toggles 2, 4, 5 and 6 only change their displayed state, because no
                            // gate image depends on them.
                            case "FORCEMODE2":
                                if (newValue is ToggleState && isOnline)
                                {
                                    this.stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                }
                                break;
                            // Mirrors FORCEMODE1 for gate6, combining toggle 3 with the D71 flag.
                            case "FORCEMODE3":
                                if (newValue is ToggleState && isOnline)
                                {
                                    this.stateToggleButton3.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                    this.gate6.Image = stateToggleButton3.StateToggleButtonValue == ToggleState.Toggle_ON ? Resources.green_tag : stateToggleButton3.StateToggleButtonValue == ToggleState.Toggle_OFF && d71_RunRevCmd_Status ? Resources.green_tag : Resources.grey_tag;
                                }
                                break;
                            case "FORCEMODE4":
                                if (newValue is ToggleState && isOnline)
                                {
                                    this.stateToggleButton4.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                }
                                break;
                            case "FORCEMODE5":
                                if (newValue is ToggleState && isOnline)
                                {
                                    this.stateToggleButton5.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                }
                                break;
                            case "FORCEMODE6":
                                if (newValue is ToggleState && isOnline)
                                {
                                    this.stateToggleButton6.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                }
                                break;
                            // A true value shows the ok image and a false value shows the critical
                            // image. This case does not check isOnline, unlike the gate cases.
                            case "VoltagePresence":
                                if (newValue is bool)
                                {
                                    this.deviceStatus.Image = (bool)newValue ? Resources.ok_unselected : Resources.critical;
                                }
                                break;
                            // Shows or hides the fault label only while online; offline updates
                            // leave the label as it is.
                            case "DeviceFaultStatusIndication":
                                if (newValue is bool && isOnline)
                                {
                                    this.lblDeviceFaultStatus.Visible = (bool)newValue;
                                }
                                break;

                            // Gates 13, 14 and 15 are handled here, not through the mapping table,
                            // and only while online.
                            case "D1043":
                                if (newValue is bool && isOnline)
                                {
                                    this.gate13.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                                }
                                break;
                            case "D1042":
                                if (newValue is bool && isOnline)
                                {
                                    this.gate14.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                                }
                                break;
                            case "D1110":
                                if (newValue is bool && isOnline)
                                {
                                    this.gate15.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                                }
                                break;
                            // Shows or hides gates 13 to 15 together with their three labels,
                            // whatever the online state.
                            case "LOCAL_CONTROL_MODE_UPDATED":
                                if (newValue is bool)
                                {
                                    gate13.Visible = (bool)newValue;
                                    gate14.Visible = (bool)newValue;
                                    gate15.Visible = (bool)newValue;
                                    label13.Visible = (bool)newValue;
                                    label8.Visible = (bool)newValue;
                                    label2.Visible = (bool)newValue;
                                }
                                break;

                            // Hands ids that no case above handles, including the mapped gate ids,
                            // to the base panel.
                            default:
                                base.SetInfo(infoId, newValue);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A change in modification permission re-evaluates whether the toggles can be clicked.
        /// </summary>
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            this.UpdateButtonState();
        }

        /// <summary>
        /// Going online or offline re-evaluates the toggles and, when offline, resets every
        /// indicator.
        /// </summary>
        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            this.UpdateButtonState();
        }

        /// <summary>
        /// Updates the gate images.
        /// </summary>
        /// <param name="gateNameSuffix">The gate name suffix.</param>
        /// <param name="newValue">The new value.</param>
        private void UpdateGateImages(string gateNameSuffix, object newValue)
        {
            // Non-bool values and offline updates are ignored. The picture box is found by name
            // anywhere in the control tree, for example suffix "9" finds "gate9".
            if (newValue is bool && isOnline)
            {
                var pictureBox = this.Controls.Find(string.Format("gate{0}", gateNameSuffix), true)?.FirstOrDefault() as PictureBox;
                if (pictureBox != null)
                {
                    pictureBox.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                    // Gate suffixes "1" and "5" also store their run command flag and redraw gate2
                    // or gate6, so those gates follow both the toggle state and the command bit.
                    if ("1".Equals(gateNameSuffix))
                    {
                        d70_RunFwdCmd_Status = (bool)newValue;
                        // The same rule as the FORCEMODE1 case: green if toggle 1 is on, or if it
                        // is off and the flag is true; grey otherwise.
                        gate2.Image = stateToggleButton1.StateToggleButtonValue == ToggleState.Toggle_ON ? Resources.green_tag : stateToggleButton1.StateToggleButtonValue == ToggleState.Toggle_OFF && d70_RunFwdCmd_Status ? Resources.green_tag : Resources.grey_tag;
                    }
                    else if ("5".Equals(gateNameSuffix))
                    {
                        d71_RunRevCmd_Status = (bool)newValue;
                        // The same rule for gate6, using toggle 3 and the D71 flag.
                        gate6.Image = stateToggleButton3.StateToggleButtonValue == ToggleState.Toggle_ON ? Resources.green_tag : stateToggleButton3.StateToggleButtonValue == ToggleState.Toggle_OFF && d71_RunRevCmd_Status ? Resources.green_tag : Resources.grey_tag;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the state of the button.
        /// </summary>
        private void UpdateButtonState()
        {
            // If calling the method from the different thread
            if (this.InvokeRequired)
            {
                // Do a safe call
                this.BeginInvoke(new MethodInvoker
                (() =>
                {
                    this.UpdateButtonState();
                }));
                return;
            }

            // A toggle can be clicked only when modification is allowed and the panel is online;
            // either one false disables all six.
            this.stateToggleButton1.Enabled = this.AllowModification && isOnline;
            this.stateToggleButton2.Enabled = this.AllowModification && isOnline;
            this.stateToggleButton3.Enabled = this.AllowModification && isOnline;
            this.stateToggleButton4.Enabled = this.AllowModification && isOnline;
            this.stateToggleButton5.Enabled = this.AllowModification && isOnline;
            this.stateToggleButton6.Enabled = this.AllowModification && isOnline;
            // When offline, every toggle is forced to off and every gate is greyed, the mapped
            // ones as well as 2, 6, 13, 14 and 15. The run command flags and the power flag are
            // cleared, so stale values are not combined after reconnecting.
            if (!isOnline)
            {
                this.stateToggleButton1.StateToggleButtonValue = ToggleState.Toggle_OFF;
                this.stateToggleButton2.StateToggleButtonValue = ToggleState.Toggle_OFF;
                this.stateToggleButton3.StateToggleButtonValue = ToggleState.Toggle_OFF;
                this.stateToggleButton4.StateToggleButtonValue = ToggleState.Toggle_OFF;
                this.stateToggleButton5.StateToggleButtonValue = ToggleState.Toggle_OFF;
                this.stateToggleButton6.StateToggleButtonValue = ToggleState.Toggle_OFF;
                // Looks up each gate by name from the mapping values, skipping any name that finds
                // no picture box.
                this.bitAttributeIdMappings.ToList()
                    .ForEach((infoId) =>
                   {
                       var pictureBox = this.Controls.Find(string.Format("gate{0}", infoId.Value), true)?.FirstOrDefault() as PictureBox;
                       if (pictureBox != null)
                       {
                           pictureBox.Image = Resources.grey_tag;
                       }
                   });
                this.d70_RunFwdCmd_Status = false;
                this.d71_RunRevCmd_Status = false;
                this.gate2.Image = Resources.grey_tag;
                this.gate6.Image = Resources.grey_tag;
                this.gate13.Image = Resources.grey_tag;
                this.gate14.Image = Resources.grey_tag;
                this.gate15.Image = Resources.grey_tag;
                // Clearing the power flag before redrawing makes the motor show its DISABLED image
                // while offline.
                this.powerStatus = false;
                UpdateMotorImage();
            }
        }

        /// <summary>
        /// Builds the image path by putting "SELECTED" or "DISABLED" into the stored format string,
        /// depending on the power flag, and loads it with GetImageFromFile.
        /// </summary>
        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(this.powerStatusImageFilePath))
            {
                this.pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, this.powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        /// <summary>
        /// Handles the OnClick event of the StateToggleButton1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ForceCommandEventArgs"/> instance containing the event data.</param>
        private void StateToggleButton1_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Sends the button's command under the forward force command action; a null event
                // argument sends nothing, and the request is not awaited here.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
        }

        /// <summary>
        /// Handles the OnClick event of the StateToggleButton2 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ForceCommandEventArgs"/> instance containing the event data.</param>
        private void StateToggleButton2_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Sends the command for toggle 2 under the forward force status action; the
                // request is not awaited.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
            }
        }

        /// <summary>
        /// Handles the OnClick event of the StateToggleButton3 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ForceCommandEventArgs"/> instance containing the event data.</param>
        private void StateToggleButton3_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Sends the command for toggle 3 under the reverse force command action; the
                // request is not awaited.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseCommand", e.Command);
            }
        }

        /// <summary>
        /// Handles the OnClick event of the StateToggleButton4 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ForceCommandEventArgs"/> instance containing the event data.</param>
        private void StateToggleButton4_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Sends the command for toggle 4 under the reverse force status action; the
                // request is not awaited.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseStatus", e.Command);
            }
        }

        /// <summary>
        /// Handles the OnClick event of the StateToggleButton5 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ForceCommandEventArgs"/> instance containing the event data.</param>
        private void StateToggleButton5_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Sends the command for toggle 5 under the Y switch closed action; the request is
                // not awaited.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteYSwitchClosedCommand", e.Command);
            }
        }

        /// <summary>
        /// Handles the OnClick event of the StateToggleButton6 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ForceCommandEventArgs"/> instance containing the event data.</param>
        private void StateToggleButton6_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Sends the command for toggle 6 under the D switch closed action; the request is
                // not awaited.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteDSwitchClosedCommand", e.Command);
            }
        }
        #endregion Methods

        /// <summary>
        /// Shows each motor container only when its flag equals 1. A child panel is created and
        /// added only the first time its flag is 1 and is reused after that; its ids are reapplied
        /// and its layout rebuilt on every call while the flag stays 1.
        /// </summary>
        private void ShowHidePanels()
        {
            // A hidden container keeps any child already added to it; the child is neither removed
            // nor unloaded here.
            this.pnlMotorOverheat.Visible = this.motorOverheatEnable == 1;
            this.pnlMotorThermalCapacity.Visible = this.motorThermalCapcityEnable == 1;

            if (this.motorOverheatEnable == 1)
            {
                // The factory is called only when no panel exists yet, so repeated flag updates
                // never add a second child to the container.
                if (this.motorOverheatPanel == null)
                {
                    this.motorOverheatPanel = this.GetPanel("L010MotorOverheatPanel") as DtmCommonPanel;
                    this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    this.pnlMotorOverheat.Controls.Add(this.motorOverheatPanel);
                }

                // Ids are set again on every call, so a child created earlier picks up the current
                // owner id before its layout is rebuilt.
                this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                this.motorOverheatPanel.BuildLayout("");
            }

            // Same create-once-then-rebuild sequence for the thermal capacity panel, with its own
            // data source id.
            if (this.motorThermalCapcityEnable == 1)
            {
                if (this.motorThermalCapacityPanel == null)
                {
                    this.motorThermalCapacityPanel = this.GetPanel("L010MotorThermalCapacityPanel") as DtmCommonPanel;
                    this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                    this.pnlMotorThermalCapacity.Controls.Add(this.motorThermalCapacityPanel);
                }

                this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                this.motorThermalCapacityPanel.BuildLayout("");
            }
        }
    }
}
