/*
 * Shows three read-only label rows for protocol, unit id and fallback, and rearranges them when
 * the protocol parameter value arrives. SetControlValue lets the base apply the value first. For
 * code D529 with value MBTCP, it shows the unit-id row and places the fallback row below it. For
 * EIP, it hides unit id and moves fallback up into that space. The modification and test-mode
 * setters move onto the UI thread and enable the panel only when modification is allowed and test
 * mode is off.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DtmCommonShared.Common;

namespace DtmCommonPanels.Ethernet
{
    public partial class ProtocolSettings : Common.DtmCommonPanel
    {
        public ProtocolSettings()
        {
            InitializeComponent();
            isTooltipNeeded = true;
        }

        public override void SetControlValue(ParameterControlInfo controlInfo)
        {
            base.SetControlValue(controlInfo);

            // This call is not moved onto the UI thread. If it comes from another thread or before
            // the handle exists, only the base update happens. Only D529 changes the layout.
            if (InvokeRequired || !IsHandleCreated || controlInfo == null || !"D529".Equals(controlInfo.ParameterCode)) return;
            var protocol = controlInfo.RawValue.ToString();
            // Any protocol value other than these two cases leaves visibility and position
            // unchanged.
            switch (protocol)
            {
                case "MBTCP":
                    dpUnitId.ShowParameter = true;
                    dpUnitId.VisibleEx = true;
                    dpFallbakcMgt.Location = new System.Drawing.Point(38, 121);
                    break;
                case "EIP":
                    // Fallback moves up to y=84 to take the unit-id row's place, compared with
                    // y=121 under MBTCP.
                    dpFallbakcMgt.Location = new System.Drawing.Point(38, 84);
                    dpUnitId.ShowParameter = false;
                    dpUnitId.VisibleEx = false;
                    break;
            }

        }
        public override void SetAllowModificationValue(bool allowModification)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => SetAllowModificationValue(allowModification)));
                return;
            }

            base.SetAllowModificationValue(allowModification);
            // Enabled only when modification is allowed and test mode is off. Both setters
            // recompute it the same way.
            Enabled = AllowModification && !testModeActive;
        }

        public override void SetTestModeValue(bool testModeValue)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => SetTestModeValue(testModeValue)));
                return;
            }

            base.SetTestModeValue(testModeValue);
            Enabled = AllowModification && !testModeActive;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private IContainer components;

        #endregion

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtocolSettings));
            this.dpUnitId = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpFallbakcMgt = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpProtocol = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.SuspendLayout();
            // 
            // dpUnitId
            // 
            this.dpUnitId.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpUnitId.CreatedDynamically = false;
            this.dpUnitId.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpUnitId.EnumItems")));
            this.dpUnitId.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpUnitId, "dpUnitId");
            this.dpUnitId.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpUnitId.GroupName = null;
            this.dpUnitId.IsAcceptDiscard = false;
            this.dpUnitId.LabelText = "";
            this.dpUnitId.LabelWidth = 225F;
            this.dpUnitId.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMM.ET" +
    "HERNET|PRM#D_UNIT_ID";
            this.dpUnitId.LinkedParameterName = "D_UNIT_ID";
            this.dpUnitId.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DiagnosticParameter;
            this.dpUnitId.MaxValue = "";
            this.dpUnitId.MinValue = "";
            this.dpUnitId.Name = "dpUnitId";
            this.dpUnitId.ShowParameter = true;
            this.dpUnitId.Unit = "";
            this.dpUnitId.Value = "";
            this.dpUnitId.ValueControlEnabled = false;
            this.dpUnitId.ValueControlReadOly = true;
            this.dpUnitId.ValueControlType = DtmCommonShared.Common.ValueControlType.LabelControl;
            this.dpUnitId.ValueControlWidth = 175F;
            this.dpUnitId.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpUnitId.VisibleEx = true;
            this.dpUnitId.Warning = ((short)(0));
            this.dpUnitId.WTooltipText = "";
            // 
            // dpFallbakcMgt
            // 
            this.dpFallbakcMgt.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpFallbakcMgt.CreatedDynamically = false;
            this.dpFallbakcMgt.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpFallbakcMgt.EnumItems")));
            this.dpFallbakcMgt.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpFallbakcMgt, "dpFallbakcMgt");
            this.dpFallbakcMgt.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpFallbakcMgt.GroupName = null;
            this.dpFallbakcMgt.IsAcceptDiscard = false;
            this.dpFallbakcMgt.LabelText = "";
            this.dpFallbakcMgt.LabelWidth = 225F;
            this.dpFallbakcMgt.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMM.ET" +
    "HERNET|PRM#D_FALLBACK_MGT";
            this.dpFallbakcMgt.LinkedParameterName = "D_FALLBACK_MGT";
            this.dpFallbakcMgt.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DiagnosticParameter;
            this.dpFallbakcMgt.MaxValue = "";
            this.dpFallbakcMgt.MinValue = "";
            this.dpFallbakcMgt.Name = "dpFallbakcMgt";
            this.dpFallbakcMgt.ShowParameter = true;
            this.dpFallbakcMgt.Unit = "";
            this.dpFallbakcMgt.Value = "";
            this.dpFallbakcMgt.ValueControlEnabled = false;
            this.dpFallbakcMgt.ValueControlReadOly = true;
            this.dpFallbakcMgt.ValueControlType = DtmCommonShared.Common.ValueControlType.LabelControl;
            this.dpFallbakcMgt.ValueControlWidth = 175F;
            this.dpFallbakcMgt.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpFallbakcMgt.VisibleEx = true;
            this.dpFallbakcMgt.Warning = ((short)(0));
            this.dpFallbakcMgt.WTooltipText = "";
            // 
            // dpProtocol
            // 
            this.dpProtocol.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpProtocol.CreatedDynamically = false;
            this.dpProtocol.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpProtocol.EnumItems")));
            this.dpProtocol.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpProtocol, "dpProtocol");
            this.dpProtocol.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpProtocol.GroupName = null;
            this.dpProtocol.IsAcceptDiscard = false;
            this.dpProtocol.LabelText = "";
            this.dpProtocol.LabelWidth = 225F;
            this.dpProtocol.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIG" +
    "URATION|PRM#D529";
            this.dpProtocol.LinkedParameterName = "D529";
            this.dpProtocol.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DiagnosticParameter;
            this.dpProtocol.MaxValue = "";
            this.dpProtocol.MinValue = "";
            this.dpProtocol.Name = "dpProtocol";
            this.dpProtocol.ShowParameter = true;
            this.dpProtocol.Unit = "";
            this.dpProtocol.Value = "";
            this.dpProtocol.ValueControlEnabled = false;
            this.dpProtocol.ValueControlReadOly = true;
            this.dpProtocol.ValueControlType = DtmCommonShared.Common.ValueControlType.LabelControl;
            this.dpProtocol.ValueControlWidth = 175F;
            this.dpProtocol.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpProtocol.VisibleEx = true;
            this.dpProtocol.Warning = ((short)(0));
            this.dpProtocol.WTooltipText = "";
            // 
            // ProtocolSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.dpFallbakcMgt);
            this.Controls.Add(this.dpProtocol);
            this.Controls.Add(this.dpUnitId);
            this.Name = "ProtocolSettings";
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
            this.ResumeLayout(false);

        }

        DtmCommonPanels.Common.DtmParameterUserControl dpUnitId;
        DtmCommonPanels.Common.DtmParameterUserControl dpFallbakcMgt;
        DtmCommonPanels.Common.DtmParameterUserControl dpProtocol;
    }
}
