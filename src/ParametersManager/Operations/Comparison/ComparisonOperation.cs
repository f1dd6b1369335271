using System;
using System.Collections.Generic;
using System.Text;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Comparison
{
    /// <summary>
    /// Class for Comparison operations.
    /// </summary>
    internal abstract class ComparisonOperation : Operation
    {
        #region Private inner attributes
        /// <summary>
        /// Name of the Knowledge Base Operation.
        /// </summary>
        private readonly string operationName;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ComparisonOperation"/> class.
        /// </summary>
        /// <param name="operationSignatures">The operation signatures
        /// (OperationSignatureBase).</param>
        protected ComparisonOperation(
            IEnumerable<OperationSignatureBase> operationSignatures)
            : base(operationSignatures)
        {
            foreach (OperationSignatureBase operationSignature in operationSignatures)
            {
                operationName = operationSignature.Name;
                break;
            }
        }
        #endregion
        #region Private inner methods
        /// <summary>
        /// Converts the result.
        /// </summary>
        /// <param name="result">if set to <c>true</c> [result].</param>
        /// <param name="FirstOperand">The first operand id.</param>
        /// <param name="SecondOperand">The second operand id.</param>
        /// <returns>the result converted to an <see cref="Valorizations.Attributes.BooleanAttribute"/>.</returns>
        private IAttribute ConvertResult(bool result, string FirstOperand, string SecondOperand)
        {
            String strResult = "False";
            if (result == true)
            {
                strResult = "True";
            }

            StringBuilder strIdAttribute = new StringBuilder(operationName);
            strIdAttribute.Append("_");
            strIdAttribute.Append(FirstOperand);
            strIdAttribute.Append("_");
            strIdAttribute.Append(SecondOperand);

            return BooleanTypeFactory._BooleanType.InstantiateAttribute(strIdAttribute.ToString(), true, strResult) as Valorizations.Attributes.BooleanAttribute;
        }
        #endregion

        #region Overriden Method (Operation)
        /// <summary>
        /// Executes the operation with the given operation operands.
        /// Verify that the two operands are of the same type (equal
        /// attribute data types).
        /// </summary>
        /// <param name="operands">The operation's operands.</param>
        /// <returns>The operation's result.</returns>
        public override IAttribute Execute(params IAttribute[] operands)
        {
            IAttribute operand0 = operands[0];
            IAttribute operand1 = operands[1];

            if (operand0 == null || operand1 == null)
                throw new OperandsNotValidException();

            bool result = false;
            bool operandTypesOK = false;

            // Checks if the given combination is allowed 
            foreach (ComparisonOperationSignature operationSignature in operationSignatures)
            {
                if (operationSignature.CheckArguments(operand0.DataType, operand1.DataType))
                {
                    result = operationSignature.ExecuteComparison(operand0, operand1);
                    operandTypesOK = true;
                    break;
                }
            }

            if (!operandTypesOK)
            {
                throw new OperandsNotValidException();
            }

            return ConvertResult(result, operand0.Id, operand1.Id);
        }
        #endregion
    }
}
