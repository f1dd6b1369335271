/*
 * Shows a status panel with five parameter display controls and one test-command button.
 * BuildLayout reads a status object from the presenter and links each control to a parameter path
 * whose code matches. It then reads the current test-command state into testCommandStatus. SetInfo
 * updates that state later, when a "testCmdSts" value arrives. The button's label and the command
 * it sends both depend on that state. The button is enabled only while the panel is online and
 * modification is allowed.
 */
using DtmCommonPanels.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using System.ComponentModel;
using System.Windows.Forms;

namespace DtmCommonPanels.Diagnostics
{
    /// <summary>
    /// 断路器状态子面板
    /// </summary>
    public class PowerDeviceStatus : DtmCommonPanel
    {
        /// <summary>
        /// 测试命令执行状态
        /// </summary>
        private bool testCommandStatus = false;

        /// <summary>
        /// Holds designer components and is disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Each of the five parameter controls gets its path and name from UpdateStatusInfo, but
        /// only when a matching parameter code is found; otherwise it keeps its designer values.
        /// </summary>
        private DtmCommonPanels.Common.DtmParameterUserControl dpReference;
        private DtmCommonPanels.Common.DtmParameterUserControl dpDeviceStatus;
        private DtmCommonPanels.Common.DtmParameterUserControl dpUpstreamVoltage;
        private System.Windows.Forms.Button btnTestCommnad;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private System.Windows.Forms.Label label1;
        private DtmCommonPanels.Common.DtmParameterUserControl dp_rms;
        private DtmCommonPanels.Common.DtmParameterUserControl dp_NameTag;

        /// <summary>
        /// 构造器
        /// </summary>
        public PowerDeviceStatus()
        {
            InitializeComponent();
        }
        public override void BuildLayout(string context)
        {
            // The status object is applied to the controls before base.BuildLayout runs.
            object statusInfo = hmiPresenter.GetInfo("GET_STATUS_INFO");
            //更新状态信息
            UpdateStatusInfo(statusInfo);
            base.BuildLayout(context);
            // The hard cast requires the presenter to return a boxed bool for this key.
            testCommandStatus = (bool)hmiPresenter.GetInfo("TestCommandStatus");
            // True shows Title_Open, which matches the "OPEN" command the click handler sends for
            // the same state.
            btnTestCommnad.Text = testCommandStatus ? DtmCommonPanels.Properties.Resources.Title_Open : DtmCommonPanels.Properties.Resources.Title_Close;
        }

        public override void SetAllowModificationValue(bool allowModification)
        {
            base.SetAllowModificationValue(allowModification);

            // Re-evaluates the button, because its enabled state depends on AllowModification.
            UpdateButtonState();
        }

        public override void SynchronizedStateChanged(bool online)
        {
            base.SynchronizedStateChanged(online);
            // Re-evaluates the button, because its enabled state also depends on the online flag.
            UpdateButtonState();
        }

        /// <summary>
        /// 注入信息
        /// </summary>
        /// <param name="infoId">信息ID</param>
        /// <param name="newValue">值</param>
        public override void SetInfo(string infoId, object newValue)
        {
            base.SetInfo(infoId, newValue);
            // On a non-UI thread, the call is re-posted asynchronously to the UI thread and this
            // call returns at once.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetInfo(infoId, newValue)));
                return;
            }
            // If the window handle does not exist yet, the value is not stored here.
            if (IsHandleCreated)
            {
                // Only a "testCmdSts" key carrying a bool is handled; any other key or value type
                // is left to the base class.
                if (!"testCmdSts".Equals(infoId) || !(newValue is bool))
                {
                    return;
                }
                testCommandStatus = (bool)newValue;
                btnTestCommnad.Text = testCommandStatus ? DtmCommonPanels.Properties.Resources.Title_Open : DtmCommonPanels.Properties.Resources.Title_Close;
            }
        }

        public override void SetControlValue(ParameterControlInfo controlInfo)
        {
            base.SetControlValue(controlInfo);
        }

