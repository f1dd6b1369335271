namespace DtmCommonPanels.Dialogs
{
    using System.Collections.ObjectModel;
    using System.Drawing;

    using DtmCommonShared.Common;

    using GUILibraryInterfaces.Common.PropertyModel;

    /// <summary>
    ///     Класс диалога компоновки тарифных зон
    /// </summary>
    public partial class TouConfigurationDialog
    {
        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TouConfigurationDialog));
            this.channel1Label = new System.Windows.Forms.Label();
            this.channel2Label = new System.Windows.Forms.Label();
            this.channel3Label = new System.Windows.Forms.Label();
            this.channel4Label = new System.Windows.Forms.Label();
            this.dtmParameterReactiveEngeryCh4 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterActiveEngeryCh1 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterReactiveEngeryCh1 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterReactiveEngeryCh2 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterActiveEngeryCh2 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterReactiveEngeryCh3 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterActiveEngeryCh3 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterActiveEngeryCh4 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmRecordingCh1 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmRecordingCh2 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmRecordingCh3 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmRecordingCh4 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.SuspendLayout();
            // 
            // channel1Label
            // 
            resources.ApplyResources(this.channel1Label, "channel1Label");
            this.channel1Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.channel1Label.Name = "channel1Label";
            // 
            // channel2Label
            // 
            resources.ApplyResources(this.channel2Label, "channel2Label");
            this.channel2Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.channel2Label.Name = "channel2Label";
            // 
            // channel3Label
            // 
            resources.ApplyResources(this.channel3Label, "channel3Label");
            this.channel3Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.channel3Label.Name = "channel3Label";
            // 
            // channel4Label
            // 
            resources.ApplyResources(this.channel4Label, "channel4Label");
            this.channel4Label.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.channel4Label.Name = "channel4Label";
            // 
            // dtmParameterReactiveEngeryCh4
            // 
            this.dtmParameterReactiveEngeryCh4.BackColor = System.Drawing.Color.White;
            this.dtmParameterReactiveEngeryCh4.CreatedDynamically = false;
            this.dtmParameterReactiveEngeryCh4.EnumItems = ((Collection<string>)(resources.GetObject("dtmParameterReactiveEngeryCh4.EnumItems")));
            this.dtmParameterReactiveEngeryCh4.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterReactiveEngeryCh4, "dtmParameterReactiveEngeryCh4");
            this.dtmParameterReactiveEngeryCh4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterReactiveEngeryCh4.GroupName = null;
            this.dtmParameterReactiveEngeryCh4.IsAcceptDiscard = false;
            this.dtmParameterReactiveEngeryCh4.LabelText = "";
            this.dtmParameterReactiveEngeryCh4.LabelWidth = 320F;
            this.dtmParameterReactiveEngeryCh4.LinkedParameterFullPath = "";
            this.dtmParameterReactiveEngeryCh4.LinkedParameterName = "D556";
            this.dtmParameterReactiveEngeryCh4.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DNParameter;
            this.dtmParameterReactiveEngeryCh4.MaxValue = null;
            this.dtmParameterReactiveEngeryCh4.MinValue = null;
            this.dtmParameterReactiveEngeryCh4.Name = "dtmParameterReactiveEngeryCh4";
            this.dtmParameterReactiveEngeryCh4.ShowParameter = true;
            this.dtmParameterReactiveEngeryCh4.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterReactiveEngeryCh4.Unit = "";
            this.dtmParameterReactiveEngeryCh4.Value = "0";
            this.dtmParameterReactiveEngeryCh4.ValueControlEnabled = true;
            this.dtmParameterReactiveEngeryCh4.ValueControlType = DtmCommonShared.Common.ValueControlType.ValueControlNumeric;
            this.dtmParameterReactiveEngeryCh4.ValueControlWidth = 175F;
            this.dtmParameterReactiveEngeryCh4.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterReactiveEngeryCh4.VisibleEx = true;
            this.dtmParameterReactiveEngeryCh4.Warning = ((DtmCommonPanels.FaultStatus)(0));
            this.dtmParameterReactiveEngeryCh4.WTooltipText = "";
            // 
            // dtmParameterActiveEngeryCh1
            // 
            this.dtmParameterActiveEngeryCh1.BackColor = System.Drawing.Color.White;
            this.dtmParameterActiveEngeryCh1.CreatedDynamically = false;
            this.dtmParameterActiveEngeryCh1.EnumItems = ((Collection<string>)(resources.GetObject("dtmParameterActiveEngeryCh1.EnumItems")));
            this.dtmParameterActiveEngeryCh1.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterActiveEngeryCh1, "dtmParameterActiveEngeryCh1");
            this.dtmParameterActiveEngeryCh1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterActiveEngeryCh1.GroupName = null;
            this.dtmParameterActiveEngeryCh1.IsAcceptDiscard = false;
            this.dtmParameterActiveEngeryCh1.LabelText = "";
            this.dtmParameterActiveEngeryCh1.LabelWidth = 320F;
            this.dtmParameterActiveEngeryCh1.LinkedParameterFullPath = "";
            this.dtmParameterActiveEngeryCh1.LinkedParameterName = "D545";
            this.dtmParameterActiveEngeryCh1.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DNParameter;
            this.dtmParameterActiveEngeryCh1.MaxValue = null;
            this.dtmParameterActiveEngeryCh1.MinValue = null;
            this.dtmParameterActiveEngeryCh1.Name = "dtmParameterActiveEngeryCh1";
            this.dtmParameterActiveEngeryCh1.ShowParameter = true;
            this.dtmParameterActiveEngeryCh1.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterActiveEngeryCh1.Unit = "";
            this.dtmParameterActiveEngeryCh1.Value = "0";
            this.dtmParameterActiveEngeryCh1.ValueControlEnabled = true;
            this.dtmParameterActiveEngeryCh1.ValueControlType = DtmCommonShared.Common.ValueControlType.ValueControlNumeric;
            this.dtmParameterActiveEngeryCh1.ValueControlWidth = 175F;
            this.dtmParameterActiveEngeryCh1.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterActiveEngeryCh1.VisibleEx = true;
            this.dtmParameterActiveEngeryCh1.Warning = ((DtmCommonPanels.FaultStatus)(0));
            this.dtmParameterActiveEngeryCh1.WTooltipText = "";
            // 
            // dtmParameterReactiveEngeryCh1
            // 
            this.dtmParameterReactiveEngeryCh1.BackColor = System.Drawing.Color.White;
            this.dtmParameterReactiveEngeryCh1.CreatedDynamically = false;
            this.dtmParameterReactiveEngeryCh1.EnumItems = ((Collection<string>)(resources.GetObject("dtmParameterReactiveEngeryCh1.EnumItems")));
            this.dtmParameterReactiveEngeryCh1.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterReactiveEngeryCh1, "dtmParameterReactiveEngeryCh1");
            this.dtmParameterReactiveEngeryCh1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterReactiveEngeryCh1.GroupName = null;
            this.dtmParameterReactiveEngeryCh1.IsAcceptDiscard = false;
            this.dtmParameterReactiveEngeryCh1.LabelText = "";
            this.dtmParameterReactiveEngeryCh1.LabelWidth = 320F;
            this.dtmParameterReactiveEngeryCh1.LinkedParameterFullPath = "";
            this.dtmParameterReactiveEngeryCh1.LinkedParameterName = "D547";
            this.dtmParameterReactiveEngeryCh1.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DNParameter;
            this.dtmParameterReactiveEngeryCh1.MaxValue = null;
            this.dtmParameterReactiveEngeryCh1.MinValue = null;
            this.dtmParameterReactiveEngeryCh1.Name = "dtmParameterReactiveEngeryCh1";
            this.dtmParameterReactiveEngeryCh1.ShowParameter = true;
            this.dtmParameterReactiveEngeryCh1.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterReactiveEngeryCh1.Unit = "";
            this.dtmParameterReactiveEngeryCh1.Value = "0";
            this.dtmParameterReactiveEngeryCh1.ValueControlEnabled = true;
            this.dtmParameterReactiveEngeryCh1.ValueControlType = DtmCommonShared.Common.ValueControlType.ValueControlNumeric;
            this.dtmParameterReactiveEngeryCh1.ValueControlWidth = 175F;
            this.dtmParameterReactiveEngeryCh1.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterReactiveEngeryCh1.VisibleEx = true;
            this.dtmParameterReactiveEngeryCh1.Warning = ((DtmCommonPanels.FaultStatus)(0));
            this.dtmParameterReactiveEngeryCh1.WTooltipText = "";
            // 
            // dtmParameterReactiveEngeryCh2
            // 
            this.dtmParameterReactiveEngeryCh2.BackColor = System.Drawing.Color.White;
            this.dtmParameterReactiveEngeryCh2.CreatedDynamically = false;
            this.dtmParameterReactiveEngeryCh2.EnumItems = ((Collection<string>)(resources.GetObject("dtmParameterReactiveEngeryCh2.EnumItems")));
            this.dtmParameterReactiveEngeryCh2.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterReactiveEngeryCh2, "dtmParameterReactiveEngeryCh2");
            this.dtmParameterReactiveEngeryCh2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterReactiveEngeryCh2.GroupName = null;
            this.dtmParameterReactiveEngeryCh2.IsAcceptDiscard = false;
            this.dtmParameterReactiveEngeryCh2.LabelText = "";
            this.dtmParameterReactiveEngeryCh2.LabelWidth = 320F;
            this.dtmParameterReactiveEngeryCh2.LinkedParameterFullPath = "";
            this.dtmParameterReactiveEngeryCh2.LinkedParameterName = "D548";
            this.dtmParameterReactiveEngeryCh2.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DNParameter;
            this.dtmParameterReactiveEngeryCh2.MaxValue = null;
            this.dtmParameterReactiveEngeryCh2.MinValue = null;
            this.dtmParameterReactiveEngeryCh2.Name = "dtmParameterReactiveEngeryCh2";
            this.dtmParameterReactiveEngeryCh2.ShowParameter = true;
            this.dtmParameterReactiveEngeryCh2.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterReactiveEngeryCh2.Unit = "";
            this.dtmParameterReactiveEngeryCh2.Value = "0";
            this.dtmParameterReactiveEngeryCh2.ValueControlEnabled = true;
            this.dtmParameterReactiveEngeryCh2.ValueControlType = DtmCommonShared.Common.ValueControlType.ValueControlNumeric;
            this.dtmParameterReactiveEngeryCh2.ValueControlWidth = 175F;
            this.dtmParameterReactiveEngeryCh2.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterReactiveEngeryCh2.VisibleEx = true;
            this.dtmParameterReactiveEngeryCh2.Warning = ((DtmCommonPanels.FaultStatus)(0));
            this.dtmParameterReactiveEngeryCh2.WTooltipText = "";
            // 
            // dtmParameterActiveEngeryCh2
            // 
            this.dtmParameterActiveEngeryCh2.BackColor = System.Drawing.Color.White;
            this.dtmParameterActiveEngeryCh2.CreatedDynamically = false;
            this.dtmParameterActiveEngeryCh2.EnumItems = ((Collection<string>)(resources.GetObject("dtmParameterActiveEngeryCh2.EnumItems")));
            this.dtmParameterActiveEngeryCh2.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterActiveEngeryCh2, "dtmParameterActiveEngeryCh2");
            this.dtmParameterActiveEngeryCh2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterActiveEngeryCh2.GroupName = null;
            this.dtmParameterActiveEngeryCh2.IsAcceptDiscard = false;
            this.dtmParameterActiveEngeryCh2.LabelText = "";
            this.dtmParameterActiveEngeryCh2.LabelWidth = 320F;
            this.dtmParameterActiveEngeryCh2.LinkedParameterFullPath = "";
            this.dtmParameterActiveEngeryCh2.LinkedParameterName = "D546";
            this.dtmParameterActiveEngeryCh2.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DNParameter;
            this.dtmParameterActiveEngeryCh2.MaxValue = null;
            this.dtmParameterActiveEngeryCh2.MinValue = null;
            this.dtmParameterActiveEngeryCh2.Name = "dtmParameterActiveEngeryCh2";
            this.dtmParameterActiveEngeryCh2.ShowParameter = true;
            this.dtmParameterActiveEngeryCh2.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterActiveEngeryCh2.Unit = "";
            this.dtmParameterActiveEngeryCh2.Value = "0";
            this.dtmParameterActiveEngeryCh2.ValueControlEnabled = true;
            this.dtmParameterActiveEngeryCh2.ValueControlType = DtmCommonShared.Common.ValueControlType.ValueControlNumeric;
            this.dtmParameterActiveEngeryCh2.ValueControlWidth = 175F;
            this.dtmParameterActiveEngeryCh2.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterActiveEngeryCh2.VisibleEx = true;
            this.dtmParameterActiveEngeryCh2.Warning = ((DtmCommonPanels.FaultStatus)(0));
            this.dtmParameterActiveEngeryCh2.WTooltipText = "";
            // 
            // dtmParameterReactiveEngeryCh3
            // 
            this.dtmParameterReactiveEngeryCh3.BackColor = System.Drawing.Color.White;
            this.dtmParameterReactiveEngeryCh3.CreatedDynamically = false;
            this.dtmParameterReactiveEngeryCh3.EnumItems = ((Collection<string>)(resources.GetObject("dtmParameterReactiveEngeryCh3.EnumItems")));
            this.dtmParameterReactiveEngeryCh3.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterReactiveEngeryCh3, "dtmParameterReactiveEngeryCh3");
            this.dtmParameterReactiveEngeryCh3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterReactiveEngeryCh3.GroupName = null;
            this.dtmParameterReactiveEngeryCh3.IsAcceptDiscard = false;
            this.dtmParameterReactiveEngeryCh3.LabelText = "";
            this.dtmParameterReactiveEngeryCh3.LabelWidth = 320F;
            this.dtmParameterReactiveEngeryCh3.LinkedParameterFullPath = "";
            this.dtmParameterReactiveEngeryCh3.LinkedParameterName = "D555";
            this.dtmParameterReactiveEngeryCh3.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DNParameter;
            this.dtmParameterReactiveEngeryCh3.MaxValue = null;
            this.dtmParameterReactiveEngeryCh3.MinValue = null;
            this.dtmParameterReactiveEngeryCh3.Name = "dtmParameterReactiveEngeryCh3";
            this.dtmParameterReactiveEngeryCh3.ShowParameter = true;
            this.dtmParameterReactiveEngeryCh3.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterReactiveEngeryCh3.Unit = "";
            this.dtmParameterReactiveEngeryCh3.Value = "0";
            this.dtmParameterReactiveEngeryCh3.ValueControlEnabled = true;
            this.dtmParameterReactiveEngeryCh3.ValueControlType = DtmCommonShared.Common.ValueControlType.ValueControlNumeric;
            this.dtmParameterReactiveEngeryCh3.ValueControlWidth = 175F;
            this.dtmParameterReactiveEngeryCh3.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterReactiveEngeryCh3.VisibleEx = true;
            this.dtmParameterReactiveEngeryCh3.Warning = ((DtmCommonPanels.FaultStatus)(0));
            this.dtmParameterReactiveEngeryCh3.WTooltipText = "";
            // 
            // dtmParameterActiveEngeryCh3
            // 
            this.dtmParameterActiveEngeryCh3.BackColor = System.Drawing.Color.White;
            this.dtmParameterActiveEngeryCh3.CreatedDynamically = false;
            this.dtmParameterActiveEngeryCh3.EnumItems = ((Collection<string>)(resources.GetObject("dtmParameterActiveEngeryCh3.EnumItems")));
            this.dtmParameterActiveEngeryCh3.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterActiveEngeryCh3, "dtmParameterActiveEngeryCh3");
            this.dtmParameterActiveEngeryCh3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterActiveEngeryCh3.GroupName = null;
            this.dtmParameterActiveEngeryCh3.IsAcceptDiscard = false;
            this.dtmParameterActiveEngeryCh3.LabelText = "";
            this.dtmParameterActiveEngeryCh3.LabelWidth = 320F;
            this.dtmParameterActiveEngeryCh3.LinkedParameterFullPath = "";
            this.dtmParameterActiveEngeryCh3.LinkedParameterName = "D551";
            this.dtmParameterActiveEngeryCh3.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DNParameter;
            this.dtmParameterActiveEngeryCh3.MaxValue = null;
            this.dtmParameterActiveEngeryCh3.MinValue = null;
            this.dtmParameterActiveEngeryCh3.Name = "dtmParameterActiveEngeryCh3";
            this.dtmParameterActiveEngeryCh3.ShowParameter = true;
            this.dtmParameterActiveEngeryCh3.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterActiveEngeryCh3.Unit = "";
            this.dtmParameterActiveEngeryCh3.Value = "0";
            this.dtmParameterActiveEngeryCh3.ValueControlEnabled = true;
            this.dtmParameterActiveEngeryCh3.ValueControlType = DtmCommonShared.Common.ValueControlType.ValueControlNumeric;
            this.dtmParameterActiveEngeryCh3.ValueControlWidth = 175F;
            this.dtmParameterActiveEngeryCh3.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterActiveEngeryCh3.VisibleEx = true;
            this.dtmParameterActiveEngeryCh3.Warning = ((DtmCommonPanels.FaultStatus)(0));
            this.dtmParameterActiveEngeryCh3.WTooltipText = "";
            // 
            // dtmParameterActiveEngeryCh4
            // 
            this.dtmParameterActiveEngeryCh4.BackColor = System.Drawing.Color.White;
            this.dtmParameterActiveEngeryCh4.CreatedDynamically = false;
            this.dtmParameterActiveEngeryCh4.EnumItems = ((Collection<string>)(resources.GetObject("dtmParameterActiveEngeryCh4.EnumItems")));
            this.dtmParameterActiveEngeryCh4.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterActiveEngeryCh4, "dtmParameterActiveEngeryCh4");
            this.dtmParameterActiveEngeryCh4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterActiveEngeryCh4.GroupName = null;
            this.dtmParameterActiveEngeryCh4.IsAcceptDiscard = false;
            this.dtmParameterActiveEngeryCh4.LabelText = "";
            this.dtmParameterActiveEngeryCh4.LabelWidth = 320F;
            this.dtmParameterActiveEngeryCh4.LinkedParameterFullPath = "";
            this.dtmParameterActiveEngeryCh4.LinkedParameterName = "D552";
            this.dtmParameterActiveEngeryCh4.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DNParameter;
            this.dtmParameterActiveEngeryCh4.MaxValue = null;
            this.dtmParameterActiveEngeryCh4.MinValue = null;
            this.dtmParameterActiveEngeryCh4.Name = "dtmParameterActiveEngeryCh4";
            this.dtmParameterActiveEngeryCh4.ShowParameter = true;
            this.dtmParameterActiveEngeryCh4.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmParameterActiveEngeryCh4.Unit = "";
            this.dtmParameterActiveEngeryCh4.Value = "0";
            this.dtmParameterActiveEngeryCh4.ValueControlEnabled = true;
            this.dtmParameterActiveEngeryCh4.ValueControlType = DtmCommonShared.Common.ValueControlType.ValueControlNumeric;
            this.dtmParameterActiveEngeryCh4.ValueControlWidth = 175F;
            this.dtmParameterActiveEngeryCh4.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterActiveEngeryCh4.VisibleEx = true;
            this.dtmParameterActiveEngeryCh4.Warning = ((DtmCommonPanels.FaultStatus)(0));
            this.dtmParameterActiveEngeryCh4.WTooltipText = "";
            // 
            // dtmRecordingCh1
            // 
            this.dtmRecordingCh1.BackColor = System.Drawing.Color.White;
            this.dtmRecordingCh1.CreatedDynamically = false;
            this.dtmRecordingCh1.EnumItems = ((Collection<string>)(resources.GetObject("dtmRecordingCh1.EnumItems")));
            this.dtmRecordingCh1.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmRecordingCh1, "dtmRecordingCh1");
            this.dtmRecordingCh1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmRecordingCh1.GroupName = null;
            this.dtmRecordingCh1.IsAcceptDiscard = false;
            this.dtmRecordingCh1.LabelText = "";
            this.dtmRecordingCh1.LabelWidth = 320F;
            this.dtmRecordingCh1.LinkedParameterFullPath = "";
            this.dtmRecordingCh1.LinkedParameterName = "D324";
            this.dtmRecordingCh1.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DNParameter;
            this.dtmRecordingCh1.MaxValue = "";
            this.dtmRecordingCh1.MinValue = "";
            this.dtmRecordingCh1.Name = "dtmRecordingCh1";
            this.dtmRecordingCh1.ShowParameter = true;
            this.dtmRecordingCh1.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmRecordingCh1.Unit = "";
            this.dtmRecordingCh1.Value = "";
            this.dtmRecordingCh1.ValueControlEnabled = true;
            this.dtmRecordingCh1.ValueControlType = DtmCommonShared.Common.ValueControlType.ValueControlCheckbox;
            this.dtmRecordingCh1.ValueControlWidth = 175F;
            this.dtmRecordingCh1.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmRecordingCh1.VisibleEx = true;
            this.dtmRecordingCh1.Warning = ((DtmCommonPanels.FaultStatus)(0));
            this.dtmRecordingCh1.WTooltipText = "";
            // 
            // dtmRecordingCh2
            // 
            this.dtmRecordingCh2.BackColor = System.Drawing.Color.White;
            this.dtmRecordingCh2.CreatedDynamically = false;
            this.dtmRecordingCh2.EnumItems = ((Collection<string>)(resources.GetObject("dtmRecordingCh2.EnumItems")));
            this.dtmRecordingCh2.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmRecordingCh2, "dtmRecordingCh2");
            this.dtmRecordingCh2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmRecordingCh2.GroupName = null;
            this.dtmRecordingCh2.IsAcceptDiscard = false;
            this.dtmRecordingCh2.LabelText = "";
            this.dtmRecordingCh2.LabelWidth = 320F;
            this.dtmRecordingCh2.LinkedParameterFullPath = "";
            this.dtmRecordingCh2.LinkedParameterName = "D325";
            this.dtmRecordingCh2.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DNParameter;
            this.dtmRecordingCh2.MaxValue = "";
            this.dtmRecordingCh2.MinValue = "";
            this.dtmRecordingCh2.Name = "dtmRecordingCh2";
            this.dtmRecordingCh2.ShowParameter = true;
            this.dtmRecordingCh2.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmRecordingCh2.Unit = "";
            this.dtmRecordingCh2.Value = "";
            this.dtmRecordingCh2.ValueControlEnabled = true;
            this.dtmRecordingCh2.ValueControlType = DtmCommonShared.Common.ValueControlType.ValueControlCheckbox;
            this.dtmRecordingCh2.ValueControlWidth = 175F;
            this.dtmRecordingCh2.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmRecordingCh2.VisibleEx = true;
            this.dtmRecordingCh2.Warning = ((DtmCommonPanels.FaultStatus)(0));
            this.dtmRecordingCh2.WTooltipText = "";
            // 
            // dtmRecordingCh3
            // 
            this.dtmRecordingCh3.BackColor = System.Drawing.Color.White;
            this.dtmRecordingCh3.CreatedDynamically = false;
            this.dtmRecordingCh3.EnumItems = ((Collection<string>)(resources.GetObject("dtmRecordingCh3.EnumItems")));
            this.dtmRecordingCh3.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmRecordingCh3, "dtmRecordingCh3");
            this.dtmRecordingCh3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmRecordingCh3.GroupName = null;
            this.dtmRecordingCh3.IsAcceptDiscard = false;
            this.dtmRecordingCh3.LabelText = "";
            this.dtmRecordingCh3.LabelWidth = 320F;
            this.dtmRecordingCh3.LinkedParameterFullPath = "";
            this.dtmRecordingCh3.LinkedParameterName = "D232";
            this.dtmRecordingCh3.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DNParameter;
            this.dtmRecordingCh3.MaxValue = "";
            this.dtmRecordingCh3.MinValue = "";
            this.dtmRecordingCh3.Name = "dtmRecordingCh3";
            this.dtmRecordingCh3.ShowParameter = true;
            this.dtmRecordingCh3.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmRecordingCh3.Unit = "";
            this.dtmRecordingCh3.Value = "";
            this.dtmRecordingCh3.ValueControlEnabled = true;
            this.dtmRecordingCh3.ValueControlType = DtmCommonShared.Common.ValueControlType.ValueControlCheckbox;
            this.dtmRecordingCh3.ValueControlWidth = 175F;
            this.dtmRecordingCh3.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmRecordingCh3.VisibleEx = true;
            this.dtmRecordingCh3.Warning = ((DtmCommonPanels.FaultStatus)(0));
            this.dtmRecordingCh3.WTooltipText = "";
            // 
            // dtmRecordingCh4
            // 
            this.dtmRecordingCh4.BackColor = System.Drawing.Color.White;
            this.dtmRecordingCh4.CreatedDynamically = false;
            this.dtmRecordingCh4.EnumItems = ((Collection<string>)(resources.GetObject("dtmRecordingCh4.EnumItems")));
            this.dtmRecordingCh4.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmRecordingCh4, "dtmRecordingCh4");
            this.dtmRecordingCh4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmRecordingCh4.GroupName = null;
            this.dtmRecordingCh4.IsAcceptDiscard = false;
            this.dtmRecordingCh4.LabelText = "";
            this.dtmRecordingCh4.LabelWidth = 320F;
            this.dtmRecordingCh4.LinkedParameterFullPath = "";
            this.dtmRecordingCh4.LinkedParameterName = "D233";
            this.dtmRecordingCh4.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DNParameter;
            this.dtmRecordingCh4.MaxValue = "";
            this.dtmRecordingCh4.MinValue = "";
            this.dtmRecordingCh4.Name = "dtmRecordingCh4";
            this.dtmRecordingCh4.ShowParameter = true;
            this.dtmRecordingCh4.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dtmRecordingCh4.Unit = "";
            this.dtmRecordingCh4.Value = "";
            this.dtmRecordingCh4.ValueControlEnabled = true;
            this.dtmRecordingCh4.ValueControlType = DtmCommonShared.Common.ValueControlType.ValueControlCheckbox;
            this.dtmRecordingCh4.ValueControlWidth = 175F;
            this.dtmRecordingCh4.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmRecordingCh4.VisibleEx = true;
            this.dtmRecordingCh4.Warning = ((DtmCommonPanels.FaultStatus)(0));
            this.dtmRecordingCh4.WTooltipText = "";
            // 
            // TouConfigurationDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.dtmRecordingCh4);
            this.Controls.Add(this.dtmRecordingCh3);
            this.Controls.Add(this.dtmRecordingCh2);
            this.Controls.Add(this.dtmRecordingCh1);
            this.Controls.Add(this.channel4Label);
            this.Controls.Add(this.dtmParameterReactiveEngeryCh4);
            this.Controls.Add(this.dtmParameterActiveEngeryCh4);
            this.Controls.Add(this.channel3Label);
            this.Controls.Add(this.dtmParameterReactiveEngeryCh3);
            this.Controls.Add(this.dtmParameterActiveEngeryCh3);
            this.Controls.Add(this.channel2Label);
            this.Controls.Add(this.dtmParameterReactiveEngeryCh2);
            this.Controls.Add(this.dtmParameterActiveEngeryCh2);
            this.Controls.Add(this.channel1Label);
            this.Controls.Add(this.dtmParameterReactiveEngeryCh1);
            this.Controls.Add(this.dtmParameterActiveEngeryCh1);
            this.Name = "TouConfigurationDialog";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equal;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equal;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equal;
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.dtmParameterActiveEngeryCh1, 0);
            this.Controls.SetChildIndex(this.dtmParameterReactiveEngeryCh1, 0);
            this.Controls.SetChildIndex(this.channel1Label, 0);
            this.Controls.SetChildIndex(this.dtmParameterActiveEngeryCh2, 0);
            this.Controls.SetChildIndex(this.dtmParameterReactiveEngeryCh2, 0);
            this.Controls.SetChildIndex(this.channel2Label, 0);
            this.Controls.SetChildIndex(this.dtmParameterActiveEngeryCh3, 0);
            this.Controls.SetChildIndex(this.dtmParameterReactiveEngeryCh3, 0);
            this.Controls.SetChildIndex(this.channel3Label, 0);
            this.Controls.SetChildIndex(this.dtmParameterActiveEngeryCh4, 0);
            this.Controls.SetChildIndex(this.dtmParameterReactiveEngeryCh4, 0);
            this.Controls.SetChildIndex(this.channel4Label, 0);
            this.Controls.SetChildIndex(this.dtmRecordingCh1, 0);
            this.Controls.SetChildIndex(this.dtmRecordingCh2, 0);
            this.Controls.SetChildIndex(this.dtmRecordingCh3, 0);
            this.Controls.SetChildIndex(this.dtmRecordingCh4, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Fields

        /// <summary>
        /// для Designer
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Владелец
        /// </summary>
        private string ownerId;

        #endregion

        /// <summary>
        /// Activ energy для первого канала.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterActiveEngeryCh1;

        /// <summary>
        /// Reactive energy для первого канала.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterReactiveEngeryCh1;

        /// <summary>
        /// Надпись первого канала.
        /// </summary>
        private System.Windows.Forms.Label channel1Label;

        /// <summary>
        /// Надпись второго канала.
        /// </summary>
        private System.Windows.Forms.Label channel2Label;

        /// <summary>
        /// Reactive energy для второго канала.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterReactiveEngeryCh2;

        /// <summary>
        /// Activ energy для второго канала.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterActiveEngeryCh2;

        /// <summary>
        /// Надпись третьего канала.
        /// </summary>
        private System.Windows.Forms.Label channel3Label;

        /// <summary>
        /// Reactive energy для третьего канала.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterReactiveEngeryCh3;

        /// <summary>
        /// Activ energy для третьего канала.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterActiveEngeryCh3;

        /// <summary>
        /// Надпись четвертого канала.
        /// </summary>
        private System.Windows.Forms.Label channel4Label;

        /// <summary>
        /// Reactive energy для четвертого канала.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterReactiveEngeryCh4;

        /// <summary>
        /// Activ energy для четвертого канала.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterActiveEngeryCh4;

        /// <summary>
        /// Контрол для сохранения результатов измирений первого канала.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dtmRecordingCh1;

        /// <summary>
        /// Контрол для сохранения результатов измирений второго канала.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dtmRecordingCh2;

        /// <summary>
        /// Контрол для сохранения результатов измирений третьего канала.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dtmRecordingCh3;

        /// <summary>
        /// Контрол для сохранения результатов измирений четвертого канала.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dtmRecordingCh4;
    }
}
