namespace ExtGUILibrary.Panels
{
    partial class GridPanel
    {
        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.psGrid1 = new ExtGUILibrary.Controls.Syncfusion.ExtPSGridGrouping.ExtPSGridGrouping();
            ((System.ComponentModel.ISupportInitialize)(this.psGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // psGrid1
            // 
            this.psGrid1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.psGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.psGrid1.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.psGrid1.GridVisualStyles = Syncfusion.Windows.Forms.GridVisualStyles.Office2007Blue;
            this.psGrid1.Location = new System.Drawing.Point(0, 0);
            this.psGrid1.Name = "psGrid1";
            this.psGrid1.PropertyObjectType = null;
            this.psGrid1.PSText.AttributeName = "";
            this.psGrid1.PSText.AttributeType = "";
            this.psGrid1.Size = new System.Drawing.Size(910, 403);
            this.psGrid1.TabIndex = 0;
            this.psGrid1.Text = "psGrid1";
            this.psGrid1.VersionInfo = "1.0.0.0";
            // 
            // GridPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.psGrid1);
            this.Name = "GridPanel";
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.Size = new System.Drawing.Size(910, 403);
            ((System.ComponentModel.ISupportInitialize)(this.psGrid1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
