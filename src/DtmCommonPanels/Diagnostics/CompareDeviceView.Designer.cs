namespace DtmCommonPanels.Diagnostics
{
    public partial class CompareDeviceView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DtmCommonPanels.Diagnostics.CompareDeviceView));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.curvedPanel1 = new GarneVik.CustomControls.CurvedPanel();
            this.misMatchDetailsGrid = new System.Windows.Forms.DataGridView();
            this.EventIdentifier = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Parameters = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Project = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Island = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.misMatchHeaderPanelWithBorder = new GarneVik.CustomControls.PanelWithBorder();
            this.lblMismatchheader = new System.Windows.Forms.Label();
            this.deviceViewPanel = new GarneVik.CustomControls.PanelWithBorder();
            this.deviceViewPanelTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.flpnl_IslandDevicePhysicalView = new System.Windows.Forms.FlowLayoutPanel();
            this.islandPanelHeaderlblWithBorder = new GarneVik.CustomControls.PanelWithBorder();
            this.lblIslandHeader = new System.Windows.Forms.Label();
            this.flpnl_ProjectDevicePhysicalView = new System.Windows.Forms.FlowLayoutPanel();
            this.projectPanelheaderlblWithBorder = new GarneVik.CustomControls.PanelWithBorder();
            this.lblProjectHeader = new System.Windows.Forms.Label();
            this.tableLayoutPanel.SuspendLayout();
            this.curvedPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.misMatchDetailsGrid)).BeginInit();
            this.misMatchHeaderPanelWithBorder.SuspendLayout();
            this.deviceViewPanel.SuspendLayout();
            this.deviceViewPanelTableLayout.SuspendLayout();
            this.islandPanelHeaderlblWithBorder.SuspendLayout();
            this.projectPanelheaderlblWithBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.curvedPanel1, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.deviceViewPanel, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // curvedPanel1
            // 
            this.curvedPanel1.BackColor = System.Drawing.Color.Transparent;
            this.curvedPanel1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.curvedPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.curvedPanel1.Controls.Add(this.misMatchDetailsGrid);
            this.curvedPanel1.Controls.Add(this.misMatchHeaderPanelWithBorder);
            this.curvedPanel1.Curvature = 1;
            resources.ApplyResources(this.curvedPanel1, "curvedPanel1");
            this.curvedPanel1.Name = "curvedPanel1";
            // 
            // misMatchDetailsGrid
            // 
            this.misMatchDetailsGrid.AllowUserToAddRows = false;
            this.misMatchDetailsGrid.AllowUserToDeleteRows = false;
            this.misMatchDetailsGrid.AllowUserToResizeRows = false;
            this.misMatchDetailsGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.misMatchDetailsGrid.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.misMatchDetailsGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.misMatchDetailsGrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(2);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.misMatchDetailsGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.misMatchDetailsGrid, "misMatchDetailsGrid");
            this.misMatchDetailsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.misMatchDetailsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.EventIdentifier,
            this.Parameters,
            this.Project,
            this.Island});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.misMatchDetailsGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.misMatchDetailsGrid.EnableHeadersVisualStyles = false;
            this.misMatchDetailsGrid.MultiSelect = false;
            this.misMatchDetailsGrid.Name = "misMatchDetailsGrid";
            this.misMatchDetailsGrid.ReadOnly = true;
            this.misMatchDetailsGrid.RowHeadersVisible = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.misMatchDetailsGrid.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.misMatchDetailsGrid.RowTemplate.Height = 24;
            this.misMatchDetailsGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.misMatchDetailsGrid.ShowCellErrors = false;
            this.misMatchDetailsGrid.ShowCellToolTips = false;
            this.misMatchDetailsGrid.ShowEditingIcon = false;
            this.misMatchDetailsGrid.ShowRowErrors = false;
            // 
            // EventIdentifier
            // 
            this.EventIdentifier.DataPropertyName = "Position";
            resources.ApplyResources(this.EventIdentifier, "EventIdentifier");
            this.EventIdentifier.Name = "EventIdentifier";
            this.EventIdentifier.ReadOnly = true;
            // 
            // Parameters
            // 
            this.Parameters.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Parameters.DataPropertyName = "Parameter";
            resources.ApplyResources(this.Parameters, "Parameters");
            this.Parameters.Name = "Parameters";
            this.Parameters.ReadOnly = true;
            // 
            // Project
            // 
            this.Project.DataPropertyName = "ProjectDeviceValue";
            resources.ApplyResources(this.Project, "Project");
            this.Project.Name = "Project";
            this.Project.ReadOnly = true;
            // 
            // Island
            // 
            this.Island.DataPropertyName = "IslandDeviceValue";
            resources.ApplyResources(this.Island, "Island");
            this.Island.Name = "Island";
            this.Island.ReadOnly = true;
            // 
            // misMatchHeaderPanelWithBorder
            // 
            this.misMatchHeaderPanelWithBorder.BackColor = System.Drawing.Color.White;
            this.misMatchHeaderPanelWithBorder.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.misMatchHeaderPanelWithBorder.BorderSides = ((System.Windows.Forms.Border3DSide)(((System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Top) 
            | System.Windows.Forms.Border3DSide.Right)));
            this.misMatchHeaderPanelWithBorder.Controls.Add(this.lblMismatchheader);
            resources.ApplyResources(this.misMatchHeaderPanelWithBorder, "misMatchHeaderPanelWithBorder");
            this.misMatchHeaderPanelWithBorder.Name = "misMatchHeaderPanelWithBorder";
            // 
            // lblMismatchheader
            // 
            resources.ApplyResources(this.lblMismatchheader, "lblMismatchheader");
            this.lblMismatchheader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.lblMismatchheader.Name = "lblMismatchheader";
            // 
            // deviceViewPanel
            // 
            resources.ApplyResources(this.deviceViewPanel, "deviceViewPanel");
            this.deviceViewPanel.BorderColor = System.Drawing.Color.Empty;
            this.deviceViewPanel.Controls.Add(this.deviceViewPanelTableLayout);
            this.deviceViewPanel.Name = "deviceViewPanel";
            // 
            // deviceViewPanelTableLayout
            // 
            resources.ApplyResources(this.deviceViewPanelTableLayout, "deviceViewPanelTableLayout");
            this.deviceViewPanelTableLayout.Controls.Add(this.flpnl_IslandDevicePhysicalView, 0, 3);
            this.deviceViewPanelTableLayout.Controls.Add(this.islandPanelHeaderlblWithBorder, 0, 2);
            this.deviceViewPanelTableLayout.Controls.Add(this.flpnl_ProjectDevicePhysicalView, 0, 1);
            this.deviceViewPanelTableLayout.Controls.Add(this.projectPanelheaderlblWithBorder, 0, 0);
            this.deviceViewPanelTableLayout.Name = "deviceViewPanelTableLayout";
            // 
            // flpnl_IslandDevicePhysicalView
            // 
            resources.ApplyResources(this.flpnl_IslandDevicePhysicalView, "flpnl_IslandDevicePhysicalView");
            this.flpnl_IslandDevicePhysicalView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.flpnl_IslandDevicePhysicalView.Name = "flpnl_IslandDevicePhysicalView";
            // 
            // islandPanelHeaderlblWithBorder
            // 
            this.islandPanelHeaderlblWithBorder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.islandPanelHeaderlblWithBorder.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.islandPanelHeaderlblWithBorder.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.islandPanelHeaderlblWithBorder.Controls.Add(this.lblIslandHeader);
            resources.ApplyResources(this.islandPanelHeaderlblWithBorder, "islandPanelHeaderlblWithBorder");
            this.islandPanelHeaderlblWithBorder.Name = "islandPanelHeaderlblWithBorder";
            // 
            // lblIslandHeader
            // 
            resources.ApplyResources(this.lblIslandHeader, "lblIslandHeader");
            this.lblIslandHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.lblIslandHeader.Name = "lblIslandHeader";
            // 
            // flpnl_ProjectDevicePhysicalView
            // 
            resources.ApplyResources(this.flpnl_ProjectDevicePhysicalView, "flpnl_ProjectDevicePhysicalView");
            this.flpnl_ProjectDevicePhysicalView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.flpnl_ProjectDevicePhysicalView.Name = "flpnl_ProjectDevicePhysicalView";
            // 
            // projectPanelheaderlblWithBorder
            // 
            this.projectPanelheaderlblWithBorder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.projectPanelheaderlblWithBorder.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.projectPanelheaderlblWithBorder.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.projectPanelheaderlblWithBorder.Controls.Add(this.lblProjectHeader);
            resources.ApplyResources(this.projectPanelheaderlblWithBorder, "projectPanelheaderlblWithBorder");
            this.projectPanelheaderlblWithBorder.Name = "projectPanelheaderlblWithBorder";
            // 
            // lblProjectHeader
            // 
            resources.ApplyResources(this.lblProjectHeader, "lblProjectHeader");
            this.lblProjectHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.lblProjectHeader.Name = "lblProjectHeader";
            // 
            // CompareDeviceView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "CompareDeviceView";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Set;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Set;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Set;
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.curvedPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.misMatchDetailsGrid)).EndInit();
            this.misMatchHeaderPanelWithBorder.ResumeLayout(false);
            this.misMatchHeaderPanelWithBorder.PerformLayout();
            this.deviceViewPanel.ResumeLayout(false);
            this.deviceViewPanel.PerformLayout();
            this.deviceViewPanelTableLayout.ResumeLayout(false);
            this.deviceViewPanelTableLayout.PerformLayout();
            this.islandPanelHeaderlblWithBorder.ResumeLayout(false);
            this.islandPanelHeaderlblWithBorder.PerformLayout();
            this.projectPanelheaderlblWithBorder.ResumeLayout(false);
            this.projectPanelheaderlblWithBorder.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private GarneVik.CustomControls.CurvedPanel curvedPanel1;
        private System.Windows.Forms.DataGridView misMatchDetailsGrid;
        private GarneVik.CustomControls.PanelWithBorder misMatchHeaderPanelWithBorder;
        private System.Windows.Forms.Label lblMismatchheader;
        private GarneVik.CustomControls.PanelWithBorder deviceViewPanel;
        private System.Windows.Forms.TableLayoutPanel deviceViewPanelTableLayout;
        private GarneVik.CustomControls.PanelWithBorder projectPanelheaderlblWithBorder;
        private System.Windows.Forms.Label lblProjectHeader;
        private System.Windows.Forms.FlowLayoutPanel flpnl_ProjectDevicePhysicalView;
        private System.Windows.Forms.FlowLayoutPanel flpnl_IslandDevicePhysicalView;
        private GarneVik.CustomControls.PanelWithBorder islandPanelHeaderlblWithBorder;
        private System.Windows.Forms.Label lblIslandHeader;
        private System.Windows.Forms.DataGridViewTextBoxColumn EventIdentifier;
        private System.Windows.Forms.DataGridViewTextBoxColumn Parameters;
        private System.Windows.Forms.DataGridViewTextBoxColumn Project;
        private System.Windows.Forms.DataGridViewTextBoxColumn Island;
    }
}
