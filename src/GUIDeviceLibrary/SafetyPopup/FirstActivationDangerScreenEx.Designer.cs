namespace GUIDeviceLibrary.SafetyPopup
{
    partial class FirstActivationDangerScreenEx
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FirstActivationDangerScreenEx));
            this.pnlWarning = new System.Windows.Forms.Panel();
            this.richTextBoxAvoidance = new System.Windows.Forms.Label();
            this.richTextBoxConsequence = new System.Windows.Forms.Label();
            this.labelHazard = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBoxExclam = new System.Windows.Forms.PictureBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.cbUserchoice = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.pnlRestrict = new System.Windows.Forms.Panel();
            this.richTextBoxAvoidance2 = new System.Windows.Forms.Label();
            this.labelHazard2 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.labelTitle2 = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.pnlWarning.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExclam)).BeginInit();
            this.pnlRestrict.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlWarning
            // 
            this.pnlWarning.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlWarning.Controls.Add(this.richTextBoxAvoidance);
            this.pnlWarning.Controls.Add(this.richTextBoxConsequence);
            this.pnlWarning.Controls.Add(this.labelHazard);
            this.pnlWarning.Controls.Add(this.panel1);
            resources.ApplyResources(this.pnlWarning, "pnlWarning");
            this.pnlWarning.Name = "pnlWarning";
            // 
            // richTextBoxAvoidance
            // 
            resources.ApplyResources(this.richTextBoxAvoidance, "richTextBoxAvoidance");
            this.richTextBoxAvoidance.BackColor = System.Drawing.Color.White;
            this.richTextBoxAvoidance.Name = "richTextBoxAvoidance";
            // 
            // richTextBoxConsequence
            // 
            resources.ApplyResources(this.richTextBoxConsequence, "richTextBoxConsequence");
            this.richTextBoxConsequence.BackColor = System.Drawing.Color.White;
            this.richTextBoxConsequence.Name = "richTextBoxConsequence";
            // 
            // labelHazard
            // 
            resources.ApplyResources(this.labelHazard, "labelHazard");
            this.labelHazard.Name = "labelHazard";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Orange;
            this.panel1.Controls.Add(this.pictureBoxExclam);
            this.panel1.Controls.Add(this.labelTitle);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pictureBoxExclam
            // 
            this.pictureBoxExclam.Image = global::GUIDeviceLibrary.Properties.Resources.ExclamBlack;
            resources.ApplyResources(this.pictureBoxExclam, "pictureBoxExclam");
            this.pictureBoxExclam.Name = "pictureBoxExclam";
            this.pictureBoxExclam.TabStop = false;
            // 
            // labelTitle
            // 
            resources.ApplyResources(this.labelTitle, "labelTitle");
            this.labelTitle.ForeColor = System.Drawing.Color.Black;
            this.labelTitle.Name = "labelTitle";
            // 
            // cbUserchoice
            // 
            resources.ApplyResources(this.cbUserchoice, "cbUserchoice");
            this.cbUserchoice.Name = "cbUserchoice";
            this.cbUserchoice.UseVisualStyleBackColor = true;
            this.cbUserchoice.CheckedChanged += new System.EventHandler(this.cbUserchoice_CheckedChanged);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // pnlRestrict
            // 
            this.pnlRestrict.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlRestrict.Controls.Add(this.richTextBoxAvoidance2);
            this.pnlRestrict.Controls.Add(this.labelHazard2);
            this.pnlRestrict.Controls.Add(this.panel3);
            resources.ApplyResources(this.pnlRestrict, "pnlRestrict");
            this.pnlRestrict.Name = "pnlRestrict";
            // 
            // richTextBoxAvoidance2
            // 
            resources.ApplyResources(this.richTextBoxAvoidance2, "richTextBoxAvoidance2");
            this.richTextBoxAvoidance2.BackColor = System.Drawing.Color.White;
            this.richTextBoxAvoidance2.Name = "richTextBoxAvoidance2";
            // 
            // labelHazard2
            // 
            resources.ApplyResources(this.labelHazard2, "labelHazard2");
            this.labelHazard2.Name = "labelHazard2";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.LimeGreen;
            this.panel3.Controls.Add(this.labelTitle2);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // labelTitle2
            // 
            resources.ApplyResources(this.labelTitle2, "labelTitle2");
            this.labelTitle2.ForeColor = System.Drawing.Color.Black;
            this.labelTitle2.Name = "labelTitle2";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // FirstActivationDangerScreenEx
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.pnlRestrict);
            this.Controls.Add(this.cbUserchoice);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.pnlWarning);
            resources.ApplyResources(this, "$this");
            this.Name = "FirstActivationDangerScreenEx";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Set;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Set;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Set;
            this.pnlWarning.ResumeLayout(false);
            this.pnlWarning.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxExclam)).EndInit();
            this.pnlRestrict.ResumeLayout(false);
            this.pnlRestrict.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel pnlWarning;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBoxExclam;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label richTextBoxAvoidance;
        private System.Windows.Forms.Label richTextBoxConsequence;
        private System.Windows.Forms.Label labelHazard;
        private System.Windows.Forms.CheckBox cbUserchoice;
        /// <summary>
        /// cancel button
        /// </summary>
        public System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Panel pnlRestrict;
        private System.Windows.Forms.Label richTextBoxAvoidance2;
        private System.Windows.Forms.Label labelHazard2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label labelTitle2;
        /// <summary>
        /// ok button
        /// </summary>
        public System.Windows.Forms.Button buttonOk;
    }
}
