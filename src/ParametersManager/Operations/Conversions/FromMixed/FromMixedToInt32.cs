using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Mixed;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Conversions.FromMixed
{
    /// <summary>
    /// Interna FromMixedToInt32Type.
    /// </summary>
    internal sealed class InternalMixedInt32Type : Int32MixedType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InternalMixedInt32Type"/> class.
        /// </summary>
        private InternalMixedInt32Type()
            : base("Mixed<Int32>")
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
            return (typeof(Int32MixedType).IsInstanceOfType(targetType));
        }
        #endregion

        #region Internal static fields
        /// <summary>
        /// The single instance of the type.
        /// </summary>
        internal static readonly InternalMixedInt32Type _Type = new InternalMixedInt32Type();
        #endregion
    }

    internal sealed class FromMixedToInt32 : ConvertToNumericOperationSignature
    {
        #region Constants
        private const string OPERATION_NAME = "ConvertToInt32";
        #endregion

        #region Constructor
        public FromMixedToInt32()
            : base(InternalMixedInt32Type._Type, Int32TypeFactory._Int32Type, OPERATION_NAME)
        { }
        #endregion

        #region Public methods
        public override Operation NewOperation()
        {
            return new ConvertToInt32();
        }

        public override System.IConvertible Convert(IAttribute sourceOperand)
        {
            return (System.IConvertible)sourceOperand.AsObject();
        }
        #endregion
    }
}
