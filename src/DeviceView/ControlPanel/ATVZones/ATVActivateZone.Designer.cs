using GUILibraryInterfaces.Common.PropertyModel;
using Microsoft.VisualBasic.PowerPacks;

namespace DeviceView.ControlPanel.ATVZones
{
    partial class ATVActivateZone
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATVActivateZone));
            this.lblCommand = new System.Windows.Forms.Label();
            this.panelCommand = new System.Windows.Forms.Panel();
            this.btnActive = new System.Windows.Forms.Button();
            this.btnInactive = new System.Windows.Forms.Button();
            this.shapeContainer1 = new Microsoft.VisualBasic.PowerPacks.ShapeContainer();
            this.lineShapePartition = new Microsoft.VisualBasic.PowerPacks.LineShape();
            this.pbControlSwitch = new System.Windows.Forms.PictureBox();
            this.panelCommand.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbControlSwitch)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCommand
            // 
            resources.ApplyResources(this.lblCommand, "lblCommand");
            this.lblCommand.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
            this.lblCommand.Name = "lblCommand";
            // 
            // panelCommand
            // 
            this.panelCommand.Controls.Add(this.btnActive);
            this.panelCommand.Controls.Add(this.btnInactive);
            resources.ApplyResources(this.panelCommand, "panelCommand");
            this.panelCommand.Name = "panelCommand";
            // 
            // btnActive
            // 
            this.btnActive.BackColor = System.Drawing.Color.White;
            this.btnActive.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(127)))), ((int)(((byte)(0)))));
            resources.ApplyResources(this.btnActive, "btnActive");
            this.btnActive.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnActive.Name = "btnActive";
            this.btnActive.UseVisualStyleBackColor = true;
            this.btnActive.Click += new System.EventHandler(this.ActiveButton_Click);
            this.btnActive.Paint += new System.Windows.Forms.PaintEventHandler(this.btnActive_Paint);
            // 
            // btnInactive
            // 
            this.btnInactive.BackColor = System.Drawing.Color.White;
            this.btnInactive.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(228)))), ((int)(((byte)(127)))), ((int)(((byte)(0)))));
            resources.ApplyResources(this.btnInactive, "btnInactive");
            this.btnInactive.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnInactive.Name = "btnInactive";
            this.btnInactive.UseVisualStyleBackColor = true;
            this.btnInactive.Click += new System.EventHandler(this.InactiveButton_Click);
            this.btnInactive.Paint += new System.Windows.Forms.PaintEventHandler(this.btnInactive_Paint);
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
            // pbControlSwitch
            // 
            this.pbControlSwitch.Image = global::DeviceView.ControlPanel.Properties.Resources.ControlDisable;
            this.pbControlSwitch.InitialImage = global::DeviceView.ControlPanel.Properties.Resources.ControlDisable;
            resources.ApplyResources(this.pbControlSwitch, "pbControlSwitch");
            this.pbControlSwitch.Name = "pbControlSwitch";
            this.pbControlSwitch.TabStop = false;
            this.pbControlSwitch.Tag = "0";
            this.pbControlSwitch.Click += new System.EventHandler(this.pbControlSwitch_Click);
            // 
            // ATVActivateZone
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.pbControlSwitch);
            this.Controls.Add(this.panelCommand);
            this.Controls.Add(this.lblCommand);
            this.Controls.Add(this.shapeContainer1);
            this.Name = "ATVActivateZone";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = OperationValue.NONE;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = OperationValue.NONE;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = OperationValue.NONE;
            this.panelCommand.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbControlSwitch)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label lblCommand;
        private System.Windows.Forms.Panel panelCommand;
        private System.Windows.Forms.Button btnActive;
        private ShapeContainer shapeContainer1;
        private System.Windows.Forms.Button btnInactive;
        private LineShape lineShapePartition;
        private System.Windows.Forms.PictureBox pbControlSwitch;

    }
}
