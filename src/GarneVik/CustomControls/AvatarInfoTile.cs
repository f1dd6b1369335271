/*
 * Lays out a fixed 250×58 tile from a picture box, four labels, a favourite check box and a remove
 * button, and exposes their text, visibility and state as properties. Clicks and double clicks on
 * the picture and labels go to the tile's own OnClick and OnDoubleClick. These raise OnClicked and
 * OnDoubleClicked only while IsSelectable is true. Selection swaps the back colour and remembers
 * the previous colour so it can be restored. The tile owns the loaded picture and disposes it when
 * it is replaced or when the tile is disposed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace GarneVik.CustomControls
{
    /// <summary>
    /// A tile showing an avatar: its picture, name, description, location and status, with a favourite
    /// check box and a remove button. A click selects it (OnClicked), a double click raises OnDoubleClicked.
    /// </summary>
    public class AvatarInfoTile : UserControl
    {
        /// <summary>
        /// Back colour used while selected; the colour in use before selection is kept in
        /// unselectedColor.
        /// </summary>
        private static readonly Color SelectedColor = Color.FromArgb(220, 230, 240);
        private readonly PictureBox pictureBox = new PictureBox();
        private readonly Label nameLabel = new Label();
        private readonly Label descriptionLabel = new Label();
        private readonly Label locationLabel = new Label();
        private readonly Label statusLabel = new Label();
        private readonly CheckBox favCheckBox = new CheckBox();
        private readonly Button removeButton = new Button();
        /// <summary>
        /// The path last assigned, kept even when no file exists for it and no picture is shown.
        /// </summary>
        private string avatarImage;
        private bool isSelected;
        private bool isCloseable;
        /// <summary>
        /// Captured only when the tile moves into selection, so setting IsSelected to true twice
        /// never overwrites it with SelectedColor.
        /// </summary>
        private Color unselectedColor;

        public event EventHandler OnClicked;
        public event EventHandler OnDoubleClicked;
        public event EventHandler OnFavChecked;
        public event EventHandler OnRemoveClicked;

        public AvatarInfoTile()
        {
            // Layout is suspended while the child bounds are set; ResumeLayout(false) then skips
            // an immediate layout pass.
            this.SuspendLayout();
            this.pictureBox.SetBounds(4, 4, 48, 48);
            this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            this.nameLabel.SetBounds(56, 20, 150, 18);
            this.nameLabel.Font = new Font(this.Font, FontStyle.Bold);
            this.descriptionLabel.SetBounds(56, 38, 150, 16);
            this.locationLabel.SetBounds(56, 4, 150, 16);
            this.statusLabel.SetBounds(210, 4, 36, 16);
            // The status label, check box and remove button start hidden until their properties
            // show them.
            this.statusLabel.Visible = false;
            this.favCheckBox.SetBounds(210, 20, 18, 18);
            this.favCheckBox.Visible = false;
            // Every change of the check box, including one made through IsFav, raises
            // OnFavChecked.
            this.favCheckBox.CheckedChanged += (sender, e) => OnFavChecked?.Invoke(this, EventArgs.Empty);
            this.removeButton.SetBounds(228, 20, 20, 20);
            this.removeButton.Text = "X";
            this.removeButton.Visible = false;
            this.removeButton.Click += (sender, e) => OnRemoveClicked?.Invoke(this, EventArgs.Empty);
            // Only these five children forward click, double click and mouse-down to the tile, so
            // a click on the picture or a label acts like a click on the tile; the check box and
            // button keep their own clicks.
            foreach (Control control in new Control[] { pictureBox, nameLabel, descriptionLabel, locationLabel, statusLabel })
            {
                control.Click += (sender, e) => OnClick(e);
                control.DoubleClick += (sender, e) => OnDoubleClick(e);
                control.MouseDown += (sender, e) => OnMouseDown(e);
                this.Controls.Add(control);
            }
            this.Controls.Add(this.favCheckBox);
            this.Controls.Add(this.removeButton);
            this.Size = new Size(250, 58);
            // Tiles are selectable by default.
            this.IsSelectable = true;
            this.ResumeLayout(false);
        }

        public string AvatarId { get; set; }

        public string CustomAvatarID { get; set; }

        public bool IsCustomAvatar { get; set; }

        public bool IsAvatarCompareTabActive { get; set; }

        public bool IsSelectable { get; set; }

        public string AvatarName
        {
            get { return nameLabel.Text; }
            set { nameLabel.Text = value; }
        }

        public string AvatarDescription
        {
            get { return descriptionLabel.Text; }
            set { descriptionLabel.Text = value; }
        }

        public bool ShowHideDescription
        {
            get { return descriptionLabel.Visible; }
            set { descriptionLabel.Visible = value; }
        }

        public string AvatarLocation
        {
            get { return locationLabel.Text; }
            set { locationLabel.Text = value; }
        }

        public bool ShowAvatarLocation
        {
            get { return locationLabel.Visible; }
            set { locationLabel.Visible = value; }
        }

        /// <summary>
        /// The vertical position of the avatar name.
        /// </summary>
        public int AvatarNameLabelLocation
        {
            get { return nameLabel.Top; }
            set { nameLabel.Top = value; }
        }

        /// <summary>
        /// Whether a long avatar name wraps onto the next line.
        /// </summary>
        public bool IsAvatarNameWrapped
        {
            // The setter uses height 34 or 18, while the getter treats any height above 18 as
            // wrapped, so a height of 20 set elsewhere reads as true.
            get { return nameLabel.Height > 18; }
            set { nameLabel.Height = value ? 34 : 18; }
        }

        /// <summary>
        /// The file of the avatar picture; a missing file shows no picture.
        /// </summary>
        public string AvatarImage
        {
            get { return avatarImage; }
            set
            {
                avatarImage = value;
                Image oldImage = pictureBox.Image;
                // A missing or empty path clears the picture; Image.FromFile keeps the file open
                // while the image is in use.
                pictureBox.Image = !string.IsNullOrEmpty(value) && File.Exists(value) ? Image.FromFile(value) : null;
                // The old image is disposed only after the new one is in place, so the picture box
                // never shows a disposed image.
                oldImage?.Dispose();
            }
        }

        public string Status
        {
            get { return statusLabel.Text; }
            set { statusLabel.Text = value; }
        }

        public bool IsStatusIconVisible
        {
            get { return statusLabel.Visible; }
            set { statusLabel.Visible = value; }
        }

        public bool FavIconVisible
        {
            get { return favCheckBox.Visible; }
            set { favCheckBox.Visible = value; }
        }

        public bool IsFav
        {
            get { return favCheckBox.Checked; }
            set { favCheckBox.Checked = value; }
        }

        /// <summary>
        /// Whether the avatar can be removed (shows the remove button).
        /// </summary>
        public bool IsCloseable
        {
            get { return isCloseable; }
            // The remove button's visibility always follows this flag.
            set { isCloseable = value; removeButton.Visible = value; }
        }

        public bool ShowDelete
        {
            // Same flag as IsCloseable under another name.
            get { return IsCloseable; }
            set { IsCloseable = value; }
        }

        /// <summary>
        /// Whether the tile can be dragged onto another tile.
        /// </summary>
        public bool IsDragable
        {
            // Maps directly to the control's AllowDrop, which governs whether this tile accepts
            // drops.
            get { return AllowDrop; }
            set { AllowDrop = value; }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // Example: with back colour White, setting true saves White and shows
                // SelectedColor; setting true again changes nothing; setting false restores White.
                if (value && !isSelected)
                {
                    unselectedColor = BackColor;
                }
                if (isSelected != value)
                {
                    BackColor = value ? SelectedColor : unselectedColor;
                }
                isSelected = value;
            }
        }

        /// <summary>
        /// Selects the avatar, as a click on it does.
        /// </summary>
        public void SelectAvatar()
        {
            // Goes through OnClick, so Click fires and, when the tile is selectable, OnClicked
            // too; IsSelected itself is not changed here.
            OnClick(EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // The base Click event always fires; OnClicked fires only when the tile is selectable.
            if (IsSelectable)
            {
                OnClicked?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (IsSelectable)
            {
                OnDoubleClicked?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The current picture is disposed here because the tile loaded it in AvatarImage
                // and disposing the picture box does not release it.
                pictureBox.Image?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
