/*
 * Displays a value as an expandable property-grid node whose child rows come from the base
 * converter; the converter's own ToString returns a fixed caption.
 */
namespace BinManager
{
    using System.ComponentModel;
    public class ExpandObjConverter : ExpandableObjectConverter
    {
        public override string ToString()
        {
            return "Header Information";
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value,
                                                                   System.Attribute[] attributes)
        {
            return base.GetProperties(context, value, attributes);
        }
    }
}
