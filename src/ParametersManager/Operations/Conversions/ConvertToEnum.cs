/*
 * Gives the shared dispatch for conversions whose result type is named at run time by a second
 * operand. Execute needs two operands, the value and a TypeAttribute naming the result type. It
 * picks the first signature whose operand type supports the value's data type, passes both
 * operands to that signature's Convert, and returns whatever Convert builds. Each signature
 * registers the value type and the type-of-type data type as its two operand types.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Conversions
{
    abstract class ConvertToEnum : Operation
    {
        protected ConvertToEnum(IEnumerable<OperationSignatureBase> operationSignatures)
            : base(operationSignatures)
        {
        }

        public override IAttribute Execute(params IAttribute[] operands)
        {
            var firstOperand = operands[0];
            var secondOperand = operands[1];

            if (firstOperand == null || secondOperand == null)
            {
                throw new OperandsNotValidException();
            }

            // A second operand that is not a TypeAttribute is rejected with the same exception as
            // a null one.
            TypeAttribute typeAttribute = secondOperand as TypeAttribute;
            if (typeAttribute == null)
            {
                throw new OperandsNotValidException();
            }

            var firstOperandDataType = firstOperand.DataType;

            var foundSignature = false;

            IAttribute result = null;

            // Signatures are tried in their stored order and only the first supporting one is
            // used. A null returned by Convert is passed back unchanged.
            foreach (ConvertToEnumSignature signature in operationSignatures)
            {
                if (signature.OperandType.SupportsType(firstOperandDataType))
                {
                    foundSignature = true;
                    result = signature.Convert(firstOperand, typeAttribute);
                    break;
                }
            }

            if (!foundSignature)
            {
                throw new OperandsNotValidException();
            }

            return result;
        }

    }

    internal abstract class ConvertToEnumSignature : OperationSignatureBase
    {
        readonly private IDataType operandType;

        protected ConvertToEnumSignature(IDataType operandType, IDataType returnType, string operationName)
            : base(returnType, operationName, operandType, TypeDataTypeFactory._TypeDataType)
        {
            this.operandType = operandType;
        }

        public IDataType OperandType
        {
            get
            {
                return operandType;
            }
        }

        /// <summary>
        /// Implementations build the whole result attribute, because Execute adds no naming or
        /// wrapping of its own.
        /// </summary>
        public abstract IAttribute Convert(IAttribute sourceOperand, TypeAttribute resultTypeAttribute);
    }
}
