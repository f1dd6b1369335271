/*
 * Base of the operations that convert an attribute into one list type. Execute hands the first
 * operand to the first signature whose source type id matches the operand's data type id.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Conversions
{
    /// <summary>Base of the conversions to one list type: the signature of the operand's list type makes the result.</summary>
    abstract class ConvertToList : Operation
    {
        protected ConvertToList(IEnumerable<OperationSignatureBase> operationSignatures)
            : base(operationSignatures)
        {
        }

        /// <summary>
        /// Only the first operand is used. A missing or null operand, or no matching signature,
        /// throws OperandsNotValidException.
        /// </summary>
        public override IAttribute Execute(params IAttribute[] operands)
        {
            IAttribute firstOperand = operands.Length > 0 ? operands[0] : null;

            if (firstOperand == null)
            {
                throw new OperandsNotValidException();
            }

            // Every registered signature must be a ConvertToListSignature; otherwise the typed
            // foreach throws InvalidCastException.
            foreach (ConvertToListSignature signature in operationSignatures)
            {
                if (firstOperand.DataType.Id.Equals(signature.SourceType.Id))
                {
                    return signature.Convert(firstOperand);
                }
            }

            throw new OperandsNotValidException();
        }
    }
}
