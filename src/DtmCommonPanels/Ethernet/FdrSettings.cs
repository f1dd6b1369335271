/*
 * A WinForms panel that caches three device parameter values (D662, D1011 and D1014) as they
 * arrive through SetControlValue, then enables or disables the FDR parameter controls based on
 * them. Each public setter first moves itself onto the UI thread, then calls the base
 * implementation before any local logic. SetAllowModificationValue and SetTestModeValue both
 * recompute the panel's overall Enabled flag from the base AllowModification and testModeActive.
 * The dpMode control is linked to D662 but is configured hidden, so the IP mode affects the panel
 * through the cached value rather than through a visible field.
 */
using DtmCommonPanels.Common;
using DtmCommonShared.Common;
using GUILibraryInterfaces.BaseClassContainer;
using System;
using System.Windows.Forms;

namespace DtmCommonPanels.Ethernet
{
    /// <summary>
    /// This panel is used to configure the FDR settings
    /// </summary>
    public class FdrSettings : DtmCommonPanel
    {
        #region Private Properties
        /// <summary>
        /// Represents device's IP Mode , DHCP,BOOT or Fixed Address
        /// </summary>
        private string ipMode;
        /// <summary>
        /// Represents device's fdr Enable 
        /// </summary>
        private string fdrEnable;
        /// <summary>
        /// Represents device's fdr Synchronous Enable 
        /// </summary>
        private string fdrSynchroEnable;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the FdrSettings class.
        /// </summary>
        public FdrSettings()
                 : base()
        {
            InitializeComponent();
            isTooltipNeeded = true;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// This method will set the values of controls with reveived parameter details
        /// </summary>
        /// <param name="controlInfo">Contains the Values of the parameters</param>
        public override void SetControlValue(ParameterControlInfo controlInfo)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke queues the same call on the UI thread and returns at once, so the
                // caller is not blocked; the re-entered call then takes the non-invoke path.
                this.BeginInvoke((MethodInvoker)delegate()
                {
                    this.SetControlValue(controlInfo);
                });
                return;
            }
            base.SetControlValue(controlInfo);
            // A null controlInfo or an unmatched code caches nothing, but EnableFdrSettings below
            // still runs on the previously cached values.
            if (null != controlInfo && ("D662").Equals(controlInfo.ParameterCode))
            {
                this.ipMode = controlInfo.RawValue.ToString();
                
            }
            else if (null != controlInfo && ("D1011").Equals(controlInfo.ParameterCode))
            {
                this.fdrEnable = controlInfo.RawValue.ToString();
                
            }
            else if (null != controlInfo && ("D1014").Equals(controlInfo.ParameterCode))
            {
                this.fdrSynchroEnable = controlInfo.RawValue.ToString();
                
            }
            // Runs after every update, whatever its code, so arrival order does not matter: the
            // controls always reflect the latest cached trio.
            EnableFdrSettings();

        }
        /// <summary>
        /// This method sets permission to modify value in panel
        /// </summary>
        /// <param name="allowModification">true if the parameters have to be enabled.</param>
        public override void SetAllowModificationValue(bool allowModification)
        {
            if (this.InvokeRequired)
            {
                // Unlike SetControlValue, this uses Invoke, which blocks the calling thread until
                // the UI thread has applied the change.
                this.Invoke((MethodInvoker)delegate()
                {
                    this.SetAllowModificationValue(allowModification);
                });
                return;
            }
            base.SetAllowModificationValue(allowModification);
            // The whole panel is editable only when modification is allowed and test mode is off;
            // for example, AllowModification true with testModeActive true gives Enabled false.
            this.Enabled = base.AllowModification && !testModeActive;
        }
        /// <summary>
        /// This method sets Test Mode Value
        /// </summary>
        /// <param name="testModeValue">Test Mode Value</param>
        public override void SetTestModeValue(bool testModeValue)
        {
            if (this.InvokeRequired)
            {
                this.Invoke((MethodInvoker)delegate()
                {
                    this.SetTestModeValue(testModeValue);
                });
                return;
            }
            base.SetTestModeValue(testModeValue);
            this.Enabled = base.AllowModification && !testModeActive;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// This method will enable or disable FDR settings depending on IP-Mode
        /// </summary>
        private void EnableFdrSettings()
        {
            // Matching is exact and case-sensitive; a null ipMode or any other string matches no
            // case, and all three controls keep their previous Enabled state.
            switch (ipMode)
            {
                case "Fixed Address":
                case "BOOTP":
                    dpu_fdr.Enabled = false;
                    dpufdr_autoSync.Enabled = false;
                    dpufdr_autoSyncCycle.Enabled = false;
                    break;
                // Example: DHCP with fdrEnable "Yes" and fdrSynchroEnable "No" enables dpu_fdr and
                // dpufdr_autoSync but disables dpufdr_autoSyncCycle, which needs both values to be
                // "Yes".
                case "DHCP":
                    dpu_fdr.Enabled = true;
                    dpufdr_autoSync.Enabled = ("Yes".Equals(fdrEnable)) ? true : false;
                    dpufdr_autoSyncCycle.Enabled = ("Yes".Equals(fdrSynchroEnable) && "Yes".Equals(fdrEnable)) ? true : false;
                    break;
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><b>True</b> if managed resources should be disposed; otherwise, <b>false</b></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when it exists; base.Dispose then handles the
            // control and its children.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DtmCommonPanels.Ethernet.FdrSettings));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lblFdrCntrlHeader = new System.Windows.Forms.Label();
            this.lblfdrSchedulingHeader = new System.Windows.Forms.Label();
            this.dpufdr_autoSyncCycle = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpufdr_autoSync = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpu_fdr = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpMode = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // lblFdrCntrlHeader
            // 
            resources.ApplyResources(this.lblFdrCntrlHeader, "lblFdrCntrlHeader");
            this.lblFdrCntrlHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.lblFdrCntrlHeader.Name = "lblFdrCntrlHeader";
            // 
            // lblfdrSchedulingHeader
            // 
            resources.ApplyResources(this.lblfdrSchedulingHeader, "lblfdrSchedulingHeader");
            this.lblfdrSchedulingHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.lblfdrSchedulingHeader.Name = "lblfdrSchedulingHeader";
            // 
            // dpufdr_autoSyncCycle
            // 
            this.dpufdr_autoSyncCycle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpufdr_autoSyncCycle.CreatedDynamically = false;
            this.dpufdr_autoSyncCycle.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpufdr_autoSyncCycle.EnumItems")));
            this.dpufdr_autoSyncCycle.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpufdr_autoSyncCycle, "dpufdr_autoSyncCycle");
            this.dpufdr_autoSyncCycle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpufdr_autoSyncCycle.GroupName = null;
            this.dpufdr_autoSyncCycle.IsAcceptDiscard = false;
            this.dpufdr_autoSyncCycle.LabelText = "";
            this.dpufdr_autoSyncCycle.LabelWidth = 280F;
            this.dpufdr_autoSyncCycle.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#FDR|PRM#" +
                "D1015";
            this.dpufdr_autoSyncCycle.LinkedParameterName = "D1015";
            this.dpufdr_autoSyncCycle.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DynamicLink;
            this.dpufdr_autoSyncCycle.MaxValue = null;
            this.dpufdr_autoSyncCycle.MinValue = null;
            this.dpufdr_autoSyncCycle.Name = "dpufdr_autoSyncCycle";
            this.dpufdr_autoSyncCycle.ShowParameter = true;
            this.dpufdr_autoSyncCycle.Unit = "";
            this.dpufdr_autoSyncCycle.Value = "0";
            this.dpufdr_autoSyncCycle.ValueControlEnabled = true;
            this.dpufdr_autoSyncCycle.ValueControlType = DtmCommonShared.Common.ValueControlType.EditTextBox;
            this.dpufdr_autoSyncCycle.ValueControlWidth = 175F;
            this.dpufdr_autoSyncCycle.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpufdr_autoSyncCycle.VisibleEx = true;
            this.dpufdr_autoSyncCycle.Warning = 0;
            this.dpufdr_autoSyncCycle.WTooltipText = "";
            // 
            // dpufdr_autoSync
            // 
            this.dpufdr_autoSync.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpufdr_autoSync.CreatedDynamically = false;
            this.dpufdr_autoSync.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpufdr_autoSync.EnumItems")));
            this.dpufdr_autoSync.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpufdr_autoSync, "dpufdr_autoSync");
            this.dpufdr_autoSync.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpufdr_autoSync.GroupName = null;
            this.dpufdr_autoSync.IsAcceptDiscard = false;
            this.dpufdr_autoSync.LabelText = "";
            this.dpufdr_autoSync.LabelWidth = 280F;
            this.dpufdr_autoSync.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#FDR|PRM#" +
                "D1014";
            this.dpufdr_autoSync.LinkedParameterName = "D1014";
            this.dpufdr_autoSync.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DynamicLink;
            this.dpufdr_autoSync.MaxValue = "";
            this.dpufdr_autoSync.MinValue = "";
            this.dpufdr_autoSync.Name = "dpufdr_autoSync";
            this.dpufdr_autoSync.ShowParameter = true;
            this.dpufdr_autoSync.Unit = "";
            this.dpufdr_autoSync.Value = "";
            this.dpufdr_autoSync.ValueControlEnabled = true;
            this.dpufdr_autoSync.ValueControlType = DtmCommonShared.Common.ValueControlType.ComboBox;
            this.dpufdr_autoSync.ValueControlWidth = 175F;
            this.dpufdr_autoSync.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpufdr_autoSync.VisibleEx = true;
            this.dpufdr_autoSync.Warning = 0;
            this.dpufdr_autoSync.WTooltipText = "";
            // 
            // dpu_fdr
            // 
            this.dpu_fdr.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpu_fdr.CreatedDynamically = false;
            this.dpu_fdr.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpu_fdr.EnumItems")));
            this.dpu_fdr.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpu_fdr, "dpu_fdr");
            this.dpu_fdr.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpu_fdr.GroupName = null;
            this.dpu_fdr.IsAcceptDiscard = false;
            this.dpu_fdr.LabelText = "";
            this.dpu_fdr.LabelWidth = 280F;
            this.dpu_fdr.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#FDR|PRM#" +
                "D1011";
            this.dpu_fdr.LinkedParameterName = "D1011";
            this.dpu_fdr.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DynamicLink;
            this.dpu_fdr.MaxValue = "";
            this.dpu_fdr.MinValue = "";
            this.dpu_fdr.Name = "dpu_fdr";
            this.dpu_fdr.ShowParameter = true;
            this.dpu_fdr.Unit = "";
            this.dpu_fdr.Value = "";
            this.dpu_fdr.ValueControlEnabled = true;
            this.dpu_fdr.ValueControlType = DtmCommonShared.Common.ValueControlType.ComboBox;
            this.dpu_fdr.ValueControlWidth = 175F;
            this.dpu_fdr.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpu_fdr.VisibleEx = true;
            this.dpu_fdr.Warning = 0;
            this.dpu_fdr.WTooltipText = "";
            // 
            // dpMode
            // 
            this.dpMode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpMode.CreatedDynamically = false;
            this.dpMode.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpMode.EnumItems")));
            this.dpMode.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpMode, "dpMode");
            this.dpMode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpMode.GroupName = null;
            this.dpMode.IsAcceptDiscard = false;
            this.dpMode.LabelText = "";
            this.dpMode.LabelWidth = 225F;
            this.dpMode.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMM.ETH" +
                "ERNET|PRM#D662";
            this.dpMode.LinkedParameterName = "D662";
            this.dpMode.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DynamicLink;
            this.dpMode.MaxValue = "";
            this.dpMode.MinValue = "";
            this.dpMode.Name = "dpMode";
            this.dpMode.ShowParameter = false;
            this.dpMode.Unit = "";
            this.dpMode.Value = "";
            this.dpMode.ValueControlEnabled = true;
            this.dpMode.ValueControlType = DtmCommonShared.Common.ValueControlType.ComboBox;
            this.dpMode.ValueControlWidth = 175F;
            this.dpMode.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpMode.VisibleEx = false;
            this.dpMode.Warning = 0;
            this.dpMode.WTooltipText = "";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dpMode);
            this.Controls.Add(this.lblfdrSchedulingHeader);
            this.Controls.Add(this.dpufdr_autoSyncCycle);
            this.Controls.Add(this.dpufdr_autoSync);
            this.Controls.Add(this.dpu_fdr);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.lblFdrCntrlHeader);
            this.Name = "FdrSettings";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(0));
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(0));
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = ((GUILibraryInterfaces.Common.PropertyModel.OperationValue)(0));
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Linked to D1011; its cached value gates the two controls below it.
        /// </summary>
        private DtmParameterUserControl dpu_fdr;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label lblFdrCntrlHeader;
        /// <summary>
        /// Linked to D1015, an edit text box whose value is not cached here; it is enabled only
        /// when D1011 and D1014 are both "Yes" under DHCP.
        /// </summary>
        private DtmParameterUserControl dpufdr_autoSyncCycle;
        private DtmParameterUserControl dpufdr_autoSync;
        private System.Windows.Forms.Label lblfdrSchedulingHeader;
        /// <summary>
        /// Linked to D662 and kept invisible; it supplies the IP mode that drives
        /// EnableFdrSettings.
        /// </summary>
        private DtmParameterUserControl dpMode;
        #endregion
    }
}
