/*
 * Shows the live diagnostic status of one device as a WinForms panel: gate indicator images, a
 * motor image, status text and two force toggles. BuildLayout reads the starting image path and
 * device name tag from the presenter. After that, SetInfo applies keyed updates on the UI thread.
 * The fields powerStatus, powerStatusImageFilePath and d70_RunFwdCmd_Status carry values between
 * updates, so the motor image and the gate2 image can be redrawn from the stored values. Changes
 * to the online or modification flags go through UpdateButtonState, and toggle clicks are sent
 * back through hmiPresenter as action requests.
 */
using GarneVik.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.Common.PropertyModel;
using GUILibraryInterfaces.UIPresenter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DtmCommonPanels.Diagnostics
{
    public class D002AvatarStatus : DtmCommonPanel
    {
        /// <summary>
        /// Labels whose Tag holds a device PMId; the "NameTag" update finds its label here by
        /// matching that Tag. It has one entry, and BuildLayout sets that entry's Tag.
        /// </summary>
        private readonly List<Label> deviceNameTagControls;
        /// <summary>
        /// Last boolean received for "D88", cleared when the device goes offline; UpdateMotorImage
        /// uses it to pick the SELECTED or DISABLED image variant.
        /// </summary>
        private bool powerStatus;
        /// <summary>
        /// A format string whose placeholder is filled with SELECTED or DISABLED; while it is null
        /// or empty, UpdateMotorImage leaves the motor image unchanged.
        /// </summary>
        private string powerStatusImageFilePath;
        /// <summary>
        /// Last "D70" value, kept so that a later "FORCEMODE1" update can redraw gate2 without a
        /// fresh D70 value.
        /// </summary>
        private bool d70_RunFwdCmd_Status;
        private IContainer components;
        private ToolTip toolTip;
		private TableLayoutPanel tableLayoutPanel1;
        private Panel panelContain;
        private PictureBox gate4;
        private PictureBox gate3;
        private PictureBox gate2;
        private PictureBox gate1;
        private PictureBox deviceStatus;
        private Label labelDeviceStatus2;
        private Label labelDeviceStatus1;
        private Label labelDeviceNameTag;
        private PictureBox pbMotorStatus;
        private Label labelOff;
        private Label labelOn;
        private PictureBox gateLabelOff;
        private PictureBox gateLabelOn;
        private Label labelToPLC;
        private Label labelFromPLC;
        private Label labelForward2;
        private Label labelForward1;
        private Label lblElecLineStatus2;
        private Label lblIRMS;
        private Label lblElecLineStatus1;
        private PictureBox pictureBox1;
        private StateToggleButton stateToggleButton1;
        private StateToggleButton stateToggleButton2;
        private Label label1;
        private Label label4;
        private Label labelSafeStopStatus;
        private Label lblStatusGroup;
        private Label lblDeviceFaultStatus;

        public D002AvatarStatus()
        {
            // Must run before the list is built, because labelDeviceNameTag is created here and
            // the list would otherwise hold null.
            InitializeComponent();
            deviceNameTagControls = new List<Label> { labelDeviceNameTag };
        }

		/// <summary>
		/// Runs base layout first, then seeds the panel from the presenter's
		/// "AvatarDiagnosticStatus" info. Nothing is set if there is no presenter or the info is
		/// not an AvatarStatus.
		/// </summary>
		public override void BuildLayout(string context)
		{
            base.BuildLayout(context);
            if (hmiPresenter != null)
            {
                //Get the initial states from the HMIPresenter.
                var info = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;
                if (info != null)
                {
                    powerStatusImageFilePath = info.AvatarImageFilePath;
                    // powerStatus is still false at this point, so the DISABLED variant of the
                    // image is loaded first.
                    UpdateMotorImage();
                    // Only the first device is shown; an empty device list leaves the name tag
                    // label as designed.
                    if (info.Devices.Count >= 1)
                    {
                        labelDeviceNameTag.Text = info.Devices[0].NameTag;
                        // Storing the PMId in Tag is what lets later "NameTag" updates find this
                        // label.
                        labelDeviceNameTag.Tag = info.Devices[0].PMId ;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the information displayed on the panel. This method is called by the HMIFramework.
        /// Do not call this method in your code.
        /// </summary>
        /// <param name="infoId">The ID of the information to update.</param>
        /// <param name="newValue">The object containing the new information.</param>
        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            // Updates from a worker thread are posted to the UI thread and applied later; the
            // re-entered call then takes the else branch.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate () 
                {
                    SetInfo(infoId, newValue);
                }));
            }
            else
            {
                // Updates that arrive before the control handle exists are dropped, not queued.
                if (this.IsHandleCreated)
                {
                    switch (infoId)
                    {

                        case "ImageFilePath":
                            {
                                pbMotorStatus.Image = GetImageFromFile(newValue as string);
                            }
                            break;
                        case "NameTag":
                            {
                                Device updatedDevice = newValue as Device;
                                if (updatedDevice != null)
                                {
                                    // object.Equals compares boxed value-type IDs by value; an
                                    // update for an unknown PMId is ignored.
                                    var control = deviceNameTagControls.FirstOrDefault(x => object.Equals(x.Tag, updatedDevice.PMId));
                                    if (control != null)
                                    {
                                        control.Text = updatedDevice.NameTag;
                                    }
                                }
                            }
                            break;
                        // RMS Current
                        case "D58":
                            {
                                // A null value leaves the label empty instead of throwing.
                                lblIRMS.Text = newValue?.ToString();
                            }
                            break;
                        // Device Status
                        case "DeviceStatus":
                            {
                                var info = newValue as object[];
                                // Expects a one-element array whose element is a one-item
                                // StatusMessage list; any other shape leaves both labels and
                                // tooltips unchanged.
                                if (info != null && info.Length == 1)
                                {
                                    List<StatusMessage> lineStatus = info[0] as List<StatusMessage>;
                                    if (lineStatus != null && lineStatus.Count == 1)
                                    {
                                        labelDeviceStatus1.Text = lineStatus[0].Line1;
                                        labelDeviceStatus2.Text = lineStatus[0].Line2;
                                        toolTip.SetToolTip(labelDeviceStatus1, lineStatus[0].Line1);
                                        toolTip.SetToolTip(labelDeviceStatus2, lineStatus[0].Line2);
                                        
                                    }
                                }
                                break;
                            }
                        //Line Status
                        case "LineStatus":  
                            {
                                object[] info = newValue as object[];
                                if (info != null && info.Length == 1)
                                {
                                    StatusMessage lineStatus = info[0] as StatusMessage;
                                    if (lineStatus != null)
                                    {lblElecLineStatus1.Text = lineStatus.Line1;
                                        // Only the displayed text has the "• " prefix removed; the
                                        // tooltip below keeps the full second line.
                                        lblElecLineStatus2.Text = lineStatus.Line2.Replace("• ", string.Empty);
                                        toolTip.SetToolTip(lblElecLineStatus1, lineStatus.Line1);
                                        toolTip.SetToolTip(lblElecLineStatus2, lineStatus.Line2);
                                    }
                                }
                                break;
                            }

                        case "D70":
                            {
                                // Ignored while offline, so the grey images set by
                                // UpdateButtonState stay until the device is back online.
                                if (newValue is bool && isOnline)
                                {
                                    d70_RunFwdCmd_Status = (bool)newValue;
                                    gate1.Image = d70_RunFwdCmd_Status ?Resources.green_tag : Resources.grey_tag;
                                    // gate2 is green when toggle 1 is ON, follows D70 when it is
                                    // FREE, and is grey for any other state. For example, FREE
                                    // with D70 true gives green.
                                    gate2.Image = ((stateToggleButton1.StateToggleButtonValue == ToggleState.ON) ? Resources.green_tag : ((stateToggleButton1.StateToggleButtonValue == ToggleState.FREE) ? ((d70_RunFwdCmd_Status) ? Resources.green_tag : Resources.grey_tag) : Resources.grey_tag));
                                }
                            }
                            break;
                        
                        case "D770":
                            {
                                if (newValue is bool && isOnline)
                                {
                                    gate3.Image = ((bool)newValue==true ? Resources.green_tag : Resources.grey_tag);
                                }
                            }
                            break;
                        case "VoltagePresence":  
                            {
                                if (newValue is bool)
                                {
                                    // A false value shows the critical image, and true shows the
                                    // normal image; this key is applied whether or not the device
                                    // is online.
                                    deviceStatus.Image = ((bool)newValue == false) ? Resources.critical : Resources.ok_unselected;
                                }
                            }
                            break;
                        case "D84":
                            {
                                if (newValue is bool && isOnline)
                                {
                                    gate4.Image = ((bool)newValue == true ? Resources.green_tag : Resources.grey_tag);
                                }
                            }
                            break;
                        // Motor
                        case "D88":
                            {
                                if (newValue is bool)
                                {
                                    // Not gated by isOnline, unlike the gate updates, so the motor
                                    // image can change while offline.
                                    powerStatus = (bool)newValue;
                                    UpdateMotorImage();
                                }
                            }
                            break;
                        case "FORCEMODE1":
                                {
                                    if (newValue is ToggleState && isOnline)
                                    {
                                        // The value is already a ToggleState, so parsing its name
                                        // gives back the same member.
                                        stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());

                                        // Same gate2 rule as in the "D70" case, using the stored
                                        // D70 value.
                                        gate2.Image = ((stateToggleButton1.StateToggleButtonValue == ToggleState.ON) ? Resources.green_tag : ((stateToggleButton1.StateToggleButtonValue == ToggleState.FREE) ? ((d70_RunFwdCmd_Status) ? Resources.green_tag : Resources.grey_tag) : Resources.grey_tag));
                                    }
                                }
                                break;
                        case "FORCEMODE2":
                                {
                                    if (newValue is ToggleState && isOnline)
                                    {
                                        // Only the button state changes; no gate image depends on
                                        // toggle 2.
                                        stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                                    }
                                }
                                break;
                        case "D527":
                            {
                                lblStatusGroup.Text = newValue?.ToString();
                            }
                            break;
                        case "SafeStopStatus":
                            {
                                labelSafeStopStatus.Text = newValue?.ToString();
                            }
                            break;
                        case "DeviceFaultStatusIndication":
                            {
                                if (newValue is bool && isOnline)
                                {
                                    // The fault label is shown or hidden directly by the boolean,
                                    // and only while online.
                                    lblDeviceFaultStatus.Visible = (bool)newValue;
                                }
                            }
                            break;
                        
                        default:
                            {
                                // Keys not handled above are passed to the base panel.
                                base.SetInfo(infoId, newValue);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// This method gets called by the HMIFramework whenever the AllowModification flag is changed in HMIPresenter.
        /// </summary>
        /// <param name="allowModification"></param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            // Button enablement depends on both AllowModification and isOnline, so a change to
            // either flag recomputes it.
            UpdateButtonState();
        }

        /// <summary>
        /// This method gets called by the HMIFramework whenever the HMIDevice online status changes.
        /// </summary>
        /// <param name="online"></param>
        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            // Going offline also resets the toggles, the gate images and the motor image, inside
            // UpdateButtonState.
            UpdateButtonState();
        }

        private void UpdateMotorImage()
        {
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
            {
                // Fills the placeholder in the stored path. For example, a path of "motor_{0}.png"
                // with powerStatus true gives "motor_SELECTED.png", and with false gives
                // "motor_DISABLED.png".
                pbMotorStatus.Image = GetImageFromFile(String.Format(powerStatusImageFilePath, ((powerStatus == true)? "SELECTED" : "DISABLED"))); 
            }
        }

        /// <summary>
        /// Can be called from any thread; it re-posts itself to the UI thread and returns, so the
        /// body below runs only there.
        /// </summary>
        private void UpdateButtonState()
        {
            //Associate the UI behavior to the HMIPresenter's state.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate () {
                    UpdateButtonState();
                }));
                return;
            }
            stateToggleButton2.Enabled = AllowModification && isOnline;
            stateToggleButton1.Enabled = AllowModification  && isOnline;
            // While offline, the toggles are forced to FREE, all four gates turn grey and the
            // motor shows the DISABLED image. They stay that way because the gated updates in
            // SetInfo are ignored until the device is online.
            if (isOnline == false)
            {
                stateToggleButton2.StateToggleButtonValue = ToggleState.FREE;
                stateToggleButton1.StateToggleButtonValue = ToggleState.FREE;
                gate1.Image = Resources.grey_tag;
                gate2.Image = Resources.grey_tag;
                gate3.Image = Resources.grey_tag;
                gate4.Image = Resources.grey_tag;
                powerStatus = false;
                UpdateMotorImage();
            }
        }

        /// <summary>
        /// Sends the toggle's command as the "ExecuteForceForwardStatus" action; the returned value
        /// of the asynchronous request is not used here.
        /// </summary>
        private void StateToggleButton2_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
            }
        }

        /// <summary>
        /// Sends the toggle's command as the "ExecuteForceForwardCommand" action; gate2 is redrawn
        /// only when a "FORCEMODE1" update comes back through SetInfo.
        /// </summary>
        private void StateToggleButton1_OnClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the ToolTip created in InitializeComponent, so disposing it releases
            // the tooltip too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree inside one table cell and applies sizes and texts from the
        /// resource manager. It wires both toggle click handlers and starts both toggles at FREE.
        /// Layout is suspended until all children are added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(D002AvatarStatus));
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.deviceStatus = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelContain = new System.Windows.Forms.Panel();
            this.labelForward2 = new System.Windows.Forms.Label();
            this.lblDeviceFaultStatus = new System.Windows.Forms.Label();
            this.labelSafeStopStatus = new System.Windows.Forms.Label();
            this.lblStatusGroup = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.stateToggleButton1 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton2 = new GarneVik.CustomControls.StateToggleButton();
            this.lblElecLineStatus2 = new System.Windows.Forms.Label();
            this.labelForward1 = new System.Windows.Forms.Label();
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
            this.labelDeviceStatus2 = new System.Windows.Forms.Label();
            this.labelDeviceStatus1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag = new System.Windows.Forms.Label();
            this.lblIRMS = new System.Windows.Forms.Label();
            this.lblElecLineStatus1 = new System.Windows.Forms.Label();
            this.pbMotorStatus = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelContain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // deviceStatus
            // 
            this.deviceStatus.Image = Resources.ok_unselected;
            resources.ApplyResources(this.deviceStatus, "deviceStatus");
            this.deviceStatus.Name = "deviceStatus";
            this.deviceStatus.TabStop = false;
            this.toolTip.SetToolTip(this.deviceStatus, resources.GetString("deviceStatus.ToolTip"));
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panelContain, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelContain
            // 
            this.panelContain.Controls.Add(this.labelForward2);
            this.panelContain.Controls.Add(this.lblDeviceFaultStatus);
            this.panelContain.Controls.Add(this.labelSafeStopStatus);
            this.panelContain.Controls.Add(this.lblStatusGroup);
            this.panelContain.Controls.Add(this.label1);
            this.panelContain.Controls.Add(this.label4);
            this.panelContain.Controls.Add(this.stateToggleButton1);
            this.panelContain.Controls.Add(this.stateToggleButton2);
            this.panelContain.Controls.Add(this.lblElecLineStatus2);
            this.panelContain.Controls.Add(this.labelForward1);
            this.panelContain.Controls.Add(this.labelOff);
            this.panelContain.Controls.Add(this.labelOn);
            this.panelContain.Controls.Add(this.gateLabelOff);
            this.panelContain.Controls.Add(this.gateLabelOn);
            this.panelContain.Controls.Add(this.labelToPLC);
            this.panelContain.Controls.Add(this.labelFromPLC);
            this.panelContain.Controls.Add(this.gate4);
            this.panelContain.Controls.Add(this.gate3);
            this.panelContain.Controls.Add(this.gate2);
            this.panelContain.Controls.Add(this.gate1);
            this.panelContain.Controls.Add(this.deviceStatus);
            this.panelContain.Controls.Add(this.labelDeviceStatus2);
            this.panelContain.Controls.Add(this.labelDeviceStatus1);
            this.panelContain.Controls.Add(this.labelDeviceNameTag);
            this.panelContain.Controls.Add(this.lblIRMS);
            this.panelContain.Controls.Add(this.lblElecLineStatus1);
            this.panelContain.Controls.Add(this.pbMotorStatus);
            this.panelContain.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panelContain, "panelContain");
            this.panelContain.Name = "panelContain";
            // 
            // labelForward2
            // 
            resources.ApplyResources(this.labelForward2, "labelForward2");
            this.labelForward2.Name = "labelForward2";
            // 
            // lblDeviceFaultStatus
            // 
            resources.ApplyResources(this.lblDeviceFaultStatus, "lblDeviceFaultStatus");
            this.lblDeviceFaultStatus.ForeColor = System.Drawing.Color.Red;
            this.lblDeviceFaultStatus.Name = "lblDeviceFaultStatus";
            // 
            // labelSafeStopStatus
            // 
            this.labelSafeStopStatus.AutoEllipsis = true;
            resources.ApplyResources(this.labelSafeStopStatus, "labelSafeStopStatus");
            this.labelSafeStopStatus.Name = "labelSafeStopStatus";
            // 
            // lblStatusGroup
            // 
            resources.ApplyResources(this.lblStatusGroup, "lblStatusGroup");
            this.lblStatusGroup.Name = "lblStatusGroup";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // stateToggleButton1
            // 
            resources.ApplyResources(this.stateToggleButton1, "stateToggleButton1");
            this.stateToggleButton1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton1.Name = "stateToggleButton1";
            this.stateToggleButton1.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton1.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton1.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.FREE;
            this.stateToggleButton1.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton1.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton1.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton1_OnClick);
            // 
            // stateToggleButton2
            // 
            resources.ApplyResources(this.stateToggleButton2, "stateToggleButton2");
            this.stateToggleButton2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton2.Name = "stateToggleButton2";
            this.stateToggleButton2.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton2.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton2.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.FREE;
            this.stateToggleButton2.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton2.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton2.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton2_OnClick);
            // 
            // lblElecLineStatus2
            // 
            resources.ApplyResources(this.lblElecLineStatus2, "lblElecLineStatus2");
            this.lblElecLineStatus2.Name = "lblElecLineStatus2";
            // 
            // labelForward1
            // 
            resources.ApplyResources(this.labelForward1, "labelForward1");
            this.labelForward1.Name = "labelForward1";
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
            this.gateLabelOn.Image = Resources.green_tag;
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
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // D002AvatarStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "D002AvatarStatus";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(OperationValue);
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelContain.ResumeLayout(false);
            this.panelContain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
