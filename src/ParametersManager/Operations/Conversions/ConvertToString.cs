/*
 * Converts Int16, Int32, UInt16, UInt32 or Boolean operands to a constant string attribute.
 * ConvertToNumeric.Execute walks these five signatures in the order they are added and uses the
 * first one that supports the operand. Any other type raises OperandsNotValidException.
 */
using System;
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConvertToString : ConvertToNumeric
    {
        const string _OperationName = "ConvertToString";

        public ConvertToString()
            : base(StringTypeFactory._StringType, _OperationName)
        {
            AddSignature(new ConvertToNumericOperationSignature<Int16, String, ConvertToString>(Int16TypeFactory._Int16Type, StringTypeFactory._StringType, _OperationName));
            AddSignature(new ConvertToNumericOperationSignature<Int32, String, ConvertToString>(Int32TypeFactory._Int32Type, StringTypeFactory._StringType, _OperationName));
            AddSignature(new ConvertToNumericOperationSignature<UInt16, String, ConvertToString>(UInt16TypeFactory._UInt16Type, StringTypeFactory._StringType, _OperationName));
            AddSignature(new ConvertToNumericOperationSignature<UInt32, String, ConvertToString>(UInt32TypeFactory._UInt32Type, StringTypeFactory._StringType, _OperationName));
            // The Boolean is formatted by its own ToString, so true becomes "True", not "1".
            AddSignature(new ConvertToNumericOperationSignature<Boolean, String, ConvertToString>(BooleanTypeFactory._BooleanType, StringTypeFactory._StringType, _OperationName));
        }
    }
}
