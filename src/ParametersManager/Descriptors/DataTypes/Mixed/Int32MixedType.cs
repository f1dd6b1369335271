namespace ParametersManager.Descriptors.DataTypes.Mixed
{
    using ParametersManager.Descriptors.DataTypes.Enums;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Attributes.Mixed;

    /// <summary>Int32MixedType class which enables entering both
    /// an Int32 value and a defined value from the enum declared
    /// in the PDB file.</summary>
    internal class Int32MixedType : MixedType<int>
    {
        /// <summary>Initializes a new instance of the <see cref="Int32MixedType"/> class.</summary>
        /// <param name="myId">Identifier of the type.</param>
        public Int32MixedType(string myId)
            : base(myId, Int32TypeFactory._Int32Type, new Int32EnumType("Enum"))
        {
        }

        /// <summary>Instantiates an attribute from the type.</summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="asConstant">True to know set the attribute as constant; else false.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <returns>The instanciate attribute.</returns>
        public override Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
        {
            return new Int32MixedAttribute(this, attributeId, asConstant, initialValue);
        }
    }
}
