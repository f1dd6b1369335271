/*
 * Diagnostic panel that shows one motor-driven line element: three device name tags with two-line
 * status texts, line and motor status, twelve on/off gate images, a motor power image and six
 * force toggle buttons. BuildLayout reads the initial device list, image path and option flags
 * from hmiPresenter, and SetInfo then applies each pushed value by its id, always on the UI
 * thread. The run-command values D70, D71 and D499 are cached so that a later force-mode change
 * can recompute the gate fed by the same command. Two optional child panels are created on first
 * need and shown or hidden from the option flags, and Unload and DestroyLayout pass down to them
 * before the base. Toggle clicks send force requests back through hmiPresenter, and
 * UpdateButtonState greys out the panel whenever it goes offline.
 */
using System;
using System.Linq;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.FunctionalPanel;
using System.Collections.Generic;
using System.Windows.Forms;
using KernelInterfaces;

namespace DtmCommonPanels.Diagnostics
{
    public partial class L008AvatarStatus : DtmCommonPanel
    {
        #region Private Members
        /// <summary>
        /// Child panel for the motor overheat option; stays null until ShowHidePanels first sees
        /// the option flag at 1, and is then kept and reused.
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;
        private DtmCommonPanel motorThermalCapacityPanel;
        /// <summary>
        /// Option flags: only the value 1 shows the matching child panel, and any other value,
        /// including the default 0, hides it.
        /// </summary>
        private ushort motorOverheatEnable;
        private ushort motorThermalCapcityEnable;
        /// <summary>
        /// Name tag labels in device order, so index 0 belongs to the first device in the avatar's
        /// Devices list.
        /// </summary>
        private List<Label> deviceNameTagControls;
        /// <summary>
        /// Format string for the motor image; its placeholder receives "SELECTED" or "DISABLED" in
        /// UpdateMotorImage.
        /// </summary>
        private string powerStatusImageFilePath;
        /// <summary>
        /// Last power value from D88; forced to false when the panel goes offline.
        /// </summary>
        private bool powerStatus;
        /// <summary>
        /// Cached run-command bits, so a FORCEMODE update can recompute its gate without waiting
        /// for the next D70, D71 or D499 value.
        /// </summary>
        private bool d70_RunFwdCmd_Status;
        private bool d71_RunRevCmd_Status;
        private bool d499_RunFwdCmd1_Status;
        #endregion

        #region Public Methods

        public L008AvatarStatus()
        {
            InitializeComponent();

            // The Tag of each label is filled in BuildLayout, and SetInfo matches it on the
            // "NameTag" update.
            deviceNameTagControls = new List<Label>()
            {
                labelDeviceNameTag1,
                labelDeviceNameTag2,
                labelDeviceNameTag3
            };
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            // Without a presenter nothing is loaded, so the flags keep their defaults and
            // ShowHidePanels below hides both optional panels.
            if (hmiPresenter != null)
            {
                // This cast unboxes, so it works only when GetInfo returns an actual boxed ushort.
                motorOverheatEnable = (ushort)hmiPresenter.GetInfo("MotorOverheat");
                motorThermalCapcityEnable = (ushort)hmiPresenter.GetInfo("MotorThermalCapacity");

                AvatarStatus avatar = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;

                if (avatar != null)
                {
                    powerStatusImageFilePath = avatar.AvatarImageFilePath;
                    UpdateMotorImage();

                    // Only the first three devices are shown; with fewer than three, all name tag
                    // labels keep their designer text and a null Tag.
                    if(avatar.Devices.Count >= 3)
                    {
                        labelDeviceNameTag1.Text = avatar.Devices[0].NameTag;
                        // PMId is stored in Tag so a later "NameTag" update can find this label by
                        // device id.
                        labelDeviceNameTag1.Tag = avatar.Devices[0].PMId;
                        labelDeviceNameTag2.Text = avatar.Devices[1].NameTag;
                        labelDeviceNameTag2.Tag = avatar.Devices[1].PMId;
                        labelDeviceNameTag3.Text = avatar.Devices[2].NameTag;
                        labelDeviceNameTag3.Tag = avatar.Devices[2].PMId;
                    }                    
                }
            }

            ShowHidePanels();
        }

        /// <summary>
        /// Child panels are unloaded before the base; a panel never created is skipped.
        /// </summary>
        public override void Unload()
        {
            if(motorOverheatPanel != null)
                motorOverheatPanel.Unload();

            if(motorThermalCapacityPanel != null)
                motorThermalCapacityPanel.Unload();

            base.Unload();
        }

