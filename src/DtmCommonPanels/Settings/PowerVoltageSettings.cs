/*
 * Declares a settings panel with two editable combo-box parameter controls for D624 and D625. They
 * sit 37 pixels apart at fixed positions, and each starts with value "0".
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonPanels.Settings;
using GUILibraryInterfaces.Common.PropertyModel;


namespace DtmCommonPanels.Settings
{
    public class PowerVoltageSettings : DtmCommonPanel
    {
        public PowerVoltageSettings()
            : base()
        {
            InitializeComponent(); 
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Tab indexes 11 and 12 make keyboard focus move from the dip level control to the swell
        /// level control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PowerVoltageSettings));
            this.dpVoltageDipLevel = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpVoltageSwellLevel = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.SuspendLayout();
            // 
            // dpVoltageDipLevel
            // 
            this.dpVoltageDipLevel.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.dpVoltageDipLevel.CreatedDynamically = false;
            this.dpVoltageDipLevel.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpVoltageDipLevel.EnumItems")));
            this.dpVoltageDipLevel.ExcludeSpecialChars = false;
            this.dpVoltageDipLevel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.dpVoltageDipLevel.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.dpVoltageDipLevel.GroupName = null;
            this.dpVoltageDipLevel.IsAcceptDiscard = false;
            this.dpVoltageDipLevel.LabelText = "";
            this.dpVoltageDipLevel.LabelWidth = 230F;
            this.dpVoltageDipLevel.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#VOLTAGEMAN" +
                "AGEMENT|PRM#D624";
            this.dpVoltageDipLevel.LinkedParameterName = "D624";
            this.dpVoltageDipLevel.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Label;
            this.dpVoltageDipLevel.Location = new System.Drawing.Point(34, 39);
            this.dpVoltageDipLevel.MaxValue = null;
            this.dpVoltageDipLevel.MinValue = null;
            this.dpVoltageDipLevel.Name = "dpVoltageDipLevel";
            this.dpVoltageDipLevel.ShowParameter = true;
            this.dpVoltageDipLevel.Size = new System.Drawing.Size(535, 31);
            this.dpVoltageDipLevel.TabIndex = 11;
            this.dpVoltageDipLevel.Unit = "";
            this.dpVoltageDipLevel.Value = "0";
            this.dpVoltageDipLevel.ValueControlEnabled = true;
            this.dpVoltageDipLevel.ValueControlType = DtmCommonShared.Common.ValueControlType.Combobox_Editable;
            this.dpVoltageDipLevel.ValueControlWidth = 175F;
            this.dpVoltageDipLevel.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpVoltageDipLevel.VisibleEx = true;
            this.dpVoltageDipLevel.Warning = 0;
            this.dpVoltageDipLevel.WTooltipText = "";
            // 
            // dpVoltageSwellLevel
            // 
            this.dpVoltageSwellLevel.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.dpVoltageSwellLevel.CreatedDynamically = false;
            this.dpVoltageSwellLevel.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpVoltageSwellLevel.EnumItems")));
            this.dpVoltageSwellLevel.ExcludeSpecialChars = false;
            this.dpVoltageSwellLevel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.dpVoltageSwellLevel.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.dpVoltageSwellLevel.GroupName = null;
            this.dpVoltageSwellLevel.IsAcceptDiscard = false;
            this.dpVoltageSwellLevel.LabelText = "";
            this.dpVoltageSwellLevel.LabelWidth = 230F;
            this.dpVoltageSwellLevel.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#VOLTAGEMAN" +
                "AGEMENT|PRM#D625";
            this.dpVoltageSwellLevel.LinkedParameterName = "D625";
            this.dpVoltageSwellLevel.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Label;
            this.dpVoltageSwellLevel.Location = new System.Drawing.Point(34, 76);
            this.dpVoltageSwellLevel.MaxValue = null;
            this.dpVoltageSwellLevel.MinValue = null;
            this.dpVoltageSwellLevel.Name = "dpVoltageSwellLevel";
            this.dpVoltageSwellLevel.ShowParameter = true;
            this.dpVoltageSwellLevel.Size = new System.Drawing.Size(535, 31);
            this.dpVoltageSwellLevel.TabIndex = 12;
            this.dpVoltageSwellLevel.Unit = "";
            this.dpVoltageSwellLevel.Value = "0";
            this.dpVoltageSwellLevel.ValueControlEnabled = true;
            this.dpVoltageSwellLevel.ValueControlType = DtmCommonShared.Common.ValueControlType.Combobox_Editable;
            this.dpVoltageSwellLevel.ValueControlWidth = 175F;
            this.dpVoltageSwellLevel.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpVoltageSwellLevel.VisibleEx = true;
            this.dpVoltageSwellLevel.Warning = 0;
            this.dpVoltageSwellLevel.WTooltipText = "";
            // 
            // PowerVoltageSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dpVoltageSwellLevel);
            this.Controls.Add(this.dpVoltageDipLevel);
            this.Name = "PowerVoltageSettings";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.Size = new System.Drawing.Size(603, 179);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private DtmParameterUserControl dpVoltageDipLevel;
        private DtmParameterUserControl dpVoltageSwellLevel;
    }
}
