using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Enums;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;

namespace ParametersManager.Operations.Conversions.FromEnum
{
    /// <summary>
    /// Interna FromEnumToInt16Type.
    /// </summary>
    internal sealed class InternalEnumInt16Type : Int16EnumType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalEnumInt16Type"/> class.
        /// </summary>
        public InternalEnumInt16Type()
            : base("Enum<Int16>")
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
            return (typeof(Int16EnumType).IsInstanceOfType(targetType));
        }
        #endregion

        #region Internal static fields
        /// <summary>
        /// The single instance of the type.
        /// </summary>
        internal static readonly InternalEnumInt16Type _Type = new InternalEnumInt16Type();
        #endregion
    }
    /// <summary>
    /// FromEnumToInt16Type.
    /// Operation conversion signature.
    /// </summary>
    internal sealed class FromEnumToInt16 : ConvertToNumericOperationSignature
    {
        #region Constants
        /// <summary>
        /// The convert to Int16s operation name constant.
        /// </summary>
        private const string OPERATION_NAME = "ConvertToInt16";
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FromEnumToInt16"/> class.
        /// </summary>
        public FromEnumToInt16()
            : base(InternalEnumInt16Type._Type, Int16TypeFactory._Int16Type, OPERATION_NAME)
        { }
        #endregion

        #region Public methods
        /// <summary>
        /// News the operation.
        /// </summary>
        /// <returns>An instance of the convert
        /// <see cref="ConvertToInt16"/> operation.</returns>
        public override Operation NewOperation()
        {
            return new ConvertToInt16();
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
