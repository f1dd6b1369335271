/*
 * Shows a panel of five parameter rows in a flow layout, each linked by its full path to a device
 * parameter. The panel is enabled only while modification is allowed and test mode is off. Both
 * setters first move the call onto the UI thread with Invoke, then update the base state and
 * recompute Enabled.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DtmCommonPanels.Ethernet
{
    public partial class LogicControllerSettings : Common.DtmCommonPanel
    {
        public LogicControllerSettings()
        {
            InitializeComponent();
            // Turns on the base panel's tooltip flag after the child controls have been created.
            isTooltipNeeded = true;
        }

        public override void SetAllowModificationValue(bool allowModification)
        {
            // A call from a non-UI thread is re-run on the UI thread and then returns, so base
            // state and Enabled change only on that thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => SetAllowModificationValue(allowModification)));
                return;
            }

            base.SetAllowModificationValue(allowModification);
            // Both flags decide Enabled. For example, allowModification true with test mode active
            // still disables the panel.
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
            // Uses the same formula as the modification setter, so the result does not depend on
            // which setter ran last.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogicControllerSettings));
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.dpComLossTo = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpDegradedMode = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl2 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl1 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpMasterIpAddress = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.dpComLossTo);
            this.flowLayoutPanel1.Controls.Add(this.dtmParameterUserControl2);
            this.flowLayoutPanel1.Controls.Add(this.dpDegradedMode);
            this.flowLayoutPanel1.Controls.Add(this.dtmParameterUserControl1);
            this.flowLayoutPanel1.Controls.Add(this.dpMasterIpAddress);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // dpComLossTo
            // 
            this.dpComLossTo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpComLossTo.CreatedDynamically = false;
            this.dpComLossTo.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpComLossTo.EnumItems")));
            this.dpComLossTo.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpComLossTo, "dpComLossTo");
            this.dpComLossTo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpComLossTo.GroupName = null;
            this.dpComLossTo.IsAcceptDiscard = false;
            this.dpComLossTo.LabelText = "Communication Loss Timeout:";
            this.dpComLossTo.LabelWidth = 230F;
            this.dpComLossTo.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMM.MO" +
    "DBUS|PRM#D694";
            this.dpComLossTo.LinkedParameterName = "D694";
            this.dpComLossTo.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DiagnosticParameter;
            this.dpComLossTo.MaxValue = null;
            this.dpComLossTo.MinValue = null;
            this.dpComLossTo.Name = "dpComLossTo";
            this.dpComLossTo.ShowParameter = true;
            this.dpComLossTo.Unit = "";
            this.dpComLossTo.Value = "0";
            this.dpComLossTo.ValueControlEnabled = true;
            this.dpComLossTo.ValueControlType = DtmCommonShared.Common.ValueControlType.MaskedTextBox;
            this.dpComLossTo.ValueControlWidth = 175F;
            this.dpComLossTo.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpComLossTo.VisibleEx = true;
            this.dpComLossTo.Warning = ((short)(0));
            this.dpComLossTo.WTooltipText = "";
            // 
            // dpDegradedMode
            // 
            this.dpDegradedMode.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpDegradedMode.CreatedDynamically = false;
            this.dpDegradedMode.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpDegradedMode.EnumItems")));
            this.dpDegradedMode.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpDegradedMode, "dpDegradedMode");
            this.dpDegradedMode.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpDegradedMode.GroupName = null;
            this.dpDegradedMode.IsAcceptDiscard = false;
            this.dpDegradedMode.LabelText = "Degraded Mode Auto-Reset Enable:";
            this.dpDegradedMode.LabelWidth = 230F;
            this.dpDegradedMode.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGU" +
    "RATION|PRM#D1009";
            this.dpDegradedMode.LinkedParameterName = "D1009";
            this.dpDegradedMode.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DiagnosticParameter;
            this.dpDegradedMode.MaxValue = "";
            this.dpDegradedMode.MinValue = "";
            this.dpDegradedMode.Name = "dpDegradedMode";
            this.dpDegradedMode.ShowParameter = true;
            this.dpDegradedMode.Unit = "";
            this.dpDegradedMode.Value = "";
            this.dpDegradedMode.ValueControlEnabled = true;
            this.dpDegradedMode.ValueControlType = DtmCommonShared.Common.ValueControlType.ComboBox;
            this.dpDegradedMode.ValueControlWidth = 175F;
            this.dpDegradedMode.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpDegradedMode.VisibleEx = true;
            this.dpDegradedMode.Warning = ((short)(0));
            this.dpDegradedMode.WTooltipText = "";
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
            this.dtmParameterUserControl2.IsAcceptDiscard = false;
            this.dtmParameterUserControl2.LabelText = "Enable Modbus Master:";
            this.dtmParameterUserControl2.LabelWidth = 230F;
            this.dtmParameterUserControl2.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMM.MO" +
    "DBUS|PRM#D1031";
            this.dtmParameterUserControl2.LinkedParameterName = "D1031";
            this.dtmParameterUserControl2.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DiagnosticParameter;
            this.dtmParameterUserControl2.MaxValue = "";
            this.dtmParameterUserControl2.MinValue = "";
            this.dtmParameterUserControl2.Name = "dtmParameterUserControl2";
            this.dtmParameterUserControl2.ShowParameter = true;
            this.dtmParameterUserControl2.Unit = "";
            this.dtmParameterUserControl2.Value = "";
            this.dtmParameterUserControl2.ValueControlEnabled = true;
            this.dtmParameterUserControl2.ValueControlType = DtmCommonShared.Common.ValueControlType.ComboBox;
            this.dtmParameterUserControl2.ValueControlWidth = 175F;
            this.dtmParameterUserControl2.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl2.VisibleEx = true;
            this.dtmParameterUserControl2.Warning = ((short)(0));
            this.dtmParameterUserControl2.WTooltipText = "";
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
            this.dtmParameterUserControl1.IsAcceptDiscard = false;
            this.dtmParameterUserControl1.LabelText = "Modbus Master Port:";
            this.dtmParameterUserControl1.LabelWidth = 230F;
            this.dtmParameterUserControl1.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMM.MO" +
    "DBUS|PRM#D1030";
            this.dtmParameterUserControl1.LinkedParameterName = "D1030";
            this.dtmParameterUserControl1.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DiagnosticParameter;
            this.dtmParameterUserControl1.MaxValue = null;
            this.dtmParameterUserControl1.MinValue = null;
            this.dtmParameterUserControl1.Name = "dtmParameterUserControl1";
            this.dtmParameterUserControl1.ShowParameter = true;
            this.dtmParameterUserControl1.Unit = "";
            this.dtmParameterUserControl1.Value = "0";
            this.dtmParameterUserControl1.ValueControlEnabled = true;
            this.dtmParameterUserControl1.ValueControlType = DtmCommonShared.Common.ValueControlType.MaskedTextBox;
            this.dtmParameterUserControl1.ValueControlWidth = 175F;
            this.dtmParameterUserControl1.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl1.VisibleEx = true;
            this.dtmParameterUserControl1.Warning = ((short)(0));
            this.dtmParameterUserControl1.WTooltipText = "";
            // 
            // dpMasterIpAddress
            // 
            this.dpMasterIpAddress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpMasterIpAddress.CreatedDynamically = false;
            this.dpMasterIpAddress.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpMasterIpAddress.EnumItems")));
            this.dpMasterIpAddress.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpMasterIpAddress, "dpMasterIpAddress");
            this.dpMasterIpAddress.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpMasterIpAddress.GroupName = null;
            this.dpMasterIpAddress.IsAcceptDiscard = false;
            this.dpMasterIpAddress.LabelText = "Master (PLC) IP Address:";
            this.dpMasterIpAddress.LabelWidth = 230F;
            this.dpMasterIpAddress.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#COMM.MO" +
    "DBUS|PRM#D502";
            this.dpMasterIpAddress.LinkedParameterName = "D502";
            this.dpMasterIpAddress.LinkParameterType = DtmCommonShared.Common.LinkParameterType.DiagnosticParameter;
            this.dpMasterIpAddress.MaxValue = "";
            this.dpMasterIpAddress.MinValue = "";
            this.dpMasterIpAddress.Name = "dpMasterIpAddress";
            this.dpMasterIpAddress.ShowParameter = true;
            this.dpMasterIpAddress.Unit = "";
            this.dpMasterIpAddress.Value = "...";
            this.dpMasterIpAddress.ValueControlEnabled = true;
            this.dpMasterIpAddress.ValueControlType = DtmCommonShared.Common.ValueControlType.IpAddressControl;
            this.dpMasterIpAddress.ValueControlWidth = 175F;
            this.dpMasterIpAddress.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dpMasterIpAddress.VisibleEx = true;
            this.dpMasterIpAddress.Warning = ((short)(0));
            this.dpMasterIpAddress.WTooltipText = "";
            // 
            // LogicControllerSettings
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "LogicControllerSettings";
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
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private FlowLayoutPanel flowLayoutPanel1;
        private Common.DtmParameterUserControl dpComLossTo;
        private Common.DtmParameterUserControl dtmParameterUserControl2;
        private Common.DtmParameterUserControl dpDegradedMode;
        private Common.DtmParameterUserControl dtmParameterUserControl1;
        private Common.DtmParameterUserControl dpMasterIpAddress;
    }
}