        /// <summary>
        /// 更新按钮的状态
        /// </summary>
        private void UpdateButtonState()
        {
            // Marshals to the UI thread so the button can be touched safely from a background
            // callback.
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => UpdateButtonState()));
                return;
            }

            // For example, online but with modification disallowed gives false, so the button is
            // disabled.
            btnTestCommnad.Enabled = isOnline && AllowModification;
        }

        /// <summary>
        ///  更新状态信息
        /// </summary>
        /// <param name="statusInfo">状态信息</param>
        private void UpdateStatusInfo(object statusInfo)
        {
            // Any object that is not a DiagDeviceStatus, including null, leaves every control
            // unchanged.
            var devicePscbStatus = statusInfo as DiagDeviceStatus;
            if (devicePscbStatus == null)
            {
                return;
            }
            var referenceStatusInfo = devicePscbStatus.ParameterControlInfos.Find(param => param.ParameterCode == "D11");
            if (referenceStatusInfo != null)
            {
                dpReference.LinkedParameterFullPath = referenceStatusInfo.FullPath;
                dpReference.LinkedParameterName = referenceStatusInfo.Id;
                dpReference.LinkParameterType = LinkParameterType.ParameterFullPath;
            }

            var deviceStatus = devicePscbStatus.ParameterControlInfos.Find(param => param.ParameterCode == "D833");
            if (deviceStatus != null)
            {
                dpDeviceStatus.LinkedParameterFullPath = deviceStatus.FullPath;
                dpDeviceStatus.LinkedParameterName = deviceStatus.Id;
                dpDeviceStatus.LinkParameterType = LinkParameterType.ParameterFullPath;
            }

            // The upstream-voltage, RMS and name-tag controls follow the same lookup-and-link
            // pattern; each is skipped independently when its code is absent.
            var deviceUpstreamVoltageStatus = devicePscbStatus.ParameterControlInfos.Find(param => param.ParameterCode == "D_UpstreamVoltage");
            if (deviceUpstreamVoltageStatus != null)
            {
                dpUpstreamVoltage.LinkedParameterFullPath = deviceUpstreamVoltageStatus.FullPath;
                dpUpstreamVoltage.LinkedParameterName = deviceUpstreamVoltageStatus.Id;
                dpUpstreamVoltage.LinkParameterType = LinkParameterType.ParameterFullPath;
            }

            var deviceRmsStatus = devicePscbStatus.ParameterControlInfos.Find(param => param.ParameterCode == "D846");
            if (deviceRmsStatus != null)
            {
                dp_rms.LinkedParameterFullPath = deviceRmsStatus.FullPath;
                dp_rms.LinkedParameterName = deviceRmsStatus.Id;
                dp_rms.LinkParameterType = LinkParameterType.ParameterFullPath;
            }

            var deviceNameTag = devicePscbStatus.ParameterControlInfos.Find(param => param.ParameterCode == "D498");
            if (deviceNameTag != null)
            {
                dp_NameTag.LinkedParameterFullPath = deviceNameTag.FullPath;
                dp_NameTag.LinkedParameterName = deviceNameTag.Id;
                dp_NameTag.LinkParameterType = LinkParameterType.ParameterFullPath;
            }
        }

        private void btnTestCommnad_Click(object sender, System.EventArgs e)
        {
            // Without a presenter, the command cannot be sent, so the click does nothing.
            if (hmiPresenter == null)
            {
                return;
            }
            //发送客户端唯一标识
            var clientOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

            // The command is fire-and-forget here; testCommandStatus changes only when SetInfo
            // later receives "testCmdSts".
            hmiPresenter.ExecuteService(new ExecuteServiceArgs()
            {
                ServiceId = "TestCommandService",
                OwnerId = clientOwnerId,
                Command = testCommandStatus ? "OPEN" : "CLOSE",
                CommandType = CommandType.Inspect
            });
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
        /// Builds the layout: all five parameter controls show their values as labels inside
        /// panel2, which sits in cell (1,1) of the table layout. dpReference starts with the name
        /// "D11"; the others start empty.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PowerDeviceStatus));
            this.dpReference = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpDeviceStatus = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dpUpstreamVoltage = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.btnTestCommnad = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dp_NameTag = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dp_rms = new DtmCommonPanels.Common.DtmParameterUserControl();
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
            this.dpReference.LabelWidth = 250F;
            this.dpReference.LinkedParameterFullPath = "";
            this.dpReference.LinkedParameterName = "D11";
            this.dpReference.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ParameterFullPath;
            this.dpReference.MaxValue = "";
            this.dpReference.MinValue = "";
            this.dpReference.Name = "dpReference";
            this.dpReference.ShowParameter = true;
            this.dpReference.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpReference.Unit = "";
            this.dpReference.Value = "";
            this.dpReference.ValueControlEnabled = true;
            this.dpReference.ValueControlType = DtmCommonShared.Common.ValueControlType.Label;
            this.dpReference.ValueControlWidth = 150F;
            this.dpReference.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpReference.VisibleEx = true;
            this.dpReference.Warning = 0;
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
            this.dpDeviceStatus.LabelWidth = 250F;
            this.dpDeviceStatus.LinkedParameterFullPath = "";
            this.dpDeviceStatus.LinkedParameterName = "";
            this.dpDeviceStatus.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ParameterFullPath;
            this.dpDeviceStatus.MaxValue = "";
            this.dpDeviceStatus.MinValue = "";
            this.dpDeviceStatus.Name = "dpDeviceStatus";
            this.dpDeviceStatus.ShowParameter = true;
            this.dpDeviceStatus.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpDeviceStatus.Unit = "";
            this.dpDeviceStatus.Value = "";
            this.dpDeviceStatus.ValueControlEnabled = true;
            this.dpDeviceStatus.ValueControlType = DtmCommonShared.Common.ValueControlType.Label;
            this.dpDeviceStatus.ValueControlWidth = 150F;
            this.dpDeviceStatus.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpDeviceStatus.VisibleEx = true;
            this.dpDeviceStatus.Warning = 0;
            this.dpDeviceStatus.WTooltipText = "";
            // 
            // dpUpstreamVoltage
            // 
            this.dpUpstreamVoltage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dpUpstreamVoltage.CreatedDynamically = false;
            this.dpUpstreamVoltage.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dpUpstreamVoltage.EnumItems")));
            this.dpUpstreamVoltage.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dpUpstreamVoltage, "dpUpstreamVoltage");
            this.dpUpstreamVoltage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dpUpstreamVoltage.GroupName = null;
            this.dpUpstreamVoltage.HideModifySymbol = true;
            this.dpUpstreamVoltage.IsAcceptDiscard = false;
            this.dpUpstreamVoltage.LabelText = "";
            this.dpUpstreamVoltage.LabelWidth = 250F;
            this.dpUpstreamVoltage.LinkedParameterFullPath = "";
            this.dpUpstreamVoltage.LinkedParameterName = "";
            this.dpUpstreamVoltage.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ParameterFullPath;
            this.dpUpstreamVoltage.MaxValue = "";
            this.dpUpstreamVoltage.MinValue = "";
            this.dpUpstreamVoltage.Name = "dpUpstreamVoltage";
            this.dpUpstreamVoltage.ShowParameter = true;
            this.dpUpstreamVoltage.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpUpstreamVoltage.Unit = "";
            this.dpUpstreamVoltage.Value = "";
            this.dpUpstreamVoltage.ValueControlEnabled = true;
            this.dpUpstreamVoltage.ValueControlType = DtmCommonShared.Common.ValueControlType.Label;
            this.dpUpstreamVoltage.ValueControlWidth = 150F;
            this.dpUpstreamVoltage.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dpUpstreamVoltage.VisibleEx = true;
            this.dpUpstreamVoltage.Warning = 0;
            this.dpUpstreamVoltage.WTooltipText = "";
            // 
            // btnTestCommnad
            // 
            resources.ApplyResources(this.btnTestCommnad, "btnTestCommnad");
            this.btnTestCommnad.Name = "btnTestCommnad";
            this.btnTestCommnad.UseVisualStyleBackColor = true;
            this.btnTestCommnad.Click += new System.EventHandler(this.btnTestCommnad_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dp_NameTag);
            this.panel2.Controls.Add(this.dp_rms);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.btnTestCommnad);
            this.panel2.Controls.Add(this.dpReference);
            this.panel2.Controls.Add(this.dpDeviceStatus);
            this.panel2.Controls.Add(this.dpUpstreamVoltage);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // dp_NameTag
            // 
            this.dp_NameTag.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dp_NameTag.CreatedDynamically = false;
            this.dp_NameTag.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dp_NameTag.EnumItems")));
            this.dp_NameTag.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dp_NameTag, "dp_NameTag");
            this.dp_NameTag.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dp_NameTag.GroupName = null;
            this.dp_NameTag.HideModifySymbol = true;
            this.dp_NameTag.IsAcceptDiscard = false;
            this.dp_NameTag.LabelText = "";
            this.dp_NameTag.LabelWidth = 250F;
            this.dp_NameTag.LinkedParameterFullPath = "";
            this.dp_NameTag.LinkedParameterName = "";
            this.dp_NameTag.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ParameterFullPath;
            this.dp_NameTag.MaxValue = "";
            this.dp_NameTag.MinValue = "";
            this.dp_NameTag.Name = "dp_NameTag";
            this.dp_NameTag.ShowParameter = true;
            this.dp_NameTag.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dp_NameTag.Unit = "";
            this.dp_NameTag.Value = "";
            this.dp_NameTag.ValueControlEnabled = true;
            this.dp_NameTag.ValueControlType = DtmCommonShared.Common.ValueControlType.Label;
            this.dp_NameTag.ValueControlWidth = 150F;
            this.dp_NameTag.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dp_NameTag.VisibleEx = true;
            this.dp_NameTag.Warning = 0;
            this.dp_NameTag.WTooltipText = "";
            // 
            // dp_rms
            // 
            this.dp_rms.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dp_rms.CreatedDynamically = false;
            this.dp_rms.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dp_rms.EnumItems")));
            this.dp_rms.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dp_rms, "dp_rms");
            this.dp_rms.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dp_rms.GroupName = null;
            this.dp_rms.HideModifySymbol = true;
            this.dp_rms.IsAcceptDiscard = false;
            this.dp_rms.LabelText = "";
            this.dp_rms.LabelWidth = 250F;
            this.dp_rms.LinkedParameterFullPath = "";
            this.dp_rms.LinkedParameterName = "";
            this.dp_rms.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ParameterFullPath;
            this.dp_rms.MaxValue = "";
            this.dp_rms.MinValue = "";
            this.dp_rms.Name = "dp_rms";
            this.dp_rms.ShowParameter = true;
            this.dp_rms.TitleLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dp_rms.Unit = "";
            this.dp_rms.Value = "";
            this.dp_rms.ValueControlEnabled = true;
            this.dp_rms.ValueControlType = DtmCommonShared.Common.ValueControlType.Label;
            this.dp_rms.ValueControlWidth = 150F;
            this.dp_rms.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.dp_rms.VisibleEx = true;
            this.dp_rms.Warning = 0;
            this.dp_rms.WTooltipText = "";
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
            // PowerDeviceStatus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "PowerDeviceStatus";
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
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
