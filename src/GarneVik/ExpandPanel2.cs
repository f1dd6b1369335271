using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarneVik
{
    /// <summary>
    /// A panel under a header: clicking the header collapses or expands the child panels shown below it.
    /// </summary>
    public class ExpandPanel2 : UserControl
    {
        private const int HeaderHeight = 24;
        private readonly Label headerLabel = new Label();
        private readonly Panel bodyPanel = new Panel();
        private int bodyHeight;
        private bool expanded = true;

        public ExpandPanel2()
        {
            this.SuspendLayout();
            this.headerLabel.Dock = DockStyle.Top;
            this.headerLabel.Height = HeaderHeight;
            this.headerLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.headerLabel.Font = new Font(this.Font, FontStyle.Bold);
            this.headerLabel.BackColor = Color.FromArgb(230, 230, 230);
            this.headerLabel.Cursor = Cursors.Hand;
            this.headerLabel.Click += (sender, e) => SetExpanded(!expanded);
            this.bodyPanel.Dock = DockStyle.Fill;
            this.Controls.Add(this.bodyPanel);
            this.Controls.Add(this.headerLabel);
            this.Height = HeaderHeight;
            this.ResumeLayout(false);
        }

        public string Id { get; set; }

        /// <summary>
        /// Whether the header offers the protection button (the panels that set it turn it off).
        /// </summary>
        public bool isProtectionButtonEnabled;

        public string Header
        {
            get { return headerLabel.Text; }
            set { headerLabel.Text = value; }
        }

        /// <summary>
        /// Adds a child panel below the header, at its own height.
        /// </summary>
        public void AddChildPanel(Control childPanel)
        {
            AddChildPanel(childPanel, childPanel.Size);
        }

        /// <summary>
        /// Adds a child panel below the header, at the given size.
        /// </summary>
        public void AddChildPanel(Control childPanel, Size size)
        {
            childPanel.Size = size;
            childPanel.Location = new Point(0, this.bodyHeight);
            this.bodyPanel.Controls.Add(childPanel);
            this.bodyHeight += size.Height;
            SetExpanded(expanded);
        }

        /// <summary>
        /// Hides the child panels, leaving the header.
        /// </summary>
        public void Collapse()
        {
            SetExpanded(false);
        }

        private void SetExpanded(bool value)
        {
            this.expanded = value;
            this.bodyPanel.Visible = value;
            this.Height = HeaderHeight + (value ? bodyHeight : 0);
        }
    }
}
