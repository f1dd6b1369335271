/*
 * Holds the register conversion for UInt32-based registers. Its single signature takes a UInt32
 * value and a type attribute. ConvertToRegister.Execute matches only the first argument's type,
 * then builds a constant register from the value's string.
 */
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConvertToRegisterUInt32 : ConvertToRegister<uint>
    {
        internal const string _OperationName = "ConvertToRegisterUInt32";

        /// <summary>
        /// The array is static, so every instance shares it. The result type is RegisterType.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
                  {
                      new OperationSignatureBase<ConvertToRegisterUInt32>(RegisterType._RegisterType, _OperationName, UInt32TypeFactory._UInt32Type, TypeDataTypeFactory._TypeDataType),
                  };

        public ConvertToRegisterUInt32()
            : base(s_OperationSignatureBaseArray)
        {
        }
    }
}
