namespace DtmCommonPanels.Diagnostics
{
    partial class DeviceAvatarCounters
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceAvatarCounters));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnResetWarning = new System.Windows.Forms.Button();
            this.btnResetTrip = new System.Windows.Forms.Button();
            this.panelWarningCounters = new GarneVik.CustomControls.CurvedPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panelWithBorder2 = new GarneVik.CustomControls.PanelWithBorder();
            this.labelWarningCounters = new System.Windows.Forms.Label();
            this.panelTripCounters = new GarneVik.CustomControls.CurvedPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelWithBorder3 = new GarneVik.CustomControls.PanelWithBorder();
            this.labelTripCounters = new System.Windows.Forms.Label();
            this.curvedPanel1 = new GarneVik.CustomControls.CurvedPanel();
            this.voltSwellDipDatagrid = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelWithBorder1 = new GarneVik.CustomControls.PanelWithBorder();
            this.label3 = new System.Windows.Forms.Label();
            this.panelGroupAutoResetRetry = new GarneVik.CustomControls.CurvedPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.panelWithBorder4 = new GarneVik.CustomControls.PanelWithBorder();
            this.label1 = new System.Windows.Forms.Label();
            this.panelWarningCounters.SuspendLayout();
            this.panelWithBorder2.SuspendLayout();
            this.panelTripCounters.SuspendLayout();
            this.panelWithBorder3.SuspendLayout();
            this.curvedPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.voltSwellDipDatagrid)).BeginInit();
            this.panelWithBorder1.SuspendLayout();
            this.panelGroupAutoResetRetry.SuspendLayout();
            this.panelWithBorder4.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnResetWarning
            // 
            resources.ApplyResources(this.btnResetWarning, "btnResetWarning");
            this.btnResetWarning.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnResetWarning.Name = "btnResetWarning";
            this.btnResetWarning.UseVisualStyleBackColor = true;
            this.btnResetWarning.Click += new System.EventHandler(this.btnResetWarning_Click);
            // 
            // btnResetTrip
            // 
            resources.ApplyResources(this.btnResetTrip, "btnResetTrip");
            this.btnResetTrip.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.btnResetTrip.Name = "btnResetTrip";
            this.btnResetTrip.UseVisualStyleBackColor = true;
            this.btnResetTrip.Click += new System.EventHandler(this.btnResetTrip_Click);
            // 
            // panelWarningCounters
            // 
            this.panelWarningCounters.BackColor = System.Drawing.Color.Transparent;
            this.panelWarningCounters.BorderColor = System.Drawing.Color.FromArgb(203, 203, 203);
            this.panelWarningCounters.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWarningCounters.Controls.Add(this.tableLayoutPanel2);
            this.panelWarningCounters.Controls.Add(this.panelWithBorder2);
            this.panelWarningCounters.Curvature = 1;
            resources.ApplyResources(this.panelWarningCounters, "panelWarningCounters");
            this.panelWarningCounters.Name = "panelWarningCounters";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // panelWithBorder2
            // 
            this.panelWithBorder2.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.panelWithBorder2.BorderColor = System.Drawing.Color.FromArgb(203, 203, 203);
            this.panelWithBorder2.BorderSides = System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Top | System.Windows.Forms.Border3DSide.Right;
            this.panelWithBorder2.Controls.Add(this.labelWarningCounters);
            resources.ApplyResources(this.panelWithBorder2, "panelWithBorder2");
            this.panelWithBorder2.Name = "panelWithBorder2";
            // 
            // labelWarningCounters
            // 
            resources.ApplyResources(this.labelWarningCounters, "labelWarningCounters");
            this.labelWarningCounters.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelWarningCounters.Name = "labelWarningCounters";
            // 
            // panelTripCounters
            // 
            this.panelTripCounters.BackColor = System.Drawing.Color.Transparent;
            this.panelTripCounters.BorderColor = System.Drawing.Color.FromArgb(203, 203, 203);
            this.panelTripCounters.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTripCounters.Controls.Add(this.tableLayoutPanel1);
            this.panelTripCounters.Controls.Add(this.panelWithBorder3);
            this.panelTripCounters.Curvature = 1;
            resources.ApplyResources(this.panelTripCounters, "panelTripCounters");
            this.panelTripCounters.Name = "panelTripCounters";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelWithBorder3
            // 
            this.panelWithBorder3.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.panelWithBorder3.BorderColor = System.Drawing.Color.FromArgb(203, 203, 203);
            this.panelWithBorder3.BorderSides = System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Top | System.Windows.Forms.Border3DSide.Right;
            this.panelWithBorder3.Controls.Add(this.labelTripCounters);
            resources.ApplyResources(this.panelWithBorder3, "panelWithBorder3");
            this.panelWithBorder3.Name = "panelWithBorder3";
            // 
            // labelTripCounters
            // 
            resources.ApplyResources(this.labelTripCounters, "labelTripCounters");
            this.labelTripCounters.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.labelTripCounters.Name = "labelTripCounters";
            // 
            // curvedPanel1
            // 
            this.curvedPanel1.BackColor = System.Drawing.Color.Transparent;
            this.curvedPanel1.BorderColor = System.Drawing.Color.FromArgb(203, 203, 203);
            this.curvedPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.curvedPanel1.Controls.Add(this.voltSwellDipDatagrid);
            this.curvedPanel1.Controls.Add(this.panelWithBorder1);
            this.curvedPanel1.Curvature = 1;
            resources.ApplyResources(this.curvedPanel1, "curvedPanel1");
            this.curvedPanel1.Name = "curvedPanel1";
            // 
            // voltSwellDipDatagrid
            // 
            this.voltSwellDipDatagrid.AllowUserToAddRows = false;
            this.voltSwellDipDatagrid.AllowUserToDeleteRows = false;
            this.voltSwellDipDatagrid.AllowUserToResizeRows = false;
            this.voltSwellDipDatagrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.voltSwellDipDatagrid.BackgroundColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.voltSwellDipDatagrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.voltSwellDipDatagrid.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            dataGridViewCellStyle1.Padding = new System.Windows.Forms.Padding(2);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.voltSwellDipDatagrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.voltSwellDipDatagrid, "voltSwellDipDatagrid");
            this.voltSwellDipDatagrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.voltSwellDipDatagrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn4,
            this.dataGridViewTextBoxColumn5});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.voltSwellDipDatagrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.voltSwellDipDatagrid.EnableHeadersVisualStyles = false;
            this.voltSwellDipDatagrid.MultiSelect = false;
            this.voltSwellDipDatagrid.Name = "voltSwellDipDatagrid";
            this.voltSwellDipDatagrid.ReadOnly = true;
            this.voltSwellDipDatagrid.RowHeadersVisible = false;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.voltSwellDipDatagrid.RowsDefaultCellStyle = dataGridViewCellStyle3;
            this.voltSwellDipDatagrid.RowTemplate.Height = 24;
            this.voltSwellDipDatagrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.voltSwellDipDatagrid.ShowCellErrors = false;
            this.voltSwellDipDatagrid.ShowCellToolTips = false;
            this.voltSwellDipDatagrid.ShowEditingIcon = false;
            this.voltSwellDipDatagrid.ShowRowErrors = false;
            // 
            // dataGridViewTextBoxColumn4
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn5
            // 
            resources.ApplyResources(this.dataGridViewTextBoxColumn5, "dataGridViewTextBoxColumn5");
            this.dataGridViewTextBoxColumn5.Name = "dataGridViewTextBoxColumn5";
            this.dataGridViewTextBoxColumn5.ReadOnly = true;
            // 
            // panelWithBorder1
            // 
            this.panelWithBorder1.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.panelWithBorder1.BorderColor = System.Drawing.Color.FromArgb(203, 203, 203);
            this.panelWithBorder1.BorderSides = System.Windows.Forms.Border3DSide.Top;
            this.panelWithBorder1.Controls.Add(this.label3);
            resources.ApplyResources(this.panelWithBorder1, "panelWithBorder1");
            this.panelWithBorder1.Name = "panelWithBorder1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label3.Name = "label3";
            // 
            // panelGroupAutoResetRetry
            // 
            resources.ApplyResources(this.panelGroupAutoResetRetry, "panelGroupAutoResetRetry");
            this.panelGroupAutoResetRetry.BackColor = System.Drawing.Color.Transparent;
            this.panelGroupAutoResetRetry.BorderColor = System.Drawing.Color.FromArgb(203, 203, 203);
            this.panelGroupAutoResetRetry.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelGroupAutoResetRetry.Controls.Add(this.tableLayoutPanel3);
            this.panelGroupAutoResetRetry.Controls.Add(this.panelWithBorder4);
            this.panelGroupAutoResetRetry.Curvature = 1;
            this.panelGroupAutoResetRetry.Name = "panelGroupAutoResetRetry";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // panelWithBorder4
            // 
            this.panelWithBorder4.BackColor = System.Drawing.Color.FromArgb(230, 230, 230);
            this.panelWithBorder4.BorderColor = System.Drawing.Color.FromArgb(203, 203, 203);
            this.panelWithBorder4.BorderSides = System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Top | System.Windows.Forms.Border3DSide.Right;
            this.panelWithBorder4.Controls.Add(this.label1);
            resources.ApplyResources(this.panelWithBorder4, "panelWithBorder4");
            this.panelWithBorder4.Name = "panelWithBorder4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label1.Name = "label1";
            // 
            // DeviceAvatarCounters
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            this.Controls.Add(this.panelGroupAutoResetRetry);
            this.Controls.Add(this.curvedPanel1);
            this.Controls.Add(this.btnResetTrip);
            this.Controls.Add(this.btnResetWarning);
            this.Controls.Add(this.panelWarningCounters);
            this.Controls.Add(this.panelTripCounters);
            this.Name = "DeviceAvatarCounters";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            resources.ApplyResources(this, "$this");
            this.panelWarningCounters.ResumeLayout(false);
            this.panelWithBorder2.ResumeLayout(false);
            this.panelWithBorder2.PerformLayout();
            this.panelTripCounters.ResumeLayout(false);
            this.panelWithBorder3.ResumeLayout(false);
            this.panelWithBorder3.PerformLayout();
            this.curvedPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.voltSwellDipDatagrid)).EndInit();
            this.panelWithBorder1.ResumeLayout(false);
            this.panelWithBorder1.PerformLayout();
            this.panelGroupAutoResetRetry.ResumeLayout(false);
            this.panelGroupAutoResetRetry.PerformLayout();
            this.panelWithBorder4.ResumeLayout(false);
            this.panelWithBorder4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private GarneVik.CustomControls.CurvedPanel panelWarningCounters;
        private GarneVik.CustomControls.PanelWithBorder panelWithBorder2;
        private System.Windows.Forms.Label labelWarningCounters;
        private System.Windows.Forms.Button btnResetWarning;
        private System.Windows.Forms.Button btnResetTrip;
        private GarneVik.CustomControls.PanelWithBorder panelWithBorder3;
        private System.Windows.Forms.Label labelTripCounters;
        private GarneVik.CustomControls.CurvedPanel panelTripCounters;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private GarneVik.CustomControls.CurvedPanel curvedPanel1;
        private System.Windows.Forms.DataGridView voltSwellDipDatagrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private GarneVik.CustomControls.PanelWithBorder panelWithBorder1;
        private System.Windows.Forms.Label label3;
        private GarneVik.CustomControls.CurvedPanel panelGroupAutoResetRetry;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private GarneVik.CustomControls.PanelWithBorder panelWithBorder4;
        private System.Windows.Forms.Label label1;
    }
}
