/*
 * Shows live diagnostics for one drive device: status text, four gate indicators, a motor power
 * image, optional motor overheat and thermal capacity child panels, and two force-command toggles.
 * BuildLayout reads the initial enable flags, the image path pattern and the first device's name
 * tag from the presenter, then calls ShowHidePanels to embed whichever child panels are enabled.
 * Later values arrive through SetInfo keyed by an info ID; they are moved onto the UI thread and
 * routed by a switch, and several indicator updates are ignored while offline. UpdateButtonState
 * ties toggle enablement to AllowModification and the online state, and resets the indicators when
 * offline. Unload and DestroyLayout reach the child panels before the base.
 */
#region using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.UIPresenter;
using Device = DtmCommonShared.Diagnostics.Device;

#endregion

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// L004AvatarStatus displays the status of the Avatar L004 device.
    /// </summary>
    public partial class L004AvatarStatus : DtmCommonPanel
    {
        #region Data Members

        /// <summary>
        /// Child panels are created in ShowHidePanels the first time their flag equals 1 and are
        /// reused after that; they stay null until then.
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;
        private DtmCommonPanel motorThermalCapacityPanel;
        /// <summary>
        /// Enable flags: only the value 1 shows the matching host panel, and any other value hides
        /// it. Both are filled by unboxing casts, so a value that is not a boxed ushort throws.
        /// </summary>
        private ushort motorOverheatEnable;
        private ushort motorThermalCapcityEnable;
        /// <summary>
        /// Labels searched by Tag when a NameTag update arrives. It holds only labelDeviceNameTag,
        /// whose Tag BuildLayout sets to the first device's PMId.
        /// </summary>
        private List<Label> deviceNameTagControls;
        /// <summary>
        /// Used as a string.Format pattern whose first placeholder receives "SELECTED" or
        /// "DISABLED" from powerStatus.
        /// </summary>
        private string powerStatusImageFilePath;
        /// <summary>
        /// Last D88 value, forced to false when the panel goes offline.
        /// </summary>
        private bool powerStatus;
        /// <summary>
        /// Last D70 value, kept so a later FORCEMODE1 update can recompute gate2 without a new D70.
        /// Going offline does not clear it.
        /// </summary>
        private bool d70_RunFwdCmd_Status;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes an instance of the <see cref="L004AvatarStatus" /> class.
        /// </summary>
        public L004AvatarStatus()
        {
            this.InitializeComponent();
            // Built after InitializeComponent, because the label does not exist before that call.
            this.deviceNameTagControls =
                new List<Label>() { this.labelDeviceNameTag };
        }
        #endregion

        #region Base overriden methods

        /// <summary>
        /// Builds the layout of the panel.
        /// </summary>
        /// <param name="context">The context.</param>
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            if (hmiPresenter != null)
            {
                // Unboxing cast: throws if the presenter returns null or anything other than a
                // boxed ushort.
                motorOverheatEnable =
                    (ushort)hmiPresenter.GetInfo("MotorOverheat");

                motorThermalCapcityEnable =
                    (ushort)hmiPresenter.GetInfo("MotorThermalCapacity");

                AvatarStatus avatarStatus =
                    hmiPresenter.GetInfo("AvatarDiagnosticStatus") as
                    AvatarStatus;
                
                if (avatarStatus != null)
                {
                    // Stored before UpdateMotorImage, which does nothing while the path is null or
                    // empty. Unless D88 has already arrived, powerStatus is still false, so the
                    // DISABLED image is shown.
                    this.powerStatusImageFilePath =
                        avatarStatus.AvatarImageFilePath;

                    UpdateMotorImage();

                    // Only the first device is shown. Its PMId goes into Tag so later NameTag
                    // updates can find this label.
                    if (avatarStatus.Devices.Count >= 1)
                    {
                        labelDeviceNameTag.Text = avatarStatus.Devices[0].NameTag;
                        labelDeviceNameTag.Tag = avatarStatus.Devices[0].PMId;
                    }
                }
            }
            // Also runs when there is no presenter. The flags then keep their current values,
            // which start at 0, so both host panels stay hidden.
            this.ShowHidePanels();
        }

        /// <summary>
        /// Unloads the content created by the loaded panel.
        /// </summary>
        public override void Unload()
        {
            // A child panel is null if its flag never equalled 1, so there is nothing to unload
            // for it.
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
        /// Destroys the layout build by this panel.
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

        /// <summary>
        /// Sets the information to the panel.
        /// </summary>
        /// <param name="infoId">The information ID.</param>
        /// <param name="newValue">The new value.</param>
        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);

            // A call from a worker thread is reposted to the UI thread asynchronously and handled
            // there. A call made before the window handle exists is dropped.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(
                    new MethodInvoker(
                        () => { this.SetInfo(infoId, newValue); }));
            }
            else if (this.IsHandleCreated)
            {
                // A null value or empty ID is ignored, so no case below receives null.
                if (!string.IsNullOrEmpty(infoId) && newValue != null)
                {
                    switch (infoId)
                    {
                        case "MotorOverheat":
                            // Each flag change re-runs ShowHidePanels, which also rebuilds an
                            // enabled child panel's layout.
                            this.motorOverheatEnable = (ushort)newValue;
                            this.ShowHidePanels();
                            break;

                        case "MotorThermalCapacity":
                            this.motorThermalCapcityEnable = (ushort)newValue;
                            this.ShowHidePanels();
                            break;

                        case "NameTag":
                            Device device = newValue as DtmCommonShared.Diagnostics.Device;
                            if (device != null)
                            {
                                // Equals(object, object) compares the boxed Tag with the PMId by
                                // value. A device with no matching label is ignored.
                                Label deviceNameTagControl =
                                    this.deviceNameTagControls.FirstOrDefault(
                                Q => Equals(Q.Tag, device.PMId));
                                if (deviceNameTagControl != null)
                                {
                                    deviceNameTagControl.Text = device.NameTag;
                                }                                
                            }
                            break;
                        case "D58":
                            // The raw value is shown through ToString, with no formatting or
                            // units.
                            this.lblIRMS.Text = newValue?.ToString();
                            break;
                        case "D527":
                            this.lblStatusGroup.Text = newValue?.ToString();
                            break;
                        case "SafeStopStatus":
                            this.labelSafeStopStatus.Text = newValue?.ToString();
                            break;
                        case "DeviceStatus":
                            // Expects an array of exactly one element holding a
                            // List<StatusMessage> with exactly one message. Any other shape is
                            // ignored and the labels keep their previous text.
                            object[] statusMessageList = newValue as object[];
                            if (statusMessageList != null && statusMessageList.Length == 1)
                            {
                                List<StatusMessage> statusMessages = statusMessageList[0] as List<StatusMessage>;
                                if (statusMessages != null && statusMessages.Count == 1)
                                {                                    
                                    this.labelDeviceStatus1.Text = statusMessages[0].Line1;
                                    this.labelDeviceStatus2.Text = statusMessages[0].Line2;

                                    // These labels use AutoEllipsis, so the tooltip carries the
                                    // full text when the label is cut short.
                                    toolTip.SetToolTip(labelDeviceStatus1, statusMessages[0].Line1);
                                    toolTip.SetToolTip(labelDeviceStatus2, statusMessages[0].Line2); 
                                }
                            }                            
                            break;

                        case "LineStatus":
                            object[] lineStatusMessageList = newValue as object[];
                            // Unlike DeviceStatus, the single array element is a StatusMessage
                            // itself, not a list.
                            if (lineStatusMessageList != null &&
                                lineStatusMessageList.Length == 1)
                            {
                                StatusMessage statusMessage =
                                    lineStatusMessageList[0] as StatusMessage;
                                if (statusMessage != null)
                                {
                                    this.lblLineStatus1.Text = statusMessage.Line1;
                                    // Bullet markers are removed only from the displayed text; the
                                    // tooltip keeps Line2 as received. For example, "• A • B"
                                    // displays as "A B".
                                    this.lblLineStatus2.Text =
                                        statusMessage.Line2.Replace("• ", string.Empty);

                                    toolTip.SetToolTip(lblLineStatus1, statusMessage.Line1);
                                    toolTip.SetToolTip(lblLineStatus2, statusMessage.Line2);                                    
                                }
                            }
                            break;

                        case "MotorStatus":
                            object[] motorStatusMessageList = newValue as object[];
                            if (motorStatusMessageList != null &&
                                motorStatusMessageList.Length == 1)
                            {
                                StatusMessage statusMessage =
                                    motorStatusMessageList[0] as StatusMessage;
                                if (statusMessage != null)
                                {                                    
                                    this.lblMotorStatus1.Text = statusMessage.Line1;
                                    this.lblMotorStatus2.Text =
                                        statusMessage.Line2.Replace("• ", string.Empty);

                                    toolTip.SetToolTip(lblMotorStatus1, statusMessage.Line1);
                                    toolTip.SetToolTip(lblMotorStatus2, statusMessage.Line2);
                                }
                            }
                            break;

                        case "D70":
                            // Gate updates are ignored offline, so the grey state set by
                            // UpdateButtonState stays until the panel is online again.
                            if ((newValue is bool) && (this.isOnline))
                            {
                                this.d70_RunFwdCmd_Status = (bool)newValue;

                                // gate1 mirrors D70 directly: true shows green, false shows grey.
                                this.gate1.Image = this.d70_RunFwdCmd_Status ?
                                Resources.green_tag :
                                Resources.grey_tag;

                                // gate2 is green when toggle 1 is On, or when it is Auto and D70
                                // is true; otherwise it is grey. For example, Auto with D70 false
                                // gives grey, and On with D70 false gives green.
                                this.gate2.Image =
                                    this.forceCommand1.StateToggleButtonValue ==
                                    ToggleState.On ?
                                    Resources.green_tag :
                                    (this.forceCommand1.StateToggleButtonValue ==
                                    ToggleState.Auto && d70_RunFwdCmd_Status) ?
                                    Resources.green_tag :
                                    Resources.grey_tag;
                            }
                            break;

                        case "D770":
                            if ((newValue is bool) && (this.isOnline))
                            {
                                // gate3 mirrors D770 the same way gate1 mirrors D70.
                                this.gate3.Image = (bool)newValue ?
                                    Resources.green_tag :
                                    Resources.grey_tag;
                            }
                            break;

                        case "D84":
                            if ((newValue is bool) && (this.isOnline))
                            {
                                // gate4 mirrors D84.
                                this.gate4.Image = (bool)newValue ?
                                    Resources.green_tag :
                                    Resources.grey_tag;
                            }
                            break;

                        case "D88":
                            // Not gated by isOnline, so the motor image follows D88 even while
                            // offline, until UpdateButtonState resets it.
                            if (newValue is bool)
                            {
                                this.powerStatus = (bool)newValue;
                                this.UpdateMotorImage();
                            }
                            break;
                        case "FORCEMODE1":
                            if (newValue is ToggleState && this.isOnline)
                            {
                                // Round-trips the value through its name with Enum.Parse, which
                                // yields the same ToggleState.
                                this.forceCommand1.StateToggleButtonValue =
                                    (ToggleState)Enum.Parse(
                                        typeof(ToggleState),
                                        newValue.ToString());

                                // Same rule as in the D70 case, using the toggle state just set
                                // and the last stored D70 value.
                                this.gate2.Image =
                                    this.forceCommand1.StateToggleButtonValue ==
                                    ToggleState.On ?
                                    Resources.green_tag :
                                    (this.forceCommand1.StateToggleButtonValue ==
                                    ToggleState.Auto && d70_RunFwdCmd_Status) ?
                                    Resources.green_tag :
                                    Resources.grey_tag;
                            }
                            break;
                        case "FORCEMODE2":
                            if (newValue is ToggleState && this.isOnline)
                            {
                                // Toggle 2 has no gate of its own, so only the button state
                                // changes.
                                this.forceCommand2.StateToggleButtonValue =
                                    (ToggleState)Enum.Parse(
                                        typeof(ToggleState),
                                        newValue.ToString());
                            }
                            break;

                        case "VoltagePresence":
                            if (newValue is bool)
                            {
                                // True shows the ok image and false shows the critical image. This
                                // is not gated by the online state.
                                this.deviceStatus.Image = (bool)newValue ?
                                    Resources.ok_unselected :
                                    Resources.critical;
                            }
                            break;

                        case "DeviceFaultStatusIndication":
                            if (newValue is bool && this.isOnline)
                            {
                                lblDeviceFaultStatus.Visible = (bool) newValue;
                            }
                            break;

                        default:
                            // IDs not handled here go to the base class.
                            base.SetInfo(infoId, newValue);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the value of AllowModification.
        /// </summary>
        /// <param name="allowModification">if set to<c>true</c> [allow modification].</param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            // Toggle enablement depends on AllowModification, so it is re-evaluated whenever that
            // permission changes.
            this.UpdateButtonState();
        }

        /// <summary>
        /// Synchronizeds the state changed.
        /// </summary>
        /// <param name="online">if set to <c>true</c> [online].</param>
        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            this.UpdateButtonState();
        }

        #endregion

        #region Private method

        /// <summary>
        /// Shows/Hides the Motor Overheat and Motor Thermal Capacity based on the
        /// flag enable in diagnostic file.
        /// </summary>
        private void ShowHidePanels()
        {
            // When a flag leaves 1, the host panel is hidden, but any child panel already created
            // stays inside it.
            pnlMotorOverheat.Visible = motorOverheatEnable == 1 ? true : false;
            pnlMotorThermalCapacity.Visible = motorThermalCapcityEnable == 1 ? true : false;
            if (motorOverheatEnable == 1)
            {
                // The child is fetched and added to its host panel only once; later calls reuse
                // the same instance.
                if (motorOverheatPanel == null)
                {
                    motorOverheatPanel = GetPanel("L004MotorOverheatPanel") as DtmCommonPanel;
                    motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    pnlMotorOverheat.Controls.Add(motorOverheatPanel);
                }
                // Owner and data source are re-applied and the layout rebuilt on every call while
                // the flag is 1, including each repeated MotorOverheat update.
                motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                motorOverheatPanel.BuildLayout(string.Empty);
            }
            if (motorThermalCapcityEnable == 1)
            {
                if (motorThermalCapacityPanel == null)
                {
                    motorThermalCapacityPanel = GetPanel("L004MotorThermalCapacityPanel") as DtmCommonPanel;
                    motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                    pnlMotorThermalCapacity.Controls.Add(motorThermalCapacityPanel);
                }
                motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                motorThermalCapacityPanel.BuildLayout(string.Empty);
            }
        }

        /// <summary>
        /// Updates the motor image.
        /// </summary>
        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(this.powerStatusImageFilePath))
            {
                // For example, a path of "motor_{0}.png" with powerStatus true loads
                // "motor_SELECTED.png"; with powerStatus false it loads "motor_DISABLED.png".
                this.pbMotorStatus.Image =
                    GetImageFromFile(
                        string.Format(
                            this.powerStatusImageFilePath,
                            this.powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        /// <summary>
        /// Updates the state of the button.
        /// </summary>
        private void UpdateButtonState()
        {
            // Returns after posting itself to the UI thread, so the controls are only touched on
            // that thread.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(
                    new MethodInvoker(() => { this.UpdateButtonState(); }));
                return;
            }

            // Both toggles accept clicks only when modification is allowed and the panel is
            // online.
            this.forceCommand1.Enabled = this.AllowModification && this.isOnline;
            this.forceCommand2.Enabled = this.AllowModification && this.isOnline;

            // Offline resets both toggles to Auto, turns all four gates grey, and redraws the
            // motor image as DISABLED. The SetInfo cases that check isOnline then leave this state
            // alone.
            if (!this.isOnline)
            {
                this.forceCommand1.StateToggleButtonValue = ToggleState.Auto;
                this.forceCommand2.StateToggleButtonValue = ToggleState.Auto;
                this.gate1.Image = Resources.grey_tag;
                this.gate2.Image = Resources.grey_tag;
                this.gate3.Image = Resources.grey_tag;
                this.gate4.Image = Resources.grey_tag;
                this.powerStatus = false;
                this.UpdateMotorImage();
            }
        }
        #endregion

        #region Control Event
        /// <summary>
        /// Toggle 1 sends the "ExecuteForceForwardCommand" action with the command carried by the
        /// event. A null event argument sends nothing.
        /// </summary>
        private void StateToggleButton1_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync(
                    "ExecuteForceForwardCommand", e.Command);
            }
        }

        /// <summary>
        /// Toggle 2 sends a different action, "ExecuteForceForwardStatus", with its event's
        /// command.
        /// </summary>
        private void StateToggleButton2_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync(
                    "ExecuteForceForwardStatus", e.Command);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which was passed to the tooltip when it was
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
