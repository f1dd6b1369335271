/*
 * Shows a drive's diagnostic status as a WinForms panel: motor, line and device status text,
 * current (D58), six gate indicator images, a motor power image and two force toggle buttons.
 * BuildLayout reads the starting values from hmiPresenter, embeds a PV status child panel and
 * calls ShowHidePanels, which creates and hosts the optional motor overheat and thermal capacity
 * child panels. After that, SetInfo receives pushed values by id, moves them onto the UI thread
 * and updates the matching controls. The fields d70_RunFwdCmd_Status, powerStatus and the two
 * enable flags carry state between these calls. Toggle clicks are sent back through hmiPresenter,
 * and Unload and DestroyLayout pass down to any child panels that were created before the base
 * class runs.
 */
namespace DtmCommonPanels.Diagnostics
{
    using GarneVik.Common;
    using DtmCommonPanels.Common;
    using DtmCommonShared.Diagnostics;
    using GUILibraryInterfaces.UIPresenter;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class A005AvatarStatus : DtmCommonPanel
    {
        /// <summary>
        /// Child panels are created lazily by ShowHidePanels the first time their enable flag is 1.
        /// They stay null until then, which is why Unload and DestroyLayout check them before use.
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;
        private DtmCommonPanel motorThermalCapacityPanel;
        private DtmCommonPanel pvStatusPanel;
        /// <summary>
        /// Only the value 1 counts as enabled in ShowHidePanels; any other value hides the host
        /// panel. The value is set in BuildLayout and in SetInfo, and both use a direct (ushort)
        /// unboxing cast, which throws unless the boxed value is exactly a ushort.
        /// </summary>
        private ushort motorOverheatEnable;
        private ushort motorThermalCapcityEnable;
        /// <summary>
        /// SetInfo "NameTag" searches these labels for the one whose Tag equals the device PMId.
        /// The list holds only labelDeviceNameTag.
        /// </summary>
        private List<Label> deviceNameTagControls;
        /// <summary>
        /// Composite format string from AvatarStatus; UpdateMotorImage fills its {0} placeholder
        /// with "SELECTED" or "DISABLED".
        /// </summary>
        private string powerStatusImageFilePath;
        /// <summary>
        /// Last D88 value; UpdateButtonState resets it to false when the panel goes offline.
        /// </summary>
        private bool powerStatus;
        /// <summary>
        /// Last D70 value, kept so a FORCEMODE1 update can recompute gate2 without waiting for D70
        /// to arrive again.
        /// </summary>
        private bool d70_RunFwdCmd_Status;
        private System.ComponentModel.IContainer components;
        private GarneVik.src.CustomControls.CustomToolTip toolTip;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panelContain;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton2;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton1;
        private System.Windows.Forms.Panel pnlMotorOverheat;
        private System.Windows.Forms.Label lblMotorStatus2;
        private System.Windows.Forms.Panel pnlMotorThermalCapacity;
        private System.Windows.Forms.Label lblMotorStatus1;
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
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox gate6;
        private System.Windows.Forms.PictureBox gate5;
        private System.Windows.Forms.Label lblBypassModeStatus;
        private System.Windows.Forms.Label lblLocalModeStatus;
        private System.Windows.Forms.Label lblDeviceFaultStatus;
        private System.Windows.Forms.Panel panel1;

        public A005AvatarStatus()
        {
            this.InitializeComponent();
            // Must run after InitializeComponent, because labelDeviceNameTag is null until the
            // designer code creates it.
            this.deviceNameTagControls = new List<Label>() { labelDeviceNameTag };
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);

            if (this.hmiPresenter != null)
            {
                // Direct unboxing casts: a null or non-ushort result from GetInfo throws here
                // instead of defaulting to 0.
                this.motorOverheatEnable = (ushort)this.hmiPresenter.GetInfo("MotorOverheat");
                this.motorThermalCapcityEnable = (ushort)this.hmiPresenter.GetInfo("MotorThermalCapacity");
                AvatarStatus avatarStatus = this.hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;

                if (avatarStatus != null)
                {
                    this.powerStatusImageFilePath = avatarStatus.AvatarImageFilePath;
                    this.UpdateMotorImage();

                    // The name tag is filled only when there are exactly two devices, and then
                    // from the second one (index 1). Tag is set to its PMId so that later
                    // "NameTag" updates in SetInfo can find this label. With any other count, the
                    // label keeps its designer text.
                    if (avatarStatus.Devices.Count == 2)
                    {
                        this.labelDeviceNameTag.Text = avatarStatus.Devices[1].NameTag;
                        this.labelDeviceNameTag.Tag = avatarStatus.Devices[1].PMId;
                    }
                }
            }

            // The "as PVStatus" cast yields null if the returned panel is not a PVStatus, and the
            // block below is then skipped.
            this.pvStatusPanel = GetPanel("PVStatusPanel") as PVStatus;

            if (this.pvStatusPanel != null)
            {
                // The owner id is passed before the child is added to panel1 at a fixed offset of
                // (284, 2) and built.
                this.pvStatusPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                this.pvStatusPanel.Location = new Point(284, 2);
                this.panel1.Controls.Add(this.pvStatusPanel);
                this.pvStatusPanel.BuildLayout(string.Empty);
            }

            // Runs last so it uses the enable flags read above. If hmiPresenter is null, both
            // flags stay 0 and both host panels are hidden.
            this.ShowHidePanels();
        }

