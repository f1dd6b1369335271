using DtmCommonPanels.Common;

namespace DtmCommonPanels.Diagnostics
{
    public partial class BusCouplerStatus : DtmCommonPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DtmCommonPanels.Common.DtmParameterUserControl dpReference;
        private DtmCommonPanels.Common.DtmParameterUserControl dpDeviceStatus;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnLocate;
        private System.Windows.Forms.Button btnSystemRestart;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label label1;
        private DtmCommonPanels.Common.DtmParameterUserControl dpNameTag;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BusCouplerStatus));
            this.dpReference = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpDeviceStatus = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnLocate = new System.Windows.Forms.Button();
            this.btnSystemRestart = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dpNameTag = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.label1 = new System.Windows.Forms.Label();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dpReference
            // 
            this.dpReference.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpReference.CreatedDynamically = false;
            this.dpReference.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpReference.EnumItems")));
            this.dpReference.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpReference, "dpReference");
            this.dpReference.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpReference.GroupName = null;
            this.dpReference.HideModifySymbol = true;
            this.dpReference.IsAcceptDiscard = false;
            this.dpReference.LabelText = "";
            this.dpReference.LabelWidth = 200F;
            this.dpReference.LinkedParameterFullPath = "";
            this.dpReference.LinkedParameterName = "";
            this.dpReference.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dpReference.MaxValue = "";
            this.dpReference.MinValue = "";
            this.dpReference.Name = "dpReference";
            this.dpReference.ShowParameter = true;
            this.dpReference.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpReference.Unit = "";
            this.dpReference.Value = "";
            this.dpReference.ValueControlEnabled = true;
            this.dpReference.ValueControlType = DtmCommonShared.Common.ValueControlType.Label;
            this.dpReference.ValueControlWidth = 200F;
            this.dpReference.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpReference.VisibleEx = true;
            this.dpReference.Warning = DtmCommonShared.Common.WarningLevel.None;
            this.dpReference.WTooltipText = "";
            // 
            // dpDeviceStatus
            // 
            this.dpDeviceStatus.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpDeviceStatus.CreatedDynamically = false;
            this.dpDeviceStatus.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpDeviceStatus.EnumItems")));
            this.dpDeviceStatus.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpDeviceStatus, "dpDeviceStatus");
            this.dpDeviceStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpDeviceStatus.GroupName = null;
            this.dpDeviceStatus.HideModifySymbol = true;
            this.dpDeviceStatus.IsAcceptDiscard = false;
            this.dpDeviceStatus.LabelText = "";
            this.dpDeviceStatus.LabelWidth = 200F;
            this.dpDeviceStatus.LinkedParameterFullPath = "";
            this.dpDeviceStatus.LinkedParameterName = "";
            this.dpDeviceStatus.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dpDeviceStatus.MaxValue = "";
            this.dpDeviceStatus.MinValue = "";
            this.dpDeviceStatus.Name = "dpDeviceStatus";
            this.dpDeviceStatus.ShowParameter = true;
            this.dpDeviceStatus.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpDeviceStatus.Unit = "";
            this.dpDeviceStatus.Value = "";
            this.dpDeviceStatus.ValueControlEnabled = true;
            this.dpDeviceStatus.ValueControlType = DtmCommonShared.Common.ValueControlType.Label;
            this.dpDeviceStatus.ValueControlWidth = 200F;
            this.dpDeviceStatus.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpDeviceStatus.VisibleEx = true;
            this.dpDeviceStatus.Warning = DtmCommonShared.Common.WarningLevel.None;
            this.dpDeviceStatus.WTooltipText = "";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // btnLocate
            // 
            resources.ApplyResources(this.btnLocate, "btnLocate");
            this.btnLocate.Name = "btnLocate";
            this.btnLocate.UseVisualStyleBackColor = true;
            this.btnLocate.Click += new System.EventHandler(this.btnLocate_Click);
            // 
            // btnSystemRestart
            // 
            resources.ApplyResources(this.btnSystemRestart, "btnSystemRestart");
            this.btnSystemRestart.Name = "btnSystemRestart";
            this.btnSystemRestart.UseVisualStyleBackColor = true;
            this.btnSystemRestart.Click += new System.EventHandler(this.btnSystemRestart_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dpNameTag);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.btnSystemRestart);
            this.panel2.Controls.Add(this.btnLocate);
            this.panel2.Controls.Add(this.dpReference);
            this.panel2.Controls.Add(this.dpDeviceStatus);
            this.panel2.Controls.Add(this.panel1);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // dpNameTag
            // 
            this.dpNameTag.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpNameTag.CreatedDynamically = false;
            this.dpNameTag.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpNameTag.EnumItems")));
            this.dpNameTag.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpNameTag, "dpNameTag");
            this.dpNameTag.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpNameTag.GroupName = null;
            this.dpNameTag.HideModifySymbol = true;
            this.dpNameTag.IsAcceptDiscard = false;
            this.dpNameTag.LabelText = "";
            this.dpNameTag.LabelWidth = 200F;
            this.dpNameTag.LinkedParameterFullPath = "";
            this.dpNameTag.LinkedParameterName = "";
            this.dpNameTag.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dpNameTag.MaxValue = "";
            this.dpNameTag.MinValue = "";
            this.dpNameTag.Name = "dpNameTag";
            this.dpNameTag.ShowParameter = true;
            this.dpNameTag.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpNameTag.Unit = "";
            this.dpNameTag.Value = "";
            this.dpNameTag.ValueControlEnabled = true;
            this.dpNameTag.ValueControlType = DtmCommonShared.Common.ValueControlType.Label;
            this.dpNameTag.ValueControlWidth = 200F;
            this.dpNameTag.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpNameTag.VisibleEx = true;
            this.dpNameTag.Warning = DtmCommonShared.Common.WarningLevel.None;
            this.dpNameTag.WTooltipText = "";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.panel2, 1, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // BusCouplerStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "BusCouplerStatus";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.SetValue;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.SetValue;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.SetValue;
            resources.ApplyResources(this, "$this");
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
