/*
 * Conversion signature from the string type to one numeric destination type, given both as an
 * IDataType and as the generic DestinationType. NewOperation creates a fresh OperationType, and
 * Convert parses the operand's string.
 */
using System;
using System.Globalization;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Conversions
{
    internal sealed class ConvertStringToNumericOperationSignature<DestinationType, OperationType> : ConvertToNumericOperationSignature
        where DestinationType : IConvertible
        where OperationType : Operation, new()
    {
        public ConvertStringToNumericOperationSignature(IDataType destinationType, string operationName)
            : base(StringTypeFactory._StringType, destinationType, operationName)
        {
        }

        public override Operation NewOperation()
        {
            return new OperationType();
        }

        public override IConvertible Convert(IAttribute sourceOperand)
        {
            // Invariant culture makes "1.5" parse the same on every machine; unparsable text
            // throws FormatException and out-of-range numbers throw OverflowException.
            return (DestinationType)System.Convert.ChangeType(sourceOperand.AsString(), typeof(DestinationType), CultureInfo.InvariantCulture);
        }
    }
}
