namespace ParametersManager.Descriptors.DataTypes.Mixed
{
    using ParametersManager.Descriptors.DataTypes.Enums;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Attributes.Mixed;

    /// <summary>Int16MixedType class which enables entering both
    /// an int16 value and a defined value from the enum declared
    /// in the PDB file.</summary>
    public class Int16MixedType : MixedType<short>
    {
        /// <summary>Initializes a new instance of the <see cref="Int16MixedType"/> class.</summary>
        /// <param name="myId">Identifier of the type.</param>
        public Int16MixedType(string myId)
            : base(myId, Int16TypeFactory._Int16Type, new Int16EnumType("Enum"))
        {
        }

        /// <summary>Instantiates an attribute from the type.</summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="asConstant">True to know set the attribute as constant; else false.</param>
        /// <param name="initialValue">The initial value.</param>
        /// <returns>The instanciate attribute.</returns>
        public override Attribute InstantiateAttribute(string attributeId, bool asConstant, string initialValue)
        {
            return new Int16MixedAttribute(this, attributeId, asConstant, initialValue);
        }
    }
}
