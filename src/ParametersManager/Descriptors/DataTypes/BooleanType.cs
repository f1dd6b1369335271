using System;

using Tools;

using ParametersManager.Descriptors.DataTypes ;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Ranges;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;

namespace ParametersManager.Descriptors.DataTypes
{
    ///
    /// type Boolean provided by the ParametersManager dll.
    ///
    public class BooleanTypeConstants
    {
        ///
        /// constant attribute type name
        ///
        public static readonly string _Name             = "Boolean";
        /// <summary>
        /// Default string value of range for the attribute type.
        /// </summary>
        public static readonly string _BooleanRange     = "+{"+bool.TrueString+"§"+bool.FalseString+"}";
        /// <summary>
        /// Boolean's default range.
        /// </summary>
        public static readonly Range _DefaultRange      = new Range(new BooleanType()) ;
    } // BooleanTypeConstants
    
    ///
    /// type Boolean provided by the ParametersManager dll.
    ///
    public sealed class BooleanType : DataType
    {
        #region "fields"
        #endregion "fields"
        
        #region "Constructors"
        ///
        /// Builds a type Boolean with its specific attributes.
        ///
        public BooleanType()
            : base(BooleanTypeConstants._Name, "False", BooleanTypeConstants._BooleanRange)
        { }
        #endregion "Constructors"

        #region "Methods"
        ///
        /// Get the Boolean's specific range.
        ///
        /// Boolean specific range expression.
        /// 
        public override System.String GetRange()
        {
            return BooleanTypeConstants._BooleanRange;
        }

        ///
        /// Get the Boolean's default range.
        ///
        /// Boolean default range.
        /// 
        public override Range GetDefaultRange()
        {
            return BooleanTypeConstants._DefaultRange ;
        }

        /// Instantiate the associated attribute of this specific type.
        /// 
        /// id of the variable.
        /// Is the attribute constant or not (cannot be valorized) ?
        /// initial value of the variable.
        /// the attribute instance typed by the type.
        public override Attribute InstantiateAttribute(System.String attributeId, System.Boolean asConstant, System.String initialValue)
        {
            lock (this)
            {
                return new BooleanAttribute(this, attributeId, asConstant, initialValue);    
            }
        }

        ///
        /// Tests if the specified value can be parsed using this data type .
        ///
        /// 
        public override bool CanParse(string value)
        {
            bool boolValue;
            bool can = bool.TryParse(value, out boolValue);
            if (!can)
            {
                ulong intValue ;
                can = ulong.TryParse(value, out intValue);
            }
            return can;
        }
        ///
        ///Parse string value
        ///
        ///the string to parse (bool or int)
        ///a boolean
        ///
        public override object ParseStringValue(string valueToParse)
        {
                bool value;
                bool canParse = bool.TryParse(valueToParse, out value);

                if (!canParse)
                {
                    ulong intValue;
                    canParse = ulong.TryParse(valueToParse, out intValue);
                    if (canParse)
                    {
                        value = intValue != 0;
                        canParse = true;
                    }                  
                }
                return value;
            
        }
        #endregion "Methods"

    } // BooleanType
}
