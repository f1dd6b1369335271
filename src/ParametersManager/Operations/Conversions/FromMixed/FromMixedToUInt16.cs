using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Mixed;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Conversions.FromMixed
{
    /// <summary>
    /// Interna FromMixedToUInt16Type.
    /// </summary>
    internal sealed class InternalMixedUInt16Type : UInt16MixedType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalMixedUInt16Type"/> class.
        /// </summary>
        private InternalMixedUInt16Type()
            : base("Mixed<UInt16>")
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
            return (typeof(UInt16MixedType).IsInstanceOfType(targetType));
        }
        #endregion

        #region Internal static fields
        /// <summary>
        /// The single instance of the type.
        /// </summary>
        internal static readonly InternalMixedUInt16Type _Type = new InternalMixedUInt16Type();
        #endregion
    }

    internal sealed class FromMixedToUInt16 : ConvertToNumericOperationSignature
    {
        #region Constants
        private const string OPERATION_NAME = "ConvertToUInt16";
        #endregion

        #region Constructor
        public FromMixedToUInt16()
            : base(InternalMixedUInt16Type._Type, UInt16TypeFactory._UInt16Type, OPERATION_NAME)
        { }
        #endregion

        #region Public methods
        public override Operation NewOperation()
        {
            return new ConvertToUInt16();
        }

        public override System.IConvertible Convert(IAttribute sourceOperand)
        {
            return (System.IConvertible)sourceOperand.AsObject();
        }
        #endregion
    }
}
