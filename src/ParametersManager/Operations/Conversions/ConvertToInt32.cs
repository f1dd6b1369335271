/*
 * Defines the ConvertToInt32 operation, whose return type is Int32. Its constructor registers one
 * signature for each accepted source: Int16, UInt16, UInt32, string and Boolean through generic
 * signatures, plus enum and mixed sources through their own signature classes. Each generic
 * signature names ConvertToInt32 as the operation type it instantiates.
 */
using System;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Operations.Conversions.FromEnum;
using ParametersManager.Operations.Conversions.FromMixed;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConvertToInt32 : ConvertToNumeric
    {
        const string _OperationName = "ConvertToInt32";

        public ConvertToInt32()
            : base(Int32TypeFactory._Int32Type, _OperationName)
        {
            AddSignature(new ConvertToNumericOperationSignature<Int16, Int32, ConvertToInt32>(Int16TypeFactory._Int16Type, Int32TypeFactory._Int32Type, _OperationName));
            AddSignature(new ConvertToNumericOperationSignature<UInt16, Int32, ConvertToInt32>(UInt16TypeFactory._UInt16Type, Int32TypeFactory._Int32Type, _OperationName));
            AddSignature(new ConvertToNumericOperationSignature<UInt32, Int32, ConvertToInt32>(UInt32TypeFactory._UInt32Type, Int32TypeFactory._Int32Type, _OperationName));
            // The string signature takes only the destination type, because its source is always
            // the string type.
            AddSignature(new ConvertStringToNumericOperationSignature<Int32, ConvertToInt32>(Int32TypeFactory._Int32Type, _OperationName));

            //Convert from types other than Base Types
            AddSignature(new ConvertToNumericOperationSignature<Boolean, Int32, ConvertToInt32>(BooleanTypeFactory._BooleanType, Int32TypeFactory._Int32Type, _OperationName));
            AddSignature(new FromEnumToInt32());
            AddSignature(new FromMixedToInt32());
        }
    }
}
