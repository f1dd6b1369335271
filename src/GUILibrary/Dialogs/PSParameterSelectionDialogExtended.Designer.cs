using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Tools;

namespace GUILibrary.Dialogs
{
    partial class PSParameterSelectionDialogExtended
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Controls.WindowsForms.PSSimpleTreeView treeView;
        private System.Windows.Forms.Panel panelActionbar;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Panel searchPanel;
        private System.Windows.Forms.TextBox txtSearchBox;
        private System.Windows.Forms.Label lblSearch;
        private System.Windows.Forms.Button btnFindNext;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelParent;
        private System.Windows.Forms.Panel addressPanel;
        private System.Windows.Forms.Label labelHeading;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelAddParam;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Button button4;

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
            this.components = new System.ComponentModel.Container();
            TreeNodeAdvStyleInfo treeNodeAdvStyleInfo1 = new TreeNodeAdvStyleInfo();
            this.treeView = new GUILibrary.Controls.WindowsForms.PSSimpleTreeView();
            this.panelActionbar = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.searchPanel = new System.Windows.Forms.Panel();
            this.labelHeading = new System.Windows.Forms.Label();
            this.txtSearchBox = new System.Windows.Forms.TextBox();
            this.lblSearch = new System.Windows.Forms.Label();
            this.btnFindNext = new System.Windows.Forms.Button();
            this.flowLayoutPanelParent = new System.Windows.Forms.FlowLayoutPanel();
            this.addressPanel = new System.Windows.Forms.Panel();
            this.buttonClose = new System.Windows.Forms.Button();
            this.labelAddParam = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.button4 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.treeView)).BeginInit();
            this.panelActionbar.SuspendLayout();
            this.searchPanel.SuspendLayout();
            this.flowLayoutPanelParent.SuspendLayout();
            this.addressPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.AccelerateScrolling = Syncfusion.Windows.Forms.AccelerateScrollingBehavior.UseOsSettings;
            treeNodeAdvStyleInfo1.EnsureDefaultOptionedChild = true;
            this.treeView.BaseStylePairs.AddRange(new Syncfusion.Windows.Forms.Tools.StyleNamePair[] {
            new Syncfusion.Windows.Forms.Tools.StyleNamePair("Standard", treeNodeAdvStyleInfo1)});
            this.treeView.BorderColor = System.Drawing.SystemColors.GrayText;
            this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView.Dock = System.Windows.Forms.DockStyle.Top;
            this.treeView.Font = new System.Drawing.Font("Arial", 9.75F);
            this.treeView.HelpTextControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView.HelpTextControl.Location = new System.Drawing.Point(0, 0);
            this.treeView.HelpTextControl.Name = "helpText";
            this.treeView.HelpTextControl.Size = new System.Drawing.Size(49, 15);
            this.treeView.HelpTextControl.TabIndex = 0;
            this.treeView.HelpTextControl.Text = "help text";
            this.treeView.Location = new System.Drawing.Point(3, 157);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(351, 332);
            this.treeView.TabIndex = 20;
            this.treeView.ToolTipControl.BackColor = System.Drawing.SystemColors.Info;
            this.treeView.ToolTipControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView.ToolTipControl.Location = new System.Drawing.Point(0, 0);
            this.treeView.ToolTipControl.Name = "toolTip";
            this.treeView.ToolTipControl.Size = new System.Drawing.Size(41, 15);
            this.treeView.ToolTipControl.TabIndex = 1;
            this.treeView.ToolTipControl.Text = "toolTip";
            this.treeView.BeforeSelect += new Syncfusion.Windows.Forms.Tools.TreeNodeAdvBeforeSelectEventHandler(this.OnTreeViewBeforeSelect);
            this.treeView.AfterSelect += new System.EventHandler(this.OnTreeViewAfterSelect);
            this.treeView.TabStopChanged += new System.EventHandler(this.OnTreeViewDoubleClick);
            this.treeView.DoubleClick += new System.EventHandler(this.OnTreeViewDoubleClick);
            // 
            // panelActionbar
            // 
            this.panelActionbar.Controls.Add(this.btnCancel);
            this.panelActionbar.Controls.Add(this.btnAdd);
            this.panelActionbar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelActionbar.Location = new System.Drawing.Point(0, 489);
            this.panelActionbar.Name = "panelActionbar";
            this.panelActionbar.Size = new System.Drawing.Size(357, 33);
            this.panelActionbar.TabIndex = 25;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(261, 7);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(93, 23);
            this.btnCancel.TabIndex = 22;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.OnAddCancelButtonClick);
            // 
            // btnAdd
            // 
            this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAdd.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnAdd.Location = new System.Drawing.Point(164, 7);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(93, 23);
            this.btnAdd.TabIndex = 21;
            this.btnAdd.Text = "Add";
            this.btnAdd.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.OnAddCancelButtonClick);
            // 
            // searchPanel
            // 
            this.searchPanel.Controls.Add(this.labelHeading);
            this.searchPanel.Controls.Add(this.txtSearchBox);
            this.searchPanel.Controls.Add(this.lblSearch);
            this.searchPanel.Controls.Add(this.btnFindNext);
            this.searchPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.searchPanel.Location = new System.Drawing.Point(3, 3);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.Size = new System.Drawing.Size(351, 93);
            this.searchPanel.TabIndex = 27;
            // 
            // labelHeading
            // 
            this.labelHeading.Location = new System.Drawing.Point(6, 5);
            this.labelHeading.Name = "labelHeading";
            this.labelHeading.Size = new System.Drawing.Size(342, 52);
            this.labelHeading.TabIndex = 20;
            this.labelHeading.Text = "Search by parameter or by address to add\r\n";
            // 
            // txtSearchBox
            // 
            this.txtSearchBox.Location = new System.Drawing.Point(66, 60);
            this.txtSearchBox.Name = "txtSearchBox";
            this.txtSearchBox.Size = new System.Drawing.Size(196, 21);
            this.txtSearchBox.TabIndex = 18;
            this.txtSearchBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnSearchBoxKeyDown);
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.Font = new System.Drawing.Font("Arial", 9F);
            this.lblSearch.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblSearch.Location = new System.Drawing.Point(2, 62);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(46, 15);
            this.lblSearch.TabIndex = 17;
            this.lblSearch.Text = "Search";
            // 
            // btnFindNext
            // 
            this.btnFindNext.Image = global::GUILibrary.Properties.Resources.findNext;
            this.btnFindNext.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnFindNext.Location = new System.Drawing.Point(271, 60);
            this.btnFindNext.Name = "btnFindNext";
            this.btnFindNext.Size = new System.Drawing.Size(35, 21);
            this.btnFindNext.TabIndex = 19;
            this.btnFindNext.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnFindNext.UseVisualStyleBackColor = true;
            this.btnFindNext.Click += new System.EventHandler(this.OnFindNextButtonClick);
            // 
            // flowLayoutPanelParent
            // 
            this.flowLayoutPanelParent.Controls.Add(this.searchPanel);
            this.flowLayoutPanelParent.Controls.Add(this.addressPanel);
            this.flowLayoutPanelParent.Controls.Add(this.treeView);
            this.flowLayoutPanelParent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelParent.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanelParent.Name = "flowLayoutPanelParent";
            this.flowLayoutPanelParent.Size = new System.Drawing.Size(357, 489);
            this.flowLayoutPanelParent.TabIndex = 26;
            // 
            // addressPanel
            // 
            this.addressPanel.Controls.Add(this.labelAddParam);
            this.addressPanel.Controls.Add(this.buttonClose);
            this.addressPanel.Controls.Add(this.button4);
            this.addressPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.addressPanel.Location = new System.Drawing.Point(3, 102);
            this.addressPanel.Name = "addressPanel";
            this.addressPanel.Size = new System.Drawing.Size(351, 49);
            this.addressPanel.TabIndex = 28;
            this.addressPanel.Visible = false;
            // 
            // buttonClose
            // 
            this.buttonClose.BackgroundImage = GUILibrary.Properties.Resources.Close;
            this.buttonClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonClose.FlatAppearance.BorderSize = 0;
            this.buttonClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(149)))), ((int)(((byte)(48)))));
            this.buttonClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(135)))), ((int)(((byte)(211)))), ((int)(((byte)(0)))));
            this.buttonClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonClose.Location = new System.Drawing.Point(316, 11);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(18, 18);
            this.buttonClose.TabIndex = 8;
            this.toolTip1.SetToolTip(this.buttonClose, "Clear the search and\r\nenable the list");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // labelAddParam
            // 
            this.labelAddParam.ForeColor = System.Drawing.Color.Blue;
            this.labelAddParam.Location = new System.Drawing.Point(2, 2);
            this.labelAddParam.Name = "labelAddParam";
            this.labelAddParam.Size = new System.Drawing.Size(253, 38);
            this.labelAddParam.TabIndex = 0;
            this.labelAddParam.Text = "Parameter does not exist";
            // 
            // button4
            // 
            this.button4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.button4.Enabled = false;
            this.button4.FlatAppearance.BorderColor = System.Drawing.Color.Blue;
            this.button4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button4.Location = new System.Drawing.Point(0, 0);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(351, 49);
            this.button4.TabIndex = 9;
            this.button4.UseVisualStyleBackColor = true;
            // 
            // PSParameterSelectionDialogExtended
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanelParent);
            this.Controls.Add(this.panelActionbar);
            this.Name = "PSParameterSelectionDialogExtended";
            this.PSBackColor.AttributeName = "";
            this.PSBackColor.AttributeType = "";
            this.PSBackColor.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equals;
            this.PSVisible.AttributeName = "";
            this.PSVisible.AttributeType = "";
            this.PSVisible.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equals;
            this.PSWidgetIdentifer.AttributeName = "";
            this.PSWidgetIdentifer.AttributeType = "";
            this.PSWidgetIdentifer.Operation = GUILibraryInterfaces.Common.PropertyModel.OperationValue.Equals;
            this.Size = new System.Drawing.Size(357, 522);
            ((System.ComponentModel.ISupportInitialize)(this.treeView)).EndInit();
            this.panelActionbar.ResumeLayout(false);
            this.searchPanel.ResumeLayout(false);
            this.searchPanel.PerformLayout();
            this.flowLayoutPanelParent.ResumeLayout(false);
            this.addressPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
