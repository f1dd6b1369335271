/*
 * Builds the common frame of a command control: a 20-pixel title bar, holding a hidden picture on
 * the left and the title text, docked above a panel that derived controls fill through
 * ControlsPanel. The title picture can follow the control's Enabled state. Setting the enabled or
 * disabled picture, switching TitlePictureAutoUpdate, or an Enabled change each call
 * UpdateTitlePictureFromEnabled, which picks the matching image while auto-update is on. Derived
 * controls set their size with SetDefaultAndCurrentSize and may override the empty Initialize and
 * Release hooks.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DeviceView.CommandPanel.Commands.Generic.GraphicalInterface
{
    /// <summary>
    /// Base graphical interface of a command: a title bar (picture and title) above the panel holding the
    /// controls of the command.
    /// </summary>
    public class CommandBaseGraphicalInterface : UserControl, ICommandBaseGraphicalInterface
    {
        public delegate void SetVoidDelegate();

        public delegate void SetColorDelegate(Color color);

        public delegate void SetBoolDelegate(bool value);

        public delegate void SetTextDelegate(string text);

        private readonly Panel titlePanel = new Panel();

        private readonly PictureBox titlePictureControl = new PictureBox();

        private readonly Label titleControl = new Label();

        private readonly Panel controlsPanel = new Panel();

        private Image commandEnabledTitlePicture;

        private Image commandDisabledTitlePicture;

        /// <summary>
        /// On by default, so the title picture is chosen from Enabled until a caller turns this off
        /// to set TitlePicture by hand.
        /// </summary>
        private bool titlePictureAutoUpdate = true;

        /// <summary>
        /// A field initializer runs before the UserControl constructor, so the DefaultSize override
        /// already returns 150 by 60 when the base class asks for it during construction.
        /// </summary>
        private Size defaultSize = new Size(150, 60);

        public CommandBaseGraphicalInterface()
        {
            // Layout is suspended while the children are docked and added, so it runs once at
            // ResumeLayout instead of after each change.
            this.SuspendLayout();

            this.titlePictureControl.Dock = DockStyle.Left;
            this.titlePictureControl.Width = 20;
            this.titlePictureControl.SizeMode = PictureBoxSizeMode.CenterImage;
            this.titlePictureControl.Visible = false;

            this.titleControl.Dock = DockStyle.Fill;
            this.titleControl.TextAlign = ContentAlignment.MiddleLeft;

            this.titlePanel.Dock = DockStyle.Top;
            this.titlePanel.Height = 20;
            // The Fill title is added before the Left picture, and below the Fill controls panel
            // is added before the Top title bar. WinForms docks the last added child first, so the
            // picture and the title bar claim their edges and the Fill controls take the rest.
            this.titlePanel.Controls.Add(this.titleControl);
            this.titlePanel.Controls.Add(this.titlePictureControl);

            this.controlsPanel.Dock = DockStyle.Fill;

            this.Controls.Add(this.controlsPanel);
            this.Controls.Add(this.titlePanel);

            this.Size = this.defaultSize;

            this.ResumeLayout();
        }

        /// <summary>
        /// Panel holding the controls of the command, below the title bar.
        /// </summary>
        protected Panel ControlsPanel
        {
            get { return this.controlsPanel; }
        }

        protected override Size DefaultSize
        {
            get { return this.defaultSize; }
        }

        /// <summary>
        /// Changes both the value DefaultSize returns and the current Size. The commutator calls it
        /// with 150 by 82.
        /// </summary>
        protected void SetDefaultAndCurrentSize(int width, int height)
        {
            this.defaultSize = new Size(width, height);

            this.Size = this.defaultSize;
        }

        public Color TitleBackColor
        {
            get { return this.titlePanel.BackColor; }
            set { this.titlePanel.BackColor = value; }
        }

        public Color TitleForeColor
        {
            get { return this.titleControl.ForeColor; }
            set { this.titleControl.ForeColor = value; }
        }

        public bool TitlePictureVisible
        {
            get { return this.titlePictureControl.Visible; }
            set { this.titlePictureControl.Visible = value; }
        }

        public Image TitlePicture
        {
            get { return this.titlePictureControl.Image; }
            // A picture set here is replaced by the next UpdateTitlePictureFromEnabled while
            // TitlePictureAutoUpdate is true.
            set { this.titlePictureControl.Image = value; }
        }

        public Image CommandEnabledTitlePicture
        {
            get { return this.commandEnabledTitlePicture; }
            set
            {
                this.commandEnabledTitlePicture = value;
                this.UpdateTitlePictureFromEnabled();
            }
        }

        public Image CommandDisabledTitlePicture
        {
            get { return this.commandDisabledTitlePicture; }
            set
            {
                this.commandDisabledTitlePicture = value;
                this.UpdateTitlePictureFromEnabled();
            }
        }

        /// <summary>
        /// When true, the title picture follows the enabled state (enabled or disabled title picture).
        /// </summary>
        public bool TitlePictureAutoUpdate
        {
            get { return this.titlePictureAutoUpdate; }
            set
            {
                this.titlePictureAutoUpdate = value;
                // Turning auto-update back on at once replaces a picture set by hand. Turning it
                // off leaves the current picture in place.
                this.UpdateTitlePictureFromEnabled();
            }
        }

        public string Title
        {
            get { return this.titleControl.Text; }
            set { this.titleControl.Text = value; }
        }

        public Control Control
        {
            get { return this; }
        }

        public virtual void Initialize()
        {
        }

        public virtual void Release()
        {
        }

        /// <summary>
        /// In WinForms, Enabled also follows the parent, so this runs when a parent is enabled or
        /// disabled too, keeping the title picture in step.
        /// </summary>
        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);

            this.UpdateTitlePictureFromEnabled();
        }

        private void UpdateTitlePictureFromEnabled()
        {
            if(this.titlePictureAutoUpdate)
            {
                // If no picture is set for the current state, this yields null and clears the
                // title picture. For example, disabling the control with only the enabled picture
                // set shows no picture.
                this.TitlePicture = this.Enabled ? this.commandEnabledTitlePicture : this.commandDisabledTitlePicture;
            }
        }
    }
}
