namespace AladdinDrivePanels
{
    partial class SystemAvatarDescription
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemAvatarDescription));
            this.cbFieldbus = new System.Windows.Forms.ComboBox();
            this.dtmParameterUserControl2 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpuAvatarName = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl1 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.ethernetIPImg = new System.Windows.Forms.PictureBox();
            this.ModbusTCPImg = new System.Windows.Forms.PictureBox();
            this.lblFieldbus = new System.Windows.Forms.Label();
            this.ProfinetImg = new System.Windows.Forms.PictureBox();
            this.ProfibusImg = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.ethernetIPImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ModbusTCPImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProfinetImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProfibusImg)).BeginInit();
            this.SuspendLayout();
            // 
            // cbFieldbus
            // 
            this.cbFieldbus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFieldbus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.cbFieldbus.FormattingEnabled = true;
            resources.ApplyResources(this.cbFieldbus, "cbFieldbus");
            this.cbFieldbus.Name = "cbFieldbus";
            this.cbFieldbus.SelectionChangeCommitted += new System.EventHandler(this.cbFieldbus_SelectionChangeCommitted);
            // 
            // dtmParameterUserControl2
            // 
            this.dtmParameterUserControl2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl2.CreatedDynamically = false;
            this.dtmParameterUserControl2.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl2.EnumItems")));
            this.dtmParameterUserControl2.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl2, "dtmParameterUserControl2");
            this.dtmParameterUserControl2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl2.GroupName = null;
            this.dtmParameterUserControl2.HideModifySymbol = true;
            this.dtmParameterUserControl2.IsAcceptDiscard = false;
            this.dtmParameterUserControl2.LabelText = "";
            this.dtmParameterUserControl2.LabelWidth = 185F;
            this.dtmParameterUserControl2.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#INFORMA" +
    "TION|PRM#D11";
            this.dtmParameterUserControl2.LinkedParameterName = "D11";
            this.dtmParameterUserControl2.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dtmParameterUserControl2.MaxValue = "";
            this.dtmParameterUserControl2.MinValue = "";
            this.dtmParameterUserControl2.Name = "dtmParameterUserControl2";
            this.dtmParameterUserControl2.ShowParameter = true;
            this.dtmParameterUserControl2.Unit = "";
            this.dtmParameterUserControl2.Value = "";
            this.dtmParameterUserControl2.ValueControlEnabled = true;
            this.dtmParameterUserControl2.ValueControlType = DtmCommonShared.Common.ValueControlType.Label;
            this.dtmParameterUserControl2.ValueControlWidth = 140F;
            this.dtmParameterUserControl2.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl2.VisibleEx = true;
            this.dtmParameterUserControl2.Warning = ((ushort)(0));
            this.dtmParameterUserControl2.WTooltipText = "";
            // 
            // dpuAvatarName
            // 
            this.dpuAvatarName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpuAvatarName.CreatedDynamically = false;
            this.dpuAvatarName.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpuAvatarName.EnumItems")));
            this.dpuAvatarName.ExcludeSpecialChars = true;
            resources.ApplyResources(this.dpuAvatarName, "dpuAvatarName");
            this.dpuAvatarName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpuAvatarName.GroupName = null;
            this.dpuAvatarName.HideModifySymbol = true;
            this.dpuAvatarName.IsAcceptDiscard = false;
            this.dpuAvatarName.LabelText = "Avatar Name";
            this.dpuAvatarName.LabelWidth = 200F;
            this.dpuAvatarName.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#IDENTIFI" +
    "CATION|PRM#D67";
            this.dpuAvatarName.LinkedParameterName = "D67";
            this.dpuAvatarName.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dpuAvatarName.MaxValue = "";
            this.dpuAvatarName.MinValue = "";
            this.dpuAvatarName.Name = "dpuAvatarName";
            this.dpuAvatarName.ShowParameter = true;
            this.dpuAvatarName.Unit = "";
            this.dpuAvatarName.Value = "";
            this.dpuAvatarName.ValueControlEnabled = true;
            this.dpuAvatarName.ValueControlType = DtmCommonShared.Common.ValueControlType.Label;
            this.dpuAvatarName.ValueControlWidth = 220F;
            this.dpuAvatarName.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpuAvatarName.VisibleEx = true;
            this.dpuAvatarName.Warning = ((ushort)(0));
            this.dpuAvatarName.WTooltipText = "";
            // 
            // dtmParameterUserControl1
            // 
            this.dtmParameterUserControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl1.CreatedDynamically = false;
            this.dtmParameterUserControl1.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl1.EnumItems")));
            this.dtmParameterUserControl1.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl1, "dtmParameterUserControl1");
            this.dtmParameterUserControl1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl1.GroupName = null;
            this.dtmParameterUserControl1.HideModifySymbol = true;
            this.dtmParameterUserControl1.IsAcceptDiscard = false;
            this.dtmParameterUserControl1.LabelText = "";
            this.dtmParameterUserControl1.LabelWidth = 185F;
            this.dtmParameterUserControl1.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGU" +
    "RATION|PRM#D529";
            this.dtmParameterUserControl1.LinkedParameterName = "D529";
            this.dtmParameterUserControl1.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Parameter;
            this.dtmParameterUserControl1.MaxValue = "";
            this.dtmParameterUserControl1.MinValue = "";
            this.dtmParameterUserControl1.Name = "dtmParameterUserControl1";
            this.dtmParameterUserControl1.ShowParameter = true;
            this.dtmParameterUserControl1.Unit = "";
            this.dtmParameterUserControl1.Value = "";
            this.dtmParameterUserControl1.ValueControlEnabled = true;
            this.dtmParameterUserControl1.ValueControlType = DtmCommonShared.Common.ValueControlType.Enumeration;
            this.dtmParameterUserControl1.ValueControlWidth = 140F;
            this.dtmParameterUserControl1.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl1.VisibleEx = true;
            this.dtmParameterUserControl1.Warning = ((ushort)(0));
            this.dtmParameterUserControl1.WTooltipText = "";
            // 
            // ethernetIPImg
            // 
            resources.ApplyResources(this.ethernetIPImg, "ethernetIPImg");
            this.ethernetIPImg.Name = "ethernetIPImg";
            this.ethernetIPImg.TabStop = false;
            // 
            // ModbusTCPImg
            // 
            resources.ApplyResources(this.ModbusTCPImg, "ModbusTCPImg");
            this.ModbusTCPImg.Name = "ModbusTCPImg";
            this.ModbusTCPImg.TabStop = false;
            // 
            // lblFieldbus
            // 
            resources.ApplyResources(this.lblFieldbus, "lblFieldbus");
            this.lblFieldbus.Name = "lblFieldbus";
            // 
            // ProfinetImg
            // 
            resources.ApplyResources(this.ProfinetImg, "ProfinetImg");
            this.ProfinetImg.Name = "ProfinetImg";
            this.ProfinetImg.TabStop = false;
            // 
            // ProfibusImg
            // 
            resources.ApplyResources(this.ProfibusImg, "ProfibusImg");
            this.ProfibusImg.Name = "ProfibusImg";
            this.ProfibusImg.TabStop = false;
            // 
            // SystemAvatarDescription
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.ProfibusImg);
            this.Controls.Add(this.ProfinetImg);
            this.Controls.Add(this.lblFieldbus);
            this.Controls.Add(this.ModbusTCPImg);
            this.Controls.Add(this.ethernetIPImg);
            this.Controls.Add(this.cbFieldbus);
            this.Controls.Add(this.dtmParameterUserControl2);
            this.Controls.Add(this.dpuAvatarName);
            this.Controls.Add(this.dtmParameterUserControl1);
            this.Name = "SystemAvatarDescription";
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
            ((System.ComponentModel.ISupportInitialize)(this.ethernetIPImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ModbusTCPImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProfinetImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProfibusImg)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DtmCommonPanels.Common.DtmParameterUserControl dpuAvatarName;
        private System.Windows.Forms.ComboBox cbFieldbus;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl1;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl2;
        private System.Windows.Forms.PictureBox ethernetIPImg;
        private System.Windows.Forms.PictureBox ModbusTCPImg;
        private System.Windows.Forms.Label lblFieldbus;
        private System.Windows.Forms.PictureBox ProfinetImg;
        private System.Windows.Forms.PictureBox ProfibusImg;
    }
}
