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
    /// constant
    ///
    public class PairDoubleTypeConstants
    {
        #region "fields"
        #endregion "fields"

        ///
        /// constant attribute type name
        ///
        public const string _Name = "PairDouble" ;

        /// <summary>
        /// Default string value of range for the attribute type.
        /// format= +([minFirstValue;maxFirstValue];[minSecondValue;maxSecondValue]) . e.g +([-1.7976931348623157E+308;1.7976931348623157E+308];[-1.7976931348623157E+308;1.7976931348623157E+308])
        /// </summary>
        public static readonly string _DoubleRange = "+(" + "[" + string.Format(CultureInfo.InvariantCulture, "{0:E}", Double.MinValue) + ";" + string.Format(CultureInfo.InvariantCulture, "{0:E}", Double.MaxValue)
                                                        + "];" + "[" + string.Format(CultureInfo.InvariantCulture, "{0:E}", Double.MinValue) + ";" + string.Format(CultureInfo.InvariantCulture, "{0:E}", Double.MaxValue) + "])"  ;
    }// PairDoubleTypeConstants
    
    ///
    /// type pair of doubles provided by the ParametersManager dll.
    ///
    public sealed class PairDoubleType : DataType
    {
        #region "fields"
        #endregion "fields"
        
        #region "Constructors"
        ///
        /// Builds a pair of doubles type with its specific attributes.
        ///
        public PairDoubleType()
            : base(PairDoubleTypeConstants._Name, "(0;0)" , PairDoubleTypeConstants._DoubleRange)
        { }
        #endregion "Constructors"
        
        #region "Methods"
        ///
        /// Get the pair of doubles' specific range.
        ///
        /// Pair of doubles specific range expression.
        /// 
        public override System.String GetRange()
        {
            return PairDoubleTypeConstants._DoubleRange ;
        }
        #endregion "Methods"

        /// <summary>
        /// /Instantiates the associated attribute of this specific type.
        /// </summary>
        /// <param name="attributeId"> </param>
        /// <param name="asConstant"> Is the attribute constant or not (cannot be valorized) ? </param>
        /// <param name="initialValue">Initial value of the variable. </param>
        /// <returns>The attribute instance typed by the type.</returns>
        public override Attribute InstantiateAttribute(System.String attributeId, System.Boolean asConstant, System.String initialValue)
        {
            return new PairDoubleAttribute(this, attributeId, asConstant, initialValue);
        }

        /// <summary>
        /// Determines whether the specified value can be parsed.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// 	<c>true</c> if value can be parsed; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanParse(string value)
        {
            return true;
        }
    } // PairDoubleType
}
