using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GUILibrary.Controls.WindowsForms
{
    /// <summary>
    /// A panel painted with a vertical gradient (GradientStartColor to GradientEndColor), a border of the given
    /// colour and width, and an image drawn at ImageLocation.
    /// </summary>
    public class PanelEx : Panel
    {
        private Color borderColor = Color.Black;
        private int borderWidth = 1;
        private Color gradientStartColor = Color.White;
        private Color gradientEndColor = Color.White;
        private Image image;
        private Point imageLocation;

        public PanelEx()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        public Color BorderColor
        {
            get { return this.borderColor; }
            set { this.borderColor = value; this.Invalidate(); }
        }

        public int BorderWidth
        {
            get { return this.borderWidth; }
            set { this.borderWidth = value; this.Invalidate(); }
        }

        public Color GradientStartColor
        {
            get { return this.gradientStartColor; }
            set { this.gradientStartColor = value; this.Invalidate(); }
        }

        public Color GradientEndColor
        {
            get { return this.gradientEndColor; }
            set { this.gradientEndColor = value; this.Invalidate(); }
        }

        public Image Image
        {
            get { return this.image; }
            set { this.image = value; this.Invalidate(); }
        }

        public Point ImageLocation
        {
            get { return this.imageLocation; }
            set { this.imageLocation = value; this.Invalidate(); }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            Rectangle bounds = this.ClientRectangle;
            if (bounds.Width <= 0 || bounds.Height <= 0)
            {
                return;
            }
            using (LinearGradientBrush brush = new LinearGradientBrush(bounds, this.gradientStartColor, this.gradientEndColor, LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, bounds);
            }
            if (this.image != null)
            {
                e.Graphics.DrawImage(this.image, this.imageLocation);
            }
            if (this.borderWidth > 0)
            {
                using (Pen pen = new Pen(this.borderColor, this.borderWidth))
                {
                    pen.Alignment = PenAlignment.Inset;
                    e.Graphics.DrawRectangle(pen, 0, 0, bounds.Width - 1, bounds.Height - 1);
                }
            }
        }
    }
}
