using System;
using System.Globalization;

using Tools;

using ParametersManager.Descriptors.DataTypes ;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// constant class
    ///
    public class Int32TypeConstants
    {
        ///
        /// constant attribute type name
        ///
        public const string _Name       = "Int32" ;

        /// <summary>
        /// Default string value of range for the attribute type.
        /// </summary>
        public static readonly string _Range        = "+[" + Int32.MinValue.ToString(CultureInfo.InvariantCulture) + ";" + Int32.MaxValue.ToString(CultureInfo.InvariantCulture) + "]";

        ///
        /// Int32's default range.
        ///
        public static readonly Range _DefaultRange      = new Range(new Int32Type()) ;
    }

    ///
    /// type Int32 provided by the ParametersManager dll.
    ///
    public sealed class Int32Type : DataType
    {
        #region "fields"
        #endregion "fields"

        #region "Constructors"
        ///
        /// Builds a Int32 type with its specific attributes.
        ///
        public Int32Type()
            : base(Int32TypeConstants._Name, "0", Int32TypeConstants._Range)
        { }
        #endregion "Constructors"

        #region "Methods"
        ///
        /// Get the Int32's specific range.
        ///
        /// Int32 specific range expression.
        /// 
        public override System.String GetRange()
        {
            return Int32TypeConstants._Range ;
        }

        ///
        /// Get the Int32's default range.
        ///
        /// Int32 default range.
        ///
        public override Range GetDefaultRange()
        {
            return Int32TypeConstants._DefaultRange ;
        }

        /// Instantiate the associated attribute of this specific type.
        /// 
        /// id of the variable.
        /// Is the attribute constant or not (cannot be valorized) ?
        /// initial value of the variable.
        /// the attribute instance typed by the type.
        public override Attribute InstantiateAttribute(System.String attributeId, System.Boolean asConstant, System.String initialValue)
        {
            return new Int32Attribute(this, attributeId, asConstant, initialValue);
        }

        public override bool CanParse(string value)
        {
            int intValue;
            return (int.TryParse(value, out intValue));
        }

        public override NumericRange CreateValueRange(object minValue, object maxValue)
        {
            return new Int32Range((IComparable)minValue, (IComparable)maxValue);
        }

        /// Parse string value
        /// 
        /// the string to parse
        /// an int, 0 if cannot be parsed.
        public override object ParseStringValue(string valueToParse)
        {
            int value;
            int.TryParse(valueToParse, out value);
            return value;
        }
        #endregion "Methods"

    } // Int32Type
}
