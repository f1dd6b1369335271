// Stands in for Microsoft.VisualBasic.PowerPacks.ShapeCollection (Visual Basic Power Packs), which no registry serves:
// the shapes of a ShapeContainer.
using System.Collections.ObjectModel;

namespace Microsoft.VisualBasic.PowerPacks
{
    public class ShapeCollection : Collection<Shape>
    {
        private readonly ShapeContainer owner;

        public ShapeCollection(ShapeContainer owner)
        {
            this.owner = owner;
        }

        public void AddRange(Shape[] shapes)
        {
            foreach (Shape shape in shapes)
            {
                Add(shape);
            }
        }

        protected override void InsertItem(int index, Shape item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
            owner.Invalidate();
        }
    }
}
