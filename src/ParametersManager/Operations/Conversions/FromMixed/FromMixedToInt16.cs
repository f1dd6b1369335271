using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Mixed;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Conversions.FromMixed
{
    /// <summary>
    /// Interna FromMixedToInt16Type.
    /// </summary>
    internal sealed class InternalMixedInt16Type : Int16MixedType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalMixedInt16Type"/> class.
        /// </summary>
        private InternalMixedInt16Type()
            : base("Mixed<Int16>")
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
            return (typeof(Int16MixedType).IsInstanceOfType(targetType));
        }
        #endregion

        #region Internal static fields
        /// <summary>
        /// The single instance of the type.
        /// </summary>
        internal static readonly InternalMixedInt16Type _Type = new InternalMixedInt16Type();
        #endregion
    }

    internal sealed class FromMixedToInt16 : ConvertToNumericOperationSignature
    {
        #region Constants
        private const string OPERATION_NAME = "ConvertToInt16";
        #endregion

        #region Constructor
        public FromMixedToInt16()
            : base(InternalMixedInt16Type._Type, Int16TypeFactory._Int16Type, OPERATION_NAME)
        { }
        #endregion

        #region Public methods
        public override Operation NewOperation()
        {
            return new ConvertToInt16();
        }

        public override System.IConvertible Convert(IAttribute sourceOperand)
        {
            return (System.IConvertible)sourceOperand.AsObject();
        }
        #endregion
    }
}
