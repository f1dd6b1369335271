/*
 * Shows one device's diagnostics in a WinForms panel: its name tag, a current reading, three
 * two-line status messages, four signal gate images, a motor image, a voltage indicator, a fault
 * label and two force toggle buttons. BuildLayout reads an AvatarStatus from the presenter once to
 * get the motor image path pattern and the first device's name tag. After that, SetInfo receives
 * pushed values by id, moves them onto the UI thread and updates the matching controls. Online
 * state and modification permission both feed UpdateButtonState, which enables the toggles and
 * resets the panel when offline. Toggle clicks are sent back to the presenter as action requests.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Diagnostics;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// Keeps the last D70 and D88 values, so gate2 and the motor image can be redrawn when a
    /// related input changes later.
    /// </summary>
    public class L017_18_19AvatarStatus : DtmCommonPanel
    {
        #region private member variables

        /// <summary>
        /// Name tag labels are found by matching their Tag against an incoming device PMId. Until
        /// BuildLayout stores a PMId in the Tag, a "NameTag" update matches only a device whose
        /// PMId is also null.
        /// </summary>
        private List<Label> deviceNameTagControls;

        /// <summary>
        /// A format string whose {0} is replaced by "SELECTED" or "DISABLED" in UpdateMotorImage.
        /// While it is null or empty, the motor image is never set.
        /// </summary>
        private string powerStatusImageFilePath;
        /// <summary>
        /// Last D88 value. UpdateButtonState forces it to false when the panel goes offline.
        /// </summary>
        private bool powerStatus;
        /// <summary>
        /// Last D70 value. It is kept because a FORCEMODE1 change in the Off state needs it to
        /// redraw gate2.
        /// </summary>
        private bool d70_RunFwdCmd_Status;

        #endregion

        #region constructor
        public L017_18_19AvatarStatus()
        {
            // Must run before the list is built, because labelDeviceNameTag is created here.
            this.InitializeComponent();

            deviceNameTagControls = new List<Label> {
                this.labelDeviceNameTag
            };
        }
        #endregion
       
        #region override methods

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            if (hmiPresenter != null)
            {
                // The "as" cast yields null for a missing value or a value of another type. In
                // that case the panel keeps its designer defaults and has no motor image path.
                AvatarStatus avatarStatus = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;

                if (avatarStatus != null)
                {
                    //For showing Running/Stop image
                    powerStatusImageFilePath = avatarStatus.AvatarImageFilePath;
                    
                    //Show initial state of Motor image
                    UpdateMotorImage();

                    //Initialize the device name tag control with the first device from avatar diagnostic status
                    if (avatarStatus.Devices.Count >= 1)
                    {
                        // Only the first device is shown. Its PMId goes into Tag, which is the key
                        // SetInfo uses to route later "NameTag" updates to this label.
                        labelDeviceNameTag.Text = avatarStatus.Devices[0].NameTag;
                        labelDeviceNameTag.Tag = avatarStatus.Devices[0].PMId; ;
                    }
                }
            }
        }
        
        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);

            // BeginInvoke queues the same call on the UI thread and returns at once, so the
            // calling thread does not wait for the controls to update.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => { this.SetInfo(infoId, newValue); })); return;
            }

            // Updates that arrive before the handle exists, or with an empty id or null value, are
            // dropped rather than queued. The controls keep their previous content.
            if (IsHandleCreated && !string.IsNullOrEmpty(infoId) && newValue != null)
            {
                switch (infoId)
                {
                    case "NameTag":

                        var device = newValue as DtmCommonShared.Diagnostics.Device;
                        if (device != null)
                        {
                            // object.Equals compares boxed ids by value, so a PMId stored as an
                            // object still matches.
                            var deviceNameTagControl = this.deviceNameTagControls.FirstOrDefault(control => object.Equals(control.Tag, device.PMId));

                            if (deviceNameTagControl != null)
                            {
                                deviceNameTagControl.Text = device.NameTag;
                            }
                        }
                        break;

                    case "D58":
                        this.lblIRMS.Text = newValue?.ToString();
                        break;

                    case "DeviceStatus":
                        #region Device Status
                        object[] deviceStatusParameters = newValue as object[];
                        // Expects a one-element array that wraps a list holding exactly one
                        // StatusMessage. Any other shape, including a list of two messages, is
                        // ignored and the labels keep their old text.
                        if (deviceStatusParameters != null && deviceStatusParameters.Length == 1)
                        {
                            List<StatusMessage> deviceStatus = deviceStatusParameters[0] as List<StatusMessage>;

                            if (deviceStatus != null && deviceStatus.Count == 1)
                            {
                                labelDeviceStatus1.Text = deviceStatus[0].Line1;
                                labelDeviceStatus2.Text = deviceStatus[0].Line2;

                                // The labels use AutoEllipsis, so the tooltip is where the full,
                                // untruncated text can be read.
                                toolTip.SetToolTip(labelDeviceStatus1, deviceStatus[0].Line1);
                                toolTip.SetToolTip(labelDeviceStatus2, deviceStatus[0].Line2);
                            }
                        }
                        #endregion
                        break;

                    case "LineStatus":
                        #region Line Status
                        object[] lineStatusParameters = newValue as object[];
                        if (lineStatusParameters != null && lineStatusParameters.Length == 1)
                        {
                            StatusMessage lineStatus = lineStatusParameters[0] as StatusMessage;

                            if (lineStatus != null)
                            {
                                lblElecLineStatus1.Text = lineStatus.Line1;
                                // The "• " prefix is removed only from the label text. The tooltip
                                // below still shows the original Line2.
                                lblElecLineStatus2.Text = lineStatus.Line2.Replace("• ", string.Empty);

                                toolTip.SetToolTip(lblElecLineStatus1, lineStatus.Line1);
                                toolTip.SetToolTip(lblElecLineStatus2, lineStatus.Line2);
                            }
                        }
                        #endregion
                        break;

                    case "MotorStatus":
                        #region Motor Status
                        object[] motorStatusParameters = newValue as object[];
                        if (motorStatusParameters != null && motorStatusParameters.Length == 1)
                        {
                            StatusMessage motorStatus = motorStatusParameters[0] as StatusMessage;

                            if (motorStatus != null)
                            {
                                lblMotorStatus1.Text = motorStatus.Line1;
                                lblMotorStatus2.Text = motorStatus.Line2.Replace("• ", string.Empty);

                                toolTip.SetToolTip(lblMotorStatus1, motorStatus.Line1);
                                toolTip.SetToolTip(lblMotorStatus2, motorStatus.Line2);
                            }
                        }
                        #endregion
                        break;

                    case "D70":
                        // D70 is ignored while offline. Gate1 mirrors it directly: true shows the
                        // green tag, false the grey tag.
                        if (newValue is bool && isOnline)
                        {
                            d70_RunFwdCmd_Status = (bool)newValue;

                            this.gate1.Image = d70_RunFwdCmd_Status ? Resources.green_tag : Resources.grey_tag;
                            // Gate2 is green when toggle 1 is Forward. When it is Off, gate2
                            // follows D70. Any other state shows grey. For example, toggle Off
                            // with D70 true gives green, and toggle Forward with D70 false also
                            // gives green.
                            this.gate2.Image = (stateToggleButton1.StateToggleButtonValue == ToggleState.Forward) ? Resources.green_tag
                                : (stateToggleButton1.StateToggleButtonValue == ToggleState.Off) ? d70_RunFwdCmd_Status ? Resources.green_tag : Resources.grey_tag
                                : Resources.grey_tag;
                        }
                        break;

                    case "D770":
                        // Gate3 mirrors D770 and, like D70, is updated only while online.
                        if (newValue is bool && isOnline)
                        {
                            this.gate3.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                        }
                        break;

                    case "D84":
                        // Gate4 mirrors D84 and is updated only while online.
                        if (newValue is bool && isOnline)
                        {
                            this.gate4.Image = (bool)newValue ? Resources.green_tag : Resources.grey_tag;
                        }
                        break;

                    case "D88":
                        // Unlike the gate values, D88 is accepted while offline too. It redraws
                        // the motor image at once from the stored pattern.
                        if (newValue is bool)
                        {
                            powerStatus = (bool)newValue;
                            UpdateMotorImage();
                        }
                        break;

                    case "FORCEMODE1":
                        if (newValue is ToggleState && isOnline)
                        {
                            // Parses the value's text back into a ToggleState and shows it on
                            // toggle 1. Gate2 is then recomputed by the same rule as in the D70
                            // case, using the last stored D70.
                            this.stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            this.gate2.Image = (stateToggleButton1.StateToggleButtonValue == ToggleState.Forward) ? Resources.green_tag
                                : (stateToggleButton1.StateToggleButtonValue == ToggleState.Off) ? d70_RunFwdCmd_Status ? Resources.green_tag : Resources.grey_tag
                                : Resources.grey_tag;
                        }
                        break;

                    case "FORCEMODE2":
                        if (newValue is ToggleState && isOnline)
                        {
                            // Toggle 2 only reflects its state; no gate image depends on it.
                            this.stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        }
                        break;

                    #region For L017_18_19
                    case "VoltagePresence":
                        if (newValue is bool)
                        {
                            // Checked whether online or not. True shows the ok image and false the
                            // critical image.
                            this.deviceStatus.Image = (bool)newValue ? Resources.ok_unselected : Resources.critical;
                        }
                        break;

                    case "DeviceFaultStatusIndication":
                        if (newValue is bool && isOnline)
                        {
                            // The red fault label is visible only while the last online value was
                            // true.
                            this.lblDeviceFaultStatus.Visible = (bool)newValue;
                        }
                        break;
                    #endregion

                    default:
                        // Ids this panel does not handle are passed on to the base panel.
                        base.SetInfo(infoId, newValue);
                        break;
                }
            }
        }

        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);

            // A change in permission re-evaluates whether the toggles can be used.
            this.UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);

            // Going online or offline re-evaluates the toggles and, when offline, resets the
            // indicators.
            this.UpdateButtonState();
        }

        private void UpdateButtonState()
        {
            // Both overrides may be called off the UI thread, so the work is queued onto it.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => { this.UpdateButtonState(); })); return;
            }

            // A toggle is enabled only when modification is allowed and the panel is online.
            this.stateToggleButton1.Enabled = this.AllowModification && this.isOnline;
            this.stateToggleButton2.Enabled = this.AllowModification && this.isOnline;

            // Offline, the toggles return to Off, every gate turns grey and the motor image shows
            // the DISABLED variant. Going back online restores none of these; they wait for the
            // next pushed values.
            if (!this.isOnline)
            {
                this.stateToggleButton1.StateToggleButtonValue = ToggleState.Off;
                this.stateToggleButton2.StateToggleButtonValue = ToggleState.Off;

                this.gate1.Image = Resources.grey_tag;
                this.gate2.Image = Resources.grey_tag;
                this.gate3.Image = Resources.grey_tag;
                this.gate4.Image = Resources.grey_tag;

                this.powerStatus = false;

                UpdateMotorImage();
            }
        }

        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
            {
                // For a pattern such as "Motor_{0}.png", a true powerStatus loads
                // "Motor_SELECTED.png" and false loads "Motor_DISABLED.png".
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath, powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        #endregion

        #region Event Handlers

        private void StateToggleButton1_Click(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Sends the command carried by the click to the presenter without waiting for it
                // to finish. The toggle's displayed state is updated later by a pushed FORCEMODE1
                // value.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
        }

        private void StateToggleButton2_Click(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                // Same pattern as toggle 1, but under a different action name. Its state comes
                // back through FORCEMODE2.
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
            }
        }

        #endregion

        /// <summary>
        /// Owns the tooltip created with it, which is disposed together with the container in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel panelContainer;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton1;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton2;
        private System.Windows.Forms.Label lblElecLineStatus2;
        private System.Windows.Forms.Label labelForward2;
        private System.Windows.Forms.Label labelForward1;
        private System.Windows.Forms.Label labelOff;
        private System.Windows.Forms.Label labelOn;
        private System.Windows.Forms.PictureBox gateLabelOff;
        private System.Windows.Forms.PictureBox gateLabelOn;
        private System.Windows.Forms.Label labelToPLC;
        private System.Windows.Forms.Label labelFromPLC;
        private System.Windows.Forms.PictureBox gate4;
        private System.Windows.Forms.PictureBox gate3;
        private System.Windows.Forms.PictureBox gate2;
        private System.Windows.Forms.PictureBox gate1;
        private System.Windows.Forms.PictureBox deviceStatus;
        private System.Windows.Forms.Label labelDeviceStatus2;
        private System.Windows.Forms.Label labelDeviceStatus1;
        private System.Windows.Forms.Label labelDeviceNameTag;
        private System.Windows.Forms.Label lblIRMS;
        private System.Windows.Forms.Label lblElecLineStatus1;
        private System.Windows.Forms.PictureBox pbMotorStatus;
        private System.Windows.Forms.PictureBox layoutPictureBox;
        private System.Windows.Forms.Label lblMotorStatus2;
        private System.Windows.Forms.Label lblMotorStatus1;
        private GarneVik.src.CustomControls.CustomToolTip toolTip;
        private System.Windows.Forms.Label lblDeviceFaultStatus;

        protected override void Dispose(bool disposing)
        {
            // The container is disposed only on an explicit dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the control tree. ApplyResources loads each control's layout and text from the
        /// resource file, and both toggles start Off with their click events wired to the handlers
        /// above. SuspendLayout and BeginInit hold layout until all properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(L017_18_19AvatarStatus));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.lblDeviceFaultStatus = new System.Windows.Forms.Label();
            this.labelForward2 = new System.Windows.Forms.Label();
            this.labelForward1 = new System.Windows.Forms.Label();
            this.stateToggleButton1 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton2 = new GarneVik.CustomControls.StateToggleButton();
            this.lblMotorStatus2 = new System.Windows.Forms.Label();
            this.lblMotorStatus1 = new System.Windows.Forms.Label();
            this.lblElecLineStatus2 = new System.Windows.Forms.Label();
            this.labelOff = new System.Windows.Forms.Label();
            this.labelOn = new System.Windows.Forms.Label();
            this.gateLabelOff = new System.Windows.Forms.PictureBox();
            this.gateLabelOn = new System.Windows.Forms.PictureBox();
            this.labelToPLC = new System.Windows.Forms.Label();
            this.labelFromPLC = new System.Windows.Forms.Label();
            this.gate4 = new System.Windows.Forms.PictureBox();
            this.gate3 = new System.Windows.Forms.PictureBox();
            this.gate2 = new System.Windows.Forms.PictureBox();
            this.gate1 = new System.Windows.Forms.PictureBox();
            this.deviceStatus = new System.Windows.Forms.PictureBox();
            this.labelDeviceStatus2 = new System.Windows.Forms.Label();
            this.labelDeviceStatus1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag = new System.Windows.Forms.Label();
            this.lblIRMS = new System.Windows.Forms.Label();
            this.lblElecLineStatus1 = new System.Windows.Forms.Label();
            this.pbMotorStatus = new System.Windows.Forms.PictureBox();
            this.layoutPictureBox = new System.Windows.Forms.PictureBox();
            this.toolTip = new GarneVik.src.CustomControls.CustomToolTip(this.components);
            this.tableLayoutPanel.SuspendLayout();
            this.panelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.panelContainer, 1, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // panelContainer
            // 
            this.panelContainer.Controls.Add(this.lblDeviceFaultStatus);
            this.panelContainer.Controls.Add(this.labelForward2);
            this.panelContainer.Controls.Add(this.labelForward1);
            this.panelContainer.Controls.Add(this.stateToggleButton1);
            this.panelContainer.Controls.Add(this.stateToggleButton2);
            this.panelContainer.Controls.Add(this.lblMotorStatus2);
            this.panelContainer.Controls.Add(this.lblMotorStatus1);
            this.panelContainer.Controls.Add(this.lblElecLineStatus2);
            this.panelContainer.Controls.Add(this.labelOff);
            this.panelContainer.Controls.Add(this.labelOn);
            this.panelContainer.Controls.Add(this.gateLabelOff);
            this.panelContainer.Controls.Add(this.gateLabelOn);
            this.panelContainer.Controls.Add(this.labelToPLC);
            this.panelContainer.Controls.Add(this.labelFromPLC);
            this.panelContainer.Controls.Add(this.gate4);
            this.panelContainer.Controls.Add(this.gate3);
            this.panelContainer.Controls.Add(this.gate2);
            this.panelContainer.Controls.Add(this.gate1);
            this.panelContainer.Controls.Add(this.deviceStatus);
            this.panelContainer.Controls.Add(this.labelDeviceStatus2);
            this.panelContainer.Controls.Add(this.labelDeviceStatus1);
            this.panelContainer.Controls.Add(this.labelDeviceNameTag);
            this.panelContainer.Controls.Add(this.lblIRMS);
            this.panelContainer.Controls.Add(this.lblElecLineStatus1);
            this.panelContainer.Controls.Add(this.pbMotorStatus);
            this.panelContainer.Controls.Add(this.layoutPictureBox);
            resources.ApplyResources(this.panelContainer, "panelContainer");
            this.panelContainer.Name = "panelContainer";
            // 
            // lblDeviceFaultStatus
            // 
            resources.ApplyResources(this.lblDeviceFaultStatus, "lblDeviceFaultStatus");
            this.lblDeviceFaultStatus.ForeColor = System.Drawing.Color.Red;
            this.lblDeviceFaultStatus.Name = "lblDeviceFaultStatus";
            // 
            // labelForward2
            // 
            resources.ApplyResources(this.labelForward2, "labelForward2");
            this.labelForward2.Name = "labelForward2";
            // 
            // labelForward1
            // 
            resources.ApplyResources(this.labelForward1, "labelForward1");
            this.labelForward1.Name = "labelForward1";
            // 
            // stateToggleButton1
            // 
            resources.ApplyResources(this.stateToggleButton1, "stateToggleButton1");
            this.stateToggleButton1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton1.Name = "stateToggleButton1";
            this.stateToggleButton1.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton1.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton1.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Off;
            this.stateToggleButton1.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton1.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton1.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton1_Click);
            // 
            // stateToggleButton2
            // 
            resources.ApplyResources(this.stateToggleButton2, "stateToggleButton2");
            this.stateToggleButton2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton2.Name = "stateToggleButton2";
            this.stateToggleButton2.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton2.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton2.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Off;
            this.stateToggleButton2.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton2.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton2.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton2_Click);
            // 
            // lblMotorStatus2
            // 
            resources.ApplyResources(this.lblMotorStatus2, "lblMotorStatus2");
            this.lblMotorStatus2.Name = "lblMotorStatus2";
            // 
            // lblMotorStatus1
            // 
            resources.ApplyResources(this.lblMotorStatus1, "lblMotorStatus1");
            this.lblMotorStatus1.Name = "lblMotorStatus1";
            // 
            // lblElecLineStatus2
            // 
            resources.ApplyResources(this.lblElecLineStatus2, "lblElecLineStatus2");
            this.lblElecLineStatus2.Name = "lblElecLineStatus2";
            // 
            // labelOff
            // 
            resources.ApplyResources(this.labelOff, "labelOff");
            this.labelOff.Name = "labelOff";
            // 
            // labelOn
            // 
            resources.ApplyResources(this.labelOn, "labelOn");
            this.labelOn.Name = "labelOn";
            // 
            // gateLabelOff
            // 
            resources.ApplyResources(this.gateLabelOff, "gateLabelOff");
            this.gateLabelOff.Name = "gateLabelOff";
            this.gateLabelOff.TabStop = false;
            // 
            // gateLabelOn
            // 
            this.gateLabelOn.Image = global::DtmCommonPanels.Properties.Resources.green_tag;
            resources.ApplyResources(this.gateLabelOn, "gateLabelOn");
            this.gateLabelOn.Name = "gateLabelOn";
            this.gateLabelOn.TabStop = false;
            // 
            // labelToPLC
            // 
            resources.ApplyResources(this.labelToPLC, "labelToPLC");
            this.labelToPLC.Name = "labelToPLC";
            // 
            // labelFromPLC
            // 
            resources.ApplyResources(this.labelFromPLC, "labelFromPLC");
            this.labelFromPLC.Name = "labelFromPLC";
            // 
            // gate4
            // 
            resources.ApplyResources(this.gate4, "gate4");
            this.gate4.Name = "gate4";
            this.gate4.TabStop = false;
            // 
            // gate3
            // 
            resources.ApplyResources(this.gate3, "gate3");
            this.gate3.Name = "gate3";
            this.gate3.TabStop = false;
            // 
            // gate2
            // 
            resources.ApplyResources(this.gate2, "gate2");
            this.gate2.Name = "gate2";
            this.gate2.TabStop = false;
            // 
            // gate1
            // 
            resources.ApplyResources(this.gate1, "gate1");
            this.gate1.Name = "gate1";
            this.gate1.TabStop = false;
            // 
            // deviceStatus
            // 
            this.deviceStatus.Image = global::DtmCommonPanels.Properties.Resources.ok_unselected;
            resources.ApplyResources(this.deviceStatus, "deviceStatus");
            this.deviceStatus.Name = "deviceStatus";
            this.deviceStatus.TabStop = false;
            // 
            // labelDeviceStatus2
            // 
            this.labelDeviceStatus2.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceStatus2, "labelDeviceStatus2");
            this.labelDeviceStatus2.Name = "labelDeviceStatus2";
            // 
            // labelDeviceStatus1
            // 
            this.labelDeviceStatus1.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceStatus1, "labelDeviceStatus1");
            this.labelDeviceStatus1.Name = "labelDeviceStatus1";
            // 
            // labelDeviceNameTag
            // 
            this.labelDeviceNameTag.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceNameTag, "labelDeviceNameTag");
            this.labelDeviceNameTag.Name = "labelDeviceNameTag";
            // 
            // lblIRMS
            // 
            resources.ApplyResources(this.lblIRMS, "lblIRMS");
            this.lblIRMS.Name = "lblIRMS";
            // 
            // lblElecLineStatus1
            // 
            resources.ApplyResources(this.lblElecLineStatus1, "lblElecLineStatus1");
            this.lblElecLineStatus1.Name = "lblElecLineStatus1";
            // 
            // pbMotorStatus
            // 
            resources.ApplyResources(this.pbMotorStatus, "pbMotorStatus");
            this.pbMotorStatus.Name = "pbMotorStatus";
            this.pbMotorStatus.TabStop = false;
            // 
            // layoutPictureBox
            // 
            resources.ApplyResources(this.layoutPictureBox, "layoutPictureBox");
            this.layoutPictureBox.Image = global::DtmCommonPanels.Properties.Resources.L017_18_19;
            this.layoutPictureBox.Name = "layoutPictureBox";
            this.layoutPictureBox.TabStop = false;
            // 
            // toolTip
            // 
            this.toolTip.OwnerDraw = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "L017_18_19AvatarStatus";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Not_Operation;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Not_Operation;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Not_Operation;
            this.tableLayoutPanel.ResumeLayout(false);
            this.panelContainer.ResumeLayout(false);
            this.panelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutPictureBox)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
