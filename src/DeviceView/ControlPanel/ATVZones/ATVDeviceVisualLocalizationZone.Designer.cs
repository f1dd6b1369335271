namespace DeviceView.ControlPanel.ATVZones
{
    partial class ATVDeviceVisualLocalizationZone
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATVDeviceVisualLocalizationZone));
            this.btnIdentifyDevice = new System.Windows.Forms.Button();
            this.lblDeviceVisualLocalization = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnIdentifyDevice
            // 
            resources.ApplyResources(this.btnIdentifyDevice, "btnIdentifyDevice");
            this.btnIdentifyDevice.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnIdentifyDevice.Name = "btnIdentifyDevice";
            this.btnIdentifyDevice.UseVisualStyleBackColor = true;
            this.btnIdentifyDevice.Click += new System.EventHandler(this.btnIdentifyDevice_Click);
            // 
            // lblDeviceVisualLocalization
            // 
            this.lblDeviceVisualLocalization.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblDeviceVisualLocalization, "lblDeviceVisualLocalization");
            this.lblDeviceVisualLocalization.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.lblDeviceVisualLocalization.Name = "lblDeviceVisualLocalization";
            // 
            // ATVDeviceVisualLocalizationZone
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnIdentifyDevice);
            this.Controls.Add(this.lblDeviceVisualLocalization);
            resources.ApplyResources(this, "$this");
            this.Name = "ATVDeviceVisualLocalizationZone";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblDeviceVisualLocalization;
        private System.Windows.Forms.Button btnIdentifyDevice;
    }
}
