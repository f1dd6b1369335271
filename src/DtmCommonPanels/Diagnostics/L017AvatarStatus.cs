/*
 * Shows one motor starter's diagnostic panel: measured currents, device, line and motor status
 * text, four gate indicators, a motor image and two three-state force buttons. BuildLayout reads
 * the presenter's AvatarStatus once for the motor image path and the first device's name tag.
 * After that, SetInfo receives live values by id, moves itself onto the UI thread, and updates
 * controls and the shared fields powerStatus, d70_RunFwdCmd_Status and isSinglePhase. Online or
 * permission changes run UpdateButtonState, which turns off the force buttons and greys the
 * indicators when offline. Clicks on the force buttons are sent back to the presenter as actions.
 */
#region Namespace Importa
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Diagnostics;
#endregion

namespace DtmCommonPanels.Diagnostics
{
    public class L017AvatarStatus : DtmCommonPanel
    {
        #region Private Fields

        /// <summary>
        /// Labels that show device name tags, each holding its device's PMId in Tag so "NameTag"
        /// updates can find the matching label.
        /// </summary>
        private readonly List<Label> deviceNameTagControls;
        /// <summary>
        /// Format string with a {0} slot that receives "SELECTED" or "DISABLED"; while null or
        /// empty, the motor image is never loaded.
        /// </summary>
        private string powerStatusImageFilePath;
        private bool powerStatus;
        /// <summary>
        /// Last D70 value, kept because the gate2 colour also depends on it when FORCEMODE1
        /// changes.
        /// </summary>
        private bool d70_RunFwdCmd_Status;
        /// <summary>
        /// Set only by D164; controls whether D505 is copied to the L2 label and whether D506 is
        /// ignored.
        /// </summary>
        private bool isSinglePhase;
        #endregion

        #region Constructor

        public L017AvatarStatus()
        {
            InitializeComponent();
            // Built after InitializeComponent because labelDeviceNameTag only exists once the
            // designer code has run.
            deviceNameTagControls = new List<Label>() { labelDeviceNameTag };
        }

        #endregion

        #region DtmCommonPanel methods

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            if (Equals(hmiPresenter, null))
            {
                return;
            }

            // A missing entry or one of another type gives null, and the panel then keeps its
            // designer defaults.
            var avatarDiagnosticStatus = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;

