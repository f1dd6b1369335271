using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.Common;
using PropertyModel = GUILibraryInterfaces.Common.PropertyModel;

namespace DtmCommonPanels.Diagnostics
{
    partial class D001AvatarStatus
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(D001AvatarStatus));
            this.toolTip = new GarneVik.src.CustomControls.CustomToolTip(this.components);
            this.deviceStatus = new System.Windows.Forms.PictureBox();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.labelForward2 = new System.Windows.Forms.Label();
            this.lblDeviceFaultStatus = new System.Windows.Forms.Label();
            this.labelForward1 = new System.Windows.Forms.Label();
            this.stateToggleButton1 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton2 = new GarneVik.CustomControls.StateToggleButton();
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
            this.labelDeviceStatus2 = new System.Windows.Forms.Label();
            this.labelDeviceStatus1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag = new System.Windows.Forms.Label();
            this.lblIRMS = new System.Windows.Forms.Label();
            this.lblElecLineStatus1 = new System.Windows.Forms.Label();
            this.pbMotorStatus = new System.Windows.Forms.PictureBox();
            this.layoutPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).BeginInit();
            this.tableLayoutPanel.SuspendLayout();
            this.panelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.OwnerDraw = true;
            // 
            // deviceStatus
            // 
            this.deviceStatus.Image = global::DtmCommonPanels.Properties.Resources.ok_unselected;
            resources.ApplyResources(this.deviceStatus, "deviceStatus");
            this.deviceStatus.Name = "deviceStatus";
            this.deviceStatus.TabStop = false;
            this.toolTip.SetToolTip(this.deviceStatus, resources.GetString("deviceStatus.ToolTip"));
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.panelContainer, 1, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // panelContainer
            // 
            this.panelContainer.Controls.Add(this.labelForward2);
            this.panelContainer.Controls.Add(this.lblDeviceFaultStatus);
            this.panelContainer.Controls.Add(this.labelForward1);
            this.panelContainer.Controls.Add(this.stateToggleButton1);
            this.panelContainer.Controls.Add(this.stateToggleButton2);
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
            // labelForward1
            // 
            resources.ApplyResources(this.labelForward1, "labelForward1");
            this.labelForward1.Name = "labelForward1";
            // 
            // stateToggleButton1
            // 
            resources.ApplyResources(this.stateToggleButton1, "stateToggleButton1");
            this.stateToggleButton1.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton1.Name = "stateToggleButton1";
            this.stateToggleButton1.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.stateToggleButton1.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton1.StateToggleButtonValue = ToggleState.Auto;
            this.stateToggleButton1.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton1.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton1.OnToggleClick += new System.EventHandler<ForceCommandEventArgs>(this.StateToggleButton1_OnClick);
            // 
            // stateToggleButton2
            // 
            resources.ApplyResources(this.stateToggleButton2, "stateToggleButton2");
            this.stateToggleButton2.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton2.Name = "stateToggleButton2";
            this.stateToggleButton2.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.stateToggleButton2.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton2.StateToggleButtonValue = ToggleState.Auto;
            this.stateToggleButton2.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton2.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton2.OnToggleClick += new System.EventHandler<ForceCommandEventArgs>(this.StateToggleButton2_OnClick);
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
            this.layoutPictureBox.Name = "layoutPictureBox";
            this.layoutPictureBox.TabStop = false;
            // 
            // D001AvatarStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "D001AvatarStatus";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(PropertyModel.OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(PropertyModel.OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(PropertyModel.OperationValue);
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.deviceStatus)).EndInit();
            this.tableLayoutPanel.ResumeLayout(false);
            this.panelContainer.ResumeLayout(false);
            this.panelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gateLabelOn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbMotorStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutPictureBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private GarneVik.src.CustomControls.CustomToolTip toolTip;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel panelContainer;
        private System.Windows.Forms.PictureBox layoutPictureBox;
        private System.Windows.Forms.PictureBox pbMotorStatus;
        private System.Windows.Forms.Label lblElecLineStatus1;
        private System.Windows.Forms.Label lblIRMS;
        private System.Windows.Forms.Label labelDeviceStatus2;
        private System.Windows.Forms.Label labelDeviceStatus1;
        private System.Windows.Forms.Label labelDeviceNameTag;
        private System.Windows.Forms.PictureBox deviceStatus;
        private System.Windows.Forms.PictureBox gate4;
        private System.Windows.Forms.PictureBox gate3;
        private System.Windows.Forms.PictureBox gate2;
        private System.Windows.Forms.PictureBox gate1;
        private System.Windows.Forms.Label labelToPLC;
        private System.Windows.Forms.Label labelFromPLC;
        private System.Windows.Forms.Label labelOff;
        private System.Windows.Forms.Label labelOn;
        private System.Windows.Forms.PictureBox gateLabelOff;
        private System.Windows.Forms.PictureBox gateLabelOn;
        private System.Windows.Forms.Label labelForward2;
        private System.Windows.Forms.Label labelForward1;
        private System.Windows.Forms.Label lblElecLineStatus2;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton1;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton2;
        private System.Windows.Forms.Label lblDeviceFaultStatus;
    }
}
