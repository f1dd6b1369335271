using DtmCommonPanels.Common;

namespace DtmCommonPanels.Diagnostics
{
    partial class DeviceView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceView));
            this.splt_DeviceView = new System.Windows.Forms.SplitContainer();
            this.panelWithBorder1 = new GarneVik.CustomControls.PanelWithBorder();
            this.flpnl_PhysicalView = new System.Windows.Forms.FlowLayoutPanel();
            this.pnl_physicalView = new GarneVik.CustomControls.PanelWithBorder();
            this.lblAvatarName = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.splt_DeviceView.Panel1.SuspendLayout();
            this.splt_DeviceView.SuspendLayout();
            this.panelWithBorder1.SuspendLayout();
            this.pnl_physicalView.SuspendLayout();
            this.SuspendLayout();
            // 
            // splt_DeviceView
            // 
            this.splt_DeviceView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            resources.ApplyResources(this.splt_DeviceView, "splt_DeviceView");
            this.splt_DeviceView.Name = "splt_DeviceView";
            // 
            // splt_DeviceView.Panel1
            // 
            this.splt_DeviceView.Panel1.Controls.Add(this.panelWithBorder1);
            this.splt_DeviceView.Panel1.Controls.Add(this.pnl_physicalView);
            // 
            // splt_DeviceView.Panel2
            // 
            this.splt_DeviceView.Panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            // 
            // panelWithBorder1
            // 
            this.panelWithBorder1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.panelWithBorder1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.panelWithBorder1.BorderSides = System.Windows.Forms.Border3DSide.Left | System.Windows.Forms.Border3DSide.Right | System.Windows.Forms.Border3DSide.Bottom;
            this.panelWithBorder1.Controls.Add(this.flpnl_PhysicalView);
            resources.ApplyResources(this.panelWithBorder1, "panelWithBorder1");
            this.panelWithBorder1.Name = "panelWithBorder1";
            // 
            // flpnl_PhysicalView
            // 
            resources.ApplyResources(this.flpnl_PhysicalView, "flpnl_PhysicalView");
            this.flpnl_PhysicalView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(247)))), ((int)(((byte)(247)))), ((int)(((byte)(247)))));
            this.flpnl_PhysicalView.Name = "flpnl_PhysicalView";
            // 
            // pnl_physicalView
            // 
            this.pnl_physicalView.BackColor = System.Drawing.Color.White;
            this.pnl_physicalView.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))), ((int)(((byte)(203)))));
            this.pnl_physicalView.BorderSides = System.Windows.Forms.Border3DSide.All;
            this.pnl_physicalView.Controls.Add(this.lblAvatarName);
            this.pnl_physicalView.Controls.Add(this.lblDescription);
            resources.ApplyResources(this.pnl_physicalView, "pnl_physicalView");
            this.pnl_physicalView.Name = "pnl_physicalView";
            // 
            // lblAvatarName
            // 
            resources.ApplyResources(this.lblAvatarName, "lblAvatarName");
            this.lblAvatarName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.lblAvatarName.Name = "lblAvatarName";
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.lblDescription.Name = "lblDescription";
            // 
            // DeviceView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.splt_DeviceView);
            this.Name = "DeviceView";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.SetValue;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.SetValue;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.SetValue;
            resources.ApplyResources(this, "$this");
            this.splt_DeviceView.Panel1.ResumeLayout(false);
            this.splt_DeviceView.ResumeLayout(false);
            this.panelWithBorder1.ResumeLayout(false);
            this.pnl_physicalView.ResumeLayout(false);
            this.pnl_physicalView.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.SplitContainer splt_DeviceView;
        private System.Windows.Forms.FlowLayoutPanel flpnl_PhysicalView;
        private GarneVik.CustomControls.PanelWithBorder pnl_physicalView;
        private System.Windows.Forms.Label lblAvatarName;
        private System.Windows.Forms.Label lblDescription;
        private GarneVik.CustomControls.PanelWithBorder panelWithBorder1;


    }
}
