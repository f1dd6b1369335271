// Stands in for Microsoft.VisualBasic.PowerPacks.Shape (Visual Basic Power Packs), which no registry serves:
// a shape drawn by the ShapeContainer it is added to.
using System.ComponentModel;
using System.Drawing;

namespace Microsoft.VisualBasic.PowerPacks
{
    public abstract class Shape : Component
    {
        private Color borderColor = SystemColors.WindowText;

        public string Name { get; set; }

        public ShapeContainer Parent { get; set; }

        public bool Visible { get; set; } = true;

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Parent?.Invalidate(); }
        }

        public int BorderWidth { get; set; } = 1;

        /// <summary>
        /// Draws the shape on its container.
        /// </summary>
        protected internal abstract void Draw(Graphics graphics);
    }
}
