/*
 * Shows a diagnostic avatar for a drive with two devices: their name tags and status lines, line
 * and motor status, a current value, eight gate images that turn green or grey from pushed boolean
 * values, and four toggle buttons that send force requests. BuildLayout reads start-up values from
 * hmiPresenter and then calls ShowHidePanels, which creates and builds the optional motor overheat
 * and thermal capacity sub-panels. SetInfo moves each pushed value onto the UI thread and routes
 * it by id to the matching controls. The last D70 and D71 values are kept in fields so the
 * FORCEMODE1 and FORCEMODE3 cases can recompute gate2 and gate6. Online and permission changes
 * both go through UpdateButtonState, which enables the toggles and, when offline, resets the
 * toggles, gates and motor image.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.FunctionalPanel;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.Diagnostics
{
    public partial class L007AvatarStatus : DtmCommonPanel
    {
        /// <summary>
        /// Sub-panels are created by ShowHidePanels the first time their flag is 1 and then reused.
        /// They stay null until then, which is why Unload and DestroyLayout check them.
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;
        private DtmCommonPanel motorThermalCapacityPanel;
        /// <summary>
        /// Only the value 1 shows the matching sub-panel; any other value hides it. Both are set
        /// from the presenter in BuildLayout or from SetInfo.
        /// </summary>
        private ushort motorOverheatEnable;
        private ushort motorThermalCapcityEnable;
        /// <summary>
        /// Holds the name-tag labels in device order. A NameTag update finds its label through the
        /// PMId that BuildLayout stores in the label's Tag.
        /// </summary>
        private readonly List<Label> deviceNameTagControls;
        /// <summary>
        /// A format string whose {0} UpdateMotorImage fills with SELECTED or DISABLED. While it is
        /// null or empty, the motor image is never set.
        /// </summary>
        private string powerStatusImageFilePath;
        private bool powerStatus;
        /// <summary>
        /// The last run-forward and run-reverse values, kept so a later force-mode change can
        /// recompute gate2 or gate6 without waiting for a new D70 or D71.
        /// </summary>
        private bool d70_RunFwdCmd_Status;
        private bool d71_RunRevCmd_Status;

        public L007AvatarStatus()
        {
            // Must follow InitializeComponent, because the list stores references to the designer
            // labels, which are null before it runs.
            this.InitializeComponent();
            this.deviceNameTagControls = new List<Label> { this.labelDeviceNameTag1, this.labelDeviceNameTag2 };
        }
        #region Methods

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            // Without a presenter, only ShowHidePanels runs. On a first build both flags are still
            // 0, so both sub-panels stay hidden.
            if (this.hmiPresenter != null)
            {
                // The presenter must return a boxed ushort here. The unboxing cast throws for null
                // or for any other boxed type, such as int.
                this.motorOverheatEnable = (ushort)this.hmiPresenter.GetInfo("MotorOverheat");
                this.motorThermalCapcityEnable = (ushort)this.hmiPresenter.GetInfo("MotorThermalCapacity");
                if (this.hmiPresenter.GetInfo("AvatarDiagnosticStatus") is AvatarStatus avatarDiagnostic)
                {
                    this.powerStatusImageFilePath = avatarDiagnostic.AvatarImageFilePath;
                    this.UpdateMotorImage();
                    // Names are applied only when there are at least two devices, and any devices
                    // past the second are ignored. With fewer, both labels keep their designer
                    // text and get no PMId in Tag.
                    if (avatarDiagnostic.Devices.Count >= 2)
                    {
                        this.labelDeviceNameTag1.Text = avatarDiagnostic.Devices[0].NameTag;
                        this.labelDeviceNameTag1.Tag = avatarDiagnostic.Devices[0].PMId;
                        this.labelDeviceNameTag2.Text = avatarDiagnostic.Devices[1].NameTag;
                        this.labelDeviceNameTag2.Tag = avatarDiagnostic.Devices[1].PMId;
                    }
                }
            }
            // Runs whether or not a presenter exists, so panel visibility always follows the
            // current flags.
            this.ShowHidePanels();
        }

        /// <summary>
        /// Child panels are unloaded before the base so they release their own data first.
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
            base.Unload();
        }

        /// <summary>
        /// Sub-panels are torn down before this panel's own layout, in the same order as Unload.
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
            base.DestroyLayout();

        }

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);

            if (this.InvokeRequired)
            {
                // BeginInvoke posts the whole call asynchronously, so a worker-thread caller
                // returns before the controls change. The re-posted call passes this check on the
                // UI thread.
                this.BeginInvoke(new MethodInvoker(() => this.SetInfo(infoId, newValue)));
                return;
            }
            // Values that arrive before the handle exists, or with an empty id or a null value,
            // are dropped rather than queued. So passing null never clears a label.
            if (!this.IsHandleCreated) return;
            if (string.IsNullOrEmpty(infoId))
                return;
            if (newValue == null)
                return;

            switch (infoId)
            {
                case "MotorOverheat":
                    this.motorOverheatEnable = (ushort)newValue;
                    this.ShowHidePanels();
                    break;
                case "MotorThermalCapacity":
                    this.motorThermalCapcityEnable = (ushort)newValue;
                    this.ShowHidePanels();
                    break;
                // Only labels whose Tag equals the device's PMId are renamed. A PMId that no label
                // holds is ignored.
                case "NameTag":
                    if (newValue is Device device)
                    {
                        Label control = this.deviceNameTagControls.FirstOrDefault(label => Equals(label.Tag, device.PMId));
                        if (control != null)
                        {
                            control.Text = device.NameTag;
                        }
                    }
                    break;
                case "D58":
                    this.lblIRMS.Text = newValue?.ToString();
                    break;
                // Expects a one-element object array wrapping a list of exactly two StatusMessage
                // items. Item 0 fills device 1 and item 1 fills device 2, and any other shape is
                // ignored. The tooltips carry the full text because these labels truncate with an
                // ellipsis.
                case "DeviceStatus":
                    if (newValue is object[] deviceStatusArray && deviceStatusArray.Length == 1)
                    {
                        if (deviceStatusArray[0] is List<StatusMessage> deviceStatus && deviceStatus.Count == 2)
                        {
                            this.device1Status1.Text = deviceStatus[0].Line1;
                            this.device1Status2.Text = deviceStatus[0].Line2;
                            this.toolTip.SetToolTip(this.device1Status1, deviceStatus[0].Line1);
                            this.toolTip.SetToolTip(this.device1Status2, deviceStatus[0].Line2);

                            this.device2Status1.Text = deviceStatus[1].Line1;
                            this.device2Status2.Text = deviceStatus[1].Line2;
                            this.toolTip.SetToolTip(this.device2Status1, deviceStatus[1].Line1);
                            this.toolTip.SetToolTip(this.device2Status2, deviceStatus[1].Line2);
                        }
                    }
                    break;
                case "LineStatus":
                    if (newValue is object[] lineStatusArray && lineStatusArray.Length == 1)
                    {
                        if (lineStatusArray[0] is StatusMessage lineStatus)
                        {
                            this.lblElecLineStatus1.Text = lineStatus.Line1;
                            // Replace removes every "• " in Line2, not just a leading one; for
                            // example, "• A • B" is shown as "A B". The tooltip keeps the
                            // unchanged text.
                            this.lblElecLineStatus2.Text = lineStatus.Line2.Replace("• ", string.Empty);
                            this.toolTip.SetToolTip(this.lblElecLineStatus1, lineStatus.Line1);
                            this.toolTip.SetToolTip(this.lblElecLineStatus2, lineStatus.Line2);
                        }
                    }
                    break;
                // Uses the same one-element-array shape and bullet stripping as LineStatus, but
                // fills the motor status labels.
                case "MotorStatus":
                    if (newValue is object[] motorStatusArray && motorStatusArray.Length == 1)
                    {
                        if (motorStatusArray[0] is StatusMessage motorStatus )
                        {
                            this.lblMotorStatus1.Text = motorStatus.Line1;
                            this.lblMotorStatus2.Text = motorStatus.Line2.Replace("• ", string.Empty);
                            this.toolTip.SetToolTip(this.lblMotorStatus1, motorStatus.Line1);
                            this.toolTip.SetToolTip(this.lblMotorStatus2, motorStatus.Line2);
                        }
                    }
                    break;
                // Ignored while offline. gate1 mirrors the run-forward value. gate2 is green if
                // toggle 1 is Active, or if it is Automatic and D70 is true; otherwise it is grey.
                // For example, Automatic with D70 false gives grey, and Active gives green
                // whatever D70 is.
                case "D70":
                    if (newValue is bool && this.isOnline)
                    {
                        this.d70_RunFwdCmd_Status = (bool)newValue;
                        this.gate1.Image = this.d70_RunFwdCmd_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        this.gate2.Image = this.stateToggleButton1.StateToggleButtonValue == ToggleState.Active ? Properties.Resources.green_tag : (this.stateToggleButton1.StateToggleButtonValue == ToggleState.Automatic && this.d70_RunFwdCmd_Status) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;
                // The reverse counterpart of D70: gate5 mirrors the value, and gate6 combines it
                // with toggle 3 using the same rule as gate2.
                case "D71":
                    if (newValue is bool && this.isOnline)
                    {
                        this.d71_RunRevCmd_Status = (bool)newValue;
                        this.gate5.Image = this.d71_RunRevCmd_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        this.gate6.Image = this.stateToggleButton3.StateToggleButtonValue == ToggleState.Active ? Properties.Resources.green_tag : (this.stateToggleButton3.StateToggleButtonValue == ToggleState.Automatic && this.d71_RunRevCmd_Status) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;
                // D770, D877, D84 and D90 each drive one gate directly (gate3, gate7, gate4 and
                // gate8), and only while online.
                case "D770":
                    if (newValue is bool && this.isOnline)
                    { this.gate3.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;}
                    break;
                case "D877":
                    if (newValue is bool && this.isOnline)
                    { this.gate7.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;}
                    break;
                case "D84":
                    if (newValue is bool && this.isOnline)
                    { this.gate4.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;}
                    break;
                case "D90":
                    if (newValue is bool && this.isOnline)
                    { this.gate8.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag; }
                    break;
                // Not gated on isOnline, unlike the gate values, so a D88 received offline still
                // changes the motor image.
                case "D88":
                    if (newValue is bool)
                    { 
                        this.powerStatus = (bool)newValue;
                        this.UpdateMotorImage();
                    }
                    break;
                // newValue is already a ToggleState, so the parse of its name yields the same
                // value. Only FORCEMODE1 and FORCEMODE3 recompute a gate, using the stored D70 or
                // D71 value; modes 2 and 4 only set their button.
                case "FORCEMODE1":
                    if (newValue is ToggleState && this.isOnline)
                    {
                        this.stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        this.gate2.Image = this.stateToggleButton1.StateToggleButtonValue == ToggleState.Active ? Properties.Resources.green_tag : (this.stateToggleButton1.StateToggleButtonValue == ToggleState.Automatic && this.d70_RunFwdCmd_Status) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;
                case "FORCEMODE2":
                    if (newValue is ToggleState && this.isOnline )
                    { this.stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString()); }
                    break;
                case "FORCEMODE3":
                    if (newValue is ToggleState && this.isOnline)
                    {
                        this.stateToggleButton3.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        this.gate6.Image = this.stateToggleButton3.StateToggleButtonValue == ToggleState.Active ? Properties.Resources.green_tag : (this.stateToggleButton3.StateToggleButtonValue == ToggleState.Automatic && this.d71_RunRevCmd_Status) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;
                case "FORCEMODE4":
                    if (newValue is ToggleState && this.isOnline)
                    { this.stateToggleButton4.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString()); }
                    break;
                // Updates regardless of the online state: true shows the OK image and false shows
                // the critical image.
                case "VoltagePresence":
                    if (newValue is bool)
                    {
                        this.deviceStatus.Image = (bool)newValue ? Properties.Resources.ok_unselected : Properties.Resources.critical;
                    }
                    break;
                case "D527":
                    this.lblStatusGroup.Text = newValue?.ToString();
                    break;
                case "SafeStopStatus":
                    this.labelSafeStopStatus.Text = newValue?.ToString();
                    break;
                // Applied only while online. Going offline leaves the red fault label visible or
                // hidden as it last was.
                case "DeviceFaultStatusIndication":
                    if (newValue is bool && this.isOnline)
                    {
                        this.lblDeviceFaultStatus.Visible = (bool)newValue;
                    }
                    break;
                // Ids not handled here go to the base implementation.
                default:
                    base.SetInfo(infoId, newValue);
                    break;
            }
            return;
        }

        /// <summary>
        /// Permission changes and online changes, below, both end in UpdateButtonState, so the
        /// toggles always reflect both conditions.
        /// </summary>
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);

            this.UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);

            this.UpdateButtonState();
        }

        /// <summary>
        /// Marshals to the UI thread like SetInfo does. A toggle is enabled only when modification
        /// is allowed and the panel is online.
        /// </summary>
        private void UpdateButtonState()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() => this.UpdateButtonState()));
                return;
            }
            this.stateToggleButton1.Enabled = this.AllowModification && this.isOnline;
            this.stateToggleButton2.Enabled = this.AllowModification && this.isOnline;
            this.stateToggleButton3.Enabled = this.AllowModification && this.isOnline;
            this.stateToggleButton4.Enabled = this.AllowModification && this.isOnline;

            // When offline, every toggle goes back to Automatic, every gate turns grey and the
            // motor shows its disabled image. Coming back online restores nothing; the gates wait
            // for the next pushed values.
            if (!this.isOnline)
            {
                this.stateToggleButton1.StateToggleButtonValue = ToggleState.Automatic;
                this.stateToggleButton2.StateToggleButtonValue = ToggleState.Automatic;
                this.stateToggleButton3.StateToggleButtonValue = ToggleState.Automatic;
                this.stateToggleButton4.StateToggleButtonValue = ToggleState.Automatic;

                this.gate1.Image = Properties.Resources.grey_tag;
                this.gate2.Image = Properties.Resources.grey_tag;
                this.gate3.Image = Properties.Resources.grey_tag;
                this.gate4.Image = Properties.Resources.grey_tag;
                this.gate5.Image = Properties.Resources.grey_tag;
                this.gate6.Image = Properties.Resources.grey_tag;
                this.gate7.Image = Properties.Resources.grey_tag;
                this.gate8.Image = Properties.Resources.grey_tag;
                this.powerStatus = false;
                this.UpdateMotorImage();
            }
        }

        /// <summary>
        /// For example, a path of "motor_{0}.png" becomes "motor_SELECTED.png" when powerStatus is
        /// true and "motor_DISABLED.png" when it is false.
        /// </summary>
        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(this.powerStatusImageFilePath))
            {
                this.pbMotorStatus.Image = this.GetImageFromFile(string.Format(this.powerStatusImageFilePath, this.powerStatus ? "SELECTED" : "DISABLED"));
            }
        }
        /// <summary>
        /// Sends the toggle's command under the forward-command action name. The async call is not
        /// awaited, and null event args send nothing. Buttons 2 to 4 follow the same pattern with
        /// their own action names.
        /// </summary>
        private void StateToggleButton1_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
    
        }
        private void StateToggleButton2_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
            }
        }

        private void StateToggleButton3_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseCommand", e.Command);
            }

        }

        private void StateToggleButton4_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseStatus", e.Command);
            }
        }

        /// <summary>
        /// Visibility comes from the flags. When a flag is turned off, an existing sub-panel is
        /// only hidden with its container and kept for reuse.
        /// </summary>
        private void ShowHidePanels()
        {
            this.pnlMotorOverheat.Visible = this.motorOverheatEnable == 1;
            this.pnlMotorThermalCapacity.Visible = this.motorThermalCapcityEnable == 1;

            if (this.motorOverheatEnable == 1)
            {
                if (this.motorOverheatPanel == null)
                {
                    this.motorOverheatPanel = this.GetPanel("L007MotorOverheatPanel") as DtmCommonPanel;
                    this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    this.pnlMotorOverheat.Controls.Add(this.motorOverheatPanel);
                }
                // The owner id is copied from this panel and the data source is set again on every
                // call. After that the sub-panel is rebuilt, so repeated flag updates rebuild it
                // each time.
                this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                this.motorOverheatPanel.BuildLayout(string.Empty);
            }
            if (this.motorThermalCapcityEnable == 1)
            {
                if (this.motorThermalCapacityPanel == null)
                {
                    this.motorThermalCapacityPanel = this.GetPanel("L007MotorThermalCapacityPanel") as DtmCommonPanel;
                    this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                    this.pnlMotorThermalCapacity.Controls.Add(this.motorThermalCapacityPanel);
                }
                this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                this.motorThermalCapacityPanel.BuildLayout(string.Empty);
            }
        }
        #endregion
    }
}
