namespace DeviceView.ActionArea.UI
{
    partial class GlobalActionControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GlobalActionControl));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.action_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.action_Click);
            // 
            // btnApply
            // 
            this.btnApply.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.action_Click);
            // 
            // GlobalActionControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "GlobalActionControl";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnApply;
    }
}