        public override void DestroyLayout()
        {
            if (motorOverheatPanel != null)
                motorOverheatPanel.DestroyLayout();

            if (motorThermalCapacityPanel != null)
                motorThermalCapacityPanel.DestroyLayout();

            base.DestroyLayout();
        }

        /// <summary>
        /// base.SetInfo runs before the thread check, so on a worker thread it runs once here and
        /// again on the re-invoked call.
        /// </summary>
        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);

            if(InvokeRequired)
            {
                // BeginInvoke queues the same call on the UI thread and returns at once, so the
                // caller never waits for the controls to update.
                BeginInvoke(new MethodInvoker(() =>
                {
                    SetInfo(infoId, newValue);
                }));

                return;
            }

            // Updates that arrive before the handle exists, or with an empty id or null value, are
            // dropped rather than queued.
            if (!IsHandleCreated || string.IsNullOrEmpty(infoId) || newValue == null)
                return;

            switch(infoId)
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
                    if (device != null)
                    {
                        // object.Equals compares by value, so a boxed numeric PMId in Tag matches
                        // an equal PMId; an id with no matching label is ignored.
                        Label control = deviceNameTagControls.FirstOrDefault(l => object.Equals(l.Tag, device.PMId));
                        if (control != null)
                            control.Text = device.NameTag;
                    }
                    break;

                case "D58":
                    lblIRMS.Text = newValue?.ToString();
                    break;
                case "DeviceStatus":
                    // The payload must be a one-element object[] holding a list of exactly three
                    // messages, in device order; any other shape leaves all six labels unchanged.
                    object[] statusObject1 = newValue as object[];
                    if (statusObject1 != null && statusObject1.Length == 1)
                    {
                        List<StatusMessage> statusMsgs = statusObject1[0] as List<StatusMessage>;
                        if (statusMsgs != null && statusMsgs.Count == 3)
                        {
                            device1Status1.Text = statusMsgs[0].Line1;
                            device1Status2.Text = statusMsgs[0].Line2;
                            // The tooltip carries the full text, because these labels use
                            // AutoEllipsis and may cut it off.
                            toolTip.SetToolTip(device1Status1, statusMsgs[0].Line1);
                            toolTip.SetToolTip(device1Status2, statusMsgs[0].Line2);

                            device2Status1.Text = statusMsgs[1].Line1;
                            device2Status2.Text = statusMsgs[1].Line2;
                            toolTip.SetToolTip(device2Status1, statusMsgs[1].Line1);
                            toolTip.SetToolTip(device2Status2, statusMsgs[1].Line2);

                            device3Status1.Text = statusMsgs[2].Line1;
                            device3Status2.Text = statusMsgs[2].Line2;
                            toolTip.SetToolTip(device3Status1, statusMsgs[2].Line1);
                            toolTip.SetToolTip(device3Status2, statusMsgs[2].Line2);
                        }
                    }

                    break;
                case "LineStatus":
                    object[] statusObject2 = newValue as object[];
                    if (statusObject2 != null && statusObject2.Length == 1)
                    {
                        StatusMessage lineStatus = statusObject2[0] as StatusMessage;

                        if (lineStatus != null)
                        {
                            lblElecLineStatus1.Text = lineStatus.Line1;
                            // Only the label drops the "• " marker, for example "• Overload" is
                            // shown as "Overload", while the tooltip keeps the raw Line2.
                            lblElecLineStatus2.Text = lineStatus.Line2.Replace("• ", string.Empty);
                            toolTip.SetToolTip(lblElecLineStatus1, lineStatus.Line1);
                            toolTip.SetToolTip(lblElecLineStatus2, lineStatus.Line2);
                        }
                    }

                    break;
                case "MotorStatus":
                    object[] statusObject3 = newValue as object[];
                    if (statusObject3 != null && statusObject3.Length == 1)
                    {
                        StatusMessage motorStatus = statusObject3[0] as StatusMessage;

                        if (motorStatus != null)
                        {
                            lblMotorStatus1.Text = motorStatus.Line1;
                            lblMotorStatus2.Text = motorStatus.Line2.Replace("• ", string.Empty);
                            toolTip.SetToolTip(lblMotorStatus1, motorStatus.Line1);
                            toolTip.SetToolTip(lblMotorStatus2, motorStatus.Line2);
                        }
                    }

