// Stands in for Microsoft.VisualBasic.PowerPacks.ShapeContainer (Visual Basic Power Packs), which no registry serves:
// a control filling its parent that draws its shapes.
using System.Windows.Forms;

namespace Microsoft.VisualBasic.PowerPacks
{
    public class ShapeContainer : UserControl
    {
        public ShapeContainer()
        {
            Shapes = new ShapeCollection(this);
            Dock = DockStyle.Fill;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            BackColor = System.Drawing.Color.Transparent;
        }

        public ShapeCollection Shapes { get; private set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (Shape shape in Shapes)
            {
                if (shape.Visible)
                {
                    shape.Draw(e.Graphics);
                }
            }
        }
    }
}
