using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Conversions
{
    /// <summary>Converts a string holding a list (as the list type writes it) into a list of the destination type.</summary>
    internal sealed class ConvertFromStringToListSignature<DestinationType, OperationType> : ConvertToListSignature
        where OperationType : Operation, new()
    {
        public ConvertFromStringToListSignature(IDataType destinationType, string operationName)
            : base(StringTypeFactory._StringType, destinationType, operationName)
        {
        }

        public override Operation NewOperation()
        {
            return new OperationType();
        }

        public override IAttribute Convert(IAttribute sourceOperand)
        {
            return BuildResult(sourceOperand, sourceOperand.AsString());
        }
    }
}
