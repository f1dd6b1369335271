namespace GUIDeviceLibrary.TopologyPanel
{
    partial class TopologyPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public System.Windows.Forms.Panel panelTopologyActions;
        protected GUILibrary.Controls.Syncfusion.PSButton psButtonHelp;
        protected GUILibrary.Controls.Syncfusion.PSButton psButtonCancel;
        protected GUILibrary.Controls.Syncfusion.PSButton psButtonOK;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TopologyPanel));
            this.panelTopologyActions = new System.Windows.Forms.Panel();
            this.psButtonHelp = new GUILibrary.Controls.Syncfusion.PSButton();
            this.psButtonCancel = new GUILibrary.Controls.Syncfusion.PSButton();
            this.psButtonOK = new GUILibrary.Controls.Syncfusion.PSButton();
            this.panelTopologyActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTopologyActions
            // 
            this.panelTopologyActions.Controls.Add(this.psButtonHelp);
            this.panelTopologyActions.Controls.Add(this.psButtonCancel);
            this.panelTopologyActions.Controls.Add(this.psButtonOK);
            resources.ApplyResources(this.panelTopologyActions, "panelTopologyActions");
            this.panelTopologyActions.Name = "panelTopologyActions";
            // 
            // psButtonHelp
            // 
            this.psButtonHelp.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.ThemesOffice2007;
            this.psButtonHelp.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.SYNCHRONOUS;
            this.psButtonHelp.EVTClick.SynchronousServiceId = "";
            resources.ApplyResources(this.psButtonHelp, "psButtonHelp");
            this.psButtonHelp.Name = "psButtonHelp";
            this.psButtonHelp.PSBitmap.AttributeName = "";
            this.psButtonHelp.PSBitmap.AttributeType = "";
            this.psButtonHelp.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonHelp.PSEnabled.AttributeName = "";
            this.psButtonHelp.PSEnabled.AttributeType = "";
            this.psButtonHelp.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonHelp.PSLabel.AttributeName = "";
            this.psButtonHelp.PSLabel.AttributeType = "";
            this.psButtonHelp.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonHelp.PSToolTip.AttributeName = "";
            this.psButtonHelp.PSToolTip.AttributeType = "";
            this.psButtonHelp.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonHelp.PSVisible.AttributeName = "";
            this.psButtonHelp.PSVisible.AttributeType = "";
            this.psButtonHelp.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonHelp.Tag = "Help";
            this.psButtonHelp.UseVisualStyle = false;
            this.psButtonHelp.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // psButtonCancel
            // 
            this.psButtonCancel.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.ThemesOffice2007;
            this.psButtonCancel.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.SYNCHRONOUS;
            this.psButtonCancel.EVTClick.SynchronousServiceId = "";
            resources.ApplyResources(this.psButtonCancel, "psButtonCancel");
            this.psButtonCancel.Name = "psButtonCancel";
            this.psButtonCancel.PSBitmap.AttributeName = "";
            this.psButtonCancel.PSBitmap.AttributeType = "";
            this.psButtonCancel.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonCancel.PSEnabled.AttributeName = "";
            this.psButtonCancel.PSEnabled.AttributeType = "";
            this.psButtonCancel.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonCancel.PSLabel.AttributeName = "";
            this.psButtonCancel.PSLabel.AttributeType = "";
            this.psButtonCancel.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonCancel.PSToolTip.AttributeName = "";
            this.psButtonCancel.PSToolTip.AttributeType = "";
            this.psButtonCancel.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonCancel.PSVisible.AttributeName = "";
            this.psButtonCancel.PSVisible.AttributeType = "";
            this.psButtonCancel.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonCancel.Tag = "Cancel";
            this.psButtonCancel.UseVisualStyle = false;
            this.psButtonCancel.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // psButtonOK
            // 
            this.psButtonOK.Appearance = Syncfusion.Windows.Forms.ButtonAppearance.ThemesOffice2007;
            this.psButtonOK.ComboEditBackColor = System.Drawing.Color.White;
            this.psButtonOK.EVTClick.ActionType = GUILibraryInterfaces.Common.ActionType.SYNCHRONOUS;
            this.psButtonOK.EVTClick.SynchronousServiceId = "";
            resources.ApplyResources(this.psButtonOK, "psButtonOK");
            this.psButtonOK.Name = "psButtonOK";
            this.psButtonOK.PSBitmap.AttributeName = "";
            this.psButtonOK.PSBitmap.AttributeType = "";
            this.psButtonOK.PSBitmap.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonOK.PSEnabled.AttributeName = "";
            this.psButtonOK.PSEnabled.AttributeType = "";
            this.psButtonOK.PSEnabled.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonOK.PSLabel.AttributeName = "";
            this.psButtonOK.PSLabel.AttributeType = "";
            this.psButtonOK.PSLabel.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonOK.PSToolTip.AttributeName = "";
            this.psButtonOK.PSToolTip.AttributeType = "";
            this.psButtonOK.PSToolTip.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonOK.PSVisible.AttributeName = "";
            this.psButtonOK.PSVisible.AttributeType = "";
            this.psButtonOK.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.psButtonOK.Tag = "OK";
            this.psButtonOK.UseVisualStyle = false;
            this.psButtonOK.Click += new System.EventHandler(this.OnButtonClick);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelTopologyActions);
            this.Name = "TopologyPanel";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.NONE;
            this.panelTopologyActions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
