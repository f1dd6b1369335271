namespace DtmCommonPanels.Diagnostics
{
    partial class D005AvatarStatus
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(D005AvatarStatus));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.lblDeviceFaultStatus = new System.Windows.Forms.Label();
            this.dtmParameterUserControlD756 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControlD755 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControlD757 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.label7 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.labelDeviceStatus2 = new System.Windows.Forms.Label();
            this.labelDeviceStatus1 = new System.Windows.Forms.Label();
            this.labelDeviceNameTag = new System.Windows.Forms.Label();
            this.labelToPLC = new System.Windows.Forms.Label();
            this.labelFromPLC = new System.Windows.Forms.Label();
            this.pictureBoxLayout = new System.Windows.Forms.PictureBox();
            this.toolTip = new GarneVik.src.CustomControls.CustomToolTip(this.components);
            this.tableLayoutPanel.SuspendLayout();
            this.panelContainer.SuspendLayout();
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
            this.panelContainer.Controls.Add(this.dtmParameterUserControlD756);
            this.panelContainer.Controls.Add(this.dtmParameterUserControlD755);
            this.panelContainer.Controls.Add(this.dtmParameterUserControlD757);
            this.panelContainer.Controls.Add(this.label7);
            this.panelContainer.Controls.Add(this.label2);
            this.panelContainer.Controls.Add(this.label8);
            this.panelContainer.Controls.Add(this.labelDeviceStatus2);
            this.panelContainer.Controls.Add(this.labelDeviceStatus1);
            this.panelContainer.Controls.Add(this.labelDeviceNameTag);
            this.panelContainer.Controls.Add(this.labelToPLC);
            this.panelContainer.Controls.Add(this.labelFromPLC);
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
            // dtmParameterUserControlD756
            // 
            this.dtmParameterUserControlD756.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControlD756.CreatedDynamically = false;
            this.dtmParameterUserControlD756.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControlD756.EnumItems")));
            this.dtmParameterUserControlD756.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControlD756, "dtmParameterUserControlD756");
            this.dtmParameterUserControlD756.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControlD756.GroupName = null;
            this.dtmParameterUserControlD756.HideLongLabel = true;
            this.dtmParameterUserControlD756.HideModifySymbol = true;
            this.dtmParameterUserControlD756.IsAcceptDiscard = false;
            this.dtmParameterUserControlD756.LabelText = "";
            this.dtmParameterUserControlD756.LabelWidth = 0F;
            this.dtmParameterUserControlD756.LinkedParameterFullPath = "";
            this.dtmParameterUserControlD756.LinkedParameterName = "D756";
            this.dtmParameterUserControlD756.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Diag;
            this.dtmParameterUserControlD756.MaxValue = "";
            this.dtmParameterUserControlD756.MinValue = "";
            this.dtmParameterUserControlD756.Name = "dtmParameterUserControlD756";
            this.dtmParameterUserControlD756.ShowParameter = true;
            this.dtmParameterUserControlD756.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD756.Unit = "";
            this.dtmParameterUserControlD756.Value = "";
            this.dtmParameterUserControlD756.ValueControlEnabled = true;
            this.dtmParameterUserControlD756.ValueControlType = DtmCommonShared.Common.ValueControlType.Text;
            this.dtmParameterUserControlD756.ValueControlWidth = 87F;
            this.dtmParameterUserControlD756.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControlD756.VisibleEx = true;
            this.dtmParameterUserControlD756.Warning = 0;
            this.dtmParameterUserControlD756.WTooltipText = "";
            // 
            // dtmParameterUserControlD755
            // 
            this.dtmParameterUserControlD755.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControlD755.CreatedDynamically = false;
            this.dtmParameterUserControlD755.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControlD755.EnumItems")));
            this.dtmParameterUserControlD755.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControlD755, "dtmParameterUserControlD755");
            this.dtmParameterUserControlD755.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControlD755.GroupName = null;
            this.dtmParameterUserControlD755.HideLongLabel = true;
            this.dtmParameterUserControlD755.HideModifySymbol = true;
            this.dtmParameterUserControlD755.IsAcceptDiscard = false;
            this.dtmParameterUserControlD755.LabelText = "";
            this.dtmParameterUserControlD755.LabelWidth = 0F;
            this.dtmParameterUserControlD755.LinkedParameterFullPath = "";
            this.dtmParameterUserControlD755.LinkedParameterName = "D755";
            this.dtmParameterUserControlD755.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Diag;
            this.dtmParameterUserControlD755.MaxValue = "";
            this.dtmParameterUserControlD755.MinValue = "";
            this.dtmParameterUserControlD755.Name = "dtmParameterUserControlD755";
            this.dtmParameterUserControlD755.ShowParameter = true;
            this.dtmParameterUserControlD755.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD755.Unit = "";
            this.dtmParameterUserControlD755.Value = "";
            this.dtmParameterUserControlD755.ValueControlEnabled = true;
            this.dtmParameterUserControlD755.ValueControlType = DtmCommonShared.Common.ValueControlType.Text;
            this.dtmParameterUserControlD755.ValueControlWidth = 87F;
            this.dtmParameterUserControlD755.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControlD755.VisibleEx = true;
            this.dtmParameterUserControlD755.Warning = 0;
            this.dtmParameterUserControlD755.WTooltipText = "";
            // 
            // dtmParameterUserControlD757
            // 
            this.dtmParameterUserControlD757.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControlD757.CreatedDynamically = false;
            this.dtmParameterUserControlD757.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControlD757.EnumItems")));
            this.dtmParameterUserControlD757.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControlD757, "dtmParameterUserControlD757");
            this.dtmParameterUserControlD757.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControlD757.GroupName = null;
            this.dtmParameterUserControlD757.HideLongLabel = true;
            this.dtmParameterUserControlD757.HideModifySymbol = true;
            this.dtmParameterUserControlD757.IsAcceptDiscard = false;
            this.dtmParameterUserControlD757.LabelText = "";
            this.dtmParameterUserControlD757.LabelWidth = 0F;
            this.dtmParameterUserControlD757.LinkedParameterFullPath = "";
            this.dtmParameterUserControlD757.LinkedParameterName = "D757";
            this.dtmParameterUserControlD757.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Diag;
            this.dtmParameterUserControlD757.MaxValue = "";
            this.dtmParameterUserControlD757.MinValue = "";
            this.dtmParameterUserControlD757.Name = "dtmParameterUserControlD757";
            this.dtmParameterUserControlD757.ShowParameter = true;
            this.dtmParameterUserControlD757.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterUserControlD757.Unit = "";
            this.dtmParameterUserControlD757.Value = "";
            this.dtmParameterUserControlD757.ValueControlEnabled = true;
            this.dtmParameterUserControlD757.ValueControlType = DtmCommonShared.Common.ValueControlType.Text;
            this.dtmParameterUserControlD757.ValueControlWidth = 87F;
            this.dtmParameterUserControlD757.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControlD757.VisibleEx = true;
            this.dtmParameterUserControlD757.Warning = 0;
            this.dtmParameterUserControlD757.WTooltipText = "";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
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
            // pictureBoxLayout
            // 
            resources.ApplyResources(this.pictureBoxLayout, "pictureBoxLayout");
            this.pictureBoxLayout.Image = global::DtmCommonPanels.Properties.Resources.D004;
            this.pictureBoxLayout.Name = "pictureBoxLayout";
            this.pictureBoxLayout.TabStop = false;
            // 
            // toolTip
            // 
            this.toolTip.OwnerDraw = true;
            // 
            // D005AvatarStatus
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "D005AvatarStatus";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.tableLayoutPanel.ResumeLayout(false);
            this.panelContainer.ResumeLayout(false);
            this.panelContainer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLayout)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Collections.Generic.List<System.Windows.Forms.Label> deviceNameTagControls;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Panel panelContainer;
        private System.Windows.Forms.PictureBox pictureBoxLayout;
        private System.Windows.Forms.Label labelToPLC;
        private System.Windows.Forms.Label labelFromPLC;
        private System.Windows.Forms.Label labelDeviceStatus2;
        private System.Windows.Forms.Label labelDeviceStatus1;
        private System.Windows.Forms.Label labelDeviceNameTag;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label2;
        private GarneVik.src.CustomControls.CustomToolTip toolTip;
        private Common.DtmParameterUserControl dtmParameterUserControlD756;
        private Common.DtmParameterUserControl dtmParameterUserControlD755;
        private Common.DtmParameterUserControl dtmParameterUserControlD757;
        private System.Windows.Forms.Label lblDeviceFaultStatus;
    }
}
