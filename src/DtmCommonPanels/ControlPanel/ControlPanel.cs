/*
 * Shows a device status image and label plus five command buttons, and turns each click into a
 * request through hmiPresenter, chosen by the clicked button's Name. Each override that receives
 * layout, online, test mode or modification changes lets the base class update first, then
 * recomputes which buttons are enabled from its fields. Status info items are moved to the UI
 * thread before they change the label and image.
 */
namespace DtmCommonPanels.ControlPanel
{
    using GarneVik.CustomControls;
    using DtmCommonPanels.Common;
    using DtmCommonPanels.Properties;
    using DtmCommonShared;
    using DtmCommonShared.Common;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ControlPanel : DtmCommonPanel
    {
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private PanelWithBorder panelWithBorder1;
        private Label label1;
        private Button btn_PhyiscallyLocate;
        private Button btn_SwitchofIsland;
        private Button btn_RestartSystem;
        private Button btn_ResetSystem;
        private Button btn_ResetTrips;
        private Panel panel1;
        private PictureBox pbStatus;
        private Label lbl_Status;
        private PanelWithBorder panelWithBorder2;

        public ControlPanel()
        {
            this.InitializeComponent();
        }

        public override void BuildLayout(string context)
        {
            base.BuildLayout(context);
            this.UpdateButtonState();
        }

        private void btn_Command_Click(object sender, EventArgs e)
        {
            // Matches the Name strings assigned in InitializeComponent, so renaming a button there
            // without changing this comparison leaves its click doing nothing; a sender that is
            // not a Button gives null and matches no branch.
            string name = (sender as Button)?.Name;
            if (name == "btn_PhyiscallyLocate")
            {
                ExecuteServiceArgs args = new ExecuteServiceArgs {
                    ServiceId = "DeviceLocateService"
                };
                this.hmiPresenter.ExecuteService(args);
            }
            else if (name == "btn_ResetTrips")
            {
                this.hmiPresenter.SendPerformActionRequest("RESET_TRIPS", null);
            }
            else if (name == "btn_ResetSystem")
            {
                this.hmiPresenter.SendPerformActionRequest("RESET_SYSTEM", null);
            }
            else if (name == "btn_RestartSystem")
            {
                if (this.hmiPresenter != null)
                {
                    this.hmiPresenter.ExecuteFunctionId("SystemRestartService");
                }
            }
            else if (name == "btn_SwitchofIsland")
            {
                this.hmiPresenter.SendPerformActionRequest("SWITCH_OFF_ISLAND", null);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Puts the status panel in column 0 of tableLayoutPanel1 and the five buttons in columns 1
        /// to 5 of row 0; sizes and texts come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlPanel));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.btn_SwitchofIsland = new Button();
            this.btn_RestartSystem = new Button();
            this.btn_ResetSystem = new Button();
            this.btn_ResetTrips = new Button();
            this.btn_PhyiscallyLocate = new Button();
            this.panel1 = new Panel();
            this.pbStatus = new PictureBox();
            this.lbl_Status = new Label();
            this.panelWithBorder1 = new PanelWithBorder();
            this.label1 = new Label();
            this.panelWithBorder2 = new PanelWithBorder();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)this.pbStatus).BeginInit();
            this.panelWithBorder1.SuspendLayout();
            this.panelWithBorder2.SuspendLayout();
            base.SuspendLayout();
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.btn_SwitchofIsland, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.btn_RestartSystem, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.btn_ResetSystem, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.btn_ResetTrips, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.btn_PhyiscallyLocate, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            resources.ApplyResources(this.btn_SwitchofIsland, "btn_SwitchofIsland");
            this.btn_SwitchofIsland.AutoEllipsis = true;
            this.btn_SwitchofIsland.BackColor = Color.White;
            this.btn_SwitchofIsland.ForeColor = Color.FromArgb(0x62, 100, 0x69);
            this.btn_SwitchofIsland.Image = Resources._48_System_Maintenance_Stop_Normal;
            this.btn_SwitchofIsland.Name = "btn_SwitchofIsland";
            this.btn_SwitchofIsland.UseVisualStyleBackColor = true;
            this.btn_SwitchofIsland.Click += new EventHandler(this.btn_Command_Click);
            resources.ApplyResources(this.btn_RestartSystem, "btn_RestartSystem");
            this.btn_RestartSystem.AutoEllipsis = true;
            this.btn_RestartSystem.BackColor = Color.White;
            this.btn_RestartSystem.ForeColor = Color.FromArgb(0x62, 100, 0x69);
            this.btn_RestartSystem.Image = Resources._48_System_Restart_Normal;
            this.btn_RestartSystem.Name = "btn_RestartSystem";
            this.btn_RestartSystem.UseVisualStyleBackColor = true;
            this.btn_RestartSystem.Click += new EventHandler(this.btn_Command_Click);
            resources.ApplyResources(this.btn_ResetSystem, "btn_ResetSystem");
            this.btn_ResetSystem.AutoEllipsis = true;
            this.btn_ResetSystem.BackColor = Color.White;
            this.btn_ResetSystem.ForeColor = Color.FromArgb(0x62, 100, 0x69);
            this.btn_ResetSystem.Image = Resources._48_System_Reset_Normal;
            this.btn_ResetSystem.Name = "btn_ResetSystem";
            this.btn_ResetSystem.UseVisualStyleBackColor = true;
            this.btn_ResetSystem.Click += new EventHandler(this.btn_Command_Click);
            resources.ApplyResources(this.btn_ResetTrips, "btn_ResetTrips");
            this.btn_ResetTrips.AutoEllipsis = true;
            this.btn_ResetTrips.BackColor = Color.White;
            this.btn_ResetTrips.FlatAppearance.BorderColor = Color.FromArgb(0xe0, 0xe0, 0xe0);
            this.btn_ResetTrips.ForeColor = Color.FromArgb(0x62, 100, 0x69);
            this.btn_ResetTrips.Image = Resources._48_Trip_Reset_Normal;
            this.btn_ResetTrips.Name = "btn_ResetTrips";
            this.btn_ResetTrips.UseVisualStyleBackColor = true;
            this.btn_ResetTrips.Click += new EventHandler(this.btn_Command_Click);
            resources.ApplyResources(this.btn_PhyiscallyLocate, "btn_PhyiscallyLocate");
            this.btn_PhyiscallyLocate.AutoEllipsis = true;
            this.btn_PhyiscallyLocate.BackColor = Color.White;
            this.btn_PhyiscallyLocate.FlatAppearance.BorderColor = Color.Silver;
            this.btn_PhyiscallyLocate.ForeColor = Color.FromArgb(0x62, 100, 0x69);
            this.btn_PhyiscallyLocate.Image = Resources._48_Locate_Island_Normal;
            this.btn_PhyiscallyLocate.Name = "btn_PhyiscallyLocate";
            this.btn_PhyiscallyLocate.UseVisualStyleBackColor = true;
            this.btn_PhyiscallyLocate.Click += new EventHandler(this.btn_Command_Click);
            this.panel1.Controls.Add(this.pbStatus);
            this.panel1.Controls.Add(this.lbl_Status);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.pbStatus.Image = Resources.offline;
            resources.ApplyResources(this.pbStatus, "pbStatus");
            this.pbStatus.Name = "pbStatus";
            this.pbStatus.TabStop = false;
            this.lbl_Status.AutoEllipsis = true;
            resources.ApplyResources(this.lbl_Status, "lbl_Status");
            this.lbl_Status.Name = "lbl_Status";
            this.panelWithBorder1.BackColor = Color.White;
            this.panelWithBorder1.BorderColor = Color.FromArgb(0xcb, 0xcb, 0xcb);
            this.panelWithBorder1.BorderSides = Border3DSide.All;
            this.panelWithBorder1.Controls.Add(this.label1);
            resources.ApplyResources(this.panelWithBorder1, "panelWithBorder1");
            this.panelWithBorder1.Name = "panelWithBorder1";
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = Color.FromArgb(0, 0x95, 0x30);
            this.label1.Name = "label1";
            this.panelWithBorder2.BorderColor = Color.FromArgb(0xcb, 0xcb, 0xcb);
            this.panelWithBorder2.BorderSides = ((Border3DSide.Left | Border3DSide.Right) | Border3DSide.Bottom);
            this.panelWithBorder2.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panelWithBorder2, "panelWithBorder2");
            this.panelWithBorder2.Name = "panelWithBorder2";
            resources.ApplyResources(this, "$this");
            this.BackColor = Color.FromArgb(0xf7, 0xf7, 0xf7);
            base.Controls.Add(this.panelWithBorder2);
            base.Controls.Add(this.panelWithBorder1);
            this.Name = "ControlPanel";
            base.PSBackColor.AttributeName = "";
            base.PSBackColor.AttributeType = "";
            base.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            base.PSVisible.AttributeName = "";
            base.PSVisible.AttributeType = "";
            base.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            base.PSWidgetIdentifer.AttributeName = "";
            base.PSWidgetIdentifer.AttributeType = "";
            base.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((ISupportInitialize)this.pbStatus).EndInit();
            this.panelWithBorder1.ResumeLayout(false);
            this.panelWithBorder1.PerformLayout();
            this.panelWithBorder2.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);
            this.UpdateButtonState();
        }

        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            // Re-posts the call asynchronously to the UI thread and returns, so the caller does
            // not wait for the status to be shown.
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new MethodInvoker(() => this.SetInfo(infoId, newValue)));
                return;
            }

            // Drops the update before the window handle exists, for an empty id or a null value,
            // and when UPDATE_STATUS carries anything but an AvatarDeviceStatus.
            if (base.IsHandleCreated && !string.IsNullOrEmpty(infoId) && newValue != null)
            {
                if (infoId == "UPDATE_STATUS")
                {
                    AvatarDeviceStatus status = newValue as AvatarDeviceStatus;
                    if (status != null)
                    {
                        this.lbl_Status.Text = status.Label;
                        // Offline, Warning and Critical get their own images; any other state
                        // falls through to ok_unselected.
                        this.pbStatus.Image = status.State == State.Offline ? Resources.offline
                            : status.State == State.Warning ? Resources.warning
                            : status.State == State.Critical ? Resources.critical
                            : Resources.ok_unselected;
                    }
                }
            }
        }

        public override void SetTestModeValue(bool testModeValue)
        {
            if (base.InvokeRequired)
            {
                // Unlike SetInfo, this waits for the UI thread, so the new test mode and button
                // states are in place when the call returns.
                base.Invoke(new MethodInvoker(() => this.SetTestModeValue(testModeValue)));
            }
            else
            {
                base.SetTestModeValue(testModeValue);
                this.UpdateButtonState();
            }
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            this.UpdateButtonState();
        }

        private void UpdateButtonState()
        {
            // Example: online, test mode on and modification allowed enables every button except
            // Reset Trips; offline disables all five.
            this.btn_PhyiscallyLocate.Enabled = base.isOnline;
            this.btn_ResetTrips.Enabled = base.isOnline && !base.testModeActive;
            this.btn_ResetSystem.Enabled = base.isOnline && base.AllowModification;
            this.btn_RestartSystem.Enabled = base.isOnline && base.AllowModification;
            this.btn_SwitchofIsland.Enabled = base.isOnline && base.AllowModification;
        }
    }
}
