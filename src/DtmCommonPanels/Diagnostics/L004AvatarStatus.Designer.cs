using GUILibraryInterfaces.Common.PropertyModel;

namespace DtmCommonPanels.Diagnostics
{
    partial class L004AvatarStatus
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(L004AvatarStatus));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelContain = new System.Windows.Forms.Panel();
            this.lblDeviceFaultStatus = new System.Windows.Forms.Label();
            this.labelForward2 = new System.Windows.Forms.Label();
            this.labelForward1 = new System.Windows.Forms.Label();
            this.pnlMotorOverheat = new System.Windows.Forms.Panel();
            this.lblMotorStatus2 = new System.Windows.Forms.Label();
            this.pnlMotorThermalCapacity = new System.Windows.Forms.Panel();
            this.lblMotorStatus1 = new System.Windows.Forms.Label();
            this.forceCommand2 = new GarneVik.CustomControls.StateToggleButton();
            this.forceCommand1 = new GarneVik.CustomControls.StateToggleButton();
            this.lblLineStatus2 = new System.Windows.Forms.Label();
            this.labelOff = new System.Windows.Forms.Label();
            this.labelOn = new System.Windows.Forms.Label();
            this.gateLabelOff = new System.Windows.Forms.PictureBox();
            this.gateLabelOn = new System.Windows.Forms.PictureBox();
            this.labelToPLC = new System.Windows.Forms.Label();
            this.labelFromPLC = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSafeStopStatus = new System.Windows.Forms.Label();
            this.lblStatusGroup = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.gate4 = new System.Windows.Forms.PictureBox();
            this.gate3 = new System.Windows.Forms.PictureBox();
            this.gate2 = new System.Windows.Forms.PictureBox();
            this.gate1 = new System.Windows.Forms.PictureBox();
            this.deviceStatus = new System.Windows.Forms.PictureBox();
            this.labelDeviceStatus2 = new System.Windows.Forms.Label();
            this.labelDeviceStatus1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag = new System.Windows.Forms.Label();
            this.lblIRMS = new System.Windows.Forms.Label();
            this.lblLineStatus1 = new System.Windows.Forms.Label();
            this.pbMotorStatus = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolTip = new GarneVik.src.CustomControls.CustomToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.panelContain.SuspendLayout();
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
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panelContain, 1, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelContain
            // 
            this.panelContain.Controls.Add(this.lblDeviceFaultStatus);
            this.panelContain.Controls.Add(this.labelForward2);
            this.panelContain.Controls.Add(this.labelForward1);
            this.panelContain.Controls.Add(this.pnlMotorOverheat);
            this.panelContain.Controls.Add(this.lblMotorStatus2);
            this.panelContain.Controls.Add(this.pnlMotorThermalCapacity);
            this.panelContain.Controls.Add(this.lblMotorStatus1);
            this.panelContain.Controls.Add(this.forceCommand2);
            this.panelContain.Controls.Add(this.forceCommand1);
            this.panelContain.Controls.Add(this.lblLineStatus2);
            this.panelContain.Controls.Add(this.labelOff);
            this.panelContain.Controls.Add(this.labelOn);
            this.panelContain.Controls.Add(this.gateLabelOff);
            this.panelContain.Controls.Add(this.gateLabelOn);
            this.panelContain.Controls.Add(this.labelToPLC);
            this.panelContain.Controls.Add(this.labelFromPLC);
            this.panelContain.Controls.Add(this.label1);
            this.panelContain.Controls.Add(this.labelSafeStopStatus);
            this.panelContain.Controls.Add(this.lblStatusGroup);
            this.panelContain.Controls.Add(this.label4);
            this.panelContain.Controls.Add(this.gate4);
            this.panelContain.Controls.Add(this.gate3);
            this.panelContain.Controls.Add(this.gate2);
            this.panelContain.Controls.Add(this.gate1);
            this.panelContain.Controls.Add(this.deviceStatus);
            this.panelContain.Controls.Add(this.labelDeviceStatus2);
            this.panelContain.Controls.Add(this.labelDeviceStatus1);
            this.panelContain.Controls.Add(this.labelDeviceNameTag);
            this.panelContain.Controls.Add(this.lblIRMS);
            this.panelContain.Controls.Add(this.lblLineStatus1);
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
            // forceCommand2
            // 
            resources.ApplyResources(this.forceCommand2, "forceCommand2");
            this.forceCommand2.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.forceCommand2.Name = "forceCommand2";
            this.forceCommand2.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.forceCommand2.SelectedForeColor = System.Drawing.Color.White;
            this.forceCommand2.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Auto;
            this.forceCommand2.UnSelectedBackColor = System.Drawing.Color.White;
            this.forceCommand2.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.forceCommand2.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton2_OnClick);
            // 
            // forceCommand1
            // 
            resources.ApplyResources(this.forceCommand1, "forceCommand1");
            this.forceCommand1.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.forceCommand1.Name = "forceCommand1";
            this.forceCommand1.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.forceCommand1.SelectedForeColor = System.Drawing.Color.White;
            this.forceCommand1.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Auto;
            this.forceCommand1.UnSelectedBackColor = System.Drawing.Color.White;
            this.forceCommand1.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.forceCommand1.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton1_OnClick);
            // 
            // lblLineStatus2
            // 
            resources.ApplyResources(this.lblLineStatus2, "lblLineStatus2");
            this.lblLineStatus2.Name = "lblLineStatus2";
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
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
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
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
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
            // lblLineStatus1
            // 
            resources.ApplyResources(this.lblLineStatus1, "lblLineStatus1");
            this.lblLineStatus1.Name = "lblLineStatus1";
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
            this.pictureBox1.Image = global::DtmCommonPanels.Properties.Resources.L004;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // toolTip
            // 
            this.toolTip.OwnerDraw = true;
            // 
            // L004AvatarStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "L004AvatarStatus";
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
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelContain.ResumeLayout(false);
            this.panelContain.PerformLayout();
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

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel panelContain;
        private GarneVik.CustomControls.StateToggleButton forceCommand2;
        private GarneVik.CustomControls.StateToggleButton forceCommand1;
        private System.Windows.Forms.Label lblLineStatus2;
        private System.Windows.Forms.Label labelForward2;
        private System.Windows.Forms.Label labelForward1;
        private System.Windows.Forms.Label labelOff;
        private System.Windows.Forms.Label labelOn;
        private System.Windows.Forms.PictureBox gateLabelOff;
        private System.Windows.Forms.PictureBox gateLabelOn;
        private System.Windows.Forms.Label labelToPLC;
        private System.Windows.Forms.Label labelFromPLC;
        private System.Windows.Forms.Label labelSafeStopStatus;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox gate4;
        private System.Windows.Forms.PictureBox gate3;
        private System.Windows.Forms.PictureBox gate2;
        private System.Windows.Forms.PictureBox gate1;
        private System.Windows.Forms.PictureBox deviceStatus;
        private System.Windows.Forms.Label labelDeviceStatus2;
        private System.Windows.Forms.Label labelDeviceStatus1;
        private System.Windows.Forms.Label labelDeviceNameTag;
        private System.Windows.Forms.Label lblIRMS;
        private System.Windows.Forms.Label lblLineStatus1;
        private System.Windows.Forms.PictureBox pbMotorStatus;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblMotorStatus2;
        private System.Windows.Forms.Label lblMotorStatus1;
        private System.Windows.Forms.Panel pnlMotorOverheat;
        private System.Windows.Forms.Panel pnlMotorThermalCapacity;
        private System.Windows.Forms.Label lblStatusGroup;
        private System.Windows.Forms.Label label1;
        private GarneVik.src.CustomControls.CustomToolTip toolTip;
        private System.Windows.Forms.Label lblDeviceFaultStatus;
    }
}
