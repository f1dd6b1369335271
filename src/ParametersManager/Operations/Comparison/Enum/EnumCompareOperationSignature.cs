using System;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Enums;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
namespace ParametersManager.Operations.Comparison.Enum
{
    /// <summary>
    /// Comparison operation signature for enumeration operands.
    /// </summary>
    internal sealed class EnumCompareOperationSignature<BaseType, OperationType> : ComparisonOperationSignature
        where BaseType : System.IComparable
        where OperationType : Operation, new()
    {
        private ComparisonOperationSignature internalNumericOperationSignature;
        public EnumCompareOperationSignature(String operationName, ComparisonOperationSignature internalNumericOperationSignature, EnumType<BaseType> argumentType)
            :
                base(argumentType, operationName)
        {
            this.internalNumericOperationSignature = internalNumericOperationSignature;
        }
        #region Overriden methods (EqualOperationSignature)
        /// <summary>
        /// Executes the comparison.
        /// </summary>
        /// <param name="firstOperand">The first operand.</param>
        /// <param name="secundOperand">The secund operand.</param>
        public override Boolean ExecuteComparison(IAttribute firstOperand, IAttribute secundOperand)
        {
            EnumAttribute<BaseType> firstParameter = firstOperand as EnumAttribute<BaseType>;
            EnumAttribute<BaseType> secondParameter = secundOperand as EnumAttribute<BaseType>;
            return internalNumericOperationSignature.ExecuteComparison(firstParameter, secondParameter);
        }
        /// <summary>
        /// Checks the arguments.
        /// </summary>
        /// <param name="argument1">The argument1.</param>
        /// <param name="argument2">The argument2.</param>
        /// <returns>
        /// 	<c>true</c> if arguments are OK; otherwise <c>false</c>.
        /// </returns>
        public override Boolean CheckArguments(IDataType argument1, IDataType argument2)
        {
            Boolean result = false;
            if (argument1 is EnumType<BaseType> && null != (argument2 as EnumType<BaseType>))
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// News the operation.
        /// </summary>
        public override Operation NewOperation()
        {
            return new OperationType();
        }
        #endregion
    }
}
