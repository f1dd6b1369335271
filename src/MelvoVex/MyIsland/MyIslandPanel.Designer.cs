using GarneVik.CustomControls;

namespace MelvoVex.MyIsland
{
    partial class MyIslandPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyIslandPanel));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label1 = new System.Windows.Forms.Label();
            this.pnlBOM = new GarneVik.CustomControls.PanelWithBorder();
            this.billOfMaterialGridView = new System.Windows.Forms.DataGridView();
            this.positionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.designationColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.referenceColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel5 = new GarneVik.CustomControls.PanelWithBorder();
            this.label9 = new System.Windows.Forms.Label();
            this.pnlPhysicalView = new GarneVik.CustomControls.PanelWithBorder();
            this.panelWithBorder1 = new GarneVik.CustomControls.PanelWithBorder();
            this.flpnl_PhysicalView = new System.Windows.Forms.FlowLayoutPanel();
            this.panel3 = new GarneVik.CustomControls.PanelWithBorder();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlCharacteristics = new GarneVik.CustomControls.PanelWithBorder();
            this.panel1 = new GarneVik.CustomControls.PanelWithBorder();
            this.label8 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.dtmParameterUserControl12 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl11 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.lblAvailableSpace = new System.Windows.Forms.Label();
            this.dtmParameterUserControl10 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl7 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl9 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl8 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl6 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl4 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.progressAvailableState = new System.Windows.Forms.ProgressBar();
            this.dtmParameterUserControl5 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl1 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl2 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.dtmParameterUserControl3 = new DtmCommonPanels.Common.DtmParameterUserControl();
            this.lblHeatDissipation = new System.Windows.Forms.Label();
            this.lblWeight = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.lblMaxWidth = new System.Windows.Forms.Label();
            this.pnlHeader1 = new GarneVik.CustomControls.PanelWithBorder();
            this.label3 = new System.Windows.Forms.Label();
            this.pnlBOM.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.billOfMaterialGridView)).BeginInit();
            this.panel5.SuspendLayout();
            this.pnlPhysicalView.SuspendLayout();
            this.panelWithBorder1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.pnlCharacteristics.SuspendLayout();
            this.panel1.SuspendLayout();
            this.pnlHeader1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Name = "label1";
            // 
            // pnlBOM
            // 
            resources.ApplyResources(this.pnlBOM, "pnlBOM");
            this.pnlBOM.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.pnlBOM.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.pnlBOM.Controls.Add(this.billOfMaterialGridView);
            this.pnlBOM.Controls.Add(this.panel5);
            this.pnlBOM.Name = "pnlBOM";
            // 
            // billOfMaterialGridView
            // 
            this.billOfMaterialGridView.AllowUserToAddRows = false;
            this.billOfMaterialGridView.AllowUserToDeleteRows = false;
            this.billOfMaterialGridView.AllowUserToResizeRows = false;
            this.billOfMaterialGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.billOfMaterialGridView.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.billOfMaterialGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.billOfMaterialGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.Raised;
            this.billOfMaterialGridView.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(2);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.billOfMaterialGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.billOfMaterialGridView, "billOfMaterialGridView");
            this.billOfMaterialGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.billOfMaterialGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.positionColumn,
            this.designationColumn,
            this.nameColumn,
            this.referenceColumn});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.billOfMaterialGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.billOfMaterialGridView.EnableHeadersVisualStyles = false;
            this.billOfMaterialGridView.MultiSelect = false;
            this.billOfMaterialGridView.Name = "billOfMaterialGridView";
            this.billOfMaterialGridView.ReadOnly = true;
            this.billOfMaterialGridView.RowHeadersVisible = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            this.billOfMaterialGridView.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.billOfMaterialGridView.RowTemplate.Height = 24;
            this.billOfMaterialGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.billOfMaterialGridView.ShowCellErrors = false;
            this.billOfMaterialGridView.ShowCellToolTips = false;
            this.billOfMaterialGridView.ShowEditingIcon = false;
            this.billOfMaterialGridView.ShowRowErrors = false;
            // 
            // positionColumn
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.positionColumn.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.positionColumn, "positionColumn");
            this.positionColumn.Name = "positionColumn";
            this.positionColumn.ReadOnly = true;
            // 
            // designationColumn
            // 
            resources.ApplyResources(this.designationColumn, "designationColumn");
            this.designationColumn.Name = "designationColumn";
            this.designationColumn.ReadOnly = true;
            // 
            // nameColumn
            // 
            resources.ApplyResources(this.nameColumn, "nameColumn");
            this.nameColumn.Name = "nameColumn";
            this.nameColumn.ReadOnly = true;
            // 
            // referenceColumn
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.referenceColumn.DefaultCellStyle = dataGridViewCellStyle5;
            resources.ApplyResources(this.referenceColumn, "referenceColumn");
            this.referenceColumn.Name = "referenceColumn";
            this.referenceColumn.ReadOnly = true;
            // 
            // panel5
            // 
            this.panel5.BackColor = System.Drawing.Color.White;
            this.panel5.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panel5.BorderSides = System.Windows.Forms.Border3DSide.Middle;
            this.panel5.Controls.Add(this.label9);
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.panel5.Name = "panel5";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.label9.Name = "label9";
            // 
            // pnlPhysicalView
            // 
            resources.ApplyResources(this.pnlPhysicalView, "pnlPhysicalView");
            this.pnlPhysicalView.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.pnlPhysicalView.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.pnlPhysicalView.Controls.Add(this.panelWithBorder1);
            this.pnlPhysicalView.Controls.Add(this.panel3);
            this.pnlPhysicalView.Name = "pnlPhysicalView";
            // 
            // panelWithBorder1
            // 
            this.panelWithBorder1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.panelWithBorder1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panelWithBorder1.BorderSides = System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Right | System.Windows.Forms.Border3DSide.Bottom;
            this.panelWithBorder1.Controls.Add(this.flpnl_PhysicalView);
            resources.ApplyResources(this.panelWithBorder1, "panelWithBorder1");
            this.panelWithBorder1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.panelWithBorder1.Name = "panelWithBorder1";
            // 
            // flpnl_PhysicalView
            // 
            resources.ApplyResources(this.flpnl_PhysicalView, "flpnl_PhysicalView");
            this.flpnl_PhysicalView.Name = "flpnl_PhysicalView";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.White;
            this.panel3.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panel3.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.panel3.Controls.Add(this.label2);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.panel3.Name = "panel3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.label2.Name = "label2";
            // 
            // pnlCharacteristics
            // 
            resources.ApplyResources(this.pnlCharacteristics, "pnlCharacteristics");
            this.pnlCharacteristics.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.pnlCharacteristics.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.pnlCharacteristics.Controls.Add(this.panel1);
            this.pnlCharacteristics.Controls.Add(this.pnlHeader1);
            this.pnlCharacteristics.Name = "pnlCharacteristics";
            // 
            // panel1
            // 
            this.panel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panel1.BorderSides = System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Right | System.Windows.Forms.Border3DSide.Bottom;
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label13);
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.dtmParameterUserControl12);
            this.panel1.Controls.Add(this.dtmParameterUserControl11);
            this.panel1.Controls.Add(this.lblAvailableSpace);
            this.panel1.Controls.Add(this.dtmParameterUserControl10);
            this.panel1.Controls.Add(this.dtmParameterUserControl7);
            this.panel1.Controls.Add(this.dtmParameterUserControl9);
            this.panel1.Controls.Add(this.dtmParameterUserControl8);
            this.panel1.Controls.Add(this.dtmParameterUserControl6);
            this.panel1.Controls.Add(this.dtmParameterUserControl4);
            this.panel1.Controls.Add(this.progressAvailableState);
            this.panel1.Controls.Add(this.dtmParameterUserControl5);
            this.panel1.Controls.Add(this.dtmParameterUserControl1);
            this.panel1.Controls.Add(this.dtmParameterUserControl2);
            this.panel1.Controls.Add(this.dtmParameterUserControl3);
            this.panel1.Controls.Add(this.lblHeatDissipation);
            this.panel1.Controls.Add(this.lblWeight);
            this.panel1.Controls.Add(this.lblWidth);
            this.panel1.Controls.Add(this.lblMaxWidth);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // label8
            // 
            this.label8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label13
            // 
            this.label13.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label11
            // 
            this.label11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label10
            // 
            this.label10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // label6
            // 
            this.label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // dtmParameterUserControl12
            // 
            this.dtmParameterUserControl12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl12.CreatedDynamically = false;
            this.dtmParameterUserControl12.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl12.EnumItems")));
            this.dtmParameterUserControl12.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl12, "dtmParameterUserControl12");
            this.dtmParameterUserControl12.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl12.GroupName = null;
            this.dtmParameterUserControl12.HideModifySymbol = true;
            this.dtmParameterUserControl12.IsAcceptDiscard = false;
            this.dtmParameterUserControl12.LabelText = "";
            this.dtmParameterUserControl12.LabelWidth = 225F;
            this.dtmParameterUserControl12.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGURA" +
    "TION|PRM#D762";
            this.dtmParameterUserControl12.LinkedParameterName = "D762";
            this.dtmParameterUserControl12.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ETHERNET_ADRESS;
            this.dtmParameterUserControl12.MaxValue = "";
            this.dtmParameterUserControl12.MinValue = "";
            this.dtmParameterUserControl12.Name = "dtmParameterUserControl12";
            this.dtmParameterUserControl12.ShowParameter = true;
            this.dtmParameterUserControl12.Unit = "";
            this.dtmParameterUserControl12.Value = "";
            this.dtmParameterUserControl12.ValueControlEnabled = true;
            this.dtmParameterUserControl12.ValueControlType = DtmCommonShared.Common.ValueControlType.STRING;
            this.dtmParameterUserControl12.ValueControlWidth = 140F;
            this.dtmParameterUserControl12.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl12.VisibleEx = true;
            this.dtmParameterUserControl12.Warning = ((ushort)(0));
            this.dtmParameterUserControl12.WTooltipText = "";
            // 
            // dtmParameterUserControl11
            // 
            this.dtmParameterUserControl11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl11.CreatedDynamically = false;
            this.dtmParameterUserControl11.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl11.EnumItems")));
            this.dtmParameterUserControl11.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl11, "dtmParameterUserControl11");
            this.dtmParameterUserControl11.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl11.GroupName = null;
            this.dtmParameterUserControl11.HideLongLabel = true;
            this.dtmParameterUserControl11.HideModifySymbol = true;
            this.dtmParameterUserControl11.IsAcceptDiscard = false;
            this.dtmParameterUserControl11.LabelText = "";
            this.dtmParameterUserControl11.LabelWidth = 0F;
            this.dtmParameterUserControl11.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#INFORMAT" +
    "ION|PRM#D698";
            this.dtmParameterUserControl11.LinkedParameterName = "D698";
            this.dtmParameterUserControl11.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ETHERNET_ADRESS;
            this.dtmParameterUserControl11.MaxValue = "";
            this.dtmParameterUserControl11.MinValue = "";
            this.dtmParameterUserControl11.Name = "dtmParameterUserControl11";
            this.dtmParameterUserControl11.ShowParameter = false;
            this.dtmParameterUserControl11.Unit = "";
            this.dtmParameterUserControl11.Value = "";
            this.dtmParameterUserControl11.ValueControlEnabled = true;
            this.dtmParameterUserControl11.ValueControlType = DtmCommonShared.Common.ValueControlType.LABEL;
            this.dtmParameterUserControl11.ValueControlWidth = 250F;
            this.dtmParameterUserControl11.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl11.VisibleEx = false;
            this.dtmParameterUserControl11.Warning = ((ushort)(0));
            this.dtmParameterUserControl11.WTooltipText = "";
            // 
            // lblAvailableSpace
            // 
            resources.ApplyResources(this.lblAvailableSpace, "lblAvailableSpace");
            this.lblAvailableSpace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.lblAvailableSpace.Name = "lblAvailableSpace";
            // 
            // dtmParameterUserControl10
            // 
            this.dtmParameterUserControl10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl10.CreatedDynamically = false;
            this.dtmParameterUserControl10.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl10.EnumItems")));
            this.dtmParameterUserControl10.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl10, "dtmParameterUserControl10");
            this.dtmParameterUserControl10.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl10.GroupName = null;
            this.dtmParameterUserControl10.HideLongLabel = true;
            this.dtmParameterUserControl10.HideModifySymbol = true;
            this.dtmParameterUserControl10.IsAcceptDiscard = false;
            this.dtmParameterUserControl10.LabelText = "";
            this.dtmParameterUserControl10.LabelWidth = 0F;
            this.dtmParameterUserControl10.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#INFORMAT" +
    "ION|PRM#D697";
            this.dtmParameterUserControl10.LinkedParameterName = "D697";
            this.dtmParameterUserControl10.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ETHERNET_ADRESS;
            this.dtmParameterUserControl10.MaxValue = "";
            this.dtmParameterUserControl10.MinValue = "";
            this.dtmParameterUserControl10.Name = "dtmParameterUserControl10";
            this.dtmParameterUserControl10.ShowParameter = false;
            this.dtmParameterUserControl10.Unit = "";
            this.dtmParameterUserControl10.Value = "";
            this.dtmParameterUserControl10.ValueControlEnabled = true;
            this.dtmParameterUserControl10.ValueControlType = DtmCommonShared.Common.ValueControlType.LABEL;
            this.dtmParameterUserControl10.ValueControlWidth = 250F;
            this.dtmParameterUserControl10.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl10.VisibleEx = false;
            this.dtmParameterUserControl10.Warning = ((ushort)(0));
            this.dtmParameterUserControl10.WTooltipText = "";
            // 
            // dtmParameterUserControl7
            // 
            this.dtmParameterUserControl7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl7.CreatedDynamically = false;
            this.dtmParameterUserControl7.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl7.EnumItems")));
            this.dtmParameterUserControl7.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl7, "dtmParameterUserControl7");
            this.dtmParameterUserControl7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl7.GroupName = null;
            this.dtmParameterUserControl7.HideModifySymbol = true;
            this.dtmParameterUserControl7.IsAcceptDiscard = false;
            this.dtmParameterUserControl7.LabelText = "";
            this.dtmParameterUserControl7.LabelWidth = 225F;
            this.dtmParameterUserControl7.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGURA" +
    "TION|PRM#D645";
            this.dtmParameterUserControl7.LinkedParameterName = "D645";
            this.dtmParameterUserControl7.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ETHERNET_ADRESS;
            this.dtmParameterUserControl7.MaxValue = "";
            this.dtmParameterUserControl7.MinValue = "";
            this.dtmParameterUserControl7.Name = "dtmParameterUserControl7";
            this.dtmParameterUserControl7.ShowParameter = false;
            this.dtmParameterUserControl7.Unit = "";
            this.dtmParameterUserControl7.Value = "";
            this.dtmParameterUserControl7.ValueControlEnabled = true;
            this.dtmParameterUserControl7.ValueControlType = DtmCommonShared.Common.ValueControlType.STRING;
            this.dtmParameterUserControl7.ValueControlWidth = 140F;
            this.dtmParameterUserControl7.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl7.VisibleEx = false;
            this.dtmParameterUserControl7.Warning = ((ushort)(0));
            this.dtmParameterUserControl7.WTooltipText = "";
            // 
            // dtmParameterUserControl9
            // 
            this.dtmParameterUserControl9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl9.CreatedDynamically = false;
            this.dtmParameterUserControl9.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl9.EnumItems")));
            this.dtmParameterUserControl9.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl9, "dtmParameterUserControl9");
            this.dtmParameterUserControl9.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl9.GroupName = null;
            this.dtmParameterUserControl9.HideLongLabel = true;
            this.dtmParameterUserControl9.HideModifySymbol = true;
            this.dtmParameterUserControl9.IsAcceptDiscard = false;
            this.dtmParameterUserControl9.LabelText = "";
            this.dtmParameterUserControl9.LabelWidth = 0F;
            this.dtmParameterUserControl9.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#INFORMAT" +
    "ION|PRM#D696";
            this.dtmParameterUserControl9.LinkedParameterName = "D696";
            this.dtmParameterUserControl9.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ETHERNET_ADRESS;
            this.dtmParameterUserControl9.MaxValue = "";
            this.dtmParameterUserControl9.MinValue = "";
            this.dtmParameterUserControl9.Name = "dtmParameterUserControl9";
            this.dtmParameterUserControl9.ShowParameter = false;
            this.dtmParameterUserControl9.Unit = "";
            this.dtmParameterUserControl9.Value = "";
            this.dtmParameterUserControl9.ValueControlEnabled = true;
            this.dtmParameterUserControl9.ValueControlType = DtmCommonShared.Common.ValueControlType.LABEL;
            this.dtmParameterUserControl9.ValueControlWidth = 250F;
            this.dtmParameterUserControl9.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl9.VisibleEx = false;
            this.dtmParameterUserControl9.Warning = ((ushort)(0));
            this.dtmParameterUserControl9.WTooltipText = "";
            // 
            // dtmParameterUserControl8
            // 
            this.dtmParameterUserControl8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl8.CreatedDynamically = false;
            this.dtmParameterUserControl8.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl8.EnumItems")));
            this.dtmParameterUserControl8.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl8, "dtmParameterUserControl8");
            this.dtmParameterUserControl8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl8.GroupName = null;
            this.dtmParameterUserControl8.HideLongLabel = true;
            this.dtmParameterUserControl8.HideModifySymbol = true;
            this.dtmParameterUserControl8.IsAcceptDiscard = false;
            this.dtmParameterUserControl8.LabelText = "";
            this.dtmParameterUserControl8.LabelWidth = 0F;
            this.dtmParameterUserControl8.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGURA" +
    "TION|PRM#D416";
            this.dtmParameterUserControl8.LinkedParameterName = "D416";
            this.dtmParameterUserControl8.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ETHERNET_ADRESS;
            this.dtmParameterUserControl8.MaxValue = "";
            this.dtmParameterUserControl8.MinValue = "";
            this.dtmParameterUserControl8.Name = "dtmParameterUserControl8";
            this.dtmParameterUserControl8.ShowParameter = false;
            this.dtmParameterUserControl8.Unit = "";
            this.dtmParameterUserControl8.Value = "";
            this.dtmParameterUserControl8.ValueControlEnabled = true;
            this.dtmParameterUserControl8.ValueControlType = DtmCommonShared.Common.ValueControlType.LABEL;
            this.dtmParameterUserControl8.ValueControlWidth = 250F;
            this.dtmParameterUserControl8.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl8.VisibleEx = false;
            this.dtmParameterUserControl8.Warning = ((ushort)(0));
            this.dtmParameterUserControl8.WTooltipText = "";
            // 
            // dtmParameterUserControl6
            // 
            this.dtmParameterUserControl6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl6.CreatedDynamically = false;
            this.dtmParameterUserControl6.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl6.EnumItems")));
            this.dtmParameterUserControl6.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl6, "dtmParameterUserControl6");
            this.dtmParameterUserControl6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl6.GroupName = null;
            this.dtmParameterUserControl6.HideModifySymbol = true;
            this.dtmParameterUserControl6.IsAcceptDiscard = false;
            this.dtmParameterUserControl6.LabelText = "";
            this.dtmParameterUserControl6.LabelWidth = 225F;
            this.dtmParameterUserControl6.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGURA" +
    "TION|PRM#D661";
            this.dtmParameterUserControl6.LinkedParameterName = "D661";
            this.dtmParameterUserControl6.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ETHERNET_ADRESS;
            this.dtmParameterUserControl6.MaxValue = "";
            this.dtmParameterUserControl6.MinValue = "";
            this.dtmParameterUserControl6.Name = "dtmParameterUserControl6";
            this.dtmParameterUserControl6.ShowParameter = true;
            this.dtmParameterUserControl6.Unit = "";
            this.dtmParameterUserControl6.Value = "";
            this.dtmParameterUserControl6.ValueControlEnabled = true;
            this.dtmParameterUserControl6.ValueControlType = DtmCommonShared.Common.ValueControlType.STRING;
            this.dtmParameterUserControl6.ValueControlWidth = 140F;
            this.dtmParameterUserControl6.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl6.VisibleEx = true;
            this.dtmParameterUserControl6.Warning = ((ushort)(0));
            this.dtmParameterUserControl6.WTooltipText = "";
            // 
            // dtmParameterUserControl4
            // 
            this.dtmParameterUserControl4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl4.CreatedDynamically = false;
            this.dtmParameterUserControl4.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl4.EnumItems")));
            this.dtmParameterUserControl4.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl4, "dtmParameterUserControl4");
            this.dtmParameterUserControl4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl4.GroupName = null;
            this.dtmParameterUserControl4.HideModifySymbol = true;
            this.dtmParameterUserControl4.IsAcceptDiscard = false;
            this.dtmParameterUserControl4.LabelText = "";
            this.dtmParameterUserControl4.LabelWidth = 225F;
            this.dtmParameterUserControl4.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGURA" +
    "TION|PRM#D417";
            this.dtmParameterUserControl4.LinkedParameterName = "D417";
            this.dtmParameterUserControl4.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ETHERNET_ADRESS;
            this.dtmParameterUserControl4.MaxValue = null;
            this.dtmParameterUserControl4.MinValue = null;
            this.dtmParameterUserControl4.Name = "dtmParameterUserControl4";
            this.dtmParameterUserControl4.ShowParameter = true;
            this.dtmParameterUserControl4.Unit = "";
            this.dtmParameterUserControl4.Value = "0";
            this.dtmParameterUserControl4.ValueControlEnabled = true;
            this.dtmParameterUserControl4.ValueControlType = DtmCommonShared.Common.ValueControlType.NUMERIC_UPDOWN;
            this.dtmParameterUserControl4.ValueControlWidth = 140F;
            this.dtmParameterUserControl4.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl4.VisibleEx = true;
            this.dtmParameterUserControl4.Warning = ((ushort)(0));
            this.dtmParameterUserControl4.WTooltipText = "";
            // 
            // progressAvailableState
            // 
            this.progressAvailableState.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(205)))), ((int)(((byte)(88)))));
            resources.ApplyResources(this.progressAvailableState, "progressAvailableState");
            this.progressAvailableState.Name = "progressAvailableState";
            this.progressAvailableState.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressAvailableState.Value = 100;
            // 
            // dtmParameterUserControl5
            // 
            this.dtmParameterUserControl5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl5.CreatedDynamically = false;
            this.dtmParameterUserControl5.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl5.EnumItems")));
            this.dtmParameterUserControl5.ExcludeSpecialChars = false;
            resources.ApplyResources(this.dtmParameterUserControl5, "dtmParameterUserControl5");
            this.dtmParameterUserControl5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl5.GroupName = null;
            this.dtmParameterUserControl5.HideModifySymbol = true;
            this.dtmParameterUserControl5.IsAcceptDiscard = false;
            this.dtmParameterUserControl5.LabelText = "";
            this.dtmParameterUserControl5.LabelWidth = 225F;
            this.dtmParameterUserControl5.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGURA" +
    "TION|PRM#D523";
            this.dtmParameterUserControl5.LinkedParameterName = "D523";
            this.dtmParameterUserControl5.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ETHERNET_ADRESS;
            this.dtmParameterUserControl5.MaxValue = "";
            this.dtmParameterUserControl5.MinValue = "";
            this.dtmParameterUserControl5.Name = "dtmParameterUserControl5";
            this.dtmParameterUserControl5.ShowParameter = true;
            this.dtmParameterUserControl5.Unit = "";
            this.dtmParameterUserControl5.Value = "";
            this.dtmParameterUserControl5.ValueControlEnabled = true;
            this.dtmParameterUserControl5.ValueControlType = DtmCommonShared.Common.ValueControlType.STRING;
            this.dtmParameterUserControl5.ValueControlWidth = 140F;
            this.dtmParameterUserControl5.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl5.VisibleEx = true;
            this.dtmParameterUserControl5.Warning = ((ushort)(0));
            this.dtmParameterUserControl5.WTooltipText = "";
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
            this.dtmParameterUserControl1.LabelWidth = 225F;
            this.dtmParameterUserControl1.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#CONFIGURA" +
    "TION|PRM#D414";
            this.dtmParameterUserControl1.LinkedParameterName = "D414";
            this.dtmParameterUserControl1.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ETHERNET_ADRESS;
            this.dtmParameterUserControl1.MaxValue = "";
            this.dtmParameterUserControl1.MinValue = "";
            this.dtmParameterUserControl1.Name = "dtmParameterUserControl1";
            this.dtmParameterUserControl1.ShowParameter = true;
            this.dtmParameterUserControl1.Unit = "";
            this.dtmParameterUserControl1.Value = "";
            this.dtmParameterUserControl1.ValueControlEnabled = true;
            this.dtmParameterUserControl1.ValueControlType = DtmCommonShared.Common.ValueControlType.STRING;
            this.dtmParameterUserControl1.ValueControlWidth = 140F;
            this.dtmParameterUserControl1.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl1.VisibleEx = true;
            this.dtmParameterUserControl1.Warning = ((ushort)(0));
            this.dtmParameterUserControl1.WTooltipText = "";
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
            this.dtmParameterUserControl2.LabelWidth = 225F;
            this.dtmParameterUserControl2.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#IDENTIFI" +
    "CATION|PRM#D413";
            this.dtmParameterUserControl2.LinkedParameterName = "D413";
            this.dtmParameterUserControl2.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ETHERNET_ADRESS;
            this.dtmParameterUserControl2.MaxValue = "";
            this.dtmParameterUserControl2.MinValue = "";
            this.dtmParameterUserControl2.Name = "dtmParameterUserControl2";
            this.dtmParameterUserControl2.ShowParameter = true;
            this.dtmParameterUserControl2.Unit = "";
            this.dtmParameterUserControl2.Value = "";
            this.dtmParameterUserControl2.ValueControlEnabled = true;
            this.dtmParameterUserControl2.ValueControlType = DtmCommonShared.Common.ValueControlType.SMART;
            this.dtmParameterUserControl2.ValueControlWidth = 140F;
            this.dtmParameterUserControl2.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl2.VisibleEx = true;
            this.dtmParameterUserControl2.Warning = ((ushort)(0));
            this.dtmParameterUserControl2.WTooltipText = "";
            // 
            // dtmParameterUserControl3
            // 
            this.dtmParameterUserControl3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.dtmParameterUserControl3.CreatedDynamically = false;
            this.dtmParameterUserControl3.EnumItems = ((System.Collections.ObjectModel.Collection<string>)(resources.GetObject("dtmParameterUserControl3.EnumItems")));
            this.dtmParameterUserControl3.ExcludeSpecialChars = true;
            resources.ApplyResources(this.dtmParameterUserControl3, "dtmParameterUserControl3");
            this.dtmParameterUserControl3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.dtmParameterUserControl3.GroupName = null;
            this.dtmParameterUserControl3.HideModifySymbol = true;
            this.dtmParameterUserControl3.IsAcceptDiscard = false;
            this.dtmParameterUserControl3.LabelText = "";
            this.dtmParameterUserControl3.LabelWidth = 225F;
            this.dtmParameterUserControl3.LinkedParameterFullPath = "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#IDENTIFI" +
    "CATION|PRM#D412";
            this.dtmParameterUserControl3.LinkedParameterName = "D412";
            this.dtmParameterUserControl3.LinkParameterType = DtmCommonShared.Common.LinkParameterType.ETHERNET_ADRESS;
            this.dtmParameterUserControl3.MaxValue = "";
            this.dtmParameterUserControl3.MinValue = "";
            this.dtmParameterUserControl3.Name = "dtmParameterUserControl3";
            this.dtmParameterUserControl3.ShowParameter = true;
            this.dtmParameterUserControl3.Unit = "";
            this.dtmParameterUserControl3.Value = "";
            this.dtmParameterUserControl3.ValueControlEnabled = true;
            this.dtmParameterUserControl3.ValueControlType = DtmCommonShared.Common.ValueControlType.LABEL;
            this.dtmParameterUserControl3.ValueControlWidth = 140F;
            this.dtmParameterUserControl3.ValueLabelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.dtmParameterUserControl3.VisibleEx = true;
            this.dtmParameterUserControl3.Warning = ((ushort)(0));
            this.dtmParameterUserControl3.WTooltipText = "";
            // 
            // lblHeatDissipation
            // 
            this.lblHeatDissipation.AutoEllipsis = true;
            this.lblHeatDissipation.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.lblHeatDissipation, "lblHeatDissipation");
            this.lblHeatDissipation.Name = "lblHeatDissipation";
            // 
            // lblWeight
            // 
            this.lblWeight.AutoEllipsis = true;
            this.lblWeight.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.lblWeight, "lblWeight");
            this.lblWeight.Name = "lblWeight";
            // 
            // lblWidth
            // 
            this.lblWidth.AutoEllipsis = true;
            this.lblWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.lblWidth, "lblWidth");
            this.lblWidth.Name = "lblWidth";
            // 
            // lblMaxWidth
            // 
            this.lblMaxWidth.AutoEllipsis = true;
            this.lblMaxWidth.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.lblMaxWidth, "lblMaxWidth");
            this.lblMaxWidth.Name = "lblMaxWidth";
            // 
            // pnlHeader1
            // 
            this.pnlHeader1.BackColor = System.Drawing.Color.White;
            this.pnlHeader1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.pnlHeader1.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.pnlHeader1.Controls.Add(this.label3);
            resources.ApplyResources(this.pnlHeader1, "pnlHeader1");
            this.pnlHeader1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.pnlHeader1.Name = "pnlHeader1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.label3.Name = "label3";
            // 
            // MyIslandPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.Controls.Add(this.pnlBOM);
            this.Controls.Add(this.pnlPhysicalView);
            this.Controls.Add(this.pnlCharacteristics);
            this.MinimumSize = new System.Drawing.Size(162, 63);
            this.Name = "MyIslandPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.pnlBOM.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.billOfMaterialGridView)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.pnlPhysicalView.ResumeLayout(false);
            this.panelWithBorder1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.pnlCharacteristics.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlHeader1.ResumeLayout(false);
            this.pnlHeader1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView billOfMaterialGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn positionColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn designationColumn;
        private System.Windows.Forms.Label label3;
        private GarneVik.CustomControls.PanelWithBorder panel1;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl3;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl1;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl4;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl2;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lblHeatDissipation;
        private System.Windows.Forms.Label lblWeight;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.Label lblMaxWidth;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl5;
        private System.Windows.Forms.DataGridViewTextBoxColumn referenceColumn;
        private System.Windows.Forms.FlowLayoutPanel flpnl_PhysicalView;
        private GarneVik.CustomControls.PanelWithBorder pnlHeader1;
        private GarneVik.CustomControls.PanelWithBorder pnlCharacteristics;
        private GarneVik.CustomControls.PanelWithBorder panel3;
        private System.Windows.Forms.Label label2;
        private GarneVik.CustomControls.PanelWithBorder pnlPhysicalView;
        private GarneVik.CustomControls.PanelWithBorder panel5;
        private System.Windows.Forms.Label label9;
        private GarneVik.CustomControls.PanelWithBorder pnlBOM;
        private System.Windows.Forms.ProgressBar progressAvailableState;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl6;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl7;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl8;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl9;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl10;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl11;
        private System.Windows.Forms.Label lblAvailableSpace;
        private DtmCommonPanels.Common.DtmParameterUserControl dtmParameterUserControl12;
        private PanelWithBorder panelWithBorder1;
    }
}
