namespace DtmCommonPanels.Diagnostics
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using GarneVik.CustomControls;
    using DtmCommonShared.Model;
    using GUILibraryInterfaces.UIPresenter;
    partial class CompareAvatarView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.BindingSource bindingSource;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
        private GarneVik.CustomControls.PanelWithBorder avatarViewPanel;
        private System.Windows.Forms.TableLayoutPanel avatarViewPanelTableLayout;
        private GarneVik.CustomControls.PanelWithBorder islandPanelHeaderlblWithBorder;
        private System.Windows.Forms.Label lblIslandHeader;
        private GarneVik.CustomControls.PanelWithBorder projectPanelheaderlblWithBorder;
        private System.Windows.Forms.Label lblProjectHeader;
        private GarneVik.CustomControls.CurvedPanel curvedPanel1;
        private System.Windows.Forms.DataGridView misMatchDetailsGrid;
        private GarneVik.CustomControls.PanelWithBorder misMatchHeaderPanelWithBorder;
        private System.Windows.Forms.Label lblMismatchheader;
        private GarneVik.CustomControls.PanelWithBorder projectAvatarList;
        private GarneVik.CustomControls.PanelWithBorder islandAvatarList;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompareAvatarView));
            this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.curvedPanel1 = new GarneVik.CustomControls.CurvedPanel();
            this.misMatchDetailsGrid = new System.Windows.Forms.DataGridView();
            this.misMatchHeaderPanelWithBorder = new GarneVik.CustomControls.PanelWithBorder();
            this.lblMismatchheader = new System.Windows.Forms.Label();
            this.avatarViewPanel = new GarneVik.CustomControls.PanelWithBorder();
            this.avatarViewPanelTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.islandPanelHeaderlblWithBorder = new GarneVik.CustomControls.PanelWithBorder();
            this.lblIslandHeader = new System.Windows.Forms.Label();
            this.projectPanelheaderlblWithBorder = new GarneVik.CustomControls.PanelWithBorder();
            this.lblProjectHeader = new System.Windows.Forms.Label();
            this.projectAvatarList = new GarneVik.CustomControls.PanelWithBorder();
            this.islandAvatarList = new GarneVik.CustomControls.PanelWithBorder();
            this.tableLayoutPanel.SuspendLayout();
            this.curvedPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.misMatchDetailsGrid)).BeginInit();
            this.misMatchHeaderPanelWithBorder.SuspendLayout();
            this.avatarViewPanel.SuspendLayout();
            this.avatarViewPanelTableLayout.SuspendLayout();
            this.islandPanelHeaderlblWithBorder.SuspendLayout();
            this.projectPanelheaderlblWithBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.curvedPanel1, 1, 0);
            this.tableLayoutPanel.Controls.Add(this.avatarViewPanel, 0, 0);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // curvedPanel1
            // 
            this.curvedPanel1.BackColor = System.Drawing.Color.Transparent;
            this.curvedPanel1.BorderColor = System.Drawing.Color.FromArgb(247, 247, 247);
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
            this.misMatchDetailsGrid.BackgroundColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.misMatchDetailsGrid.BorderStyle = BorderStyle.None;
            this.misMatchDetailsGrid.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(2);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.False;
            this.misMatchDetailsGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.misMatchDetailsGrid, "misMatchDetailsGrid");
            this.misMatchDetailsGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            this.misMatchDetailsGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.misMatchDetailsGrid.EnableHeadersVisualStyles = false;
            this.misMatchDetailsGrid.MultiSelect = false;
            this.misMatchDetailsGrid.Name = "misMatchDetailsGrid";
            this.misMatchDetailsGrid.ReadOnly = true;
            this.misMatchDetailsGrid.RowHeadersVisible = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.misMatchDetailsGrid.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.misMatchDetailsGrid.RowTemplate.Height = 24;
            this.misMatchDetailsGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.misMatchDetailsGrid.ShowCellErrors = false;
            this.misMatchDetailsGrid.ShowCellToolTips = false;
            this.misMatchDetailsGrid.ShowEditingIcon = false;
            this.misMatchDetailsGrid.ShowRowErrors = false;
            // 
            // misMatchHeaderPanelWithBorder
            // 
            this.misMatchHeaderPanelWithBorder.BackColor = System.Drawing.Color.White;
            this.misMatchHeaderPanelWithBorder.BorderColor = System.Drawing.Color.FromArgb(203, 203, 203);
            this.misMatchHeaderPanelWithBorder.BorderSides = System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Top | System.Windows.Forms.Border3DSide.Right;
            this.misMatchHeaderPanelWithBorder.Controls.Add(this.lblMismatchheader);
            resources.ApplyResources(this.misMatchHeaderPanelWithBorder, "misMatchHeaderPanelWithBorder");
            this.misMatchHeaderPanelWithBorder.Name = "misMatchHeaderPanelWithBorder";
            // 
            // lblMismatchheader
            // 
            resources.ApplyResources(this.lblMismatchheader, "lblMismatchheader");
            this.lblMismatchheader.ForeColor = System.Drawing.Color.FromArgb(0, 149, 48);
            this.lblMismatchheader.Name = "lblMismatchheader";
            // 
            // avatarViewPanel
            // 
            resources.ApplyResources(this.avatarViewPanel, "avatarViewPanel");
            this.avatarViewPanel.BorderColor = System.Drawing.Color.Empty;
            this.avatarViewPanel.Controls.Add(this.avatarViewPanelTableLayout);
            this.avatarViewPanel.Name = "avatarViewPanel";
            // 
            // avatarViewPanelTableLayout
            // 
            resources.ApplyResources(this.avatarViewPanelTableLayout, "avatarViewPanelTableLayout");
            this.avatarViewPanelTableLayout.Controls.Add(this.islandPanelHeaderlblWithBorder, 1, 0);
            this.avatarViewPanelTableLayout.Controls.Add(this.projectPanelheaderlblWithBorder, 0, 0);
            this.avatarViewPanelTableLayout.Controls.Add(this.projectAvatarList, 0, 1);
            this.avatarViewPanelTableLayout.Controls.Add(this.islandAvatarList, 1, 1);
            this.avatarViewPanelTableLayout.Name = "avatarViewPanelTableLayout";
            // 
            // islandPanelHeaderlblWithBorder
            // 
            this.islandPanelHeaderlblWithBorder.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.islandPanelHeaderlblWithBorder.BorderColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.islandPanelHeaderlblWithBorder.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.islandPanelHeaderlblWithBorder.Controls.Add(this.lblIslandHeader);
            resources.ApplyResources(this.islandPanelHeaderlblWithBorder, "islandPanelHeaderlblWithBorder");
            this.islandPanelHeaderlblWithBorder.Name = "islandPanelHeaderlblWithBorder";
            // 
            // lblIslandHeader
            // 
            resources.ApplyResources(this.lblIslandHeader, "lblIslandHeader");
            this.lblIslandHeader.ForeColor = System.Drawing.Color.FromArgb(0, 149, 48);
            this.lblIslandHeader.Name = "lblIslandHeader";
            // 
            // projectPanelheaderlblWithBorder
            // 
            this.projectPanelheaderlblWithBorder.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.projectPanelheaderlblWithBorder.BorderColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.projectPanelheaderlblWithBorder.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.projectPanelheaderlblWithBorder.Controls.Add(this.lblProjectHeader);
            resources.ApplyResources(this.projectPanelheaderlblWithBorder, "projectPanelheaderlblWithBorder");
            this.projectPanelheaderlblWithBorder.Name = "projectPanelheaderlblWithBorder";
            // 
            // lblProjectHeader
            // 
            resources.ApplyResources(this.lblProjectHeader, "lblProjectHeader");
            this.lblProjectHeader.ForeColor = System.Drawing.Color.FromArgb(0, 149, 48);
            this.lblProjectHeader.Name = "lblProjectHeader";
            // 
            // projectAvatarList
            // 
            resources.ApplyResources(this.projectAvatarList, "projectAvatarList");
            this.projectAvatarList.BorderColor = System.Drawing.Color.Empty;
            this.projectAvatarList.Name = "projectAvatarList";
            // 
            // islandAvatarList
            // 
            resources.ApplyResources(this.islandAvatarList, "islandAvatarList");
            this.islandAvatarList.BorderColor = System.Drawing.Color.Empty;
            this.islandAvatarList.Name = "islandAvatarList";
            // 
            // CompareAvatarView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "CompareAvatarView";
            base.PSBackColor.AttributeName = "";
            base.PSBackColor.AttributeType = "";
            base.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.VALUE_NONE;
            base.PSVisible.AttributeName = "";
            base.PSVisible.AttributeType = "";
            base.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.VALUE_NONE;
            base.PSWidgetIdentifer.AttributeName = "";
            base.PSWidgetIdentifer.AttributeType = "";
            base.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.VALUE_NONE;
            resources.ApplyResources(this, "$this");
            this.tableLayoutPanel.ResumeLayout(false);
            this.curvedPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.misMatchDetailsGrid)).EndInit();
            this.misMatchHeaderPanelWithBorder.ResumeLayout(false);
            this.misMatchHeaderPanelWithBorder.PerformLayout();
            this.avatarViewPanel.ResumeLayout(false);
            this.avatarViewPanel.PerformLayout();
            this.avatarViewPanelTableLayout.ResumeLayout(false);
            this.avatarViewPanelTableLayout.PerformLayout();
            this.islandPanelHeaderlblWithBorder.ResumeLayout(false);
            this.islandPanelHeaderlblWithBorder.PerformLayout();
            this.projectPanelheaderlblWithBorder.ResumeLayout(false);
            this.projectPanelheaderlblWithBorder.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
