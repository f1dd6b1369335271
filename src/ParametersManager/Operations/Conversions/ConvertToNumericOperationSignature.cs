/*
 * Describes one source-to-destination conversion for the numeric conversion operations. The
 * non-generic base keeps the source data type, which ConvertToNumeric.Execute tests with
 * SupportsType. The generic subclass fixes the CLR types at both ends, changes the value with
 * System.Convert.ChangeType, and creates its owning operation class in NewOperation.
 */
using System;
using System.Globalization;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Conversions
{
    internal sealed class ConvertToNumericOperationSignature<SourceType, DestinationType, OperationType> : ConvertToNumericOperationSignature
        where SourceType : IConvertible
        where DestinationType : IConvertible
        where OperationType : Operation, new()
    {
        public ConvertToNumericOperationSignature(IDataType sourceType, IDataType destinationType, string operationName)
            : base(sourceType, destinationType, operationName)
        {
        }

        public override Operation NewOperation()
        {
            return new OperationType();
        }

        /// <remarks>Throws an OverflowException when the value does not fit the destination type.</remarks>
        public override IConvertible Convert(IAttribute sourceOperand)
        {
            // This cast unboxes, so the AsObject value must be exactly SourceType. For example, an
            // Int32 signature given a boxed Int16 throws InvalidCastException rather than
            // converting.
            SourceType sourceValue = (SourceType)sourceOperand.AsObject();
            // ChangeType checks the range with the invariant culture: Int32 70000 to UInt16
            // throws, Boolean true becomes 1, and Int16 -5 to String gives "-5".
            return (DestinationType)System.Convert.ChangeType(sourceValue, typeof(DestinationType), CultureInfo.InvariantCulture);
        }
    }

    internal abstract class ConvertToNumericOperationSignature : OperationSignatureBase
    {
        readonly private IDataType sourceType;

        protected ConvertToNumericOperationSignature(IDataType sourceType, IDataType destinationType, string operationName)
            : base(destinationType, operationName, sourceType)
        {
            // This same type is also passed to the base as the signature's single argument.
            this.sourceType = sourceType;
        }

        public IDataType SourceType
        {
            get
            {
                return sourceType;
            }
        }

        /// <summary>
        /// ConvertToNumeric.Execute calls this only after SourceType has accepted the operand's
        /// data type.
        /// </summary>
        public abstract IConvertible Convert(IAttribute sourceOperand);
    }
}
