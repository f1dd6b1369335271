using System.Windows.Forms;

namespace DtmCommonPanels.Ethernet
{
    partial class SntpSettings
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

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(global::DtmCommonPanels.Ethernet.SntpSettings));
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rdSntpDisable = new System.Windows.Forms.RadioButton();
            this.rdSntpEnable = new System.Windows.Forms.RadioButton();
            this.SntpModified = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.dtmPMUserControlPollingPeriod = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmPMUserControlPrimaryServer = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmPMUserControlSecondaryServer = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SntpModified)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.label2.Name = "label2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rdSntpDisable);
            this.panel1.Controls.Add(this.rdSntpEnable);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // rdSntpDisable
            // 
            resources.ApplyResources(this.rdSntpDisable, "rdSntpDisable");
            this.rdSntpDisable.Name = "rdSntpDisable";
            this.rdSntpDisable.UseVisualStyleBackColor = true;
            // 
            // rdSntpEnable
            // 
            resources.ApplyResources(this.rdSntpEnable, "rdSntpEnable");
            this.rdSntpEnable.Name = "rdSntpEnable";
            this.rdSntpEnable.UseVisualStyleBackColor = true;
            this.rdSntpEnable.CheckedChanged += new System.EventHandler(this.SntpEnableCheckedChanged);
            // 
            // SntpModified
            // 
            this.SntpModified.BackgroundImage = global::DtmCommonPanels.Properties.Resources.Pencil;
            resources.ApplyResources(this.SntpModified, "SntpModified");
            this.SntpModified.Name = "SntpModified";
            this.SntpModified.TabStop = false;
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // dtmPMUserControlPollingPeriod
            // 
            this.dtmPMUserControlPollingPeriod.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmPMUserControlPollingPeriod.CreatedDynamically = false;
            this.dtmPMUserControlPollingPeriod.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmPMUserControlPollingPeriod.EnumItems")));
            this.dtmPMUserControlPollingPeriod.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmPMUserControlPollingPeriod, "dtmPMUserControlPollingPeriod");
            this.dtmPMUserControlPollingPeriod.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmPMUserControlPollingPeriod.GroupName = null;
            this.dtmPMUserControlPollingPeriod.IsAcceptDiscard = false;
            this.dtmPMUserControlPollingPeriod.LabelText = "";
            this.dtmPMUserControlPollingPeriod.LabelWidth = 225;
            this.dtmPMUserControlPollingPeriod.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMM.ET" +
    "HERNET|PRM#D684";
            this.dtmPMUserControlPollingPeriod.LinkedParameterName = "D684";
            this.dtmPMUserControlPollingPeriod.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DigiView;
            this.dtmPMUserControlPollingPeriod.MaxValue = null;
            this.dtmPMUserControlPollingPeriod.MinValue = null;
            this.dtmPMUserControlPollingPeriod.Name = "dtmPMUserControlPollingPeriod";
            this.dtmPMUserControlPollingPeriod.ShowParameter = true;
            this.dtmPMUserControlPollingPeriod.Unit = "";
            this.dtmPMUserControlPollingPeriod.Value = "0";
            this.dtmPMUserControlPollingPeriod.ValueControlEnabled = true;
            this.dtmPMUserControlPollingPeriod.ValueControlType = DtmCommonShared.Common.ValueControlType.Numeric;
            this.dtmPMUserControlPollingPeriod.ValueControlWidth = 175;
            this.dtmPMUserControlPollingPeriod.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmPMUserControlPollingPeriod.VisibleEx = true;
            this.dtmPMUserControlPollingPeriod.Warning = 0;
            this.dtmPMUserControlPollingPeriod.WTooltipText = "";
            // 
            // dtmPMUserControlPrimaryServer
            // 
            this.dtmPMUserControlPrimaryServer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmPMUserControlPrimaryServer.CreatedDynamically = false;
            this.dtmPMUserControlPrimaryServer.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmPMUserControlPrimaryServer.EnumItems")));
            this.dtmPMUserControlPrimaryServer.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmPMUserControlPrimaryServer, "dtmPMUserControlPrimaryServer");
            this.dtmPMUserControlPrimaryServer.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmPMUserControlPrimaryServer.GroupName = null;
            this.dtmPMUserControlPrimaryServer.IsAcceptDiscard = false;
            this.dtmPMUserControlPrimaryServer.LabelText = "";
            this.dtmPMUserControlPrimaryServer.LabelWidth = 225;
            this.dtmPMUserControlPrimaryServer.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMM.ET" +
    "HERNET|PRM#D682";
            this.dtmPMUserControlPrimaryServer.LinkedParameterName = "D682";
            this.dtmPMUserControlPrimaryServer.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DigiView;
            this.dtmPMUserControlPrimaryServer.MaxValue = "";
            this.dtmPMUserControlPrimaryServer.MinValue = "";
            this.dtmPMUserControlPrimaryServer.Name = "dtmPMUserControlPrimaryServer";
            this.dtmPMUserControlPrimaryServer.ShowParameter = true;
            this.dtmPMUserControlPrimaryServer.Unit = "";
            this.dtmPMUserControlPrimaryServer.Value = "...";
            this.dtmPMUserControlPrimaryServer.ValueControlEnabled = true;
            this.dtmPMUserControlPrimaryServer.ValueControlType = DtmCommonShared.Common.ValueControlType.IP;
            this.dtmPMUserControlPrimaryServer.ValueControlWidth = 175;
            this.dtmPMUserControlPrimaryServer.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmPMUserControlPrimaryServer.VisibleEx = true;
            this.dtmPMUserControlPrimaryServer.Warning = 0;
            this.dtmPMUserControlPrimaryServer.WTooltipText = "";
            // 
            // dtmPMUserControlSecondaryServer
            // 
            this.dtmPMUserControlSecondaryServer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmPMUserControlSecondaryServer.CreatedDynamically = false;
            this.dtmPMUserControlSecondaryServer.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmPMUserControlSecondaryServer.EnumItems")));
            this.dtmPMUserControlSecondaryServer.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmPMUserControlSecondaryServer, "dtmPMUserControlSecondaryServer");
            this.dtmPMUserControlSecondaryServer.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmPMUserControlSecondaryServer.GroupName = null;
            this.dtmPMUserControlSecondaryServer.IsAcceptDiscard = false;
            this.dtmPMUserControlSecondaryServer.LabelText = "";
            this.dtmPMUserControlSecondaryServer.LabelWidth = 225;
            this.dtmPMUserControlSecondaryServer.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMM.ET" +
    "HERNET|PRM#D683";
            this.dtmPMUserControlSecondaryServer.LinkedParameterName = "D683";
            this.dtmPMUserControlSecondaryServer.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DigiView;
            this.dtmPMUserControlSecondaryServer.MaxValue = "";
            this.dtmPMUserControlSecondaryServer.MinValue = "";
            this.dtmPMUserControlSecondaryServer.Name = "dtmPMUserControlSecondaryServer";
            this.dtmPMUserControlSecondaryServer.ShowParameter = true;
            this.dtmPMUserControlSecondaryServer.Unit = "";
            this.dtmPMUserControlSecondaryServer.Value = "...";
            this.dtmPMUserControlSecondaryServer.ValueControlEnabled = true;
            this.dtmPMUserControlSecondaryServer.ValueControlType = DtmCommonShared.Common.ValueControlType.IP;
            this.dtmPMUserControlSecondaryServer.ValueControlWidth = 175;
            this.dtmPMUserControlSecondaryServer.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmPMUserControlSecondaryServer.VisibleEx = true;
            this.dtmPMUserControlSecondaryServer.Warning = 0;
            this.dtmPMUserControlSecondaryServer.WTooltipText = "";
            // 
            // SntpSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.SntpModified);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.dtmPMUserControlPollingPeriod);
            this.Controls.Add(this.dtmPMUserControlSecondaryServer);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.dtmPMUserControlPrimaryServer);
            this.Name = "SntpSettings";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            resources.ApplyResources(this, "$this");
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.SntpModified)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Common.DtmParameterUserControl dtmPMUserControlPrimaryServer;
        private Common.DtmParameterUserControl dtmPMUserControlSecondaryServer;
        private Common.DtmParameterUserControl dtmPMUserControlPollingPeriod;
        private Label label2;
        private Panel panel1;
        private RadioButton rdSntpDisable;
        private RadioButton rdSntpEnable;
        private PictureBox SntpModified;
        private Label label1;
    }
}
