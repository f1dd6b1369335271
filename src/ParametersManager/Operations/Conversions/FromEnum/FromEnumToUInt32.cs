using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Enums;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;

namespace ParametersManager.Operations.Conversions.FromEnum
{

    /// <summary>
    /// Interna FromEnumToUInt32Type.
    /// </summary>
    internal sealed class InternalEnumUInt32Type : UInt32EnumType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalEnumUInt32Type"/> class.
        /// </summary>
        private InternalEnumUInt32Type()
            : base("Enum<UInt32>")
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
            return (typeof(UInt32EnumType).IsInstanceOfType(targetType));
        }
        #endregion

        #region Internal static fields
        /// <summary>
        /// The single instance of the type.
        /// </summary>
        internal static readonly InternalEnumUInt32Type _Type = new InternalEnumUInt32Type();
        #endregion
    }
    /// <summary>
    /// FromEnumToUInt32Type.
    /// Operation conversion signature.
    /// </summary>
    internal sealed class FromEnumToUInt32 : ConvertToNumericOperationSignature
    {
        #region Constants
        /// <summary>
        /// The convert to UInt32s operation name constant.
        /// </summary>
        private const string OPERATION_NAME = "ConvertToUInt32";
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FromEnumToUInt32"/> class.
        /// </summary>
        public FromEnumToUInt32()
            : base(InternalEnumUInt32Type._Type, UInt32TypeFactory._UInt32Type, OPERATION_NAME)
        { }
        #endregion

        #region Public methods
        /// <summary>
        /// News the operation.
        /// </summary>
        /// <returns>An instance of the convert
        /// <see cref="ConvertToUInt32"/> operation.</returns>
        public override Operation NewOperation()
        {
            return new ConvertToUInt32();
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
