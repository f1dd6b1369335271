namespace DtmCommonPanels.Dialogs
{
    using System.Drawing;
    using System.Windows.Forms;

    using DtmCommonShared;

    using GUILibraryInterfaces.DialogBox;

    using RENLAVO.FM.Architecture;

    /// <summary>
    /// The choice the AML export asks first (gui id "AMLImportDialog", opened by 001 ExportAMLFileService with the functions
    /// manager and the device's AML id, its presenter 016 AMLImportDialogPresenter): a new AML file (answers "1"), or a module
    /// catalog file (an AML file holding the device) updated with the island (answers "2" and the catalog file's path, which
    /// the user types or browses for through the functions manager's file dialog). Cancel answers neither.
    /// </summary>
    public class AMLImportDialog : PSDialogBoxStandard
    {
        private readonly RadioButton newFileButton = new RadioButton();
        private readonly RadioButton updateCatalogButton = new RadioButton();
        private readonly TextBox catalogFileTextBox = new TextBox();
        private readonly Button browseButton = new Button();
        private readonly Label deviceIdLabel = new Label();
        private FunctionsManagerBrick functionsManager;

        public AMLImportDialog()
        {
            this.newFileButton.Name = "newFileButton";
            this.newFileButton.Text = "Create a new AML file";
            this.newFileButton.Checked = true;
            this.newFileButton.Location = new Point(10, 10);
            this.newFileButton.Width = 300;
            this.updateCatalogButton.Name = "updateCatalogButton";
            this.updateCatalogButton.Text = "Update a module catalog file";
            this.updateCatalogButton.Location = new Point(10, 40);
            this.updateCatalogButton.Width = 300;
            this.updateCatalogButton.CheckedChanged += delegate { this.catalogFileTextBox.Enabled = this.browseButton.Enabled = this.updateCatalogButton.Checked; };
            this.catalogFileTextBox.Name = "catalogFileTextBox";
            this.catalogFileTextBox.Location = new Point(30, 70);
            this.catalogFileTextBox.Width = 300;
            this.catalogFileTextBox.Enabled = false;
            this.browseButton.Name = "browseButton";
            this.browseButton.Text = "Browse...";
            this.browseButton.Location = new Point(340, 69);
            this.browseButton.Enabled = false;
            this.browseButton.Click += delegate { this.BrowseCatalogFile(); };
            this.deviceIdLabel.Name = "deviceIdLabel";
            this.deviceIdLabel.Location = new Point(10, 105);
            this.deviceIdLabel.Size = new Size(420, this.deviceIdLabel.Font.Height + 4);
            this.Controls.AddRange(new Control[] { this.newFileButton, this.updateCatalogButton, this.catalogFileTextBox, this.browseButton, this.deviceIdLabel });
            this.Size = new Size(440, 180);
        }

        public override void SetUserData(params object[] userData)
        {
            this.functionsManager = userData != null && userData.Length > 0 ? userData[0] as FunctionsManagerBrick : null;
            this.deviceIdLabel.Text = "Device AML id: " + (userData != null && userData.Length > 1 ? userData[1] as string : null);
            base.SetUserData(userData);
        }

        /// <summary>
        /// OK answers the choice: "1", or "2" with the module catalog file (refused while no file is named).
        /// </summary>
        public override bool ValidateDialog()
        {
            return (this.newFileButton.Checked || this.catalogFileTextBox.Text.Trim().Length > 0) && base.ValidateDialog();
        }

        protected override void OnDialogBoxClosing(DialogBoxResult result)
        {
            if (result == DialogBoxResult.Ok)
            {
                this.Result = this.newFileButton.Checked ? new object[] { "1" } : new object[] { "2", this.catalogFileTextBox.Text.Trim() };
            }
        }

        private void BrowseCatalogFile()
        {
            object[] chosen = this.functionsManager?.DisplayFileDialogBox(
                new FileDialogSettings("OpenFileDialog", FileDialogHelper.GetFolderPath(), string.Empty, "AML File|*.AMLFile"));
            if (chosen != null && chosen.Length > 1 && chosen[1] is FileDialogSettings)
            {
                this.catalogFileTextBox.Text = ((FileDialogSettings)chosen[1]).SelectedFile;
            }
        }
    }
}
