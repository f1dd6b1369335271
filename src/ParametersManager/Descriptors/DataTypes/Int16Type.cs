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
    /// constants for class Int16Type
    ///
    public class Int16TypeConstants
    {
        ///
        /// constant attribute type name
        ///
        public const string _Name       = "Int16" ;

        /// <summary>
        /// Default string value of range for the attribute type.
        /// </summary>
        public static readonly string _Range = "+[" + Int16.MinValue.ToString(CultureInfo.InvariantCulture) + ";" + Int16.MaxValue.ToString(CultureInfo.InvariantCulture) + "]";

        ///
        /// Int16's default range.
        ///
        public static readonly Range _DefaultRange = new Range(new Int16Type()) ;
    }

    ///
    /// type Int16 provided by the ParametersManager dll.
    ///
    public sealed class Int16Type : DataType
    {
        #region "fields"
        #endregion "fields"
        
        #region "Constructors"
        ///
        /// Builds a Int16 type with its specific attributes.
        ///
        public Int16Type()
            : base(Int16TypeConstants._Name, "0", Int16TypeConstants._Range)
        { }
        #endregion "Constructors"
        
        #region "Methods"
        ///
        /// Get the Int16's specific range.
        ///
        /// Int16 specific range expression.
        /// 
        public override System.String GetRange()
        {
            return Int16TypeConstants._Range ;
        }

       ///
        /// Get the Int16's default range.
        ///
        /// Int16 default range.
        ///
        public override Range GetDefaultRange()
        {
            return Int16TypeConstants._DefaultRange;
        }

        /// Instantiate the associated attribute of this specific type.
        /// 
        /// id of the variable.
        /// Is the attribute constant or not (cannot be valorized) ?
        /// initial value of the variable.
        /// the attribute instance typed by the type.
        public override Attribute InstantiateAttribute(System.String attributeId, System.Boolean asConstant, System.String initialValue)
        {
            return new Int16Attribute(this, attributeId, asConstant, initialValue);
        }

        public override bool CanParse(string value)
        {
            short shortValue;
            return (short.TryParse(value, out shortValue));
        }

        public override NumericRange CreateValueRange(object minValue, object maxValue)
        {
            return new Int16Range((IComparable)minValue, (IComparable)maxValue);
        }

        /// Parse string value
        /// 
        /// the string to parse
        /// a short, 0 if valueToParse cannot be parsed.
        public override object ParseStringValue(string valueToParse)
        {
            short value;
            short.TryParse(valueToParse, out value);
            return value;
        }
        #endregion "Methods"

    } // Int16Type
}
