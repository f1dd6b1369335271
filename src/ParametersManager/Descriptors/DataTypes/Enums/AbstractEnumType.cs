namespace ParametersManager.Descriptors.DataTypes.Enums
{
    using ParametersManager.Valorizations.Attributes;

    /// <summary>Represents an enumeration data type.
    /// As a specificity enumeration type has no range.</summary>
    public abstract class AbstractEnumType : DataType, IDataTypeChildAccess, IEnumDerivedType
    {
        #region Member Datas

        /// <summary>Type used to internally instantiate the enumeration. This type can be numeric or string.</summary>
        protected DataType internalType;

        #endregion

        /// <summary>Initializes a new instance of the <see cref="AbstractEnumType"/> class.</summary>
        /// <param name="myId">The identifier of the instance.</param>
        public AbstractEnumType(string myId)
            : base(myId)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="AbstractEnumType"/> class.</summary>
        /// <param name="myId">Id for this type.</param>
        /// <param name="myDefaultValue">The default value for types instantiated from this type.</param>
        /// <param name="myRange">Range for this type.</param>
        public AbstractEnumType(string myId, string myDefaultValue, string myRange)
            : base(myId, myDefaultValue, myRange)
        {
        }

        /// <summary>Returns an inner attribute from its identifier.</summary>
        /// <param name="attributeId">Identifier of the inner attribute.</param>
        /// <returns>The inner attribute.</returns>
        public abstract IAttribute GetInnerAttribute(string attributeId);

        /// <summary>Returns the code for an enum value from its value.</summary>
        /// <param name="possibleValue">The value.</param>
        /// <returns>The code of the enum value.</returns>
        public abstract string GetCodeFromPossibleValue(object possibleValue);

        /// <summary>Returns the internal type of the enumerated type.</summary>
        /// <returns>the internal type of the enumerated type.</returns>
        public IDataType GetInternalType()
        {
            return this.internalType;
        }
    }
}
