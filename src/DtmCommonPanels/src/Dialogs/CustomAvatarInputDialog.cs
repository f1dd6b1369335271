using System.Drawing;
using System.Windows.Forms;

namespace DtmCommonPanels.src.Dialogs
{
    /// <summary>
    /// Dialog box asking the name of a custom avatar: a prompt, a text box holding the suggested name, OK and Cancel.
    /// </summary>
    public class CustomAvatarInputDialog : Form
    {
        private readonly Label promptLabel = new Label();
        private readonly TextBox nameTextBox = new TextBox();
        private readonly Button okButton = new Button();
        private readonly Button cancelButton = new Button();

        public CustomAvatarInputDialog()
        {
            this.SuspendLayout();
            this.promptLabel.Location = new Point(12, 12);
            this.promptLabel.Size = new Size(320, 20);
            this.nameTextBox.Location = new Point(12, 38);
            this.nameTextBox.Size = new Size(320, 20);
            this.okButton.Text = "OK";
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(176, 72);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new Point(257, 72);
            this.nameTextBox.TextChanged += (sender, e) => okButton.Enabled = nameTextBox.Text.Trim().Length > 0;
            this.Controls.Add(this.promptLabel);
            this.Controls.Add(this.nameTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new Size(344, 108);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shows the dialog box with the suggested name; on OK, avatarName gets the name entered.
        /// </summary>
        /// <param name="suggestedName">Name the text box holds at first</param>
        /// <param name="title">Title of the dialog box</param>
        /// <param name="prompt">Text asking the name</param>
        /// <param name="avatarName">The name entered, when the user answers OK</param>
        /// <returns>The answer of the user</returns>
        public DialogResult ShowInputDialogForAvatarName(string suggestedName, string title, string prompt, ref string avatarName)
        {
            this.Text = title;
            this.promptLabel.Text = prompt;
            this.nameTextBox.Text = suggestedName ?? string.Empty;
            this.okButton.Enabled = this.nameTextBox.Text.Trim().Length > 0;
            DialogResult result = this.ShowDialog();
            if (result == DialogResult.OK)
            {
                avatarName = this.nameTextBox.Text.Trim();
            }
            return result;
        }
    }
}
