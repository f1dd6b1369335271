using System;
namespace DtmCommonPanels.Diagnostics
{
    partial class LoadAvatarCounters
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadAvatarCounters));
            btnResetWarning = new System.Windows.Forms.Button();
            btnResetTrip = new System.Windows.Forms.Button();
            panelGroupAutoResetRetry = new GarneVik.CustomControls.CurvedPanel();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            panelWithBorder4 = new GarneVik.CustomControls.PanelWithBorder();
            label1 = new System.Windows.Forms.Label();
            panelWarningCounters = new GarneVik.CustomControls.CurvedPanel();
            tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            panelWithBorder2 = new GarneVik.CustomControls.PanelWithBorder();
            labelWarningCounters = new System.Windows.Forms.Label();
            panelTripCounters = new GarneVik.CustomControls.CurvedPanel();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            panelWithBorder3 = new GarneVik.CustomControls.PanelWithBorder();
            labelTripCounters = new System.Windows.Forms.Label();
            panelGroupAutoResetRetry.SuspendLayout();
            panelWithBorder4.SuspendLayout();
            panelWarningCounters.SuspendLayout();
            panelWithBorder2.SuspendLayout();
            panelTripCounters.SuspendLayout();
            panelWithBorder3.SuspendLayout();
            SuspendLayout();
            // 
            // btnResetWarning
            // 
            resources.ApplyResources(btnResetWarning, "btnResetWarning");
            btnResetWarning.ForeColor = System.Drawing.Color.FromArgb(0x33, 0x33, 0x33);
            btnResetWarning.Name = "btnResetWarning";
            btnResetWarning.UseVisualStyleBackColor = true;
            btnResetWarning.Click += new System.EventHandler(btnResetWarning_Click);
            // 
            // btnResetTrip
            // 
            resources.ApplyResources(btnResetTrip, "btnResetTrip");
            btnResetTrip.ForeColor = System.Drawing.Color.FromArgb(0x33, 0x33, 0x33);
            btnResetTrip.Name = "btnResetTrip";
            btnResetTrip.UseVisualStyleBackColor = true;
            btnResetTrip.Click += new System.EventHandler(btnResetTrip_Click);
            // 
            // panelGroupAutoResetRetry
            // 
            panelGroupAutoResetRetry.BackColor  = System.Drawing.Color.Transparent;
            panelGroupAutoResetRetry.BorderColor = System.Drawing.Color.FromArgb(0xCB, 0xCB, 0xCB);
            panelGroupAutoResetRetry.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panelGroupAutoResetRetry.Controls.Add(tableLayoutPanel3);
            panelGroupAutoResetRetry.Controls.Add(panelWithBorder4);
            panelGroupAutoResetRetry.Curvature = 1;
            resources.ApplyResources(panelGroupAutoResetRetry, "panelGroupAutoResetRetry");
            panelGroupAutoResetRetry.Name = "panelGroupAutoResetRetry";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // panelWithBorder4
            // 
            panelWithBorder4.BackColor = System.Drawing.Color.FromArgb(0xE6, 0xE6, 0xE6);
            panelWithBorder4.BorderColor = System.Drawing.Color.FromArgb(0xCB, 0xCB, 0xCB);
            panelWithBorder4.BorderSides = System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Top | System.Windows.Forms.Border3DSide.Right;
            panelWithBorder4.Controls.Add(label1);
            resources.ApplyResources(panelWithBorder4, "panelWithBorder4");
            panelWithBorder4.Name = "panelWithBorder4";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.ForeColor = System.Drawing.Color.FromArgb(0x33, 0x33, 0x33);
            label1.Name = "label1";
            // 
            // panelWarningCounters
            // 
            panelWarningCounters.BackColor = System.Drawing.Color.Transparent;
            panelWarningCounters.BorderColor = System.Drawing.Color.FromArgb(0xCB, 0xCB, 0xCB);
            panelWarningCounters.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panelWarningCounters.Controls.Add(tableLayoutPanel2);
            panelWarningCounters.Controls.Add(panelWithBorder2);
            panelWarningCounters.Curvature   = 1;
            resources.ApplyResources(panelWarningCounters, "panelWarningCounters");
            panelWarningCounters.Name = "panelWarningCounters";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // panelWithBorder2
            // 
            panelWithBorder2.BackColor = System.Drawing.Color.FromArgb(0xE6, 0xE6, 0xE6);
            panelWithBorder2.BorderColor = System.Drawing.Color.FromArgb(0xCB, 0xCB, 0xCB);
            panelWithBorder2.BorderSides = System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Top | System.Windows.Forms.Border3DSide.Right;
            panelWithBorder2.Controls.Add(labelWarningCounters);
            resources.ApplyResources(panelWithBorder2, "panelWithBorder2");
            panelWithBorder2.Name = "panelWithBorder2";
            // 
            // labelWarningCounters
            // 
            resources.ApplyResources(labelWarningCounters, "labelWarningCounters");
            labelWarningCounters.ForeColor = System.Drawing.Color.FromArgb(0x33, 0x33, 0x33);
            labelWarningCounters.Name = "labelWarningCounters";
            // 
            // panelTripCounters
            // 
            panelTripCounters.BackColor = System.Drawing.Color.Transparent;
            panelTripCounters.BorderColor = System.Drawing.Color.FromArgb(0xCB, 0xCB, 0xCB);
            panelTripCounters.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            panelTripCounters.Controls.Add(tableLayoutPanel1);
            panelTripCounters.Controls.Add(panelWithBorder3);
            panelTripCounters.Curvature = 1;
            resources.ApplyResources(panelTripCounters, "panelTripCounters");
            panelTripCounters.Name = "panelTripCounters";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // panelWithBorder3
            // 
            panelWithBorder3.BackColor = System.Drawing.Color.FromArgb(0xE6, 0xE6, 0xE6);
            panelWithBorder3.BorderColor = System.Drawing.Color.FromArgb(0xCB, 0xCB, 0xCB);
            panelWithBorder3.BorderSides = System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Top | System.Windows.Forms.Border3DSide.Right;
            panelWithBorder3.Controls.Add(labelTripCounters);
            resources.ApplyResources(panelWithBorder3, "panelWithBorder3");
            panelWithBorder3.Name = "panelWithBorder3";
            // 
            // labelTripCounters
            // 
            resources.ApplyResources(labelTripCounters, "labelTripCounters");
            labelTripCounters.ForeColor = System.Drawing.Color.FromArgb(0x33, 0x33, 0x33);
            labelTripCounters.Name = "labelTripCounters";
            // 
            // LoadAvatarCounters
            // 
            AutoScaleMode                           = System.Windows.Forms.AutoScaleMode.Inherit;
            BackColor                               = System.Drawing.Color.FromArgb(0xF7, 0xF7, 0xF7);
            Controls.Add(btnResetTrip);
            Controls.Add(btnResetWarning);
            Controls.Add(panelGroupAutoResetRetry);
            Controls.Add(panelWarningCounters);
            Controls.Add(panelTripCounters);
            Name = "LoadAvatarCounters";
            PSBackColor.AttributeName = "";
            PSBackColor.AttributeType = "";
            PSBackColor.Operation     = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NotSet;
            PSVisible.AttributeName = "";
            PSVisible.AttributeType = "";
            PSVisible.Operation     = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NotSet;
            PSWidgetIdentifer.AttributeName = "";
            PSWidgetIdentifer.AttributeType = "";
            PSWidgetIdentifer.Operation     = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NotSet;
            resources.ApplyResources(this, "$this");
            panelGroupAutoResetRetry.ResumeLayout(false);
            panelWithBorder4.ResumeLayout(false);
            panelWithBorder4.PerformLayout();
            panelWarningCounters.ResumeLayout(false);
            panelWithBorder2.ResumeLayout(false);
            panelWithBorder2.PerformLayout();
            panelTripCounters.ResumeLayout(false);
            panelWithBorder3.ResumeLayout(false);
            panelWithBorder3.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion

        private GarneVik.CustomControls.CurvedPanel panelWarningCounters;
        private GarneVik.CustomControls.CurvedPanel panelGroupAutoResetRetry;
        private GarneVik.CustomControls.CurvedPanel panelTripCounters;
        private System.Windows.Forms.Button btnResetTrip;
        private System.Windows.Forms.Button btnResetWarning;
        private GarneVik.CustomControls.PanelWithBorder panelWithBorder4;
        private System.Windows.Forms.Label label1;
        private GarneVik.CustomControls.PanelWithBorder panelWithBorder2;
        private System.Windows.Forms.Label labelWarningCounters;
        private GarneVik.CustomControls.PanelWithBorder panelWithBorder3;
        private System.Windows.Forms.Label labelTripCounters;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    }
}