                    break;
                case "D70":
                    // While offline the value is neither cached nor drawn, so the gates stay as
                    // UpdateButtonState left them.
                    if (newValue is bool && isOnline)
                    {
                        d70_RunFwdCmd_Status = (bool)newValue;
                        // gate1 mirrors the raw command, while gate2 shows the effective one:
                        // green when toggle 1 is ON, or when it is NA and the command is true.
                        // Because && binds tighter than ||, OFF with D70 true gives grey, and ON
                        // with D70 false gives green.
                        gate1.Image = d70_RunFwdCmd_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        gate2.Image = (stateToggleButton1.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.ON || 
                            stateToggleButton1.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.NA && d70_RunFwdCmd_Status)
                            ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;
                case "D71":
                    if (newValue is bool && isOnline)
                    {
                        d71_RunRevCmd_Status = (bool)newValue;
                        // Same rule as D70: gate5 shows the raw reverse command, and gate6 its
                        // value after toggle 3.
                        gate5.Image = d71_RunRevCmd_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        gate6.Image = (stateToggleButton3.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.ON ||
                            stateToggleButton3.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.NA && d71_RunRevCmd_Status)
                         ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;
                case "D499":
                    if (newValue is bool && isOnline)
                    {
                        d499_RunFwdCmd1_Status = (bool)newValue;
                        // Same rule again: gate9 is raw, and gate10 applies toggle 5.
                        gate9.Image = d499_RunFwdCmd1_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        gate10.Image = (stateToggleButton5.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.ON ||
                            stateToggleButton5.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.NA && d499_RunFwdCmd1_Status)
                         ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;
                // These single-bit gates have no paired toggle logic and simply show green for
                // true and grey for false.
                case "D770":
                    if (newValue is bool && isOnline)
                        gate3.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    break;
                case "D777":
                    if (newValue is bool && isOnline)
                        gate11.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    break;
                case "D877":
                    if (newValue is bool && isOnline)
                        gate7.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    break;
                case "D84":
                    if (newValue is bool && isOnline)
                        gate4.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    break;
                case "D90":
                    if (newValue is bool && isOnline)
                        gate8.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    break;
                case "D511":
                    if (newValue is bool && isOnline)
                        gate12.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    break;
                // Unlike the gate updates, power is applied even while offline, so the motor image
                // can change while all gates are grey.
                case "D88":
                    if (newValue is bool)
                    {
                        powerStatus = (bool)newValue;
                        UpdateMotorImage();
                    }
                    break;

                // Enum.Parse on the name turns the boxed value back into a ToggleState. gate2 is
                // then recomputed from the cached D70 value, so the new force state shows without
                // a fresh D70.
                case "FORCEMODE1":
                    if(newValue is ToggleState && isOnline) 
                    {
                        stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        gate2.Image = (stateToggleButton1.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.ON ||
                            stateToggleButton1.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.NA && d70_RunFwdCmd_Status)
                         ? Properties.Resources.green_tag : Properties.Resources.grey_tag;                       
                    }
                    break;

                // Toggles 2, 4 and 6 only change the button; no gate image depends on them.
                case "FORCEMODE2":
                    if (newValue is ToggleState && isOnline)
                        stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    break;

                case "FORCEMODE3":
                    if (newValue is ToggleState && isOnline)
                    {
                        stateToggleButton3.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        gate6.Image = (stateToggleButton3.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.ON ||
                            stateToggleButton3.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.NA && d71_RunRevCmd_Status)
                         ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;

                case "FORCEMODE4":
                    if (newValue is ToggleState && isOnline)
                        stateToggleButton4.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    break;

                case "FORCEMODE5":
                    if (newValue is ToggleState && isOnline)
                    {
                        stateToggleButton5.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        gate10.Image = (stateToggleButton5.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.ON ||
                            stateToggleButton5.StateToggleButtonValue == DtmCommonShared.Diagnostics.ToggleState.NA && d499_RunFwdCmd1_Status)
                        ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                    }
                    break;

                case "FORCEMODE6":
                    if (newValue is ToggleState && isOnline)
                        stateToggleButton6.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    break;

                // True shows the ok image and false the critical image.
                case "VoltagePresence":
                    if (newValue is bool)
                        deviceStatus.Image = (bool)newValue ? Properties.Resources.ok_unselected : Properties.Resources.critical;
                    break;

                case "D527":
                    lblStatusGroup.Text = newValue?.ToString();
                    break;

                case "SafeStopStatus":
                    labelSafeStopStatus.Text = newValue?.ToString();
                    break;

                case "DeviceFaultStatusIndication":
					// Hidden or shown only while online; when offline, the last visibility is
					// kept.
					if (newValue is bool && isOnline)
					{
						lblDeviceFaultStatus.Visible = (bool)newValue;
					}
                    break;

                // Unlisted ids are passed to the base, which has already received them once at the
                // top of the method.
                default:
                    base.SetInfo(infoId, newValue);
                    break;
            }
        }

        /// <summary>
        /// Both the permission change and the online change run through UpdateButtonState, so the
        /// toggles follow whichever changed last.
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
        /// Marshals itself to the UI thread like SetInfo, because the synchronization callback may
        /// arrive on another thread.
        /// </summary>
        private void UpdateButtonState()
        {
            if(InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    UpdateButtonState();
                }));

                return;
            }

