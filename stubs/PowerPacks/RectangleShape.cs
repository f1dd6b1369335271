// Stands in for Microsoft.VisualBasic.PowerPacks.RectangleShape (Visual Basic Power Packs), which no registry serves:
// a rectangle at Location of Size, filled with BackColor when BackStyle is Opaque.
using System.Drawing;

namespace Microsoft.VisualBasic.PowerPacks
{
    public class RectangleShape : Shape
    {
        private Color backColor = SystemColors.Control;

        public Point Location { get; set; }

        public Size Size { get; set; }

        public BackStyle BackStyle { get; set; }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; Parent?.Invalidate(); }
        }

        protected internal override void Draw(Graphics graphics)
        {
            Rectangle rect = new Rectangle(Location, Size);
            if (BackStyle == BackStyle.Opaque)
            {
                using (Brush brush = new SolidBrush(BackColor))
                {
                    graphics.FillRectangle(brush, rect);
                }
            }
            using (Pen pen = new Pen(BorderColor, BorderWidth))
            {
                graphics.DrawRectangle(pen, rect);
            }
        }
    }
}
