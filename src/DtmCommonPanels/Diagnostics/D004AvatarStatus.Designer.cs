using DtmCommonShared.Diagnostics;
using GUILibraryInterfaces.Common.PropertyModel;

namespace DtmCommonPanels.Diagnostics
{
    partial class D004AvatarStatus
    {
        /// <summary>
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(D004AvatarStatus));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.lblDeviceFaultStatus = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.gate12 = new System.Windows.Forms.PictureBox();
            this.gate11 = new System.Windows.Forms.PictureBox();
            this.gate10 = new System.Windows.Forms.PictureBox();
            this.gate9 = new System.Windows.Forms.PictureBox();
            this.gate8 = new System.Windows.Forms.PictureBox();
            this.gate7 = new System.Windows.Forms.PictureBox();
            this.gate6 = new System.Windows.Forms.PictureBox();
            this.gate5 = new System.Windows.Forms.PictureBox();
            this.gate4 = new System.Windows.Forms.PictureBox();
            this.gate3 = new System.Windows.Forms.PictureBox();
            this.gate2 = new System.Windows.Forms.PictureBox();
            this.stateToggleButton5 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton6 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton4 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton3 = new GarneVik.CustomControls.StateToggleButton();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.gate1 = new System.Windows.Forms.PictureBox();
            this.labelDeviceStatus2 = new System.Windows.Forms.Label();
            this.labelDeviceStatus1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.stateToggleButton1 = new GarneVik.CustomControls.StateToggleButton();
            this.stateToggleButton2 = new GarneVik.CustomControls.StateToggleButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBoxLayout = new System.Windows.Forms.PictureBox();
            this.toolTip = new GarneVik.src.CustomControls.CustomToolTip(this.components);
            this.tableLayoutPanel.SuspendLayout();
            this.panelContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gate12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLayout)).BeginInit();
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
            this.panelContainer.Controls.Add(this.label9);
            this.panelContainer.Controls.Add(this.label10);
            this.panelContainer.Controls.Add(this.label2);
            this.panelContainer.Controls.Add(this.label7);
            this.panelContainer.Controls.Add(this.label1);
            this.panelContainer.Controls.Add(this.gate12);
            this.panelContainer.Controls.Add(this.gate11);
            this.panelContainer.Controls.Add(this.gate10);
            this.panelContainer.Controls.Add(this.gate9);
            this.panelContainer.Controls.Add(this.gate8);
            this.panelContainer.Controls.Add(this.gate7);
            this.panelContainer.Controls.Add(this.gate6);
            this.panelContainer.Controls.Add(this.gate5);
            this.panelContainer.Controls.Add(this.gate4);
            this.panelContainer.Controls.Add(this.gate3);
            this.panelContainer.Controls.Add(this.gate2);
            this.panelContainer.Controls.Add(this.stateToggleButton5);
            this.panelContainer.Controls.Add(this.stateToggleButton6);
            this.panelContainer.Controls.Add(this.stateToggleButton4);
            this.panelContainer.Controls.Add(this.stateToggleButton3);
            this.panelContainer.Controls.Add(this.label6);
            this.panelContainer.Controls.Add(this.label5);
            this.panelContainer.Controls.Add(this.pictureBox8);
            this.panelContainer.Controls.Add(this.pictureBox7);
            this.panelContainer.Controls.Add(this.label8);
            this.panelContainer.Controls.Add(this.gate1);
            this.panelContainer.Controls.Add(this.labelDeviceStatus2);
            this.panelContainer.Controls.Add(this.labelDeviceStatus1);
            this.panelContainer.Controls.Add(this.labelDeviceNameTag);
            this.panelContainer.Controls.Add(this.label4);
            this.panelContainer.Controls.Add(this.label3);
            this.panelContainer.Controls.Add(this.stateToggleButton1);
            this.panelContainer.Controls.Add(this.stateToggleButton2);
            this.panelContainer.Controls.Add(this.pictureBox1);
            this.panelContainer.Controls.Add(this.pictureBoxLayout);
            resources.ApplyResources(this.panelContainer, "panelContainer");
            this.panelContainer.Name = "panelContainer";
            // 
            // lblDeviceFaultStatus
            // 
            resources.ApplyResources(this.lblDeviceFaultStatus, "lblDeviceFaultStatus");
            this.lblDeviceFaultStatus.ForeColor = System.Drawing.Color.Red;
            this.lblDeviceFaultStatus.Name = "lblDeviceFaultStatus";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gate12
            // 
            resources.ApplyResources(this.gate12, "gate12");
            this.gate12.Name = "gate12";
            this.gate12.TabStop = false;
            // 
            // gate11
            // 
            resources.ApplyResources(this.gate11, "gate11");
            this.gate11.Name = "gate11";
            this.gate11.TabStop = false;
            // 
            // gate10
            // 
            resources.ApplyResources(this.gate10, "gate10");
            this.gate10.Name = "gate10";
            this.gate10.TabStop = false;
            // 
            // gate9
            // 
            resources.ApplyResources(this.gate9, "gate9");
            this.gate9.Name = "gate9";
            this.gate9.TabStop = false;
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
            // gate5
            // 
            resources.ApplyResources(this.gate5, "gate5");
            this.gate5.Name = "gate5";
            this.gate5.TabStop = false;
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
            // stateToggleButton5
            // 
            resources.ApplyResources(this.stateToggleButton5, "stateToggleButton5");
            this.stateToggleButton5.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton5.Name = "stateToggleButton5";
            this.stateToggleButton5.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.stateToggleButton5.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton5.StateToggleButtonValue = ToggleState.OFF;
            this.stateToggleButton5.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton5.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton5.OnToggleClick += new System.EventHandler<ForceCommandEventArgs>(this.stateToggleButton5_OnToggleClick);
            // 
            // stateToggleButton6
            // 
            resources.ApplyResources(this.stateToggleButton6, "stateToggleButton6");
            this.stateToggleButton6.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton6.Name = "stateToggleButton6";
            this.stateToggleButton6.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.stateToggleButton6.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton6.StateToggleButtonValue = ToggleState.OFF;
            this.stateToggleButton6.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton6.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton6.OnToggleClick += new System.EventHandler<ForceCommandEventArgs>(this.stateToggleButton6_OnToggleClick);
            // 
            // stateToggleButton4
            // 
            resources.ApplyResources(this.stateToggleButton4, "stateToggleButton4");
            this.stateToggleButton4.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton4.Name = "stateToggleButton4";
            this.stateToggleButton4.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.stateToggleButton4.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton4.StateToggleButtonValue = ToggleState.OFF;
            this.stateToggleButton4.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton4.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton4.OnToggleClick += new System.EventHandler<ForceCommandEventArgs>(this.stateToggleButton4_OnToggleClick);
            // 
            // stateToggleButton3
            // 
            resources.ApplyResources(this.stateToggleButton3, "stateToggleButton3");
            this.stateToggleButton3.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton3.Name = "stateToggleButton3";
            this.stateToggleButton3.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.stateToggleButton3.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton3.StateToggleButtonValue = ToggleState.OFF;
            this.stateToggleButton3.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton3.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton3.OnToggleClick += new System.EventHandler<ForceCommandEventArgs>(this.stateToggleButton3_OnToggleClick);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // pictureBox8
            // 
            this.pictureBox8.Image = DtmCommonPanels.Properties.Resources.grey_tag;
            resources.ApplyResources(this.pictureBox8, "pictureBox8");
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.TabStop = false;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = DtmCommonPanels.Properties.Resources.green_tag;
            resources.ApplyResources(this.pictureBox7, "pictureBox7");
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.TabStop = false;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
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
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // stateToggleButton1
            // 
            resources.ApplyResources(this.stateToggleButton1, "stateToggleButton1");
            this.stateToggleButton1.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton1.Name = "stateToggleButton1";
            this.stateToggleButton1.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.stateToggleButton1.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton1.StateToggleButtonValue = ToggleState.OFF;
            this.stateToggleButton1.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton1.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton1.OnToggleClick += new System.EventHandler<ForceCommandEventArgs>(this.stateToggleButton1_OnToggleClick);
            // 
            // stateToggleButton2
            // 
            resources.ApplyResources(this.stateToggleButton2, "stateToggleButton2");
            this.stateToggleButton2.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton2.Name = "stateToggleButton2";
            this.stateToggleButton2.SelectedBackColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.stateToggleButton2.SelectedForeColor = System.Drawing.Color.White;
            this.stateToggleButton2.StateToggleButtonValue = ToggleState.OFF;
            this.stateToggleButton2.UnSelectedBackColor = System.Drawing.Color.White;
            this.stateToggleButton2.UnSelectedForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.stateToggleButton2.OnToggleClick += new System.EventHandler<ForceCommandEventArgs>(this.stateToggleButton2_OnToggleClick);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = DtmCommonPanels.Properties.Resources.D005;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // pictureBoxLayout
            // 
            resources.ApplyResources(this.pictureBoxLayout, "pictureBoxLayout");
            this.pictureBoxLayout.Name = "pictureBoxLayout";
            this.pictureBoxLayout.TabStop = false;
            // 
            // toolTip
            // 
            this.toolTip.OwnerDraw = true;
            // 
            // D004AvatarStatus
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "D004AvatarStatus";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(OperationValue);
            this.tableLayoutPanel.ResumeLayout(false);
            this.panelContainer.ResumeLayout(false);
            this.panelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gate12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLayout)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel panelContainer;
        private System.Windows.Forms.PictureBox pictureBoxLayout;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox pictureBox8;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.PictureBox gate1;
        private System.Windows.Forms.Label labelDeviceStatus2;
        private System.Windows.Forms.Label labelDeviceStatus1;
        private System.Windows.Forms.Label labelDeviceNameTag;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox gate11;
        private System.Windows.Forms.PictureBox gate10;
        private System.Windows.Forms.PictureBox gate9;
        private System.Windows.Forms.PictureBox gate8;
        private System.Windows.Forms.PictureBox gate7;
        private System.Windows.Forms.PictureBox gate6;
        private System.Windows.Forms.PictureBox gate5;
        private System.Windows.Forms.PictureBox gate4;
        private System.Windows.Forms.PictureBox gate3;
        private System.Windows.Forms.PictureBox gate2;
        private System.Windows.Forms.PictureBox gate12;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton5;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton6;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton4;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton3;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton1;
        private GarneVik.CustomControls.StateToggleButton stateToggleButton2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label1;
        private GarneVik.src.CustomControls.CustomToolTip toolTip;
        private System.Windows.Forms.Label lblDeviceFaultStatus;
    }
}