            // A toggle can be clicked only while modification is allowed and the panel is online.
            stateToggleButton1.Enabled = AllowModification && isOnline;
            stateToggleButton2.Enabled = AllowModification && isOnline;
            stateToggleButton3.Enabled = AllowModification && isOnline;
            stateToggleButton4.Enabled = AllowModification && isOnline;
            stateToggleButton5.Enabled = AllowModification && isOnline;
            stateToggleButton6.Enabled = AllowModification && isOnline;

            // Going offline resets every toggle to NA, greys all twelve gates and shows the
            // DISABLED motor image. The cached D70, D71 and D499 values are not cleared, so after
            // reconnecting, gate2, gate6 and gate10 are recomputed from them on the next matching
            // update.
            if(!isOnline)
            {
                stateToggleButton1.StateToggleButtonValue = ToggleState.NA;
                stateToggleButton2.StateToggleButtonValue = ToggleState.NA;
                stateToggleButton3.StateToggleButtonValue = ToggleState.NA;
                stateToggleButton4.StateToggleButtonValue = ToggleState.NA;
                stateToggleButton5.StateToggleButtonValue = ToggleState.NA;
                stateToggleButton6.StateToggleButtonValue = ToggleState.NA;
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
                gate11.Image = Properties.Resources.grey_tag;
                gate12.Image = Properties.Resources.grey_tag;
                powerStatus = false;
                UpdateMotorImage();
            }
        }

        /// <summary>
        /// With no path from BuildLayout, the image is left as it is. Otherwise, for a path such as
        /// "motor_{0}.png", power true loads "motor_SELECTED.png" and false loads
        /// "motor_DISABLED.png".
        /// </summary>
        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
        }

        /// <summary>
        /// Called from BuildLayout and from each flag update, so it must tolerate repeats: the
        /// child is created and added to its container only once, and later calls reuse it.
        /// </summary>
        private void ShowHidePanels()
        {
            pnlMotorOverheat.Visible = (motorOverheatEnable == 1);
            pnlMotorThermalCapacity.Visible = (motorThermalCapcityEnable == 1);

            if(motorOverheatEnable == 1)
            {
                if(motorOverheatPanel == null)
                {
                    // The child gets this panel's CLIENT_OWNER_ID and a fixed data source id
                    // before it is placed in its container.
                    motorOverheatPanel = GetPanel("L008MotorOverheatPanel") as DtmCommonPanel;
                    motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    pnlMotorOverheat.Controls.Add(motorOverheatPanel);
                }
                // Owner and data source are set again on every call, followed by BuildLayout, so
                // the child is rebuilt each time the flag is reported as 1.
                motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                motorOverheatPanel.BuildLayout("");
            }

            // The thermal capacity child follows the same lazy create, reassign and rebuild steps
            // as the overheat child.
            if (motorThermalCapcityEnable == 1)
            {
                if (motorThermalCapacityPanel == null)
                {
                    motorThermalCapacityPanel = GetPanel("L008MotorThermalCapacityPanel") as DtmCommonPanel;
                    motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                    pnlMotorThermalCapacity.Controls.Add(motorThermalCapacityPanel);
                }
                motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                motorThermalCapacityPanel.BuildLayout("");
            }
        }

        #endregion

        #region UI EventHandlers

        /// <summary>
        /// Each toggle sends its own action name with the command carried in the event args; a
        /// click with null args sends nothing. The panel does not change the button or gate here
        /// and waits for the matching FORCEMODE update to come back through SetInfo.
        /// </summary>
        private void stateToggleButton1_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
        }

        /// <summary>
        /// Status-forcing counterpart of toggle 1; no gate image depends on it.
        /// </summary>
        private void stateToggleButton2_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
        }

        /// <summary>
        /// Reverse-command force; its FORCEMODE3 update drives gate6.
        /// </summary>
        private void stateToggleButton3_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseCommand", e.Command);
        }

        /// <summary>
        /// Status-forcing counterpart of toggle 3.
        /// </summary>
        private void stateToggleButton4_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceReverseStatus", e.Command);
        }

        /// <summary>
        /// Force for the D499 command; its FORCEMODE5 update drives gate10.
        /// </summary>
        private void stateToggleButton5_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommandSw1", e.Command);
        }

        /// <summary>
        /// Status-forcing counterpart of toggle 5.
        /// </summary>
        private void stateToggleButton6_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommandSW1Status", e.Command);
        }


        #endregion
    }
}
