namespace ParametersManager.Descriptors.DataTypes.Enums
{
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Attributes.Enum;

    /// <summary>Represents an UInt16 enumeration type.</summary>
    internal class UInt16EnumType : EnumType<ushort>
    {
        /// <summary>Initializes a new instance of the <see cref="UInt16EnumType"/> class.</summary>
        /// <param name="myId">The Id of the type.</param>
        public UInt16EnumType(string myId)
            : base(myId, UInt16TypeFactory._UInt16Type)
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
            return new UInt16EnumAttribute(this, attributeId, asConstant, initialValue);
        }
    }
}
