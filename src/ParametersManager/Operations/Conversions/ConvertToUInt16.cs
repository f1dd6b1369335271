/*
 * Converts to a constant UInt16 attribute from Int16, Int32, UInt32, strings, Booleans,
 * enumerations and mixed values. ConvertToNumeric.Execute takes the first added signature whose
 * source type supports the operand, so earlier entries win when several match. The narrowing
 * entries are range-checked: Int16 -1 or Int32 70000 throws OverflowException instead of wrapping.
 */
using System;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Operations.Conversions.FromEnum;
using ParametersManager.Operations.Conversions.FromMixed;

namespace ParametersManager.Operations.Conversions
{
    sealed class ConvertToUInt16 : ConvertToNumeric
    {
        const string _OperationName = "ConvertToUInt16";

        public ConvertToUInt16()
            : base(UInt16TypeFactory._UInt16Type, _OperationName)
        {
            AddSignature(new ConvertToNumericOperationSignature<Int16, UInt16, ConvertToUInt16>(Int16TypeFactory._Int16Type, UInt16TypeFactory._UInt16Type, _OperationName));
            AddSignature(new ConvertToNumericOperationSignature<Int32, UInt16, ConvertToUInt16>(Int32TypeFactory._Int32Type, UInt16TypeFactory._UInt16Type, _OperationName));
            AddSignature(new ConvertToNumericOperationSignature<UInt32, UInt16, ConvertToUInt16>(UInt32TypeFactory._UInt32Type, UInt16TypeFactory._UInt16Type, _OperationName));
            // This signature takes only the destination type, unlike the source-and-destination
            // pairs above it.
            AddSignature(new ConvertStringToNumericOperationSignature<UInt16, ConvertToUInt16>(UInt16TypeFactory._UInt16Type, _OperationName));

            //Convert from types other than Base Types
            AddSignature(new ConvertToNumericOperationSignature<Boolean, UInt16, ConvertToUInt16>(BooleanTypeFactory._BooleanType, UInt16TypeFactory._UInt16Type, _OperationName));
            // Execute's foreach casts every entry to ConvertToNumericOperationSignature. Any
            // signature added here must therefore derive from it, or the loop throws
            // InvalidCastException when it reaches that entry.
            AddSignature(new FromEnumToUInt16());
            AddSignature(new FromMixedToUInt16());
        }
    }
}