        public override void Unload()
        {
            // Child panels are unloaded before base.Unload; DestroyLayout below follows the same
            // child-first order.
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

        /// <summary>
        /// Destroy the layout.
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

            if (this.pvStatusPanel != null)
            {
                this.pvStatusPanel.DestroyLayout();
            }

            base.DestroyLayout();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);

            // Called from a non-UI thread, the whole call is posted asynchronously to the UI
            // thread with BeginInvoke and this invocation does nothing more. The re-posted call
            // then takes the else branch.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(delegate ()
                {
                    this.SetInfo(infoId, newValue);
                }), null);
            }
            else if (this.IsHandleCreated && !string.IsNullOrEmpty(infoId) && newValue != null && this.IsHandleCreated)
            {
                // Updates are dropped until the window handle exists, as are empty ids and null
                // values.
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
                    case "NameTag":
                        Device device = newValue as Device;

                        if (device != null)
                        {
                            // object.Equals compares boxed values by value, so a PMId stored in
                            // Tag matches an equal PMId from the device.
                            Label label = deviceNameTagControls.FirstOrDefault(control => object.Equals(control.Tag, device.PMId));

                            if (label != null)
                            {
                                label.Text = device.NameTag;
                            }
                        }

                        break;

                    case "D58":
                        this.lblIRMS.Text = newValue?.ToString();
                        break;

                    case "DeviceStatus":
                        // Expects an object[] of length one holding a List<StatusMessage> with
                        // exactly one message; any other shape is ignored. Tooltips carry the full
                        // text because these labels use AutoEllipsis and may be cut short.
                        object[] deviceStatusValues = newValue as object[];

                        if (deviceStatusValues != null && deviceStatusValues.Length == 1)
                        {
                            List<StatusMessage> deviceMessage = deviceStatusValues[0] as List<StatusMessage>;

                            if (deviceMessage != null && deviceMessage.Count == 1)
                            {
                                this.labelDeviceStatus1.Text = deviceMessage[0].Line1;
                                this.labelDeviceStatus2.Text = deviceMessage[0].Line2;

                                this.toolTip.SetToolTip(this.labelDeviceStatus1, deviceMessage[0].Line1);
                                this.toolTip.SetToolTip(this.labelDeviceStatus2, deviceMessage[0].Line2);
                            }
                        }

                        break;

                    case "LineStatus":
                        object[] lineStatusObject = newValue as object[];

                        if (lineStatusObject != null && lineStatusObject.Length == 1)
                        {
                            StatusMessage lineMessage = lineStatusObject[0] as StatusMessage;

                            if (lineMessage != null)
                            {
                                this.lblElecLineStatus1.Text = lineMessage.Line1;
                                // The bullet prefix is removed only from the label text, so "• X"
                                // is shown as "X" while the tooltip keeps the original Line2.
                                this.lblElecLineStatus2.Text = lineMessage.Line2.Replace("• ", string.Empty);

                                this.toolTip.SetToolTip(this.lblElecLineStatus1, lineMessage.Line1);
                                this.toolTip.SetToolTip(this.lblElecLineStatus2, lineMessage.Line2);
                            }
                        }

                        break;

                    case "MotorStatus":
                        object[] motorStatusObject = newValue as object[];

                        if (motorStatusObject != null && motorStatusObject.Length == 1)
                        {
                            StatusMessage motorMessage = motorStatusObject[0] as StatusMessage;

                            if (motorMessage != null)
                            {
                                this.lblMotorStatus1.Text = motorMessage.Line1;
                                this.lblMotorStatus2.Text = motorMessage.Line2.Replace("• ", string.Empty);

                                this.toolTip.SetToolTip(this.lblMotorStatus1, motorMessage.Line1);
                                this.toolTip.SetToolTip(this.lblMotorStatus2, motorMessage.Line2);
                            }
                        }

                        break;

                    case "D70":
                        // Gate images change only while online. When offline, UpdateButtonState
                        // has already forced every gate to grey, so late values cannot turn them
                        // green.
                        if (newValue is bool && this.isOnline)
                        {
                            d70_RunFwdCmd_Status = (bool)newValue;
                            this.gate1.Image = d70_RunFwdCmd_Status ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                            // gate2 is green when toggle 1 is ON, or when it is Control and D70 is
                            // true. For example, OFF with D70 true gives grey. FORCEMODE1 repeats
                            // this rule, so the two must stay in step.
                            this.gate2.Image = (stateToggleButton1.StateToggleButtonValue == ToggleState.ON || (stateToggleButton1.StateToggleButtonValue == ToggleState.Control && d70_RunFwdCmd_Status)) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "D770":
                        if (newValue is bool && this.isOnline)
                        {
                            this.gate3.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "D84":
                        if (newValue is bool && this.isOnline)
                        {
                            this.gate4.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "D88":
                        if (newValue is bool)
                        {
                            // Not limited to online like the gates, but going offline resets
                            // powerStatus to false and redraws the image.
                            this.powerStatus = (bool)newValue;
                            this.UpdateMotorImage();
                        }

                        break;

                    case "FORCEMODE1":
                        if (newValue is ToggleState && this.isOnline)
                        {
                            // Parses the value's name back to ToggleState, which yields the same
                            // member that was passed in. gate2 is then recomputed from the stored
                            // D70 value.
                            this.stateToggleButton1.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                            this.gate2.Image = (this.stateToggleButton1.StateToggleButtonValue == ToggleState.ON || (this.stateToggleButton1.StateToggleButtonValue == ToggleState.Control && d70_RunFwdCmd_Status)) ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }

                        break;

                    case "FORCEMODE2":
                        if (newValue is ToggleState && this.isOnline)
                        {
                            this.stateToggleButton2.StateToggleButtonValue = (ToggleState)Enum.Parse(typeof(ToggleState), newValue.ToString());
                        }

                        break;
                    case "VoltagePresence":
                        if (newValue is bool)
                        {
                            // Not limited to online: the device status icon follows voltage
                            // presence in both states, showing critical when it is false.
                            this.deviceStatus.Image = (bool)newValue ? Properties.Resources.ok_unselected : Properties.Resources.critical;
                        }
                        break;
                    case "D1043":
                        if (newValue is bool && this.isOnline)
                        {
                            gate5.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }
                        break;
                    case "D1042":
                        if (newValue is bool && this.isOnline)
                        {
                            gate6.Image = (bool)newValue ? Properties.Resources.green_tag : Properties.Resources.grey_tag;
                        }
                        break;
                    case "DeviceFaultStatusIndication":
                        if (newValue is bool && this.isOnline)
                        {
                            lblDeviceFaultStatus.Visible = (bool)newValue;
                        }
                        break;
                    // Ids not handled above are passed on to the base class.
                    default:
                        base.SetInfo(infoId, newValue);
                        break;
                }
            }
        }

        /// <summary>
        /// Button enabling depends on both AllowModification and online state, so a change to
        /// either one re-runs UpdateButtonState.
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
        /// Shows each host panel only when its flag is 1. The child panel is fetched once with
        /// GetPanel, given the owner id and data source, and added to its host; later calls only
        /// set those properties again. BuildLayout runs on every call where the flag is 1, so each
        /// enabling update rebuilds the child. A flag that drops to 0 hides the host but keeps the
        /// child.
        /// </summary>
        private void ShowHidePanels()
        {
            this.pnlMotorOverheat.Visible = this.motorOverheatEnable == 1;
            this.pnlMotorThermalCapacity.Visible = this.motorThermalCapcityEnable == 1;

            if (this.motorOverheatEnable == 1)
            {
                if (this.motorOverheatPanel == null)
                {
                    this.motorOverheatPanel = this.GetPanel("A005MotorOverheatPanel") as DtmCommonPanel;
                    this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);

                    this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);

                    this.pnlMotorOverheat.Controls.Add(this.motorOverheatPanel);
                }
                else
                {
                    this.motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);

                    this.motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                }

                this.motorOverheatPanel.BuildLayout(string.Empty);
            }

            if (this.motorThermalCapcityEnable == 1)
            {
                if (this.motorThermalCapacityPanel == null)
                {
                    this.motorThermalCapacityPanel = this.GetPanel("A005MotorThermalCapacityPanel") as DtmCommonPanel;
                    this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);

                    this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);

                    this.pnlMotorThermalCapacity.Controls.Add(this.motorThermalCapacityPanel);
                }
                else
                {
                    this.motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", this.GetPropertyValue("CLIENT_OWNER_ID"), true);
                    this.motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                }

                this.motorThermalCapacityPanel.BuildLayout(string.Empty);
            }
        }

        private void UpdateMotorImage()
        {
            // With no path from AvatarStatus the image is left unchanged. For example,
            // "motor_{0}.png" with powerStatus true loads "motor_SELECTED.png".
            if (!string.IsNullOrEmpty(this.powerStatusImageFilePath))
            {
                this.pbMotorStatus.Image = GetImageFromFile(String.Format(this.powerStatusImageFilePath, this.powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        /// <summary>
        /// Posts itself to the UI thread if needed, because SynchronizedStateChanged may arrive
        /// from another thread. Both toggles are enabled only when modification is allowed and the
        /// panel is online. Going offline resets both toggles to Control, turns all six gates grey
        /// and shows the motor as disabled. Nothing is restored on coming back online; controls
        /// change only as SetInfo delivers new values.
        /// </summary>
        private void UpdateButtonState()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(delegate ()
                {
                    this.UpdateButtonState();
                }), null);
                return;
            }

            this.stateToggleButton1.Enabled = this.AllowModification && this.isOnline;
            this.stateToggleButton2.Enabled = this.AllowModification && this.isOnline;

            if (!this.isOnline)
            {
                this.stateToggleButton1.StateToggleButtonValue = ToggleState.Control;
                this.stateToggleButton2.StateToggleButtonValue = ToggleState.Control;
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
        /// Sends the toggle's command as the "ExecuteForceForwardCommand" action and ignores null
        /// event args. The toggle's displayed value is set separately, by FORCEMODE1 in SetInfo.
        /// </summary>
        private void stateToggleButton1_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardCommand", e.Command);
            }
        }

        /// <summary>
        /// Same pattern for toggle 2, sending its command as the "ExecuteForceForwardStatus"
        /// action; its displayed value comes from FORCEMODE2.
        /// </summary>
        private void stateToggleButton2_OnToggleClick(object sender, ForceCommandEventArgs e)
        {
            if (e != null)
            {
                this.hmiPresenter.SendPerformActionRequestAsync("ExecuteForceForwardStatus", e.Command);
            }
        }

        /// <summary>
        /// The components container owns the tooltip, so disposing it here releases the tooltip
        /// along with the panel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions, sizes and texts come from the resource file through ApplyResources. Both
        /// toggles start in the Control state with their click handlers attached, and gate images
        /// start as set in resources until SetInfo or UpdateButtonState replaces them. The nested
        /// panels suspend layout until every child has been added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(A005AvatarStatus));
            this.toolTip = new GarneVik.src.CustomControls.CustomToolTip(this.components);
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelContain = new System.Windows.Forms.Panel();
            this.lblDeviceFaultStatus = new System.Windows.Forms.Label();
            this.lblBypassModeStatus = new System.Windows.Forms.Label();
            this.lblLocalModeStatus = new System.Windows.Forms.Label();
            this.gate6 = new System.Windows.Forms.PictureBox();
            this.gate5 = new System.Windows.Forms.PictureBox();
            this.stateToggleButton2 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton1 = new GarneVik.CustomControls.StateToggleButton();
            this.pnlMotorOverheat = new System.Windows.Forms.Panel();
            this.lblMotorStatus2 = new System.Windows.Forms.Label();
            this.pnlMotorThermalCapacity = new System.Windows.Forms.Panel();
            this.lblMotorStatus1 = new System.Windows.Forms.Label();
            this.lblElecLineStatus2 = new System.Windows.Forms.Label();
            this.labelForward2 = new System.Windows.Forms.Label();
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
            this.deviceStatus = new System.Windows.Forms.PictureBox();
            this.labelDeviceStatus2 = new System.Windows.Forms.Label();
            this.labelDeviceStatus1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag = new System.Windows.Forms.Label();
            this.lblIRMS = new System.Windows.Forms.Label();
            this.lblElecLineStatus1 = new System.Windows.Forms.Label();
            this.pbMotorStatus = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1.SuspendLayout();
            this.panelContain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gate6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.OwnerDraw = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panelContain, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 1, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelContain
            // 
            this.panelContain.Controls.Add(this.lblDeviceFaultStatus);
            this.panelContain.Controls.Add(this.lblBypassModeStatus);
            this.panelContain.Controls.Add(this.lblLocalModeStatus);
            this.panelContain.Controls.Add(this.gate6);
            this.panelContain.Controls.Add(this.gate5);
            this.panelContain.Controls.Add(this.stateToggleButton2);
            this.panelContain.Controls.Add(this.stateToggleButton1);
            this.panelContain.Controls.Add(this.pnlMotorOverheat);
            this.panelContain.Controls.Add(this.lblMotorStatus2);
            this.panelContain.Controls.Add(this.pnlMotorThermalCapacity);
            this.panelContain.Controls.Add(this.lblMotorStatus1);
            this.panelContain.Controls.Add(this.lblElecLineStatus2);
            this.panelContain.Controls.Add(this.labelForward2);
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
            // lblDeviceFaultStatus
            // 
            resources.ApplyResources(this.lblDeviceFaultStatus, "lblDeviceFaultStatus");
            this.lblDeviceFaultStatus.ForeColor = System.Drawing.Color.Red;
            this.lblDeviceFaultStatus.Name = "lblDeviceFaultStatus";
            // 
            // lblBypassModeStatus
            // 
            resources.ApplyResources(this.lblBypassModeStatus, "lblBypassModeStatus");
            this.lblBypassModeStatus.Name = "lblBypassModeStatus";
            // 
            // lblLocalModeStatus
            // 
            resources.ApplyResources(this.lblLocalModeStatus, "lblLocalModeStatus");
            this.lblLocalModeStatus.Name = "lblLocalModeStatus";
            // 
            // gate6
            // 
            resources.ApplyResources(this.gate6, "gate6");
            this.gate6.Name = "gate6";
            this.gate6.TabStop = false;
            // 
            // gate5
            // 
            resources.ApplyResources(this.gate5, "gate5");
            this.gate5.Name = "gate5";
            this.gate5.TabStop = false;
            // 
            // stateToggleButton2
            // 
            resources.ApplyResources(this.stateToggleButton2, "stateToggleButton2");
            this.stateToggleButton2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton2.Name = "stateToggleButton2";
            this.stateToggleButton2.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton2.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton2.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Control;
            this.stateToggleButton2.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton2.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton2.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.stateToggleButton2_OnToggleClick);
            // 
            // stateToggleButton1
            // 
            resources.ApplyResources(this.stateToggleButton1, "stateToggleButton1");
            this.stateToggleButton1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton1.Name = "stateToggleButton1";
            this.stateToggleButton1.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton1.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton1.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Control;
            this.stateToggleButton1.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton1.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton1.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.stateToggleButton1_OnToggleClick);
            // 
            // pnlMotorOverheat
            // 
            resources.ApplyResources(this.pnlMotorOverheat, "pnlMotorOverheat");
            this.pnlMotorOverheat.Name = "pnlMotorOverheat";
            // 
            // lblMotorStatus2
            // 
            resources.ApplyResources(this.lblMotorStatus2, "lblMotorStatus2");
            this.lblMotorStatus2.Name = "lblMotorStatus2";
            // 
            // pnlMotorThermalCapacity
            // 
            resources.ApplyResources(this.pnlMotorThermalCapacity, "pnlMotorThermalCapacity");
            this.pnlMotorThermalCapacity.Name = "pnlMotorThermalCapacity";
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
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::DtmCommonPanels.Properties.Resources.A003;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // A005AvatarStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "A005AvatarStatus";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            resources.ApplyResources(this, "$this");
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelContain.ResumeLayout(false);
            this.panelContain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gate6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
