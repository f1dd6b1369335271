using System.Windows.Forms;

namespace GUILibraryInterfaces.DialogBox
{
    /// <summary>
    /// A dialog box drawn in one of the standard styles: the buttons of its style along its bottom (none for a rounded
    /// dialog box). A button closes the dialog box, its result (OK once the dialog validates) handed to its presenter.
    /// </summary>
    public class PSDialogBoxStandard : PSDialogBoxGeneric
    {
        private DialogBoxStyle dialogBoxStyle;
        private readonly FlowLayoutPanel buttonsPanel = new FlowLayoutPanel();

        public PSDialogBoxStandard()
        {
            buttonsPanel.Dock = DockStyle.Bottom;
            buttonsPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonsPanel.AutoSize = true;
            Controls.Add(buttonsPanel);
            DialogBoxStyle = DialogBoxStyle.OkCancel;
        }

        public DialogBoxStyle DialogBoxStyle
        {
            get { return dialogBoxStyle; }
            set
            {
                dialogBoxStyle = value;
                buttonsPanel.Controls.Clear();
                if (value == DialogBoxStyle.YesNo || value == DialogBoxStyle.YesNoHelp)
                {
                    AddButton("No", DialogBoxResult.CancelOrNo);
                    AddButton("Yes", DialogBoxResult.YesOrOK);
                }
                else if (value != DialogBoxStyle.RoundedDialogBox)
                {
                    if (value == DialogBoxStyle.OkCancel || value == DialogBoxStyle.OkCancelHelp)
                    {
                        AddButton("Cancel", DialogBoxResult.Cancel);
                    }
                    AddButton("OK", DialogBoxResult.Ok);
                }
                buttonsPanel.Visible = buttonsPanel.Controls.Count > 0;
            }
        }

        private void AddButton(string text, DialogBoxResult result)
        {
            Button button = new Button();
            button.Text = text;
            button.Name = "button" + text;
            button.Click += delegate { CloseDialogBox(result); };
            buttonsPanel.Controls.Add(button);
        }

        /// <summary>
        /// Closes the dialog box with the given result (an OK only once the dialog box validates).
        /// </summary>
        private void CloseDialogBox(DialogBoxResult result)
        {
            if (result == DialogBoxResult.Ok && !ValidateDialog())
            {
                return;
            }
            Result[0] = result;
            OnDialogBoxClosing(result);
            if (hmiPresenter != null)
            {
                hmiPresenter.SetInfo("DialogResult", new object[] { result });
            }
            RequestToUnload();
        }

        /// <summary>
        /// What the dialog box does with the result it closes with (nothing by default).
        /// </summary>
        protected virtual void OnDialogBoxClosing(DialogBoxResult result)
        {
        }
    }
}
