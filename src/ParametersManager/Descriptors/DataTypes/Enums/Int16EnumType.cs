namespace ParametersManager.Descriptors.DataTypes.Enums
{
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Attributes.Enum;

    /// <summary>Represents an int16 enumeration type.</summary>
    internal class Int16EnumType : EnumType<short>
    {
        /// <summary>Initializes a new instance of the <see cref="Int16EnumType"/> class.</summary>
        /// <param name="myId">Id of the type.</param>
        public Int16EnumType(string myId)
            : base(myId, Int16TypeFactory._Int16Type)
        {
        }

        /// <summary>Instantiate the specific Enum Type created from an EnumType.
        /// For a specific enum type, it instantiates an Enum base on BaseType</summary>
        /// <param name="attributeId">the identifier of the attribute.</param>
        /// <param name="asConstant">True if the attribute instantiate is a constant, false if is a variable.</param>
        /// <param name="initialValue">The value of the attribute to instantiate.</param>
        /// <returns>An attribute which instantiates data type enum</returns>
        protected override Attribute InstantiateSpecificEnum(string attributeId, bool asConstant, string initialValue)
        {
            return new Int16EnumAttribute(this, attributeId, asConstant, initialValue);
        }
    }
}
