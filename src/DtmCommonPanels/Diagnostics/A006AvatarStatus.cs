/*
 * Diagnostic status panel for one drive. It shows a motor image, status text, six gate indicators
 * and two force toggles, and it can host child panels for motor overheat, thermal capacity and PV
 * status. BuildLayout reads the starting configuration from hmiPresenter, hosts the PV panel and
 * then calls ShowHidePanels. After that, SetInfo takes pushed values by id, moves them onto the UI
 * thread and updates the matching control. Online state and the modification permission both go
 * through UpdateButtonState, which enables the toggles and greys everything out when offline.
 * Toggle clicks send action requests back through hmiPresenter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;

namespace DtmCommonPanels.Diagnostics
{
    public partial class A006AvatarStatus : DtmCommonPanel
    {
        /// <summary>
        /// Created on first use by ShowHidePanels when the overheat flag becomes 1, then reused. It
        /// stays null until then, which is why Unload and DestroyLayout check it.
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;

        /// <summary>
        /// The thermal capacity panel is created on first use like the overheat panel. The PV panel
        /// comes from BuildLayout and stays null when GetPanel returns nothing that is a PVStatus.
        /// </summary>
        private DtmCommonPanel motorThermalCapacityPanel, pvStatusPanel;

        /// <summary>
        /// Only the value 1 shows the matching child panel; any other value hides its container.
        /// Both start at 0 and are set by BuildLayout and SetInfo.
        /// </summary>
        private ushort motorOverheatEnable, motorThermalCapcityEnable;

        /// <summary>
        /// Labels whose Tag holds a device PMId, so a "NameTag" update can find its label by
        /// matching Tag. Only labelDeviceNameTag is registered.
        /// </summary>
        private List<Label> deviceNameTagControls;

        /// <summary>
        /// Format string whose {0} UpdateMotorImage fills with "SELECTED" or "DISABLED". While it
        /// is null or empty, the motor image is never changed.
        /// </summary>
        private string powerStatusImageFilePath;

        /// <summary>
        /// powerStatus comes from "D88" and is reset to false when offline. The D70 value is kept
        /// so gate2 can be recomputed when FORCEMODE1 changes.
        /// </summary>
        private bool powerStatus, d70_RunFwdCmd_Status;

        public A006AvatarStatus()
        {
            this.InitializeComponent();

            // The device label is registered here, but its Tag only gets a PMId later in
            // BuildLayout.
            this.deviceNameTagControls = new List<Label>() { labelDeviceNameTag };
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            if (this.hmiPresenter != null)
            {
                // The boxed value must be exactly a ushort, because unboxing any other type or
                // null throws.
                this.motorOverheatEnable = (ushort)this.hmiPresenter.GetInfo("MotorOverheat");

                this.motorThermalCapcityEnable = (ushort)this.hmiPresenter.GetInfo("MotorThermalCapacity");

                var avatarStatus = this.hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;

                if (avatarStatus != null)
                {
                    this.powerStatusImageFilePath = avatarStatus.AvatarImageFilePath;

                    // Unless "D88" has already arrived, powerStatus is still false, so the first
                    // image drawn is the DISABLED variant.
                    this.UpdateMotorImage();

                    // Only a two-device list fills the label, and it uses the second entry. The
                    // PMId stored in Tag is the key later "NameTag" updates match; with any other
                    // count the label keeps its designer text and no Tag.
                    if (avatarStatus.Devices.Count == 2)
                    {
                        this.labelDeviceNameTag.Text = avatarStatus.Devices[1].NameTag;

                        this.labelDeviceNameTag.Tag = avatarStatus.Devices[1].PMId;
                    }
                }
            }

            // The as-cast leaves the field null when the returned panel is not a PVStatus, and
            // then the PV panel is not hosted at all.
            this.pvStatusPanel = this.GetPanel("PVStatusPanel") as PVStatus;

            if (this.pvStatusPanel != null)
            {
                // The owner id is copied before BuildLayout so the child builds with the same
                // owner as this panel.
                this.pvStatusPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);

                this.pvStatusPanel.Location = new Point(284, 2);

                this.panel1.Controls.Add(this.pvStatusPanel);

                this.pvStatusPanel.BuildLayout(string.Empty);
            }

            // Runs last so it sees the flags read above. Without a presenter both flags stay 0 and
            // both child containers stay hidden.
            this.ShowHidePanels();
        }

        public override void Unload()
        {
            // Child panels are unloaded before the base so they release their resources while this
            // panel is still loaded.
            if (this.motorOverheatPanel != null)
            {
                this.motorOverheatPanel.Unload();
            }

            if (this.motorThermalCapacityPanel != null)
            {
                this.motorThermalCapacityPanel.Unload();
            }

            if (this.pvStatusPanel != null)
            {
                this.pvStatusPanel.Unload();
            }

            base.Unload();
        }

        public override void DestroyLayout()
        {
            // The same child-first order as Unload; each child is skipped if it was never created.
            if (this.motorOverheatPanel != null)
            {
                this.motorOverheatPanel.DestroyLayout();
            }

            if (this.motorThermalCapacityPanel != null)
            {
                this.motorThermalCapacityPanel.DestroyLayout();
            }

            if (this.pvStatusPanel != null)
            {
                this.pvStatusPanel.DestroyLayout();
            }

            base.DestroyLayout();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            // The base runs first, on whatever thread the call arrives on. When the call is moved
            // to the UI thread, the repeated call reaches the base again there, and unknown ids
            // reach it once more from the default case.
            base.SetInfo(infoId, newValue);

            // BeginInvoke only posts the call and returns, so the same id and value are handled
            // later on the UI thread by this method.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.SetInfo(infoId, newValue);
                }));

                return;
            }

            // Updates that arrive before the window handle exists are dropped, not queued. Later
            // values for the same id have to resend them.
            if (!this.IsHandleCreated)
                return;

            if (!string.IsNullOrEmpty(infoId) && newValue != null && this.IsHandleCreated)
            {
                switch (infoId)
                {
                    case "MotorOverheat":
                        {
                            // Same unboxing rule as in BuildLayout: a value that is not a ushort
                            // throws here.
                            this.motorOverheatEnable = (ushort)newValue;

                            this.ShowHidePanels();

                            break;
                        }

                    case "MotorThermalCapacity":
                        {
                            this.motorThermalCapcityEnable = (ushort)newValue;

                            this.ShowHidePanels();

                            break;
                        }

                    case "NameTag":
                        {
                            var device = newValue as Device;

                            if (device != null)
                            {
                                // object.Equals compares the boxed PMId values by value. A device
                                // with no matching label is silently ignored.
                                var nameTagControl = this.deviceNameTagControls.FirstOrDefault(control => object.Equals(control.Tag, device.PMId));

                                if (nameTagControl != null)
                                {
                                    nameTagControl.Text = device.NameTag;
                                }
                            }

                            break;
                        }

                    case "D58":
                        {
                            lblIRMS.Text = newValue?.ToString();

                            break;
                        }

                    case "D527":
                        {
                            lblStatusGroup.Text = newValue?.ToString();

                            break;
                        }

                    case "SafeStopStatus":
                        {
                            labelSafeStopStatus.Text = newValue?.ToString();

                            break;
                        }

                    case "DeviceStatus":
                        {
                            // Expects an object[] of exactly one element that holds a
                            // List<StatusMessage> with exactly one message. Any other shape leaves
                            // both labels and tooltips unchanged.
                            var statusObjectArray = newValue as object[];

                            if (statusObjectArray != null && statusObjectArray.Length == 1)
                            {
                                var statusMessages = statusObjectArray[0] as List<StatusMessage>;

                                if (statusMessages != null && statusMessages.Count == 1)
                                {
                                    labelDeviceStatus1.Text = statusMessages[0].Line1;

                                    labelDeviceStatus2.Text = statusMessages[0].Line2;

                                    toolTip.SetToolTip(labelDeviceStatus1, statusMessages[0].Line1);

                                    toolTip.SetToolTip(labelDeviceStatus2, statusMessages[0].Line2);
                                }
                            }

                            break;
                        }

                    case "LineStatus":
                        {
                            var statusObjectArray = newValue as object[];

                            // Unlike DeviceStatus, the single element here is a StatusMessage
                            // itself, not a list.
                            if (statusObjectArray != null && statusObjectArray.Length == 1)
                            {
                                var statusMessage = statusObjectArray[0] as StatusMessage;

                                if (statusMessage != null)
                                {
                                    lblLineStatus1.Text = statusMessage.Line1;

                                    // Only the label drops the "• " prefix; the tooltip keeps the
                                    // raw text. For example, "• Overload" is shown as "Overload"
                                    // but the tooltip still reads "• Overload".
                                    lblLineStatus2.Text = statusMessage.Line2.Replace("• ", string.Empty);

                                    toolTip.SetToolTip(lblLineStatus1, statusMessage.Line1);

                                    toolTip.SetToolTip(lblLineStatus2, statusMessage.Line2);
                                }
                            }

                            break;
                        }

                    case "MotorStatus":
                        {
                            var statusObjectArray = newValue as object[];

                            if (statusObjectArray != null && statusObjectArray.Length == 1)
                            {
                                var statusMessage = statusObjectArray[0] as StatusMessage;

                                if (statusMessage != null)
                                {
                                    lblMotorStatus1.Text = statusMessage.Line1;

                                    lblMotorStatus2.Text = statusMessage.Line2.Replace("• ", string.Empty);

                                    toolTip.SetToolTip(lblMotorStatus1, statusMessage.Line1);

                                    toolTip.SetToolTip(lblMotorStatus2, statusMessage.Line2);
                                }
                            }

                            break;
                        }

                    case "D70":
                        {
                            // Gate updates are ignored while offline, so the grey images set by
                            // UpdateButtonState stay until the panel is online and a new value
                            // arrives.
                            if (newValue is bool && this.isOnline)
                            {
                                this.d70_RunFwdCmd_Status = (bool)newValue;

                                this.gate1.Image = this.d70_RunFwdCmd_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;

                                // gate2 is green if forceCommand1 is On, or if it is Off and D70
                                // is true; otherwise it is grey. Toggle On with D70 false gives
                                // green; toggle Off with D70 false gives grey.
                                this.gate2.Image = this.forceCommand1.StateToggleButtonValue == ToggleState.On || (this.forceCommand1.StateToggleButtonValue == ToggleState.Off && this.d70_RunFwdCmd_Status) ?
                                    Properties.Resources.green_tag :
                                    Properties.Resources.grey_tag;
                            }

                            break;
                        }

                    case "D770":
                        {
                            if (newValue is bool && this.isOnline)
                            {
                                this.gate3.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                            }

                            break;
                        }

                    case "D84":
                        {
                            if (newValue is bool && this.isOnline)
                            {
                                this.gate4.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                            }

                            break;
                        }

                    case "D88":
                        {
                            // Unlike the gates, this is accepted while offline, so the motor image
                            // can show SELECTED until the next offline state change resets it.
                            if (newValue is bool)
                            {
                                this.powerStatus = (bool)newValue;

                                this.UpdateMotorImage();
                            }

                            break;
                        }

                    case "FORCEMODE1":
                        {
                            if (newValue is ToggleState && this.isOnline)
                            {
                                // Enum.Parse on ToString turns the value, already known to be a
                                // ToggleState, back into the same ToggleState.
                                forceCommand1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());

                                // Recomputed with the stored D70 value so gate2 follows toggle
                                // changes without waiting for a new "D70".
                                this.gate2.Image = this.forceCommand1.StateToggleButtonValue == ToggleState.On || (this.forceCommand1.StateToggleButtonValue == ToggleState.Off && this.d70_RunFwdCmd_Status) ?
                                    Properties.Resources.green_tag :
                                    Properties.Resources.grey_tag;
                            }

                            break;
                        }

                    case "FORCEMODE2":
                        {
                            if (newValue is ToggleState && this.isOnline)
                            {
                                forceCommand2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            }

                            break;
                        }

                    case "VoltagePresence":
                        {
                            if (newValue is bool)
                            {
                                // Applied whether online or not; true shows the ok image and false
                                // the critical one.
                                deviceStatus.Image = (bool)newValue ? Properties.Resources.ok_unselected : Properties.Resources.critical;
                            }

                            break;
                        }

                    case "D1043":
                        {
                            if (newValue is bool && this.isOnline)
                            {
                                this.gate5.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                            }

                            break;
                        }

                    case "D1042":
                        {
                            if (newValue is bool && this.isOnline)
                            {
                                this.gate6.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                            }

                            break;
                        }

                    case "DeviceFaultStatusIndication":
                        {
                            if (newValue is bool && this.isOnline)
                            {
                                // The fault label only changes while online, so its last value
                                // stays in place after going offline.
                                this.lblDeviceFaultStatus.Visible = (bool)newValue;
                            }

                            break;
                        }

                    default:
                        {
                            // Unknown ids go back to the base, which has already seen them once at
                            // the top of this method.
                            base.SetInfo(infoId, newValue);

                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Button enablement depends on both this permission and the online state, so both changes
        /// recompute it.
        /// </summary>
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);

            this.UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);

            // Going offline also resets toggles, gates and the motor image through
            // UpdateButtonState.
            this.UpdateButtonState();
        }

        private void ShowHidePanels()
        {
            // Only the containers are hidden when a flag leaves 1; an already created child panel
            // stays inside its container.
            this.pnlMotorOverheat.Visible = this.motorOverheatEnable == 1;

            this.pnlMotorThermalCapacity.Visible = this.motorThermalCapcityEnable == 1;

            // The first enable creates the child and adds it to its container; later enables only
            // reapply the properties. BuildLayout runs again on every call while the flag is 1,
            // including each "MotorOverheat" update.
            if (this.motorOverheatEnable == 1)
            {
                if (this.motorOverheatPanel == null)
                {
                    this.motorOverheatPanel = this.GetPanel("A006MotorOverheatPanel") as DtmCommonPanel;

                    this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);

                    this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);

                    this.pnlMotorOverheat.Controls.Add(this.motorOverheatPanel);
                }
                else
                {
                    this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);

                    this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                }

                this.motorOverheatPanel.BuildLayout("");
            }

            // Follows the same create-once, rebuild-each-time pattern as the overheat panel, with
            // its own data source id.
            if (this.motorThermalCapcityEnable == 1)
            {
                if (this.motorThermalCapacityPanel == null)
                {
                    this.motorThermalCapacityPanel = this.GetPanel("A006MotorThermalCapacityPanel") as DtmCommonPanel;

                    this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);

                    this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);

                    this.pnlMotorThermalCapacity.Controls.Add(this.motorThermalCapacityPanel);
                }
                else
                {
                    this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);

                    this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                }

                this.motorThermalCapacityPanel.BuildLayout("");
            }
        }

        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(this.powerStatusImageFilePath))
            {
                // For example, a path of "motor_{0}.png" with powerStatus true loads
                // "motor_SELECTED.png", and with false it loads "motor_DISABLED.png".
                this.pbMotorStatus.Image = this.GetImageFromFile(string.Format(this.powerStatusImageFilePath, this.powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        private void UpdateButtonState()
        {
            // Called from SetAllowModificationValue and SynchronizedStateChanged; off the UI
            // thread it posts itself back there before touching controls.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.UpdateButtonState();
                }));

                return;
            }

            // The toggles are enabled only when changes are allowed and the panel is online.
            this.forceCommand1.Enabled = this.AllowModification && this.isOnline;

            this.forceCommand2.Enabled = this.AllowModification && this.isOnline;

            // Going offline resets both toggles to Off, all six gates to grey and the motor to its
            // DISABLED image. Coming back online restores nothing, and each control waits for its
            // next SetInfo value.
            if (!this.isOnline)
            {
                forceCommand1.StateToggleButtonValue = ToggleState.Off;

                forceCommand2.StateToggleButtonValue = ToggleState.Off;

                this.gate1.Image = Properties.Resources.grey_tag;

                this.gate2.Image = Properties.Resources.grey_tag;

                this.gate3.Image = Properties.Resources.grey_tag;

                this.gate4.Image = Properties.Resources.grey_tag;

                this.gate5.Image = Properties.Resources.grey_tag;

                this.gate6.Image = Properties.Resources.grey_tag;

                this.powerStatus = false;

                this.UpdateMotorImage();
            }
        }

        /// <summary>
        /// Click events with null arguments are ignored. Otherwise the toggle's command goes to the
        /// presenter under "ExecuteForceForwardCommand".
        /// </summary>
        private void ForceCommand1_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
        }

        /// <summary>
        /// Same pattern as the first toggle, but it uses the "ExecuteForceForwardStatus" action
        /// name.
        /// </summary>
        private void ForceCommand2_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
            }
        }
    }
}
