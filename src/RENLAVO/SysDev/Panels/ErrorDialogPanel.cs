using System.Drawing;
using System.Windows.Forms;

namespace RENLAVO.SysDev.Panels
{
    /// <summary>
    /// Shows the consistency errors of the system (an RTF text) in the dialog that holds it, closed by its OK button.
    /// </summary>
    public class ErrorDialogPanel : UserControl
    {
        private readonly RichTextBox errorsTextBox;
        private readonly Button okButton;
        private readonly Form dialog;

        public ErrorDialogPanel(string rtfErrors, Form dialog)
        {
            this.dialog = dialog;

            this.errorsTextBox = new RichTextBox();
            this.errorsTextBox.ReadOnly = true;
            this.errorsTextBox.Dock = DockStyle.Fill;
            this.errorsTextBox.Rtf = rtfErrors;

            this.okButton = new Button();
            this.okButton.Text = "OK";
            this.okButton.Dock = DockStyle.Bottom;
            this.okButton.Click += (sender, e) => this.dialog.Close();

            this.Size = new Size(500, 350);
            this.Controls.Add(this.errorsTextBox);
            this.Controls.Add(this.okButton);
        }
    }
}