            if (avatarDiagnosticStatus != null)
            {
                powerStatusImageFilePath = avatarDiagnosticStatus.AvatarImageFilePath;
                UpdateMotorImage();
                // Only the first device is shown; any further devices in the list are ignored.
                if (avatarDiagnosticStatus.Devices.Count >= 1)
                {
                    labelDeviceNameTag.Text = avatarDiagnosticStatus.Devices[0].NameTag;
                    // PMId is stored in Tag so a later "NameTag" update, matched by PMId, can
                    // rename this label.
                    labelDeviceNameTag.Tag = avatarDiagnosticStatus.Devices[0].PMId;
                }
            }
        }

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);

            // Updates may come from any thread, so the call is re-posted with BeginInvoke and this
            // call returns at once; the control work then runs on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetInfo(infoId, newValue)));
                return;
            }

            // Nothing is drawn before the window handle exists, and empty ids or null values are
            // dropped.
            if (!IsHandleCreated || string.IsNullOrEmpty(infoId) || newValue == null)
            {
                return;
            }

            switch (infoId)
            {
                case "NameTag":
                    var device = newValue as Device;
                    if (device == null)
                    {
                        break;
                    }

                    // The update is ignored when no label carries this PMId in its Tag.
                    var control = deviceNameTagControls.FirstOrDefault(x => Equals(x.Tag, device.PMId));
                    if (control != null)
                    {
                        control.Text = device.NameTag;
                    }

                    break;

                case "D58":
                    lblIRMS.Text = newValue.ToString();
                    break;

                case "D505":
                    lbl_IL1Rms.Text = newValue.ToString();
                    // In single phase the L2 label is the one left visible, so it mirrors the D505
                    // value; for example 4.2 appears in both labels.
                    if (isSinglePhase)
                    {
                        lbl_IL2Rms.Text = lbl_IL1Rms.Text;
                    }

                    break;

                case "D506":
                    // In single phase L2 is fed from D505, so D506 is not allowed to overwrite it.
                    if (isSinglePhase)
                    {
                        break;
                    }

                    lbl_IL2Rms.Text = newValue.ToString();
                    break;

                case "D507":
                    lbl_IL3Rms.Text = newValue.ToString();
                    break;

                case "DeviceStatus":
                    // The payload must be an object[] with exactly one item, a List<StatusMessage>
                    // with exactly one message; any other shape is ignored.
                    var deviceStatusValue = newValue as object[];
                    if (deviceStatusValue == null || deviceStatusValue.Length != 1)
                    {
                        break;
                    }

                    var statusMessage = deviceStatusValue[0] as List<StatusMessage>;
                    if (statusMessage == null || statusMessage.Count != 1)
                    {
                        break;
                    }

                    labelDeviceStatus1.Text = statusMessage[0].Line1;
                    labelDeviceStatus2.Text = statusMessage[0].Line2;
                    toolTip.SetToolTip(labelDeviceStatus1, statusMessage[0].Line1);
                    toolTip.SetToolTip(labelDeviceStatus2, statusMessage[0].Line2);
                    break;

                case "LineStatus":
                    var line = newValue as object[];
                    if (line == null || line.Length != 1)
                    {
                        break;
                    }

                    var lineStatusMessage = line[0] as StatusMessage;
                    if (lineStatusMessage == null)
                    {
                        break;
                    }

                    lblElecLineStatus1.Text = lineStatusMessage.Line1;
                    // The bullet prefix is removed from the label text, but the tooltip below
                    // still gets the full Line2.
                    lblElecLineStatus2.Text = lineStatusMessage.Line2.Replace("• ", string.Empty);
                    toolTip.SetToolTip(lblElecLineStatus1, lineStatusMessage.Line1);
                    toolTip.SetToolTip(lblElecLineStatus2, lineStatusMessage.Line2);
                    break;

                case "MotorStatus":
                    var motor = newValue as object[];
                    if (motor == null || motor.Length != 1)
                    {
                        break;
                    }

                    var motorStatusMessage = motor[0] as StatusMessage;
                    if (motorStatusMessage == null)
                    {
                        break;
                    }

                    lblMotorStatus1.Text = motorStatusMessage.Line1;
                    lblMotorStatus2.Text = motorStatusMessage.Line2.Replace("• ", string.Empty);
                    toolTip.SetToolTip(lblMotorStatus1, motorStatusMessage.Line1);
                    toolTip.SetToolTip(lblMotorStatus2, motorStatusMessage.Line2);
                    break;

                case "D70":
                    // Gate values are ignored while offline, so they cannot replace the grey state
                    // set by UpdateButtonState.
                    if (!(newValue is bool) || !isOnline)
                    {
                        break;
                    }

                    d70_RunFwdCmd_Status = (bool)newValue;

                    gate1.Image = d70_RunFwdCmd_Status ? Resources.green_tag : Resources.grey_tag;
                    // gate2 is green when button 1 is OFF, or when it is AUTO and D70 is true;
                    // AUTO with D70 false, or any other state, gives grey.
                    gate2.Image = stateToggleButton1.StateToggleButtonValue == ToggleState.OFF
                        ? Resources.green_tag
                        : (stateToggleButton1.StateToggleButtonValue == ToggleState.AUTO && d70_RunFwdCmd_Status)
                            ? Resources.green_tag
                            : Resources.grey_tag;

                    break;

                case "D770":
                    if (!(newValue is bool) || !isOnline)
                    {
                        break;
                    }

                    gate3.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                    break;

                case "D84":
                    if (!(newValue is bool) || !isOnline)
                    {
                        break;
                    }

                    gate4.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                    break;

                case "D88":
                    if (!(newValue is bool))
                    {
                        break;
                    }

                    // Unlike the gates, D88 is applied even when offline.
                    powerStatus = (bool)newValue;
                    UpdateMotorImage();
                    break;

                case "FORCEMODE1":
                    if (!(newValue is ToggleState) || !isOnline)
                    {
                        break;
                    }

                    // The value is already a ToggleState; it passes through its name and
                    // Enum.Parse back to the same member before gate2 is recomputed with the
                    // stored D70 value.
                    stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());

                    gate2.Image = stateToggleButton1.StateToggleButtonValue == ToggleState.OFF
                        ? Resources.green_tag
                        : (stateToggleButton1.StateToggleButtonValue == ToggleState.AUTO && d70_RunFwdCmd_Status)
                            ? Resources.green_tag
                            : Resources.grey_tag;

                    break;

                case "FORCEMODE2":
                    if (!(newValue is ToggleState) || !isOnline)
                    {
                        break;
                    }

                    stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                    break;

                case "VoltagePresence":
                    if (!(newValue is bool))
                    {
                        break;
                    }

                    deviceStatus.Image = (bool)newValue ? Resources.ok_unselected : Resources.critical;
                    break;

                case "D164":
                    var voltage = newValue?.ToString();
                    // Strings other than these two leave the phase mode and layout unchanged.
                    if ("Single Phase".Equals(voltage))
                    {
                        isSinglePhase = true;
                        ShowL2L3RmsForThreePhase(false);
                    }
                    else if ("Three Phase".Equals(voltage))
                    {
                        isSinglePhase = false;
                        ShowL2L3RmsForThreePhase(true);
                    }

                    break;

                case "DeviceFaultStatusIndication":
                    if (!(newValue is bool) || !isOnline)
                    {
                        break;
                    }

                    lblDeviceFaultStatus.Visible = (bool)newValue;
                    break;

                default:
                    // Ids not handled above are passed on to the base panel.
                    base.SetInfo(infoId, newValue);
                    break;
            }
        }

        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            // UpdateButtonState reads AllowModification and isOnline, so it runs after the base
            // call.
            UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            // Runs after the base call so the button and indicator reset uses the new online
            // state.
            UpdateButtonState();
        }

        #endregion

        #region Private Methods

        private void UpdateButtonState()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(UpdateButtonState));
                return;
            }

            // The force buttons accept clicks only when modification is allowed and the panel is
            // online.
            stateToggleButton1.Enabled = AllowModification && isOnline;
            stateToggleButton2.Enabled = AllowModification && isOnline;

            // Going offline puts both buttons back to AUTO, greys all four gates and shows the
            // motor as unpowered, so no stale live state stays on screen.
            if (!isOnline)
            {
                stateToggleButton1.StateToggleButtonValue = ToggleState.AUTO;
                stateToggleButton2.StateToggleButtonValue = ToggleState.AUTO;

                gate1.Image = Properties.Resources.grey_tag;
                gate2.Image = Properties.Resources.grey_tag;
                gate3.Image = Properties.Resources.grey_tag;
                gate4.Image = Properties.Resources.grey_tag;

                powerStatus = false;

                UpdateMotorImage();
            }
        }

        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
            {
                // The path is filled with the power state, e.g. "motor_{0}.png" becomes
                // "motor_SELECTED.png" when powered and "motor_DISABLED.png" otherwise.
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        #endregion

        #region Events

        private void StateToggleButton1_Click(object sender, ForceCommandEventArgs e)
        {
            if (!Equals(e, null))
            {
                // Sends the command carried by the toggle event to the presenter as the
                // "ExecuteForceForwardCommand" action; a null event argument sends nothing.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
        }

        private void StateToggleButton2_Click(object sender, ForceCommandEventArgs e)
        {
            if (!Equals(e, null))
            {
                // Same as button 1, but uses the "ExecuteForceForwardStatus" action.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
            }
        }

        private void ShowL2L3RmsForThreePhase(bool canShow)
        {
            // Three phase shows the three-phase layout image and all current labels; single phase
            // switches to the other image and leaves only the L2 label visible, which D505 then
            // fills.
            if (canShow)
            {
                layoutPictureBox.Image = Resources.L017_ThreePhase;
                lbl_IL2Rms.Visible = canShow;
            }
            else
            {
                layoutPictureBox.Image = Resources.L017_18_19;
                lbl_IL2Rms.Visible = true;
            }

            lbl_IL1Rms.Visible = canShow;
            lbl_IL3Rms.Visible = canShow;
            lblTotalIrms.Visible = canShow;
            lblIRMS.Visible = canShow;
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel;
        private Panel panelContainer;
        private StateToggleButton stateToggleButton1;
        private StateToggleButton stateToggleButton2;
        private Label lblMotorStatus2;
        private Label lblMotorStatus1;
        private Label lblElecLineStatus2;
        private Label labelForward2;
        private Label labelForward1;
        private Label labelOff;
        private Label labelOn;
        private PictureBox gateLabelOff;
        private PictureBox gateLabelOn;
        private Label labelToPLC;
        private Label labelFromPLC;
        private PictureBox gate4;
        private PictureBox gate3;
        private PictureBox gate2;
        private PictureBox gate1;
        private PictureBox deviceStatus;
        private Label labelDeviceStatus2;
        private Label labelDeviceStatus1;
        private Label labelDeviceNameTag;
        private Label lbl_IL2Rms;
        private Label lblElecLineStatus1;
        private PictureBox pbMotorStatus;
        private PictureBox layoutPictureBox;
        private GarneVik.src.CustomControls.CustomToolTip toolTip;
        private Label lblTotalIrms;
        private Label lblIRMS;
        private Label lbl_IL3Rms;
        private Label lbl_IL1Rms;
        private Label lblDeviceFaultStatus;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the child controls from the form resources, starts both force buttons
        /// in AUTO with the three-phase layout image, and connects the toggle click events to the
        /// two handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(L017AvatarStatus));
            tableLayoutPanel = new TableLayoutPanel();
            panelContainer = new Panel();
            lblDeviceFaultStatus = new Label();
            labelForward2 = new Label();
            labelForward1 = new Label();
            lblIRMS = new Label();
            lblTotalIrms = new Label();
            lbl_IL3Rms = new Label();
            lbl_IL1Rms = new Label();
            stateToggleButton1 = new StateToggleButton();
            stateToggleButton2 = new StateToggleButton();
            lblMotorStatus2 = new Label();
            lblMotorStatus1 = new Label();
            lblElecLineStatus2 = new Label();
            labelOff = new Label();
            labelOn = new Label();
            gateLabelOff = new PictureBox();
            gateLabelOn = new PictureBox();
            labelToPLC = new Label();
            labelFromPLC = new Label();
            gate4 = new PictureBox();
            gate3 = new PictureBox();
            gate2 = new PictureBox();
            gate1 = new PictureBox();
            deviceStatus = new PictureBox();
            labelDeviceStatus2 = new Label();
            labelDeviceStatus1 = new Label();
            labelDeviceNameTag = new Label();
            lbl_IL2Rms = new Label();
            lblElecLineStatus1 = new Label();
            pbMotorStatus = new PictureBox();
            layoutPictureBox = new PictureBox();
            toolTip = new GarneVik.src.CustomControls.CustomToolTip(components);
            tableLayoutPanel.SuspendLayout();
            panelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gateLabelOff).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gateLabelOn).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate4).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate3).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gate1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)deviceStatus).BeginInit();
            ((System.ComponentModel.ISupportInitialize)pbMotorStatus).BeginInit();
            ((System.ComponentModel.ISupportInitialize)layoutPictureBox).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(tableLayoutPanel, "tableLayoutPanel");
            tableLayoutPanel.Controls.Add(panelContainer, 1, 1);
            tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // panelContainer
            // 
            panelContainer.Controls.Add(lblDeviceFaultStatus);
            panelContainer.Controls.Add(labelForward2);
            panelContainer.Controls.Add(labelForward1);
            panelContainer.Controls.Add(lblIRMS);
            panelContainer.Controls.Add(lblTotalIrms);
            panelContainer.Controls.Add(lbl_IL3Rms);
            panelContainer.Controls.Add(lbl_IL1Rms);
            panelContainer.Controls.Add(stateToggleButton1);
            panelContainer.Controls.Add(stateToggleButton2);
            panelContainer.Controls.Add(lblMotorStatus2);
            panelContainer.Controls.Add(lblMotorStatus1);
            panelContainer.Controls.Add(lblElecLineStatus2);
            panelContainer.Controls.Add(labelOff);
            panelContainer.Controls.Add(labelOn);
            panelContainer.Controls.Add(gateLabelOff);
            panelContainer.Controls.Add(gateLabelOn);
            panelContainer.Controls.Add(labelToPLC);
            panelContainer.Controls.Add(labelFromPLC);
            panelContainer.Controls.Add(gate4);
            panelContainer.Controls.Add(gate3);
            panelContainer.Controls.Add(gate2);
            panelContainer.Controls.Add(gate1);
            panelContainer.Controls.Add(deviceStatus);
            panelContainer.Controls.Add(labelDeviceStatus2);
            panelContainer.Controls.Add(labelDeviceStatus1);
            panelContainer.Controls.Add(labelDeviceNameTag);
            panelContainer.Controls.Add(lbl_IL2Rms);
            panelContainer.Controls.Add(lblElecLineStatus1);
            panelContainer.Controls.Add(pbMotorStatus);
            panelContainer.Controls.Add(layoutPictureBox);
            resources.ApplyResources(panelContainer, "panelContainer");
            panelContainer.Name = "panelContainer";
            // 
            // lblDeviceFaultStatus
            // 
            resources.ApplyResources(lblDeviceFaultStatus, "lblDeviceFaultStatus");
            lblDeviceFaultStatus.ForeColor = Color.Red;
            lblDeviceFaultStatus.Name = "lblDeviceFaultStatus";
            // 
            // labelForward2
            // 
            resources.ApplyResources(labelForward2, "labelForward2");
            labelForward2.Name = "labelForward2";
            // 
            // labelForward1
            // 
            resources.ApplyResources(labelForward1, "labelForward1");
            labelForward1.Name = "labelForward1";
            // 
            // lblIRMS
            // 
            resources.ApplyResources(lblIRMS, "lblIRMS");
            lblIRMS.Name = "lblIRMS";
            // 
            // lblTotalIrms
            // 
            resources.ApplyResources(lblTotalIrms, "lblTotalIrms");
            lblTotalIrms.Name = "lblTotalIrms";
            // 
            // lbl_IL3Rms
            // 
            resources.ApplyResources(lbl_IL3Rms, "lbl_IL3Rms");
            lbl_IL3Rms.Name = "lbl_IL3Rms";
            // 
            // lbl_IL1Rms
            // 
            resources.ApplyResources(lbl_IL1Rms, "lbl_IL1Rms");
            lbl_IL1Rms.Name = "lbl_IL1Rms";
            // 
            // stateToggleButton1
            // 
            resources.ApplyResources(stateToggleButton1, "stateToggleButton1");
            stateToggleButton1.ForeColor = Color.FromArgb(98, 100, 105);
            stateToggleButton1.Name = "stateToggleButton1";
            stateToggleButton1.SelectedBackColor = Color.FromArgb(61, 205, 88);
            stateToggleButton1.SelectedForeColor = Color.White;
            stateToggleButton1.StateToggleButtonValue = ToggleState.AUTO;
            stateToggleButton1.UnSelectedBackColor = Color.White;
            stateToggleButton1.UnSelectedForeColor = Color.FromArgb(98, 100, 105);
            stateToggleButton1.OnToggleClick += new EventHandler<ForceCommandEventArgs>(StateToggleButton1_Click);
            // 
            // stateToggleButton2
            // 
            resources.ApplyResources(stateToggleButton2, "stateToggleButton2");
            stateToggleButton2.ForeColor = Color.FromArgb(98, 100, 105);
            stateToggleButton2.Name = "stateToggleButton2";
            stateToggleButton2.SelectedBackColor = Color.FromArgb(61, 205, 88);
            stateToggleButton2.SelectedForeColor = Color.White;
            stateToggleButton2.StateToggleButtonValue = ToggleState.AUTO;
            stateToggleButton2.UnSelectedBackColor = Color.White;
            stateToggleButton2.UnSelectedForeColor = Color.FromArgb(98, 100, 105);
            stateToggleButton2.OnToggleClick += new EventHandler<ForceCommandEventArgs>(StateToggleButton2_Click);
            // 
            // lblMotorStatus2
            // 
            resources.ApplyResources(lblMotorStatus2, "lblMotorStatus2");
            lblMotorStatus2.Name = "lblMotorStatus2";
            // 
            // lblMotorStatus1
            // 
            resources.ApplyResources(lblMotorStatus1, "lblMotorStatus1");
            lblMotorStatus1.Name = "lblMotorStatus1";
            // 
            // lblElecLineStatus2
            // 
            resources.ApplyResources(lblElecLineStatus2, "lblElecLineStatus2");
            lblElecLineStatus2.Name = "lblElecLineStatus2";
            // 
            // labelOff
            // 
            resources.ApplyResources(labelOff, "labelOff");
            labelOff.Name = "labelOff";
            // 
            // labelOn
            // 
            resources.ApplyResources(labelOn, "labelOn");
            labelOn.Name = "labelOn";
            // 
            // gateLabelOff
            // 
            resources.ApplyResources(gateLabelOff, "gateLabelOff");
            gateLabelOff.Name = "gateLabelOff";
            gateLabelOff.TabStop = false;
            // 
            // gateLabelOn
            // 
            gateLabelOn.Image = Resources.green_tag;
            resources.ApplyResources(gateLabelOn, "gateLabelOn");
            gateLabelOn.Name = "gateLabelOn";
            gateLabelOn.TabStop = false;
            // 
            // labelToPLC
            // 
            resources.ApplyResources(labelToPLC, "labelToPLC");
            labelToPLC.Name = "labelToPLC";
            // 
            // labelFromPLC
            // 
            resources.ApplyResources(labelFromPLC, "labelFromPLC");
            labelFromPLC.Name = "labelFromPLC";
            // 
            // gate4
            // 
            resources.ApplyResources(gate4, "gate4");
            gate4.Name = "gate4";
            gate4.TabStop = false;
            // 
            // gate3
            // 
            resources.ApplyResources(gate3, "gate3");
            gate3.Name = "gate3";
            gate3.TabStop = false;
            // 
            // gate2
            // 
            resources.ApplyResources(gate2, "gate2");
            gate2.Name = "gate2";
            gate2.TabStop = false;
            // 
            // gate1
            // 
            resources.ApplyResources(gate1, "gate1");
            gate1.Name = "gate1";
            gate1.TabStop = false;
            // 
            // deviceStatus
            // 
            deviceStatus.Image = Resources.ok_unselected;
            resources.ApplyResources(deviceStatus, "deviceStatus");
            deviceStatus.Name = "deviceStatus";
            deviceStatus.TabStop = false;
            // 
            // labelDeviceStatus2
            // 
            labelDeviceStatus2.AutoEllipsis = true;
            resources.ApplyResources(labelDeviceStatus2, "labelDeviceStatus2");
            labelDeviceStatus2.Name = "labelDeviceStatus2";
            // 
            // labelDeviceStatus1
            // 
            labelDeviceStatus1.AutoEllipsis = true;
            resources.ApplyResources(labelDeviceStatus1, "labelDeviceStatus1");
            labelDeviceStatus1.Name = "labelDeviceStatus1";
            // 
            // labelDeviceNameTag
            // 
            labelDeviceNameTag.AutoEllipsis = true;
            resources.ApplyResources(labelDeviceNameTag, "labelDeviceNameTag");
            labelDeviceNameTag.Name = "labelDeviceNameTag";
            // 
            // lbl_IL2Rms
            // 
            resources.ApplyResources(lbl_IL2Rms, "lbl_IL2Rms");
            lbl_IL2Rms.Name = "lbl_IL2Rms";
            // 
            // lblElecLineStatus1
            // 
            resources.ApplyResources(lblElecLineStatus1, "lblElecLineStatus1");
            lblElecLineStatus1.Name = "lblElecLineStatus1";
            // 
            // pbMotorStatus
            // 
            resources.ApplyResources(pbMotorStatus, "pbMotorStatus");
            pbMotorStatus.Name = "pbMotorStatus";
            pbMotorStatus.TabStop = false;
            // 
            // layoutPictureBox
            // 
            resources.ApplyResources(layoutPictureBox, "layoutPictureBox");
            layoutPictureBox.Image = Resources.L017_ThreePhase;
            layoutPictureBox.Name = "layoutPictureBox";
            layoutPictureBox.TabStop = false;
            // 
            // toolTip
            // 
            toolTip.OwnerDraw = true;
            // 
            // L017AvatarStatus
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel);
            Name = "L017AvatarStatus";
            PSBackColor.AttributeName = "";
            PSBackColor.AttributeType = "";
            PSBackColor.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            PSVisible.AttributeName = "";
            PSVisible.AttributeType = "";
            PSVisible.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            PSWidgetIdentifer.AttributeName = "";
            PSWidgetIdentifer.AttributeType = "";
            PSWidgetIdentifer.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            tableLayoutPanel.ResumeLayout(false);
            panelContainer.ResumeLayout(false);
            panelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)gateLabelOff).EndInit();
            ((System.ComponentModel.ISupportInitialize)gateLabelOn).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate4).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate3).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate2).EndInit();
            ((System.ComponentModel.ISupportInitialize)gate1).EndInit();
            ((System.ComponentModel.ISupportInitialize)deviceStatus).EndInit();
            ((System.ComponentModel.ISupportInitialize)pbMotorStatus).EndInit();
            ((System.ComponentModel.ISupportInitialize)layoutPictureBox).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
