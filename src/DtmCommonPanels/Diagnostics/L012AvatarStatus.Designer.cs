using System.ComponentModel;
using System.Windows.Forms;
using GarneVik.CustomControls;
using GarneVik.src.CustomControls;
using DtmCommonPanels.Common;

namespace DtmCommonPanels.Diagnostics
{
    partial class L012AvatarStatus : DtmCommonPanel
    {  /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(L012AvatarStatus));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelContain = new System.Windows.Forms.Panel();
            this.lblDeviceFaultStatus = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labelForward1 = new System.Windows.Forms.Label();
            this.labelSafeStopStatus = new System.Windows.Forms.Label();
            this.lblStatusGroup = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.pnlMotorOverheat = new System.Windows.Forms.Panel();
            this.pnlMotorThermalCapacity = new System.Windows.Forms.Panel();
            this.device2Status2 = new System.Windows.Forms.Label();
            this.device2Status1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag2 = new System.Windows.Forms.Label();
            this.gate5 = new System.Windows.Forms.PictureBox();
            this.gate8 = new System.Windows.Forms.PictureBox();
            this.gate7 = new System.Windows.Forms.PictureBox();
            this.gate6 = new System.Windows.Forms.PictureBox();
            this.stateToggleButton4 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton3 = new GarneVik.CustomControls.StateToggleButton();
            this.lblMotorStatus2 = new System.Windows.Forms.Label();
            this.lblMotorStatus1 = new System.Windows.Forms.Label();
            this.stateToggleButton2 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton1 = new GarneVik.CustomControls.StateToggleButton();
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
            this.device1Status2 = new System.Windows.Forms.Label();
            this.device1Status1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag1 = new System.Windows.Forms.Label();
            this.lblIRMS = new System.Windows.Forms.Label();
            this.lblElecLineStatus1 = new System.Windows.Forms.Label();
            this.pbMotorStatus = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolTip = new GarneVik.src.CustomControls.CustomToolTip(this.components);
            this.tableLayoutPanel1.SuspendLayout();
            this.panelContain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gate5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate6)).BeginInit();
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
            this.panelContain.Controls.Add(this.label8);
            this.panelContain.Controls.Add(this.label9);
            this.panelContain.Controls.Add(this.label4);
            this.panelContain.Controls.Add(this.labelForward1);
            this.panelContain.Controls.Add(this.labelSafeStopStatus);
            this.panelContain.Controls.Add(this.lblStatusGroup);
            this.panelContain.Controls.Add(this.label1);
            this.panelContain.Controls.Add(this.label7);
            this.panelContain.Controls.Add(this.pnlMotorOverheat);
            this.panelContain.Controls.Add(this.pnlMotorThermalCapacity);
            this.panelContain.Controls.Add(this.device2Status2);
            this.panelContain.Controls.Add(this.device2Status1);
            this.panelContain.Controls.Add(this.labelDeviceNameTag2);
            this.panelContain.Controls.Add(this.gate5);
            this.panelContain.Controls.Add(this.gate8);
            this.panelContain.Controls.Add(this.gate7);
            this.panelContain.Controls.Add(this.gate6);
            this.panelContain.Controls.Add(this.stateToggleButton4);
            this.panelContain.Controls.Add(this.stateToggleButton3);
            this.panelContain.Controls.Add(this.lblMotorStatus2);
            this.panelContain.Controls.Add(this.lblMotorStatus1);
            this.panelContain.Controls.Add(this.stateToggleButton2);
            this.panelContain.Controls.Add(this.stateToggleButton1);
            this.panelContain.Controls.Add(this.lblElecLineStatus2);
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
            this.panelContain.Controls.Add(this.device1Status2);
            this.panelContain.Controls.Add(this.device1Status1);
            this.panelContain.Controls.Add(this.labelDeviceNameTag1);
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
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // labelForward1
            // 
            resources.ApplyResources(this.labelForward1, "labelForward1");
            this.labelForward1.Name = "labelForward1";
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
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // pnlMotorOverheat
            // 
            resources.ApplyResources(this.pnlMotorOverheat, "pnlMotorOverheat");
            this.pnlMotorOverheat.Name = "pnlMotorOverheat";
            // 
            // pnlMotorThermalCapacity
            // 
            resources.ApplyResources(this.pnlMotorThermalCapacity, "pnlMotorThermalCapacity");
            this.pnlMotorThermalCapacity.Name = "pnlMotorThermalCapacity";
            // 
            // device2Status2
            // 
            this.device2Status2.AutoEllipsis = true;
            resources.ApplyResources(this.device2Status2, "device2Status2");
            this.device2Status2.Name = "device2Status2";
            // 
            // device2Status1
            // 
            this.device2Status1.AutoEllipsis = true;
            resources.ApplyResources(this.device2Status1, "device2Status1");
            this.device2Status1.Name = "device2Status1";
            // 
            // labelDeviceNameTag2
            // 
            this.labelDeviceNameTag2.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceNameTag2, "labelDeviceNameTag2");
            this.labelDeviceNameTag2.Name = "labelDeviceNameTag2";
            // 
            // gate5
            // 
            resources.ApplyResources(this.gate5, "gate5");
            this.gate5.Name = "gate5";
            this.gate5.TabStop = false;
            // 
            // gate8
            // 
            resources.ApplyResources(this.gate8, "gate8");
            this.gate8.Name = "gate8";
            this.gate8.TabStop = false;
            // 
            // gate7
            // 
            resources.ApplyResources(this.gate7, "gate7");
            this.gate7.Name = "gate7";
            this.gate7.TabStop = false;
            // 
            // gate6
            // 
            resources.ApplyResources(this.gate6, "gate6");
            this.gate6.Name = "gate6";
            this.gate6.TabStop = false;
            // 
            // stateToggleButton4
            // 
            resources.ApplyResources(this.stateToggleButton4, "stateToggleButton4");
            this.stateToggleButton4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton4.Name = "stateToggleButton4";
            this.stateToggleButton4.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton4.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton4.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Unknown;
            this.stateToggleButton4.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton4.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton4.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton4_OnClick);
            // 
            // stateToggleButton3
            // 
            resources.ApplyResources(this.stateToggleButton3, "stateToggleButton3");
            this.stateToggleButton3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton3.Name = "stateToggleButton3";
            this.stateToggleButton3.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton3.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton3.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Unknown;
            this.stateToggleButton3.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton3.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton3.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton3_OnClick);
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
            // stateToggleButton2
            // 
            resources.ApplyResources(this.stateToggleButton2, "stateToggleButton2");
            this.stateToggleButton2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton2.Name = "stateToggleButton2";
            this.stateToggleButton2.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton2.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton2.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Unknown;
            this.stateToggleButton2.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton2.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton2.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton2_OnClick);
            // 
            // stateToggleButton1
            // 
            resources.ApplyResources(this.stateToggleButton1, "stateToggleButton1");
            this.stateToggleButton1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton1.Name = "stateToggleButton1";
            this.stateToggleButton1.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            this.stateToggleButton1.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton1.StateToggleButtonValue = DtmCommonShared.Diagnostics.ToggleState.Unknown;
            this.stateToggleButton1.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton1.UnSelectedForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.stateToggleButton1.OnToggleClick += new System.EventHandler<DtmCommonShared.Diagnostics.ForceCommandEventArgs>(this.StateToggleButton1_OnClick);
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
            // device1Status2
            // 
            this.device1Status2.AutoEllipsis = true;
            resources.ApplyResources(this.device1Status2, "device1Status2");
            this.device1Status2.Name = "device1Status2";
            // 
            // device1Status1
            // 
            this.device1Status1.AutoEllipsis = true;
            resources.ApplyResources(this.device1Status1, "device1Status1");
            this.device1Status1.Name = "device1Status1";
            // 
            // labelDeviceNameTag1
            // 
            this.labelDeviceNameTag1.AutoEllipsis = true;
            resources.ApplyResources(this.labelDeviceNameTag1, "labelDeviceNameTag1");
            this.labelDeviceNameTag1.Name = "labelDeviceNameTag1";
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
            this.pictureBox1.Image = global::DtmCommonPanels.Properties.Resources.L007;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // toolTip
            // 
            this.toolTip.OwnerDraw = true;
            // 
            // L012AvatarStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "L012AvatarStatus";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Assign;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Assign;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Assign;
            resources.ApplyResources(this, "$this");
            this.tableLayoutPanel1.ResumeLayout(false);
            this.panelContain.ResumeLayout(false);
            this.panelContain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gate5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate6)).EndInit();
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
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panelContain;
        private Label label8;
        private Label label9;
        private Label label4;
        private Label labelForward1;
        private Label labelSafeStopStatus;
        private Label lblStatusGroup;
        private Label label1;
        private Label label7;
        private Panel pnlMotorOverheat;
        private Panel pnlMotorThermalCapacity;
        private Label device2Status2;
        private Label device2Status1;
        private Label labelDeviceNameTag2;
        private PictureBox gate5;
        private PictureBox gate8;
        private PictureBox gate7;
        private PictureBox gate6;
        private StateToggleButton stateToggleButton4;
        private StateToggleButton stateToggleButton3;
        private Label lblMotorStatus2;
        private Label lblMotorStatus1;
        private StateToggleButton stateToggleButton2;
        private StateToggleButton stateToggleButton1;
        private Label lblElecLineStatus2;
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
        private Label device1Status2;
        private Label device1Status1;
        private Label labelDeviceNameTag1;
        private Label lblIRMS;
        private Label lblElecLineStatus1;
        private PictureBox pbMotorStatus;
        private PictureBox pictureBox1;
        private CustomToolTip toolTip;
        private Label lblDeviceFaultStatus;
    }
}
