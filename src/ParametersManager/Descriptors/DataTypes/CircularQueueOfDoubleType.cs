using System;
using System.Globalization;

using ParametersManager.Descriptors.DataTypes ;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// constant
    ///
    public class CircularQueueOfDoubleTypeConstants
    {
        ///
        /// constant attribute type name
        ///
        public const string _CircularQueueTypeId = "CircularQueue<Double>";

        /// <summary>
        /// Default string value of range for the attribute type.
        /// </summary>
        public static readonly string _CircularQueueRange = "List of Double : [" + string.Format(CultureInfo.InvariantCulture, "{0:E}", Double.MinValue) + ";" + string.Format(CultureInfo.InvariantCulture, "{0:E}", Double.MaxValue) + "]";
    }
    
    ///
    /// type circular queue of doubles provided by the ParametersManager dll.
    ///
    public sealed class CircularQueueOfDoubleType : GenericCircularQueueType
    {
        #region "fields"
        #endregion "fields"
        
        #region "Constructors"
        ///
        /// Builds a circular queue of doubles type with its specific attributes.
        ///
        public CircularQueueOfDoubleType()
            : base(CircularQueueOfDoubleTypeConstants._CircularQueueTypeId, string.Empty, CircularQueueOfDoubleTypeConstants._CircularQueueRange)
        { }
        #endregion "Constructors"
        
        #region "Methods"
        ///
        /// Get the circular queue of doubles' specific range.
        ///
        /// Circular queue of doubles specific range expression.
        /// 
        public override System.String GetRange()
        {
            return CircularQueueOfDoubleTypeConstants._CircularQueueRange ;
        }


         /// Instantiates the associated attribute of this specific type.
        /// 
        /// 
        /// Id of the variable.
        /// 
        /// Is the attribute constant or not (cannot be valorized) ?
        /// 
        /// Initial value of the variable.
        /// 
        /// The attribute instance typed by the type.
        /// 
        public override Attribute InstantiateAttribute(System.String attributeId, System.Boolean asConstant, System.String initialValue)
        {
            return new CircularQueueOfDoubleAttribute(this, attributeId, asConstant, initialValue);
        }

        /// Determines whether the specified value can be parsed.
        /// 
        /// The value.
        /// 
        /// <c>true</c> if value can be parsed; otherwise, <c>false</c>.
        /// 
        public override bool CanParse(string value)
        {
            return CircularQueueOfDoubleAttribute._CanParse(value);
        }
        #endregion "Methods"
    }
}
