/*
 * Holds the register conversion for UInt16-based registers. Its single signature takes a UInt16
 * value and a type attribute. ConvertToRegister.Execute matches only the first argument's type,
 * then builds a constant register from the value's string.
 */
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConvertToRegisterUInt16 : ConvertToRegister<ushort>
    {
        internal const string _OperationName = "ConvertToRegisterUInt16";

        /// <summary>
        /// The array is static, so every instance shares it. The result type is RegisterType.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
                  {
                      new OperationSignatureBase<ConvertToRegisterUInt16>(RegisterType._RegisterType, _OperationName, UInt16TypeFactory._UInt16Type, TypeDataTypeFactory._TypeDataType),
                  };

        public ConvertToRegisterUInt16()
            : base(s_OperationSignatureBaseArray)
        {
        }
    }
}
