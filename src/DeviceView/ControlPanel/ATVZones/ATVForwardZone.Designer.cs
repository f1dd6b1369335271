namespace DeviceView.ControlPanel.ATVZones
{
    partial class ATVForwardZone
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATVForwardZone));
            this.lblDirection = new System.Windows.Forms.Label();
            this.pnlDirection = new System.Windows.Forms.Panel();
            this.btnForward = new System.Windows.Forms.Button();
            this.btnReverse = new System.Windows.Forms.Button();
            this.shapeContainer1 = new Microsoft.VisualBasic.PowerPacks.ShapeContainer();
            this.lineShapePartition = new Microsoft.VisualBasic.PowerPacks.LineShape();
            this.pnlDirection.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDirection
            // 
            resources.ApplyResources(this.lblDirection, "lblDirection");
            this.lblDirection.ForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.lblDirection.Name = "lblDirection";
            // 
            // pnlDirection
            // 
            this.pnlDirection.Controls.Add(this.btnForward);
            this.pnlDirection.Controls.Add(this.btnReverse);
            resources.ApplyResources(this.pnlDirection, "pnlDirection");
            this.pnlDirection.Name = "pnlDirection";
            // 
            // btnForward
            // 
            this.btnForward.BackColor = System.Drawing.Color.White;
            this.btnForward.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(79, 166, 0);
            resources.ApplyResources(this.btnForward, "btnForward");
            this.btnForward.Name = "btnForward";
            this.btnForward.UseVisualStyleBackColor = true;
            this.btnForward.Click += new System.EventHandler(this.ForwardButton_Click);
            this.btnForward.Paint += new System.Windows.Forms.PaintEventHandler(this.btnForward_Paint);
            // 
            // btnReverse
            // 
            this.btnReverse.BackColor = System.Drawing.Color.White;
            this.btnReverse.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(79, 166, 0);
            resources.ApplyResources(this.btnReverse, "btnReverse");
            this.btnReverse.Name = "btnReverse";
            this.btnReverse.UseVisualStyleBackColor = true;
            this.btnReverse.Click += new System.EventHandler(this.ReverseButton_Click);
            this.btnReverse.Paint += new System.Windows.Forms.PaintEventHandler(this.btnReverse_Paint);
            // 
            // shapeContainer1
            // 
            resources.ApplyResources(this.shapeContainer1, "shapeContainer1");
            this.shapeContainer1.Name = "shapeContainer1";
            this.shapeContainer1.Shapes.AddRange(new Microsoft.VisualBasic.PowerPacks.Shape[] {
            this.lineShapePartition});
            this.shapeContainer1.TabStop = false;
            // 
            // lineShapePartition
            // 
            resources.ApplyResources(this.lineShapePartition, "lineShapePartition");
            this.lineShapePartition.Name = "lineShapePartition";
            // 
            // ATVForwardZone
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lblDirection);
            this.Controls.Add(this.pnlDirection);
            this.Controls.Add(this.shapeContainer1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this, "$this");
            this.Name = "ATVForwardZone";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.None;
            this.pnlDirection.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlDirection;
        private System.Windows.Forms.Button btnForward;
        private System.Windows.Forms.Button btnReverse;
        private Microsoft.VisualBasic.PowerPacks.LineShape lineShapePartition;
        private Microsoft.VisualBasic.PowerPacks.ShapeContainer shapeContainer1;
        private System.Windows.Forms.Label lblDirection;
    }
}
