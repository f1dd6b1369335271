namespace ParametersManager.Descriptors.DataTypes.Enums
{
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Attributes.Enum;

    /// <summary>Represents an int32 enumeration type.</summary>
    internal class Int32EnumType : EnumType<int>
    {
        /// <summary>Initializes a new instance of the <see cref="Int32EnumType"/> class.</summary>
        /// <param name="myId">Id of the type.</param>
        public Int32EnumType(string myId)
            : base(myId, Int32TypeFactory._Int32Type)
        {
        }

        /// <summary>Instantiate the specific Enum Type created from an EnumType.
        /// For a specific enum type, it instantiates an Enum base on BaseType</summary>
        /// <param name="attributeId">the identifier of the attribute.</param>
        /// <param name="asConstant">True if the attribute instantiate is a constant, false if is a variable.</param>
        /// <param name="initialValue">The value of the attribute to instantiate.</param>
        /// <returns>An attribute Int32EnumAttribute</returns>
        protected override Attribute InstantiateSpecificEnum(string attributeId, bool asConstant, string initialValue)
        {
            return new Int32EnumAttribute(this, attributeId, asConstant, initialValue);
        }
    }
}
