using System;
using System.Globalization;

using ParametersManager.Descriptors.DataTypes ;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// constants for class DoubleType
    ///
    public class DoubleTypeConstants
    {
        #region "fields"
        #endregion "fields"
        
        #region "Constructors"
        #endregion "Constructors"
        
        ///
        /// constant attribute type name
        ///
        public static readonly string _Name             = "Double";

        /// <summary>
        /// Default string value of range for the attribute type.
        /// </summary>
        public static readonly string _Range        = "[" + string.Format(CultureInfo.InvariantCulture, "{0:E}", Double.MinValue) + ";" + string.Format(CultureInfo.InvariantCulture, "{0:E}", Double.MaxValue) + "]";

        ///
        /// Double's default range.
        ///
        public static readonly Range _DefaultRange      = new Range(new DoubleType()) ;
    }

    ///
    /// type double provided by the ParametersManager dll.
    ///
    public sealed class DoubleType : DataType
    {
        #region "fields"
        #endregion "fields"
        
        #region "Constructors"
        ///
        /// Builds a double type with its specific attributes.
        ///
        public DoubleType()
            : base(DoubleTypeConstants._Name, "0", DoubleTypeConstants._Range)
        { }
        #endregion "Constructors"
        
        #region "Methods"
        ///
        /// Get the double's specific range.
        ///
        /// Double specific range expression.
        /// 
        public override System.String GetRange()
        {
            return DoubleTypeConstants._Range ;
        }

        ///
        /// Get the double's default range.
        ///
        /// Double default range.
        /// 
        public override Range GetDefaultRange()
        {
            return DoubleTypeConstants._DefaultRange ;
        }

        /// Instantiate the associated attribute of this specific type.
        /// 
        /// id of the variable.
        /// Is the attribute constant or not (cannot be valorized) ?
        /// initial value of the variable.
        /// the attribute instance typed by the type.
        public override Attribute InstantiateAttribute(System.String attributeId, System.Boolean asConstant, System.String initialValue)
        {
            return new DoubleAttribute(this, attributeId, asConstant, initialValue);
        }

        public override bool CanParse(string value)
        {
            double doubleValue;
            return (double.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out doubleValue));
        }

        public override NumericRange CreateValueRange(object minValue, object maxValue)
        {
            return new DoubleRange((IComparable)minValue, (IComparable)maxValue);
        }

        /// Parse string value
        /// 
        /// the string to parse.
        /// returns a double.
        public override object ParseStringValue(string valueToParse)
        {
            double value;
            double.TryParse(valueToParse, NumberStyles.Any,CultureInfo.InvariantCulture, out value);
            return value;
        }
        #endregion "Methods"

    } // DoubleType
}
