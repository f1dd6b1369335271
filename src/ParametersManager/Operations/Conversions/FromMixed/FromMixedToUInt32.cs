using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Mixed;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Conversions.FromMixed
{
    /// <summary>
    /// Interna FromMixedToUInt32Type.
    /// </summary>
    internal sealed class InternalMixedUInt32Type : UInt32MixedType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalMixedUInt32Type"/> class.
        /// </summary>
        private InternalMixedUInt32Type()
            : base("Mixed<UInt32>")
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
            return (typeof(UInt32MixedType).IsInstanceOfType(targetType));
        }
        #endregion

        #region Internal static fields
        /// <summary>
        /// The single instance of the type.
        /// </summary>
        internal static readonly InternalMixedUInt32Type _Type = new InternalMixedUInt32Type();
        #endregion
    }

    /// <summary>
    /// FromMixedToUInt32Type.
    /// Operation conversion signature.
    /// </summary>
    internal sealed class FromMixedToUInt32 : ConvertToNumericOperationSignature
    {
        #region Constants
        /// <summary>
        /// The convert to UInt32s operation name constant.
        /// </summary>
        private const string OPERATION_NAME = "ConvertToUInt32";
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FromMixedToUInt32"/> class.
        /// </summary>
        public FromMixedToUInt32()
            : base(InternalMixedUInt32Type._Type, UInt32TypeFactory._UInt32Type, OPERATION_NAME)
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
