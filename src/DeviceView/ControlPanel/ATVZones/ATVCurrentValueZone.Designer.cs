namespace DeviceView.ControlPanel.ATVZones
{
    partial class ATVCurrentValueZone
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATVCurrentValueZone));
            this.lblDirection = new System.Windows.Forms.Label();
            this.lblFrequencyValue = new System.Windows.Forms.Label();
            this.lblRpmValue = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.textLabel = new System.Windows.Forms.Label();
            this.shapeContainer1 = new Microsoft.VisualBasic.PowerPacks.ShapeContainer();
            this.lineShape3 = new Microsoft.VisualBasic.PowerPacks.LineShape();
            this.SuspendLayout();
            // 
            // lblDirection
            // 
            resources.ApplyResources(this.lblDirection, "lblDirection");
            this.lblDirection.BackColor = System.Drawing.Color.White;
            this.lblDirection.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.lblDirection.Name = "lblDirection";
            // 
            // lblFrequencyValue
            // 
            resources.ApplyResources(this.lblFrequencyValue, "lblFrequencyValue");
            this.lblFrequencyValue.BackColor = System.Drawing.Color.White;
            this.lblFrequencyValue.ForeColor = System.Drawing.Color.FromArgb(0, 149, 48);
            this.lblFrequencyValue.Name = "lblFrequencyValue";
            // 
            // lblRpmValue
            // 
            resources.ApplyResources(this.lblRpmValue, "lblRpmValue");
            this.lblRpmValue.BackColor = System.Drawing.Color.White;
            this.lblRpmValue.ForeColor = System.Drawing.Color.FromArgb(0, 149, 48);
            this.lblRpmValue.Name = "lblRpmValue";
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lblTitle, "lblTitle");
            this.lblTitle.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.lblTitle.Name = "lblTitle";
            // 
            // textLabel
            // 
            resources.ApplyResources(this.textLabel, "textLabel");
            this.textLabel.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
            this.textLabel.ForeColor = System.Drawing.Color.FromArgb(0, 149, 48);
            this.textLabel.Name = "textLabel";
            // 
            // shapeContainer1
            // 
            resources.ApplyResources(this.shapeContainer1, "shapeContainer1");
            this.shapeContainer1.Name = "shapeContainer1";
            this.shapeContainer1.Shapes.AddRange(new Microsoft.VisualBasic.PowerPacks.Shape[] {
            this.lineShape3});
            this.shapeContainer1.TabStop = false;
            // 
            // lineShape3
            // 
            resources.ApplyResources(this.lineShape3, "lineShape3");
            this.lineShape3.Name = "lineShape3";
            // 
            // ATVCurrentValueZone
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblDirection);
            this.Controls.Add(this.lblFrequencyValue);
            this.Controls.Add(this.lblRpmValue);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.textLabel);
            this.Controls.Add(this.shapeContainer1);
            resources.ApplyResources(this, "$this");
            this.Name = "ATVCurrentValueZone";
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
            this.PerformLayout();
        }

        private Microsoft.VisualBasic.PowerPacks.ShapeContainer shapeContainer1;
        private System.Windows.Forms.Label textLabel;
        private System.Windows.Forms.Label lblTitle;
        private Microsoft.VisualBasic.PowerPacks.LineShape lineShape3;
        private System.Windows.Forms.Label lblRpmValue;
        private System.Windows.Forms.Label lblFrequencyValue;
        private System.Windows.Forms.Label lblDirection;
    }
}
