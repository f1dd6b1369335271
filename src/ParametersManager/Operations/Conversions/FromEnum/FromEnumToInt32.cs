using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Enums;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;

namespace ParametersManager.Operations.Conversions.FromEnum
{
    /// <summary>
    /// Interna FromEnumToInt32Type.
    /// </summary>
    internal sealed class InternalEnumInt32Type : Int32EnumType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalEnumInt32Type"/> class.
        /// </summary>
        private InternalEnumInt32Type()
            : base("Enum<Int32>")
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
            return (typeof(Int32EnumType).IsInstanceOfType(targetType));
        }
        #endregion

        #region Internal static fields
        /// <summary>
        /// The single instance of the type.
        /// </summary>
        internal static readonly InternalEnumInt32Type _Type = new InternalEnumInt32Type();
        #endregion
    }
    /// <summary>
    /// FromEnumToInt32Type.
    /// Operation conversion signature.
    /// </summary>
    internal sealed class FromEnumToInt32 : ConvertToNumericOperationSignature
    {
        #region Constants
        /// <summary>
        /// The convert to Int32s operation name constant.
        /// </summary>
        private const string OPERATION_NAME = "ConvertToInt32";
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FromEnumToInt32"/> class.
        /// </summary>
        public FromEnumToInt32()
            : base(InternalEnumInt32Type._Type, Int32TypeFactory._Int32Type, OPERATION_NAME)
        { }
        #endregion

        #region Public methods
        /// <summary>
        /// News the operation.
        /// </summary>
        /// <returns>An instance of the convert
        /// <see cref="ConvertToInt32"/> operation.</returns>
        public override Operation NewOperation()
        {
            return new ConvertToInt32();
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
