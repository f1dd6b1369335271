/*
 * Shows a text display command's text in a label that fills the base class's controls panel, and
 * passes the colours and the enabled and visible states straight through to that label.
 * SetTextValue is the only member here that changes the text, and it raises TextValueChanged with
 * the caller's sender so that a subscriber can tell its own writes from the writes of others.
 */
using System.Drawing;
using System.Windows.Forms;

using DeviceView.CommandPanel.Commands.Generic.GraphicalInterface;

namespace DeviceView.CommandPanel.Commands.Generic.TextDisplay.GraphicalInterface
{
    /// <summary>
    /// Graphical interface of a text display command: the text in a label.
    /// </summary>
    public class LabelTextDisplayCommandGraphicalInterface : CommandBaseGraphicalInterface, ITextDisplayCommandGraphicalInterface
    {
        /// <summary>
        /// Docked to fill and aligned middle-left, so the text sits at the left of whatever height
        /// the panel gives it.
        /// </summary>
        private readonly Label textControl = new Label();

        public LabelTextDisplayCommandGraphicalInterface()
        {
            this.textControl.Dock = DockStyle.Fill;
            this.textControl.TextAlign = ContentAlignment.MiddleLeft;

            this.ControlsPanel.Controls.Add(this.textControl);
        }

        public event TextDisplayCommandTextChangedEventHandler TextValueChanged;

        public Color TextBackColor
        {
            get { return this.textControl.BackColor; }
            set { this.textControl.BackColor = value; }
        }

        public Color TextForeColor
        {
            get { return this.textControl.ForeColor; }
            set { this.textControl.ForeColor = value; }
        }

        public bool TextEnabled
        {
            get { return this.textControl.Enabled; }
            set { this.textControl.Enabled = value; }
        }

        public bool TextVisible
        {
            get { return this.textControl.Visible; }
            set { this.textControl.Visible = value; }
        }

        /// <summary>
        /// The sender passed in is the one handed on to TextValueChanged; it is not replaced by
        /// this interface.
        /// </summary>
        public void SetTextValue(object sender, string text)
        {
            // The text is compared first, so setting the same text again neither touches the label
            // nor raises the event; for example, SetTextValue(cmd, "12") called twice raises
            // TextValueChanged once.
            if(this.textControl.Text != text)
            {
                this.textControl.Text = text;

                if(this.TextValueChanged != null)
                {
                    this.TextValueChanged(sender, text);
                }
            }
        }

        public string GetTextValue()
        {
            return this.textControl.Text;
        }
    }
}
