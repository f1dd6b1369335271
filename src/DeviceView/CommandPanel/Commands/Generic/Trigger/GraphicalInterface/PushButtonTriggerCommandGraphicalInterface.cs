/*
 * Shows a trigger command as a push button that fills the controls panel. A click raises
 * TriggerLaunched with true and, in AutoRelease mode, then TriggerReleased with false, both with
 * this interface as sender. The colours, label and enabled and visible states go straight to the
 * button, while the picture and its visibility are kept in fields so that either one can change
 * without losing the other. ActivateTrigger only records the state; it raises no event and does
 * not change the button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DeviceView.CommandPanel.Commands.Generic.GraphicalInterface;

namespace DeviceView.CommandPanel.Commands.Generic.Trigger.GraphicalInterface
{
    /// <summary>
    /// Graphical interface of a trigger command: one push button launching the trigger.
    /// </summary>
    public class PushButtonTriggerCommandGraphicalInterface : CommandBaseGraphicalInterface, ITriggerCommandGraphicalInterface
    {
        private readonly Button triggerButton = new Button();

        /// <summary>
        /// Read only on a click; TriggerCommand copies its own mode here in Initialize and whenever
        /// its mode is set.
        /// </summary>
        private TriggerCommand.CommandModes commandMode;

        private bool triggerActivated;

        /// <summary>
        /// Holds the picture even while it is hidden, so turning TriggerPictureVisible back on
        /// shows it again.
        /// </summary>
        private Image triggerPicture;

        private bool triggerPictureVisible = true;

        public PushButtonTriggerCommandGraphicalInterface()
        {
            this.triggerButton.Dock = DockStyle.Fill;
            this.triggerButton.ImageAlign = ContentAlignment.MiddleLeft;
            this.triggerButton.Click += this.TriggerButtonClick;

            this.ControlsPanel.Controls.Add(this.triggerButton);
        }

        public event TriggerCommandStateEventHandler TriggerLaunched;

        public event TriggerCommandStateEventHandler TriggerReleased;

        public TriggerCommand.CommandModes CommandMode
        {
            get { return this.commandMode; }
            set { this.commandMode = value; }
        }

        public Color TriggerBackColor
        {
            get { return this.triggerButton.BackColor; }
            set { this.triggerButton.BackColor = value; }
        }

        public Color TriggerForeColor
        {
            get { return this.triggerButton.ForeColor; }
            set { this.triggerButton.ForeColor = value; }
        }

        public string TriggerLabel
        {
            get { return this.triggerButton.Text; }
            set { this.triggerButton.Text = value; }
        }

        public Image TriggerPicture
        {
            get { return this.triggerPicture; }
            set
            {
                this.triggerPicture = value;
                // A picture set while pictures are hidden is stored but left off the button until
                // visibility is turned back on.
                this.triggerButton.Image = this.triggerPictureVisible ? value : null;
            }
        }

        public bool TriggerPictureVisible
        {
            get { return this.triggerPictureVisible; }
            set
            {
                this.triggerPictureVisible = value;
                this.triggerButton.Image = value ? this.triggerPicture : null;
            }
        }

        public bool TriggerEnabled
        {
            get { return this.triggerButton.Enabled; }
            set { this.triggerButton.Enabled = value; }
        }

        public bool TriggerVisible
        {
            get { return this.triggerButton.Visible; }
            set { this.triggerButton.Visible = value; }
        }

        public void ActivateTrigger(object sender, bool activate)
        {
            this.triggerActivated = activate;
        }

        public bool TriggerIsActivated()
        {
            return this.triggerActivated;
        }

        private void TriggerButtonClick(object sender, EventArgs e)
        {
            // The flag is set before TriggerLaunched so that handlers see the trigger as launched.
            this.triggerActivated = true;

            if(this.TriggerLaunched != null)
            {
                this.TriggerLaunched(this, true);
            }

            // The flag is read again because a handler can clear it: in TriggerCommand's
            // AutoRelease flow, the command's own release calls ActivateTrigger(command, false) on
            // this interface, and TriggerReleased is then not raised a second time.
            if(this.commandMode == TriggerCommand.CommandModes.AutoRelease && this.triggerActivated)
            {
                this.triggerActivated = false;

                if(this.TriggerReleased != null)
                {
                    this.TriggerReleased(this, false);
                }
            }
        }
    }
}
