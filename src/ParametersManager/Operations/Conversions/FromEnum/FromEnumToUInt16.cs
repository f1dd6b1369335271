using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Enums;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;

namespace ParametersManager.Operations.Conversions.FromEnum
{
    /// <summary>
    /// Interna FromEnumToUInt16Type.
    /// </summary>
    internal sealed class InternalEnumUInt16Type : UInt16EnumType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalEnumUInt16Type"/> class.
        /// </summary>
        private InternalEnumUInt16Type()
            : base("Enum<UInt16>")
        { }

        #region Public methods
        /// <summary>
        /// Determines whether is instance of the specified target type.
        /// </summary>
        /// <param name="targetType">The target type.</param>
        /// <returns><c>true</c> if the operation supports this type;
        /// otherwise <c>false</c>.</returns>
        public override bool SupportsType(IDataType targetType)
        {
            return (typeof(UInt16EnumType).IsInstanceOfType(targetType));
        }
        #endregion

        #region Internal static fields
        /// <summary>
        /// The single instance of the type.
        /// </summary>
        internal static readonly InternalEnumUInt16Type _Type = new InternalEnumUInt16Type();
        #endregion
    }
    /// <summary>
    /// FromEnumToUInt16Type.
    /// Operation conversion signature.
    /// </summary>
    internal sealed class FromEnumToUInt16 : ConvertToNumericOperationSignature
    {
        #region Constants
        /// <summary>
        /// The convert to UInt16s operation name constant.
        /// </summary>
        private const string OPERATION_NAME = "ConvertToUInt16";
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FromEnumToUInt16"/> class.
        /// </summary>
        public FromEnumToUInt16()
            : base(InternalEnumUInt16Type._Type, UInt16TypeFactory._UInt16Type, OPERATION_NAME)
        { }
        #endregion

        #region Public methods
        /// <summary>
        /// News the operation.
        /// </summary>
        /// <returns>An instance of the convert
        /// <see cref="ConvertToUInt16"/> operation.</returns>
        public override Operation NewOperation()
        {
            return new ConvertToUInt16();
        }

        /// <summary>
        /// Converts the specified source operand.
        /// </summary>
        /// <param name="sourceOperand">The source operand.</param>
        /// <returns>The conversion result.</returns>
        public override System.IConvertible Convert(IAttribute sourceOperand)
        {
            return (System.IConvertible)sourceOperand.AsObject();
        }
        #endregion
    }
}
