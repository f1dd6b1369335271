/*
 * Declares a settings panel with three combo-box parameter controls, linked by full path to D1108,
 * D1105 and D1107. InitializeComponent creates them, and the class resources supply their enum
 * items and their placement.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonPanels.Settings;
using GUILibraryInterfaces.Common.PropertyModel;

namespace DtmCommonPanels.Settings
{
    /// <summary>
    /// Basic Config Panel
    /// </summary>
    public class BCSettingsPanel : DtmCommonPanel
    {

        public BCSettingsPanel()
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
        /// ApplyResources sets each control's position and size, so the layout lives in resources
        /// rather than here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BCSettingsPanel));
            this.omtTestControlMode = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.forcedModeDataRetention = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.omtForceControlMode = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.SuspendLayout();
            // 
            // omtTestControlMode
            // 
            this.omtTestControlMode.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.omtTestControlMode.CreatedDynamically = false;
            this.omtTestControlMode.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("omtTestControlMode.EnumItems")));
            this.omtTestControlMode.ExcludeSpecialChars = false;
            resources.ApplyResources(this.omtTestControlMode, "omtTestControlMode");
            this.omtTestControlMode.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.omtTestControlMode.GroupName = null;
            this.omtTestControlMode.IsAcceptDiscard = false;
            this.omtTestControlMode.LabelText = "";
            this.omtTestControlMode.LabelWidth = 300F;
            this.omtTestControlMode.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGURA" +
                "TION|PRM#D1108";
            this.omtTestControlMode.LinkedParameterName = "D1108";
            this.omtTestControlMode.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Label;
            this.omtTestControlMode.MaxValue = "";
            this.omtTestControlMode.MinValue = "";
            this.omtTestControlMode.Name = "omtTestControlMode";
            this.omtTestControlMode.ShowParameter = true;
            this.omtTestControlMode.Unit = "";
            this.omtTestControlMode.Value = "";
            this.omtTestControlMode.ValueControlEnabled = true;
            this.omtTestControlMode.ValueControlType = DtmCommonShared.Common.ValueControlType.ComboBox;
            this.omtTestControlMode.ValueControlWidth = 175F;
            this.omtTestControlMode.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.omtTestControlMode.VisibleEx = true;
            this.omtTestControlMode.Warning = 0;
            this.omtTestControlMode.WTooltipText = "";
            // 
            // forcedModeDataRetention
            // 
            this.forcedModeDataRetention.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.forcedModeDataRetention.CreatedDynamically = false;
            this.forcedModeDataRetention.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("forcedModeDataRetention.EnumItems")));
            this.forcedModeDataRetention.ExcludeSpecialChars = false;
            resources.ApplyResources(this.forcedModeDataRetention, "forcedModeDataRetention");
            this.forcedModeDataRetention.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.forcedModeDataRetention.GroupName = null;
            this.forcedModeDataRetention.IsAcceptDiscard = false;
            this.forcedModeDataRetention.LabelText = "";
            this.forcedModeDataRetention.LabelWidth = 300F;
            this.forcedModeDataRetention.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGURA" +
                "TION|PRM#D1105";
            this.forcedModeDataRetention.LinkedParameterName = "D1105";
            this.forcedModeDataRetention.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Label;
            this.forcedModeDataRetention.MaxValue = "";
            this.forcedModeDataRetention.MinValue = "";
            this.forcedModeDataRetention.Name = "forcedModeDataRetention";
            this.forcedModeDataRetention.ShowParameter = true;
            this.forcedModeDataRetention.Unit = "";
            this.forcedModeDataRetention.Value = "";
            this.forcedModeDataRetention.ValueControlEnabled = true;
            this.forcedModeDataRetention.ValueControlType = DtmCommonShared.Common.ValueControlType.ComboBox;
            this.forcedModeDataRetention.ValueControlWidth = 175F;
            this.forcedModeDataRetention.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.forcedModeDataRetention.VisibleEx = true;
            this.forcedModeDataRetention.Warning = 0;
            this.forcedModeDataRetention.WTooltipText = "";
            // 
            // omtForceControlMode
            // 
            this.omtForceControlMode.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.omtForceControlMode.CreatedDynamically = false;
            this.omtForceControlMode.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("omtForceControlMode.EnumItems")));
            this.omtForceControlMode.ExcludeSpecialChars = false;
            resources.ApplyResources(this.omtForceControlMode, "omtForceControlMode");
            this.omtForceControlMode.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.omtForceControlMode.GroupName = null;
            this.omtForceControlMode.IsAcceptDiscard = false;
            this.omtForceControlMode.LabelText = "";
            this.omtForceControlMode.LabelWidth = 300F;
            this.omtForceControlMode.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGURA" +
                "TION|PRM#D1107";
            this.omtForceControlMode.LinkedParameterName = "D1107";
            this.omtForceControlMode.LinkParameterType = DtmCommonShared.Common.LinkParameterType.Label;
            this.omtForceControlMode.MaxValue = "";
            this.omtForceControlMode.MinValue = "";
            this.omtForceControlMode.Name = "omtForceControlMode";
            this.omtForceControlMode.ShowParameter = true;
            this.omtForceControlMode.Unit = "";
            this.omtForceControlMode.Value = "";
            this.omtForceControlMode.ValueControlEnabled = true;
            this.omtForceControlMode.ValueControlType = DtmCommonShared.Common.ValueControlType.ComboBox;
            this.omtForceControlMode.ValueControlWidth = 175F;
            this.omtForceControlMode.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.omtForceControlMode.VisibleEx = true;
            this.omtForceControlMode.Warning = 0;
            this.omtForceControlMode.WTooltipText = "";
            // 
            // BCSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.omtTestControlMode);
            this.Controls.Add(this.omtForceControlMode);
            this.Controls.Add(this.forcedModeDataRetention);
            this.Name = "BCSettingsPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private DtmParameterUserControl forcedModeDataRetention;
        private DtmParameterUserControl omtForceControlMode;
        private DtmParameterUserControl omtTestControlMode;
    }
}
