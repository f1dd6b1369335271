// Stands in for Microsoft.VisualBasic.PowerPacks.LineShape (Visual Basic Power Packs), which no registry serves:
// a line from (X1, Y1) to (X2, Y2).
using System.Drawing;

namespace Microsoft.VisualBasic.PowerPacks
{
    public class LineShape : Shape
    {
        public int X1 { get; set; }
        public int Y1 { get; set; }
        public int X2 { get; set; }
        public int Y2 { get; set; }

        protected internal override void Draw(Graphics graphics)
        {
            using (Pen pen = new Pen(BorderColor, BorderWidth))
            {
                graphics.DrawLine(pen, X1, Y1, X2, Y2);
            }
        }
    }
}
