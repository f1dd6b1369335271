/*
 * Defines the conversion to Int16 by adding its accepted sources on top of the ConvertToNumeric
 * base, which receives the Int16 target type and the operation name. The constructor registers
 * generic numeric signatures from Int32, UInt16, UInt32 and Boolean, a string signature, and the
 * enum and mixed-type signatures. Every one of these produces Int16.
 */
using System;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Operations.Conversions.FromEnum;
using ParametersManager.Operations.Conversions.FromMixed;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConvertToInt16 : ConvertToNumeric
    {
        const string _OperationName = "ConvertToInt16";

        public ConvertToInt16()
            : base(Int16TypeFactory._Int16Type, _OperationName)
        {
            // The type arguments are source, target and owning operation. The data types passed
            // alongside name the same source and target.
            AddSignature(new ConvertToNumericOperationSignature<Int32, Int16, ConvertToInt16>(Int32TypeFactory._Int32Type, Int16TypeFactory._Int16Type, _OperationName));
            AddSignature(new ConvertToNumericOperationSignature<UInt16, Int16, ConvertToInt16>(UInt16TypeFactory._UInt16Type, Int16TypeFactory._Int16Type, _OperationName));
            AddSignature(new ConvertToNumericOperationSignature<UInt32, Int16, ConvertToInt16>(UInt32TypeFactory._UInt32Type, Int16TypeFactory._Int16Type, _OperationName));
            AddSignature(new ConvertStringToNumericOperationSignature<Int16, ConvertToInt16>(Int16TypeFactory._Int16Type, _OperationName));            

            //Convert from types other than Base Types
            AddSignature(new ConvertToNumericOperationSignature<Boolean, Int16, ConvertToInt16>(BooleanTypeFactory._BooleanType, Int16TypeFactory._Int16Type, _OperationName));
            // These two signatures carry their own types and name, so they take no arguments.
            AddSignature(new FromEnumToInt16());
            AddSignature(new FromMixedToInt16());
        }
    }
}
