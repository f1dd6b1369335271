namespace ParametersManager.Descriptors.DataTypes.Enums
{
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Attributes.Enum;

    /// <summary>Represents an UInt32 enumeration type.</summary>
    internal class UInt32EnumType : EnumType<uint>
    {
        /// <summary>Initializes a new instance of the <see cref="UInt32EnumType"/> class.</summary>
        /// <param name="myId">The Id of the type.</param>
        public UInt32EnumType(string myId)
            : base(myId, UInt32TypeFactory._UInt32Type)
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
            return new UInt32EnumAttribute(this, attributeId, asConstant, initialValue);
        }
    }
}
