namespace ParametersManager.Descriptors.DataTypes.Mixed
{
    using ParametersManager.Descriptors.DataTypes.Enums;
    using ParametersManager.Valorizations.Attributes;

    /// <summary>Represents a mixed type. A mixed type is a type with an internal type that enables a more complex
    /// processing. For instance, an enumerated type is declared as a type containing an internal numeric primitive
    /// type and a set of items assessing correspondance between symbolic labels and numericals values.</summary>
    public abstract class AbstractMixedType : DataType, IDataTypeChildAccess, IEnumDerivedType
    {
        /// <summary>Initializes a new instance of the <see cref="AbstractMixedType"/> class.</summary>
        /// <param name="myId">Id of the data type.</param>
        public AbstractMixedType(string myId)
            : base(myId)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbstractMixedType"/> class.</summary>
        /// <param name="myId">Id of the data type.</param>
        /// <param name="myDefaultValue">The default value of the type.</param>
        /// <param name="myRange">The range of the type.</param>
        public AbstractMixedType(string myId, string myDefaultValue, string myRange)
            : base(myId, myDefaultValue, myRange)
        {
        }

        /// <summary>Returns an inner attribute from its identifier.
        /// This method is abstract because all mixed types may have not inner attributes available.</summary>
        /// <param name="attributeId">Identifier of the inner attribute.</param>
        /// <returns>The inner attribute or null if the inner attribute against the given id doesn't exist.</returns>
        public abstract IAttribute GetInnerAttribute(string attributeId);

        /// <summary>Returns the internal type of the mixed type.</summary>
        /// <returns>the internal type of the mixed type.</returns>
        public abstract IDataType GetInternalType();
    }
}
