/*
 * A dialog that asks the user which of two addresses to keep. The constructor lays out a message
 * label and two radio buttons. SetUserData writes both addresses and device names into the button
 * texts. Closing stores the chosen side in Result[0]. The only button is OK, so the answer always
 * comes from the radio buttons.
 */
namespace DtmCommonPanels.Dialogs
{
    using System.Drawing;
    using System.Windows.Forms;

    using AladdinSystemServices.Common;

    using GUILibraryInterfaces.DialogBox;

    /// <summary>
    /// The warning 007 CheckOperationAllowed shows when the project's IP address differs from the communication channel's
    /// (gui id "AddressMismatchWarningDialog", opened with an AddressMismatchInfo): both addresses and device names, and the
    /// address to go on with. OK answers "COM" (the channel's address) or "DTM" (the project's).
    /// </summary>
    public class AddressMismatchWarningDialog : PSDialogBoxStandard
    {
        private readonly Label messageLabel = new Label();
        private readonly RadioButton comButton = new RadioButton();
        private readonly RadioButton dtmButton = new RadioButton();

        public AddressMismatchWarningDialog()
        {
            this.DialogBoxStyle = DialogBoxStyle.Ok;
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Text = "The project's IP address differs from the communication settings' address.";
            this.messageLabel.Location = new Point(10, 10);
            // Height is the font's line height plus a small margin, so the single line of text is
            // not clipped.
            this.messageLabel.Size = new Size(440, this.messageLabel.Font.Height + 4);
            this.comButton.Name = "comButton";
            // Preselected, so the answer is "COM" unless the user picks the project's address.
            // Both buttons sit in the same parent, so checking one unchecks the other.
            this.comButton.Checked = true;
            this.comButton.Location = new Point(10, 40);
            this.comButton.Size = new Size(440, this.comButton.Font.Height + 10);
            this.dtmButton.Name = "dtmButton";
            this.dtmButton.Location = new Point(10, 70);
            this.dtmButton.Size = new Size(440, this.dtmButton.Font.Height + 10);
            this.Controls.AddRange(new Control[] { this.messageLabel, this.comButton, this.dtmButton });
            this.Size = new Size(460, 150);
        }

        public override void SetUserData(params object[] userData)
        {
            // Only the first user-data item is read. If it is missing or of another type, the
            // buttons keep no text, but the dialog still opens and answers.
            AddressMismatchInfo addresses = userData != null && userData.Length > 0 ? userData[0] as AddressMismatchInfo : null;
            if (addresses != null)
            {
                this.comButton.Text = string.Format("Communication settings: {0} ({1})", addresses.ComAddress, addresses.ComDeviceName);
                this.dtmButton.Text = string.Format("Project: {0} ({1})", addresses.DtmAddress, addresses.DtmDeviceName);
            }

            base.SetUserData(userData);
        }

        protected override void OnDialogBoxClosing(DialogBoxResult result)
        {
            // Written whatever result the dialog closes with. The answer is "DTM" only when the
            // project's button is checked, otherwise "COM".
            this.Result[0] = this.dtmButton.Checked ? "DTM" : "COM";
        }
    }
}
