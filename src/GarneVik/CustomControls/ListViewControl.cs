using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarneVik.CustomControls
{
    /// <summary>
    /// An entry of a list of panels: its title, highlighted when selected; clicking it (or SelectControl)
    /// raises OnControlSelected.
    /// </summary>
    public class ListViewControl : UserControl
    {
        private static readonly Color SelectedColor = Color.FromArgb(230, 230, 230);
        private static readonly Color UnselectedColor = Color.FromArgb(247, 247, 247);
        private readonly Label titleLabel = new Label();
        private bool selected;

        public event EventHandler OnControlSelected;

        public ListViewControl()
        {
            this.titleLabel.Dock = DockStyle.Fill;
            this.titleLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.titleLabel.Click += (sender, e) => SelectControl();
            this.Click += (sender, e) => SelectControl();
            this.Controls.Add(this.titleLabel);
            this.Height = 30;
            this.Margin = Padding.Empty;
            this.BackColor = UnselectedColor;
        }

        public string Id { get; set; }

        /// <summary>
        /// The panel the entry stands for.
        /// </summary>
        public string PanelID { get; set; }

        public string Title
        {
            get { return titleLabel.Text; }
            set { titleLabel.Text = value; }
        }

        /// <summary>
        /// The horizontal size of the entry.
        /// </summary>
        public int SizeH
        {
            get { return Width; }
            set { Width = value; }
        }

        public bool Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                this.BackColor = value ? SelectedColor : UnselectedColor;
                this.titleLabel.Font = new Font(this.Font, value ? FontStyle.Bold : FontStyle.Regular);
            }
        }

        /// <summary>
        /// Selects the entry, as a click on it does.
        /// </summary>
        public void SelectControl()
        {
            OnControlSelected?.Invoke(this, EventArgs.Empty);
        }
    }
}
