namespace DtmCommonPanels.Diagnostics
{
    partial class CompareView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Tab control holding the compare views.
        /// </summary>
        private GarneVik.CustomControls.TabControlEx tbCompareView;

        /// <summary>
        /// Tab page of the compare avatar view.
        /// </summary>
        private System.Windows.Forms.TabPage compareAvatarViewTabPage;

        /// <summary>
        /// Tab page of the compare device view.
        /// </summary>
        private System.Windows.Forms.TabPage compareDeviceViewTabPage;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CompareView));
            this.tbCompareView = new GarneVik.CustomControls.TabControlEx();
            this.compareAvatarViewTabPage = new System.Windows.Forms.TabPage();
            this.compareDeviceViewTabPage = new System.Windows.Forms.TabPage();
            this.tbCompareView.SuspendLayout();
            this.SuspendLayout();
            // 
            // tbCompareView
            // 
            this.tbCompareView.Controls.Add(this.compareAvatarViewTabPage);
            this.tbCompareView.Controls.Add(this.compareDeviceViewTabPage);
            resources.ApplyResources(this.tbCompareView, "tbCompareView");
            this.tbCompareView.Name = "tbCompareView";
            this.tbCompareView.SelectedIndex = 0;
            this.tbCompareView.SelectedTabBackColor = System.Drawing.Color.White;
            this.tbCompareView.SelectedTabFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel);
            this.tbCompareView.SelectedTabForeColor = System.Drawing.Color.FromArgb(61, 205, 88);
            this.tbCompareView.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.tbCompareView.TabFont = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tbCompareView.TabForeColor = System.Drawing.Color.FromArgb(98, 100, 105);
            this.tbCompareView.TabHeaderBackColor = System.Drawing.Color.White;
            this.tbCompareView.SelectedIndexChanged += new System.EventHandler(this.tbCompareView_SelectedIndexChanged);
            this.tbCompareView.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tbCompareView_Selecting);
            // 
            // compareAvatarViewTabPage
            // 
            this.compareAvatarViewTabPage.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            resources.ApplyResources(this.compareAvatarViewTabPage, "compareAvatarViewTabPage");
            this.compareAvatarViewTabPage.Name = "compareAvatarViewTabPage";
            // 
            // compareDeviceViewTabPage
            // 
            this.compareDeviceViewTabPage.BackColor = System.Drawing.Color.FromArgb(247, 247, 247);
            resources.ApplyResources(this.compareDeviceViewTabPage, "compareDeviceViewTabPage");
            this.compareDeviceViewTabPage.Name = "compareDeviceViewTabPage";
            // 
            // CompareView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.FromArgb(203, 203, 203);
            this.Controls.Add(this.tbCompareView);
            this.Name = "CompareView";
            resources.ApplyResources(this, "$this");
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = default(GUILibraryInterfaces.Common.PropertyModel.OperationValue);
            this.tbCompareView.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
