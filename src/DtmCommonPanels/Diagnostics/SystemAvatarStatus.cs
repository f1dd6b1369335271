/*
 * Lays out one parameter control that shows the linked D_SystemStatus identification parameter as
 * a combo box. The control is centred by a 3x3 table whose middle cell is fixed at 600 by 190
 * pixels, while the outer rows and columns split the remaining space 50/50.
 */
namespace DtmCommonPanels.Diagnostics
{
    using DtmCommonPanels.Common;
    using DtmCommonShared.Common;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class SystemAvatarStatus : DtmCommonPanel
    {
        private IContainer components;
        private DtmParameterUserControl dp_SystemStatus;
        private TableLayoutPanel tableLayoutPanel;
        private Panel panel;

        public SystemAvatarStatus()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SystemAvatarStatus));
            this.tableLayoutPanel = new TableLayoutPanel();
            this.panel = new Panel();
            this.dp_SystemStatus = new DtmParameterUserControl();
            this.tableLayoutPanel.SuspendLayout();
            this.panel.SuspendLayout();
            base.SuspendLayout();
            this.tableLayoutPanel.ColumnCount = 3;
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 600f));
            this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel.Controls.Add(this.panel, 1, 1);
            this.tableLayoutPanel.Dock = DockStyle.Fill;
            this.tableLayoutPanel.Location = new Point(0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.RowCount = 3;
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 190f));
            this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            this.tableLayoutPanel.Size = new Size(0x270, 200);
            this.tableLayoutPanel.TabIndex = 6;
            this.panel.Controls.Add(this.dp_SystemStatus);
            this.panel.Location = new Point(12, 5);
            this.panel.Margin = new Padding(0);
            this.panel.Name = "panel";
            this.panel.Size = new Size(0x249, 190);
            this.panel.TabIndex = 6;
            this.dp_SystemStatus.BackColor = Color.FromArgb(0xf7, 0xf7, 0xf7);
            this.dp_SystemStatus.CreatedDynamically = false;
            this.dp_SystemStatus.EnumItems = (System.Collections.ObjectModel.Collection<string>) resources.GetObject("dp_SystemStatus.EnumItems");
            this.dp_SystemStatus.ExcludeSpecialChars = false;
            this.dp_SystemStatus.Font = new Font("Arial", 12f, FontStyle.Regular, GraphicsUnit.Pixel);
            this.dp_SystemStatus.ForeColor = Color.FromArgb(0x62, 100, 0x69);
            this.dp_SystemStatus.GroupName = null;
            this.dp_SystemStatus.HideModifySymbol = true;
            this.dp_SystemStatus.IsAcceptDiscard = false;
            this.dp_SystemStatus.LabelText = "";
            this.dp_SystemStatus.LabelWidth = 225f;
            this.dp_SystemStatus.LinkedParameterFullPath = @"ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#STATUS|PRM#D_SystemStatus";
            this.dp_SystemStatus.LinkedParameterName = "D_SystemStatus";
            this.dp_SystemStatus.LinkParameterType = LinkParameterType.IdentificationParameter;
            this.dp_SystemStatus.Location = new Point(0x30, 14);
            this.dp_SystemStatus.MaxValue = "";
            this.dp_SystemStatus.MinValue = "";
            this.dp_SystemStatus.Name = "dp_SystemStatus";
            this.dp_SystemStatus.ShowParameter = true;
            this.dp_SystemStatus.Size = new Size(490, 0x1f);
            this.dp_SystemStatus.TabIndex = 1;
            this.dp_SystemStatus.Unit = "";
            this.dp_SystemStatus.Value = "";
            this.dp_SystemStatus.ValueControlEnabled = true;
            this.dp_SystemStatus.ValueControlType = ValueControlType.ComboBox;
            this.dp_SystemStatus.ValueControlWidth = 200f;
            this.dp_SystemStatus.ValueLabelContentAlignment = ContentAlignment.MiddleLeft;
            this.dp_SystemStatus.VisibleEx = true;
            this.dp_SystemStatus.Warning = 0;
            this.dp_SystemStatus.WTooltipText = "";
            base.AutoScaleMode = AutoScaleMode.Inherit;
            this.BackColor = Color.FromArgb(0xf7, 0xf7, 0xf7);
            base.Controls.Add(this.tableLayoutPanel);
            this.Font = new Font("Microsoft Sans Serif", 8.25f);
            this.Name = "SystemAvatarStatus";
            base.PSBackColor.AttributeName = "";
            base.PSBackColor.AttributeType = "";
            base.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            base.PSVisible.AttributeName = "";
            base.PSVisible.AttributeType = "";
            base.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            base.PSWidgetIdentifer.AttributeName = "";
            base.PSWidgetIdentifer.AttributeType = "";
            base.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            base.Size = new Size(0x270, 200);
            this.tableLayoutPanel.ResumeLayout(false);
            this.panel.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
