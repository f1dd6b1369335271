using System.Windows.Forms;
using GUILibraryInterfaces.Common.PropertyModel;
using Microsoft.VisualBasic.PowerPacks;

namespace DeviceView.ControlPanel.ATVZones
{
    partial class ATVAutotuneZone
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components;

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
          this.components = new System.ComponentModel.Container();
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ATVAutotuneZone));
          this.controlsPanel = new System.Windows.Forms.Panel();
          this.rectangleShapeStatus = new Microsoft.VisualBasic.PowerPacks.RectangleShape();
          this.shapeContainer1 = new Microsoft.VisualBasic.PowerPacks.ShapeContainer();
          this.lblAutotune = new System.Windows.Forms.Label();
          this.btnAutotune = new System.Windows.Forms.Button();
          this.btnAutoTuneClr = new System.Windows.Forms.Button();
          this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
          this.SuspendLayout();
          // 
          // controlsPanel
          // 
          resources.ApplyResources(this.controlsPanel, "controlsPanel");
          this.controlsPanel.Name = "controlsPanel";
          // 
          // rectangleShapeStatus
          // 
          this.rectangleShapeStatus.BackColor = System.Drawing.Color.White;
          resources.ApplyResources(this.rectangleShapeStatus, "rectangleShapeStatus");
          this.rectangleShapeStatus.Name = "rectangleShapeStatus";
          // 
          // shapeContainer1
          // 
          resources.ApplyResources(this.shapeContainer1, "shapeContainer1");
          this.shapeContainer1.Name = "shapeContainer1";
          this.shapeContainer1.Shapes.AddRange(new Microsoft.VisualBasic.PowerPacks.Shape[] {
            this.rectangleShapeStatus});
          this.shapeContainer1.TabStop = false;
          // 
          // lblAutotune
          // 
          this.lblAutotune.BackColor = System.Drawing.Color.White;
          resources.ApplyResources(this.lblAutotune, "lblAutotune");
          this.lblAutotune.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
          this.lblAutotune.Name = "lblAutotune";
          // 
          // btnAutotune
          // 
          resources.ApplyResources(this.btnAutotune, "btnAutotune");
          this.btnAutotune.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
          this.btnAutotune.Name = "btnAutotune";
          this.toolTip1.SetToolTip(this.btnAutotune, resources.GetString("btnAutotune.ToolTip"));
          this.btnAutotune.UseVisualStyleBackColor = true;
          this.btnAutotune.Click += new System.EventHandler(this.btnAutotune_Click);
          // 
          // btnAutoTuneClr
          // 
          resources.ApplyResources(this.btnAutoTuneClr, "btnAutoTuneClr");
          this.btnAutoTuneClr.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(100)))), ((int)(((byte)(105)))));
          this.btnAutoTuneClr.Name = "btnAutoTuneClr";
          this.toolTip1.SetToolTip(this.btnAutoTuneClr, resources.GetString("btnAutoTuneClr.ToolTip"));
          this.btnAutoTuneClr.UseVisualStyleBackColor = true;
          this.btnAutoTuneClr.Click += new System.EventHandler(this.btnAutoTuneClr_Click);
          // 
          // ATVAutotuneZone
          // 
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
          this.BackColor = System.Drawing.Color.White;
          this.Controls.Add(this.btnAutoTuneClr);
          this.Controls.Add(this.btnAutotune);
          this.Controls.Add(this.lblAutotune);
          this.Controls.Add(this.shapeContainer1);
          resources.ApplyResources(this, "$this");
          this.Name = "ATVAutotuneZone";
          this.PSBackColor.AttributeName = "";
          this.PSBackColor.AttributeType = "";
          this.PSBackColor.Operation = OperationValue.NONE;
          this.PSVisible.AttributeName = "";
          this.PSVisible.AttributeType = "";
          this.PSVisible.Operation = OperationValue.NONE;
          this.PSWidgetIdentifer.AttributeName = "";
          this.PSWidgetIdentifer.AttributeType = "";
          this.PSWidgetIdentifer.Operation = OperationValue.NONE;
          this.ResumeLayout(false);

        }

        #endregion
        private Panel controlsPanel;
        private RectangleShape rectangleShapeStatus;
        private ShapeContainer shapeContainer1;
        private Label lblAutotune;
        private Button btnAutotune;
        private Button btnAutoTuneClr;
        private ToolTip toolTip1;

   } //Fin classe
}
