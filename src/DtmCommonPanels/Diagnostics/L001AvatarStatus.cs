/*
 * A WinForms diagnostic panel that shows the state of one device. It displays the device name tag,
 * device, line and motor status text with tooltips, the value pushed for info id D58, a
 * voltage-presence icon, and a motor image that switches with power status. It can also host motor
 * overheat and thermal capacity sub-panels. BuildLayout seeds the enable flags and avatar data
 * from hmiPresenter, and SetInfo then applies pushed updates by info id, re-posting itself to the
 * UI thread when called from another thread. Both paths finish in ShowHidePanels, which shows or
 * hides the host panels and lazily creates the child panels. Going offline forces the motor image
 * to its disabled variant.
 */
using GarneVik.src.CustomControls;
using DtmCommonPanels.Common;
using DtmCommonPanels.Properties;
using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.Common.PropertyModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DtmCommonPanels.Diagnostics
{
	public class L001AvatarStatus : DtmCommonPanel
    {
        #region Private Controls

        /// <summary>
        /// Child panels stay null until ShowHidePanels first sees their flag equal to 1, so Unload
        /// and DestroyLayout must null-check them.
        /// </summary>
        private DtmCommonPanel motorOverheatPanel;
        private DtmCommonPanel motorThermalCapacityPanel;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panelContain;
        private Label lblMotorStatus2;
        private Label lblElecLineStatus2;
        private PictureBox deviceStatus;
        private Label labelDeviceStatus2;
        private Label labelDeviceStatus1;
        private Label labelDeviceNameTag;
        private Label lblIRMS;
        private Label lblElecLineStatus1;
        private PictureBox pbMotorStatus;
        private PictureBox pictureBox1;
        private Panel pnlMotorOverheat;
        private Panel pnlMotorThermalCapacity;
        private Label lblMotorStatus1;
        private CustomToolTip toolTip;
        private Label lblDeviceFaultStatus;

        #endregion
        #region Private Data Members

        /// <summary>
        /// Only the value 1 shows the matching sub-panel; any other value hides its host panel, but
        /// a child panel that was already created stays inside it.
        /// </summary>
        private ushort motorOverheatEnable;
        private ushort motorThermalCapcityEnable;
        /// <summary>
        /// Labels that SetInfo "NameTag" matches by comparing each label's Tag with Device.PMId; it
        /// holds only labelDeviceNameTag.
        /// </summary>
        private List<Label> deviceNameTagControls;
        /// <summary>
        /// Format string whose placeholder UpdateMotorImage fills with SELECTED or DISABLED; it
        /// stays null until BuildLayout finds avatar data.
        /// </summary>
        private string powerStatusImageFilePath;
        private bool powerStatus;

        #endregion

        #region Constructor
        public L001AvatarStatus()
        {
            InitializeComponent();
            // Built after InitializeComponent, because labelDeviceNameTag is only created there.
            deviceNameTagControls = new List<Label> { labelDeviceNameTag };
        }

        #endregion

        #region Implemented Methods

        /// <summary>
        /// Build layout of the panel
        /// </summary>
        /// <param name="context"></param>
        /// 
        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            if (hmiPresenter != null)
            {
                // These unboxing casts need GetInfo to return a boxed ushort; a null or a value of
                // another type throws here.
                motorOverheatEnable = (ushort)hmiPresenter.GetInfo("MotorOverheat");
                motorThermalCapcityEnable = (ushort)hmiPresenter.GetInfo("MotorThermalCapacity");

                AvatarStatus avatarstatus = hmiPresenter.GetInfo("AvatarDiagnosticStatus") as AvatarStatus;

                if (avatarstatus != null)
                {
                    powerStatusImageFilePath = avatarstatus.AvatarImageFilePath;
                    UpdateMotorImage();
                    // Only the first device is shown, and its PMId goes into Tag so later NameTag
                    // updates can find this label.
                    if (avatarstatus.Devices.Count >= 1)
                    {
                        labelDeviceNameTag.Text = avatarstatus.Devices[0].NameTag;
                        labelDeviceNameTag.Tag = avatarstatus.Devices[0].PMId;
                    }
                }
            }
            // Runs even without a presenter; the flags then keep their default of 0 and both host
            // panels are hidden.
            ShowHidePanels();
        }

        public override void Unload()
        {
            // Child panels are unloaded before the base so they are released while this panel is
            // still loaded.
            if (motorOverheatPanel != null) motorOverheatPanel.Unload();
            if (motorThermalCapacityPanel != null) motorThermalCapacityPanel.Unload();
            base.Unload();
        }

        public override void DestroyLayout()
        {
            if (motorOverheatPanel != null) motorOverheatPanel.DestroyLayout();
            if (motorThermalCapacityPanel != null) motorThermalCapacityPanel.DestroyLayout();
            base.DestroyLayout();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            //In case if we receive SetInfo from subscription, this code will take action.
            if (!InvokeRequired)
            {
                // Updates that arrive before the handle exists, or that have an empty id or a null
                // value, are dropped, not queued.
                if (IsHandleCreated && !string.IsNullOrEmpty(infoId) && newValue != null)
                {
                    switch (infoId)
                    {
                        case "MotorOverheat":
                            motorOverheatEnable = (ushort)newValue;
                            break;
                        case "MotorThermalCapacity":
                            motorThermalCapcityEnable = (ushort)newValue;
                            break;
                        case "NameTag":
                            Device deviceInfo = newValue as Device;
                            if (deviceInfo == null) break;
                            // The static Equals also copes with a null Tag, so a label whose Tag
                            // was never set matches only a null PMId.
                            Label control = deviceNameTagControls.FirstOrDefault(c => Equals(c.Tag, deviceInfo.PMId));
                            if (control == null) break;
                            control.Text = deviceInfo.NameTag;
                            break;
                        case "D58":
                            lblIRMS.Text = (newValue + "");
                            break;
                        case "DeviceStatus":
                            {
                                // Expects a one-element object array wrapping a list with exactly
                                // one StatusMessage; any other shape leaves the labels unchanged.
                                object[] value = newValue as object[];
                                if (value == null || value.Length != 1)
                                    break;

                                List<StatusMessage> messages1 = value[0] as List<StatusMessage>;
                                if (messages1 == null || messages1.Count != 1)
                                    break;

                                labelDeviceStatus1.Text = messages1[0].Line1;
                                labelDeviceStatus2.Text = messages1[0].Line2;
                                toolTip.SetToolTip(labelDeviceStatus1, messages1[0].Line1);
                                toolTip.SetToolTip(labelDeviceStatus2, messages1[0].Line2);
                                break;
                            }
                        case "LineStatus":
                            {
                                object[] value = newValue as object[];
                                if (value == null || value.Length != 1)
                                    break;

                                StatusMessage statusMessage = value[0] as StatusMessage;
                                if (statusMessage == null)
                                    break;

                                lblElecLineStatus1.Text = statusMessage.Line1;
                                // Every "• " is removed from the label text, so "• Overload" shows
                                // as "Overload", but the tooltip keeps the full Line2.
                                lblElecLineStatus2.Text = statusMessage.Line2.Replace("• ", string.Empty);
                                toolTip.SetToolTip(lblElecLineStatus1, statusMessage.Line1);
                                toolTip.SetToolTip(lblElecLineStatus2, statusMessage.Line2);
                                break;
                            }
                        case "MotorStatus":
                            {
                                object[] value = newValue as object[];
                                if (value == null || value.Length != 1)
                                    break;

                                StatusMessage statusMessage = value[0] as StatusMessage;
                                if (statusMessage == null)
                                    break;

                                lblMotorStatus1.Text = statusMessage.Line1;
                                lblMotorStatus2.Text = statusMessage.Line2.Replace("• ", string.Empty);
                                toolTip.SetToolTip(lblMotorStatus1, statusMessage.Line1);
                                toolTip.SetToolTip(lblMotorStatus2, statusMessage.Line2);
                                break;
                            }
                        case "D88":
                            if (!(newValue is bool)) break;
                            // Stored so that UpdateMotorImage, and a later reset when going
                            // offline, use the latest state.
                            powerStatus = (bool)newValue;
                            UpdateMotorImage();
                            break;
                        case "VoltagePresence":
                            if (!(newValue is bool)) break;
                            // True shows the ok icon and false shows the critical icon; values
                            // that are not bool are ignored.
                            deviceStatus.Image = (bool)newValue ? Resources.ok_unselected : Resources.critical;
                            break;
                        case "DeviceFaultStatusIndication":
                            // While offline the update is ignored, so the label keeps whatever
                            // visibility it last had.
                            if (!(newValue is bool) || !isOnline) break;
                            lblDeviceFaultStatus.Visible = (bool)newValue;
                            break;
                        default:
                            base.SetInfo(infoId, newValue);
                            break;
                    }

                    // Runs after each accepted update, so an enabled child panel has BuildLayout
                    // called again on every SetInfo.
                    ShowHidePanels();
                }
            }
            else
            {
                // Posts asynchronously, so the caller returns before the update is applied; the
                // re-entered call then takes the UI-thread branch.
                BeginInvoke((MethodInvoker)delegate { SetInfo(infoId, newValue); });
            }
        }

        /// <summary>
        /// Access modification property is set to "True" when the control has 
        /// permission to send write requests.
        /// Access modification property is set to "False" when the control has 
        /// no permission to send write requests.
        /// For Eg: The control panel with client application's tunnel must have 
        /// Access modification property as "True" and local system tunnel control 
        /// panels must have property set to "False".
        /// </summary>
        /// <param name="allowModification"></param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            //Update state of the buttons on this panel
            UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            UpdateButtonState();
        }
        #endregion

        #region Private Methods

        private void ShowHidePanels()
        {
            // Host visibility follows the flags on every call, even when the child panels already
            // exist.
            pnlMotorOverheat.Visible = motorOverheatEnable == 1;
            pnlMotorThermalCapacity.Visible = motorThermalCapcityEnable == 1;

            if (motorOverheatEnable == 1)
            {
                if (motorOverheatPanel == null)
                {
                    // The child is created and added to its host panel only once, and later calls
                    // reuse it.
                    motorOverheatPanel = GetPanel("L001MotorOverheatPanel") as DtmCommonPanel;
                    motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                    pnlMotorOverheat.Controls.Add(motorOverheatPanel);
                }
                // The properties are applied again on every call so that a changed CLIENT_OWNER_ID
                // reaches the existing child before its layout is rebuilt with the L001 context.
                motorOverheatPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorOverheatPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorOverheat", true);
                motorOverheatPanel.BuildLayout("L001");
            }
            if (motorThermalCapcityEnable == 1)
            {
                if (motorThermalCapacityPanel == null)
                {
                    motorThermalCapacityPanel = GetPanel("L001MotorThermalCapacityPanel") as DtmCommonPanel;
                    motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                    motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                    pnlMotorThermalCapacity.Controls.Add(motorThermalCapacityPanel);
                }
                motorThermalCapacityPanel.SetPropertyValue("CLIENT_OWNER_ID", GetPropertyValue("CLIENT_OWNER_ID"), true);
                motorThermalCapacityPanel.SetPropertyValue("DATA_SOURCE_ID", "Diagnostic.MotorThermalCapacity", true);
                motorThermalCapacityPanel.BuildLayout("L001");
            }
        }

        /// <summary>
        /// Fills the placeholder from power status; for example, a path of "Motor_{0}.png" becomes
        /// "Motor_SELECTED.png" when powerStatus is true and "Motor_DISABLED.png" when it is false.
        /// </summary>
        private void UpdateMotorImage()
        {
            // Without a path from BuildLayout the current image is left unchanged.
            if (!string.IsNullOrEmpty(powerStatusImageFilePath))
            {
                pbMotorStatus.Image = GetImageFromFile(string.Format(powerStatusImageFilePath,
                    powerStatus ? "SELECTED" : "DISABLED"));
            }
        }

        private void UpdateButtonState()
        {
            // Called from SetAllowModificationValue and SynchronizedStateChanged, which may run
            // off the UI thread, so the work is posted back to it.
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)delegate { UpdateButtonState(); });
                return;
            }
            // Coming back online does not restore the image; power status changes again only
            // through the next D88 update.
            if (!isOnline)
            {
                powerStatus = false;
                UpdateMotorImage();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the tool tip created in InitializeComponent, so disposing it also
            // releases the tool tip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, nests them all in panelContain inside the table layout, and lets
        /// ApplyResources supply their sizes, positions and text from the resource file, all
        /// between SuspendLayout and ResumeLayout so layout is computed once.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(L001AvatarStatus));
            tableLayoutPanel1 = new TableLayoutPanel();
            panelContain = new Panel();
            lblDeviceFaultStatus = new Label();
            pnlMotorOverheat = new Panel();
            pnlMotorThermalCapacity = new Panel();
            lblMotorStatus2 = new Label();
            lblMotorStatus1 = new Label();
            lblElecLineStatus2 = new Label();
            deviceStatus = new PictureBox();
            labelDeviceStatus2 = new Label();
            labelDeviceStatus1 = new Label();
            labelDeviceNameTag = new Label();
            lblIRMS = new Label();
            lblElecLineStatus1 = new Label();
            pbMotorStatus = new PictureBox();
            pictureBox1 = new PictureBox();
            toolTip = new CustomToolTip(components);
            tableLayoutPanel1.SuspendLayout();
            panelContain.SuspendLayout();
            ((ISupportInitialize)deviceStatus).BeginInit();
            ((ISupportInitialize)pbMotorStatus).BeginInit();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(panelContain, 1, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelContain
            // 
            panelContain.Controls.Add(lblDeviceFaultStatus);
            panelContain.Controls.Add(pnlMotorOverheat);
            panelContain.Controls.Add(pnlMotorThermalCapacity);
            panelContain.Controls.Add(lblMotorStatus2);
            panelContain.Controls.Add(lblMotorStatus1);
            panelContain.Controls.Add(lblElecLineStatus2);
            panelContain.Controls.Add(deviceStatus);
            panelContain.Controls.Add(labelDeviceStatus2);
            panelContain.Controls.Add(labelDeviceStatus1);
            panelContain.Controls.Add(labelDeviceNameTag);
            panelContain.Controls.Add(lblIRMS);
            panelContain.Controls.Add(lblElecLineStatus1);
            panelContain.Controls.Add(pbMotorStatus);
            panelContain.Controls.Add(pictureBox1);
            resources.ApplyResources(panelContain, "panelContain");
            panelContain.Name = "panelContain";
            // 
            // lblDeviceFaultStatus
            // 
            resources.ApplyResources(lblDeviceFaultStatus, "lblDeviceFaultStatus");
            lblDeviceFaultStatus.ForeColor = Color.Red;
            lblDeviceFaultStatus.Name = "lblDeviceFaultStatus";
            // 
            // pnlMotorOverheat
            // 
            resources.ApplyResources(pnlMotorOverheat, "pnlMotorOverheat");
            pnlMotorOverheat.Name = "pnlMotorOverheat";
            // 
            // pnlMotorThermalCapacity
            // 
            resources.ApplyResources(pnlMotorThermalCapacity, "pnlMotorThermalCapacity");
            pnlMotorThermalCapacity.Name = "pnlMotorThermalCapacity";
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
            // lblIRMS
            // 
            resources.ApplyResources(lblIRMS, "lblIRMS");
            lblIRMS.Name = "lblIRMS";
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
            // pictureBox1
            // 
            resources.ApplyResources(pictureBox1, "pictureBox1");
            pictureBox1.Image = Resources.L001;
            pictureBox1.Name = "pictureBox1";
            pictureBox1.TabStop = false;
            // 
            // toolTip
            // 
            toolTip.OwnerDraw = true;
            // 
            // L001AvatarStatus
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(tableLayoutPanel1);
            Name = "L001AvatarStatus";
            PSBackColor.AttributeName = "";
            PSBackColor.AttributeType = "";
            PSBackColor.Operation = default(OperationValue);
            PSVisible.AttributeName = "";
            PSVisible.AttributeType = "";
            PSVisible.Operation = default(OperationValue);
            PSWidgetIdentifer.AttributeName = "";
            PSWidgetIdentifer.AttributeType = "";
            PSWidgetIdentifer.Operation = default(OperationValue);
            resources.ApplyResources(this, "$this");
            tableLayoutPanel1.ResumeLayout(false);
            panelContain.ResumeLayout(false);
            panelContain.PerformLayout();
            ((ISupportInitialize)deviceStatus).EndInit();
            ((ISupportInitialize)pbMotorStatus).EndInit();
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
