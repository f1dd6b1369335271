/*
 * Shows a two-state switch command as one lever between two labels, the first state's label above
 * it and the second's below. When the user moves the lever, its checked value is reported as the
 * first state and its negation as the second, through OnUserFirstState and OnUserSecondState. In
 * the other direction, ShowStates sets the lever from FirstStateIsActivated while showingStates is
 * raised, so this programmatic change is not reported back as a user action.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DeviceView.CommandPanel.Commands.Generic.Controls;
using DeviceView.CommandPanel.Commands.Generic.Switch.GraphicalInterface;

namespace DeviceView.CommandPanel.Commands.Generic.Commutator.GraphicalInterface
{
    /// <summary>
    /// Graphical interface of a switch command as a commutator: a lever, up for the first state (labelled above it)
    /// and down for the second state (labelled below it).
    /// </summary>
    public class CommutatorCommandGraphicalInterface : SwitchCommandGraphicalInterfaceBase
    {
        private readonly Label firstStateLabel = new Label();

        private readonly LeverSwitch lever = new LeverSwitch();

        private readonly Label secondStateLabel = new Label();

        /// <summary>
        /// True only while ShowStates sets the lever, so LeverCheckedChanged ignores the change and
        /// a displayed state is not echoed back as a user request.
        /// </summary>
        private bool showingStates;

        /// <summary>
        /// The picture is kept apart from the label's Image, so hiding it (Image set to null) and
        /// showing it again can restore it. The second state works the same way.
        /// </summary>
        private Image firstStatePicture;

        private bool firstStatePictureVisible = true;

        private Image secondStatePicture;

        private bool secondStatePictureVisible = true;

        public CommutatorCommandGraphicalInterface()
        {
            // The labels leave the lever its height (the title bar above them).
            this.SetDefaultAndCurrentSize(150, 82);
            // With the 20-pixel title bar and the two 15-pixel labels, the 82-pixel height leaves
            // about 32 pixels for the lever. The base default of 60 would leave only 10.
            this.firstStateLabel.Dock = DockStyle.Top;
            this.firstStateLabel.Height = 15;
            this.firstStateLabel.TextAlign = ContentAlignment.MiddleLeft;

            this.lever.Dock = DockStyle.Fill;
            this.lever.CheckedChanged += this.LeverCheckedChanged;

            this.secondStateLabel.Dock = DockStyle.Bottom;
            this.secondStateLabel.Height = 15;
            this.secondStateLabel.TextAlign = ContentAlignment.MiddleLeft;

            // The Fill lever is added before the two docked labels. WinForms docks the last added
            // child first, so the labels take their top and bottom strips and the lever fills what
            // is left.
            this.ControlsPanel.Controls.Add(this.lever);
            this.ControlsPanel.Controls.Add(this.firstStateLabel);
            this.ControlsPanel.Controls.Add(this.secondStateLabel);
        }

        private void LeverCheckedChanged(object sender, EventArgs e)
        {
            if(!this.showingStates)
            {
                // The lever has only two positions, so the two states are always reported as
                // opposites: checked means first state on and second state off.
                this.OnUserFirstState(this.lever.Checked);
                this.OnUserSecondState(!this.lever.Checked);
            }
        }

        protected override void ShowStates()
        {
            this.showingStates = true;
            // Only the first state drives the lever. The second state shown is simply its
            // opposite.
            this.lever.Checked = this.FirstStateIsActivated();
            this.showingStates = false;
        }

        public override Color FirstStateBackColor { get { return this.firstStateLabel.BackColor; } set { this.firstStateLabel.BackColor = value; } }

        public override Color FirstStateForeColor { get { return this.firstStateLabel.ForeColor; } set { this.firstStateLabel.ForeColor = value; } }

        public override string FirstStateLabel { get { return this.firstStateLabel.Text; } set { this.firstStateLabel.Text = value; } }

        public override Image FirstStatePicture
        {
            get { return this.firstStatePicture; }
            set
            {
                this.firstStatePicture = value;
                // A new picture shows at once only while its visibility is on. Otherwise it is
                // kept and appears when FirstStatePictureVisible becomes true.
                this.firstStateLabel.Image = this.firstStatePictureVisible ? value : null;
            }
        }

        public override bool FirstStatePictureVisible
        {
            get { return this.firstStatePictureVisible; }
            set
            {
                this.firstStatePictureVisible = value;
                this.firstStateLabel.Image = value ? this.firstStatePicture : null;
            }
        }

        /// <summary>
        /// FirstStateEnabled and SecondStateEnabled both read and write the same lever, so
        /// disabling either state disables the lever for both.
        /// </summary>
        public override bool FirstStateEnabled { get { return this.lever.Enabled; } set { this.lever.Enabled = value; } }

        public override bool FirstStateVisible { get { return this.firstStateLabel.Visible; } set { this.firstStateLabel.Visible = value; } }

        public override Color SecondStateBackColor { get { return this.secondStateLabel.BackColor; } set { this.secondStateLabel.BackColor = value; } }

        public override Color SecondStateForeColor { get { return this.secondStateLabel.ForeColor; } set { this.secondStateLabel.ForeColor = value; } }

        public override string SecondStateLabel { get { return this.secondStateLabel.Text; } set { this.secondStateLabel.Text = value; } }

        public override Image SecondStatePicture
        {
            get { return this.secondStatePicture; }
            set
            {
                this.secondStatePicture = value;
                this.secondStateLabel.Image = this.secondStatePictureVisible ? value : null;
            }
        }

        public override bool SecondStatePictureVisible
        {
            get { return this.secondStatePictureVisible; }
            set
            {
                this.secondStatePictureVisible = value;
                this.secondStateLabel.Image = value ? this.secondStatePicture : null;
            }
        }

        public override bool SecondStateEnabled { get { return this.lever.Enabled; } set { this.lever.Enabled = value; } }

        public override bool SecondStateVisible { get { return this.secondStateLabel.Visible; } set { this.secondStateLabel.Visible = value; } }
    }
}
