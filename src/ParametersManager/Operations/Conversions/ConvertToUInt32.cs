/*
 * Converts to a constant UInt32 attribute from Int16, Int32, UInt16, strings, Booleans,
 * enumerations and mixed values. ConvertToNumeric.Execute takes the first added signature whose
 * source type supports the operand. Signed sources are range-checked: Int16 -1 throws
 * OverflowException, while UInt16 65535 gives 65535.
 */
using System;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Operations.Conversions.FromEnum;
using ParametersManager.Operations.Conversions.FromMixed;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConvertToUInt32 : ConvertToNumeric
    {
        const string _OperationName = "ConvertToUInt32";

        public ConvertToUInt32()
            : base(UInt32TypeFactory._UInt32Type, _OperationName)
        {
            AddSignature(new ConvertToNumericOperationSignature<Int16, UInt32, ConvertToUInt32>(Int16TypeFactory._Int16Type, UInt32TypeFactory._UInt32Type, _OperationName));
            AddSignature(new ConvertToNumericOperationSignature<Int32, UInt32, ConvertToUInt32>(Int32TypeFactory._Int32Type, UInt32TypeFactory._UInt32Type, _OperationName));
            AddSignature(new ConvertToNumericOperationSignature<UInt16, UInt32, ConvertToUInt32>(UInt16TypeFactory._UInt16Type, UInt32TypeFactory._UInt32Type, _OperationName));
            // This signature takes only the destination type, unlike the source-and-destination
            // pairs above it.
            AddSignature(new ConvertStringToNumericOperationSignature<UInt32, ConvertToUInt32>(UInt32TypeFactory._UInt32Type, _OperationName));

            //Convert from types other than Base Types
            AddSignature(new ConvertToNumericOperationSignature<Boolean, UInt32, ConvertToUInt32>(BooleanTypeFactory._BooleanType, UInt32TypeFactory._UInt32Type, _OperationName));
            // Execute's foreach casts every entry to ConvertToNumericOperationSignature. Any
            // signature added here must therefore derive from it, or the loop throws
            // InvalidCastException when it reaches that entry.
            AddSignature(new FromEnumToUInt32());
            AddSignature(new FromMixedToUInt32());
        }
    }
}
