namespace ParametersManager.Descriptors.DataTypes
{
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Attributes.Ranges;

    /// <summary>Constants of the String type.</summary>
    public class StringTypeConstants
    {
        #region Member Datas

        /// <summary>TypeId.</summary>
        public const string _Name = "String";

        /// <summary>Range of the data type.</summary>
        public const string _Range = "+{.*}";

        /// <summary>Default range for the types of the String type.</summary>
        public static readonly Range _DefaultRange = new Range(new StringType());

        #endregion
    }

    /// <summary>String type, to represent strings in PDB.</summary>
    public sealed class StringType : DataType
    {
        /// <summary>Initializes a new instance of the <see
        /// cref="StringType"/> class.</summary>
        public StringType()
            : base(StringTypeConstants._Name, string.Empty, StringTypeConstants._Range)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="StringType"/> class: a string type of a model's own id.</summary>
        /// <param name="myId">The data type id.</param>
        public StringType(string myId)
            : base(myId, string.Empty, StringTypeConstants._Range)
        {
        }

        /// <summary>Gets the range of the type.</summary>
        /// <returns>The range of the type as a string.</returns>
        public override string GetRange()
        {
            return StringTypeConstants._Range;
        }

        /// <summary>Gets the default range for any attribute of this data type.</summary>
        /// <returns>The default range.</returns>
        public override Range GetDefaultRange()
        {
            return StringTypeConstants._DefaultRange;
        }

        /// <summary>Instantiates an attribute from the type.</summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="asConstant">True to know set the attribute as constant; else false.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <returns>The instanciate attribute.</returns>
        public override Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
        {
            return new StringAttribute(this, attributeId, asConstant, initialValue);
        }

        /// <summary>Determines whether this type can parse the value.</summary>
        /// <param name="value">The value to test whether it can be parsed.</param>
        /// <returns>True if the type can parse it; else false.</returns>
        public override bool CanParse(string value)
        {
            return true;
        }

        /// <summary>Gets object built from the string value.</summary>
        /// <param name="valueToParse">The value to parse.</param>
        /// <returns>Object obtained from the parsing.</returns>
        public override object ParseStringValue(string valueToParse)
        {
            return valueToParse;
        }
    }
}
