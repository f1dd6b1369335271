using System;
using System.Drawing;
using System.Windows.Forms;

namespace GUILibrary.Panels
{
    /// <summary>
    /// A child window of a dynamic panel: a caption bar (pnTop) with its title and a close button, above the
    /// content (pnContainer). Closing it asks the dynamic panel holding it to remove it.
    /// </summary>
    public class DynamicPanelChild : UserControl
    {
        protected Panel pnContainer;
        protected Panel pnTop;
        protected Button btnClose;
        private readonly Label lblCaption;

        public DynamicPanelChild()
        {
            this.pnContainer = new Panel();
            this.pnTop = new Panel();
            this.btnClose = new Button();
            this.lblCaption = new Label();

            this.btnClose.Text = "x";
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.Size = new Size(24, 24);
            this.btnClose.Dock = DockStyle.Right;
            this.btnClose.Click += new EventHandler(this.OnCloseClicked);
            this.lblCaption.Dock = DockStyle.Fill;
            this.lblCaption.TextAlign = ContentAlignment.MiddleLeft;
            this.pnTop.Dock = DockStyle.Top;
            this.pnTop.Height = 24;
            this.pnTop.Controls.Add(this.lblCaption);
            this.pnTop.Controls.Add(this.btnClose);
            this.pnContainer.Dock = DockStyle.Fill;

            this.Controls.Add(this.pnContainer);
            this.Controls.Add(this.pnTop);
        }

        /// <summary>The title shown in the caption bar.</summary>
        public string CaptionTitle
        {
            get { return this.lblCaption.Text; }
            set { this.lblCaption.Text = value; }
        }

        private void OnCloseClicked(object sender, EventArgs e)
        {
            DynamicPanel owner = this.Parent as DynamicPanel;
            if (owner != null)
            {
                owner.OnChildClose(this);
            }
        }
    }
}
