using System.Globalization;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Conversions
{
    /// <summary>
    /// Base of the conversions to one numeric (or string) type: the operand is converted by the first
    /// signature whose source type supports its type, and the result is a constant attribute of the return type.
    /// </summary>
    abstract class ConvertToNumeric : Operation
    {
        private readonly string operationName;

        protected ConvertToNumeric(IDataType returnType, string operationName)
            : base(new OperationSignatureBase[0])
        {
            this.returnType = returnType;
            this.operationName = operationName;
        }

        protected void AddSignature(OperationSignatureBase signature)
        {
            operationSignatures.Add(signature);
        }

        public override IAttribute Execute(params IAttribute[] operands)
        {
            IAttribute firstOperand = operands.Length > 0 ? operands[0] : null;

            if (firstOperand == null)
            {
                throw new OperandsNotValidException();
            }

            foreach (ConvertToNumericOperationSignature signature in operationSignatures)
            {
                if (signature.SourceType.SupportsType(firstOperand.DataType))
                {
                    System.IConvertible result = signature.Convert(firstOperand);
                    return ((DataType)returnType).InstantiateAttribute(operationName + OperationResultSeparator + firstOperand.Id, true, result.ToString(CultureInfo.InvariantCulture));
                }
            }

            throw new OperandsNotValidException();
        }
    }
}
