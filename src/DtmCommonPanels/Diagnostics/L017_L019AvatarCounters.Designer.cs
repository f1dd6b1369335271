using DtmCommonPanels.Common;
using GarneVik.CustomControls;
namespace DtmCommonPanels.Diagnostics
{
    partial class L017_L019_AvatarCounters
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(L017_L019_AvatarCounters));
            this.panelTripCounters = new GarneVik.CustomControls.CurvedPanel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.panelWithBorder3 = new GarneVik.CustomControls.PanelWithBorder();
            this.labelTripCounters = new System.Windows.Forms.Label();
            this.panelGroupAutoResetRetry = new GarneVik.CustomControls.CurvedPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.panelWithBorder4 = new GarneVik.CustomControls.PanelWithBorder();
            this.label1 = new System.Windows.Forms.Label();
            this.panelWarningCounters = new GarneVik.CustomControls.CurvedPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.panelWithBorder2 = new GarneVik.CustomControls.PanelWithBorder();
            this.labelWarningCounters = new System.Windows.Forms.Label();
            this.btnResetTrip = new System.Windows.Forms.Button();
            this.btnResetWarning = new System.Windows.Forms.Button();
            this.panelTripCounters.SuspendLayout();
            this.panelWithBorder3.SuspendLayout();
            this.panelGroupAutoResetRetry.SuspendLayout();
            this.panelWithBorder4.SuspendLayout();
            this.panelWarningCounters.SuspendLayout();
            this.panelWithBorder2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTripCounters
            // 
            this.panelTripCounters.BackColor = System.Drawing.Color.Transparent;
            this.panelTripCounters.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panelTripCounters.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelTripCounters.Controls.Add(this.tableLayoutPanel1);
            this.panelTripCounters.Controls.Add(this.panelWithBorder3);
            this.panelTripCounters.Curvature = 1;
            resources.ApplyResources(this.panelTripCounters, "panelTripCounters");
            this.panelTripCounters.Name = "panelTripCounters";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelWithBorder3
            // 
            this.panelWithBorder3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.panelWithBorder3.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panelWithBorder3.BorderSides = ((System.Windows.Forms.Border3DSide)(((System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Top) 
            | System.Windows.Forms.Border3DSide.Right)));
            this.panelWithBorder3.Controls.Add(this.labelTripCounters);
            resources.ApplyResources(this.panelWithBorder3, "panelWithBorder3");
            this.panelWithBorder3.Name = "panelWithBorder3";
            // 
            // labelTripCounters
            // 
            resources.ApplyResources(this.labelTripCounters, "labelTripCounters");
            this.labelTripCounters.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.labelTripCounters.Name = "labelTripCounters";
            // 
            // panelGroupAutoResetRetry
            // 
            resources.ApplyResources(this.panelGroupAutoResetRetry, "panelGroupAutoResetRetry");
            this.panelGroupAutoResetRetry.BackColor = System.Drawing.Color.Transparent;
            this.panelGroupAutoResetRetry.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panelGroupAutoResetRetry.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelGroupAutoResetRetry.Controls.Add(this.tableLayoutPanel3);
            this.panelGroupAutoResetRetry.Controls.Add(this.panelWithBorder4);
            this.panelGroupAutoResetRetry.Curvature = 1;
            this.panelGroupAutoResetRetry.Name = "panelGroupAutoResetRetry";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // panelWithBorder4
            // 
            this.panelWithBorder4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.panelWithBorder4.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panelWithBorder4.BorderSides = ((System.Windows.Forms.Border3DSide)(((System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Top) 
            | System.Windows.Forms.Border3DSide.Right)));
            this.panelWithBorder4.Controls.Add(this.label1);
            resources.ApplyResources(this.panelWithBorder4, "panelWithBorder4");
            this.panelWithBorder4.Name = "panelWithBorder4";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.label1.Name = "label1";
            // 
            // panelWarningCounters
            // 
            this.panelWarningCounters.BackColor = System.Drawing.Color.Transparent;
            this.panelWarningCounters.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panelWarningCounters.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelWarningCounters.Controls.Add(this.tableLayoutPanel2);
            this.panelWarningCounters.Controls.Add(this.panelWithBorder2);
            this.panelWarningCounters.Curvature = 1;
            resources.ApplyResources(this.panelWarningCounters, "panelWarningCounters");
            this.panelWarningCounters.Name = "panelWarningCounters";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // panelWithBorder2
            // 
            this.panelWithBorder2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(230)))), ((int)(((byte)(230)))));
            this.panelWithBorder2.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panelWithBorder2.BorderSides = ((System.Windows.Forms.Border3DSide)(((System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Top) 
            | System.Windows.Forms.Border3DSide.Right)));
            this.panelWithBorder2.Controls.Add(this.labelWarningCounters);
            resources.ApplyResources(this.panelWithBorder2, "panelWithBorder2");
            this.panelWithBorder2.Name = "panelWithBorder2";
            // 
            // labelWarningCounters
            // 
            resources.ApplyResources(this.labelWarningCounters, "labelWarningCounters");
            this.labelWarningCounters.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.labelWarningCounters.Name = "labelWarningCounters";
            // 
            // btnResetTrip
            // 
            this.btnResetTrip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.btnResetTrip, "btnResetTrip");
            this.btnResetTrip.Name = "btnResetTrip";
            this.btnResetTrip.UseVisualStyleBackColor = true;
            this.btnResetTrip.Click += new System.EventHandler(this.btnResetTrip_Click);
            // 
            // btnResetWarning
            // 
            this.btnResetWarning.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            resources.ApplyResources(this.btnResetWarning, "btnResetWarning");
            this.btnResetWarning.Name = "btnResetWarning";
            this.btnResetWarning.UseVisualStyleBackColor = true;
            this.btnResetWarning.Click += new System.EventHandler(this.btnResetWarning_Click);
            // 
            // L017_L019_AvatarCounters
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnResetTrip);
            this.Controls.Add(this.btnResetWarning);
            this.Controls.Add(this.panelWarningCounters);
            this.Controls.Add(this.panelGroupAutoResetRetry);
            this.Controls.Add(this.panelTripCounters);
            this.Name = "L017_L019_AvatarCounters";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.panelTripCounters.ResumeLayout(false);
            this.panelWithBorder3.ResumeLayout(false);
            this.panelWithBorder3.PerformLayout();
            this.panelGroupAutoResetRetry.ResumeLayout(false);
            this.panelGroupAutoResetRetry.PerformLayout();
            this.panelWithBorder4.ResumeLayout(false);
            this.panelWithBorder4.PerformLayout();
            this.panelWarningCounters.ResumeLayout(false);
            this.panelWithBorder2.ResumeLayout(false);
            this.panelWithBorder2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        #endregion

        private GarneVik.CustomControls.CurvedPanel panelTripCounters;
        private GarneVik.CustomControls.PanelWithBorder panelWithBorder3;
        private System.Windows.Forms.Label labelTripCounters;
        private CurvedPanel panelGroupAutoResetRetry;
        private PanelWithBorder panelWithBorder4;
        private System.Windows.Forms.Label label1;
        private CurvedPanel panelWarningCounters;
        private PanelWithBorder panelWithBorder2;
        private System.Windows.Forms.Label labelWarningCounters;
        private System.Windows.Forms.Button btnResetTrip;
        private System.Windows.Forms.Button btnResetWarning;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;

    }
}
