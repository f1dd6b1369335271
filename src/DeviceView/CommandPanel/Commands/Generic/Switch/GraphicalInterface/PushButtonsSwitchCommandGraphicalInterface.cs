/*
 * Shows a two-state switch command as two Windows Forms buttons docked to the left and right of
 * the controls panel. A click becomes a state request to the base class, which sets the activated
 * flag, calls ShowStates and raises the entered or left event. ShowStates then draws each
 * activated button flat. Colours, labels and the enabled and visible flags map straight onto the
 * buttons, while each picture is also kept in a field so it can be hidden and shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DeviceView.CommandPanel.Commands.Generic.Switch.GraphicalInterface
{
    /// <summary>
    /// Graphical interface of a switch command as two push buttons, one a state; the button of an activated state
    /// is shown pressed (flat).
    /// </summary>
    public class PushButtonsSwitchCommandGraphicalInterface : SwitchCommandGraphicalInterfaceBase
    {
        private readonly Button firstStateButton = new Button();

        private readonly Button secondStateButton = new Button();

        /// <summary>
        /// Kept apart from the button's Image so that hiding the picture does not lose it.
        /// </summary>
        private Image firstStatePicture;

        private bool firstStatePictureVisible = true;

        private Image secondStatePicture;

        private bool secondStatePictureVisible = true;

        public PushButtonsSwitchCommandGraphicalInterface()
        {
            // Docking ties the left button to the first state and the right button to the second.
            this.firstStateButton.Dock = DockStyle.Left;
            this.firstStateButton.Click += this.FirstStateButtonClick;

            this.secondStateButton.Dock = DockStyle.Right;
            this.secondStateButton.Click += this.SecondStateButtonClick;

            this.ControlsPanel.Controls.Add(this.firstStateButton);
            this.ControlsPanel.Controls.Add(this.secondStateButton);
        }

        // In switch mode a pressed button stays pressed until the other one is; else a click toggles its state.
        private void FirstStateButtonClick(object sender, EventArgs e)
        {
            // In Switch mode the request is always true, so clicking a button whose state is
            // already on changes nothing, because OnUserFirstState drops requests equal to the
            // current state; in other modes, a click on an active first state asks for false and
            // leaves it.
            this.OnUserFirstState(this.CommandMode == SwitchCommand.CommandModes.Switch || !this.FirstStateIsActivated());
        }

        private void SecondStateButtonClick(object sender, EventArgs e)
        {
            this.OnUserSecondState(this.CommandMode == SwitchCommand.CommandModes.Switch || !this.SecondStateIsActivated());
        }

        protected override void ShowStates()
        {
            // Flat style marks an activated state; both buttons are redrawn because either flag
            // may have changed.
            this.firstStateButton.FlatStyle = this.FirstStateIsActivated() ? FlatStyle.Flat : FlatStyle.Standard;
            this.secondStateButton.FlatStyle = this.SecondStateIsActivated() ? FlatStyle.Flat : FlatStyle.Standard;
        }

        public override Color FirstStateBackColor { get { return this.firstStateButton.BackColor; } set { this.firstStateButton.BackColor = value; } }

        public override Color FirstStateForeColor { get { return this.firstStateButton.ForeColor; } set { this.firstStateButton.ForeColor = value; } }

        public override string FirstStateLabel { get { return this.firstStateButton.Text; } set { this.firstStateButton.Text = value; } }

        public override Image FirstStatePicture
        {
            get { return this.firstStatePicture; }
            set
            {
                this.firstStatePicture = value;
                // A picture set while hidden is stored but not shown; setting
                // FirstStatePictureVisible to true later puts it on the button.
                this.firstStateButton.Image = this.firstStatePictureVisible ? value : null;
            }
        }

        public override bool FirstStatePictureVisible
        {
            get { return this.firstStatePictureVisible; }
            set
            {
                this.firstStatePictureVisible = value;
                // Hiding clears only the button image; the stored picture stays for the next time
                // it is shown.
                this.firstStateButton.Image = value ? this.firstStatePicture : null;
            }
        }

        public override bool FirstStateEnabled { get { return this.firstStateButton.Enabled; } set { this.firstStateButton.Enabled = value; } }

        public override bool FirstStateVisible { get { return this.firstStateButton.Visible; } set { this.firstStateButton.Visible = value; } }

        public override Color SecondStateBackColor { get { return this.secondStateButton.BackColor; } set { this.secondStateButton.BackColor = value; } }

        public override Color SecondStateForeColor { get { return this.secondStateButton.ForeColor; } set { this.secondStateButton.ForeColor = value; } }

        public override string SecondStateLabel { get { return this.secondStateButton.Text; } set { this.secondStateButton.Text = value; } }

        public override Image SecondStatePicture
        {
            get { return this.secondStatePicture; }
            set
            {
                this.secondStatePicture = value;
                // Follows the same rule as the first state's picture.
                this.secondStateButton.Image = this.secondStatePictureVisible ? value : null;
            }
        }

        public override bool SecondStatePictureVisible
        {
            get { return this.secondStatePictureVisible; }
            set
            {
                this.secondStatePictureVisible = value;
                this.secondStateButton.Image = value ? this.secondStatePicture : null;
            }
        }

        public override bool SecondStateEnabled { get { return this.secondStateButton.Enabled; } set { this.secondStateButton.Enabled = value; } }

        public override bool SecondStateVisible { get { return this.secondStateButton.Visible; } set { this.secondStateButton.Visible = value; } }
    }
}
