/*
 * Comparison signature for mixed-type operands. It accepts a pair only when both argument types
 * are MixedType of one base type, then hands the values to a wrapped integer signature that
 * decides the result. NewOperation creates the OperationType given as a generic parameter, such as
 * EqualOperation.
 */
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Mixed;
using ParametersManager.Valorizations.Attributes;
using System;
namespace ParametersManager.Operations.Comparison.Mixed
{
    /// <summary>
    /// Comperison operation when on or both operands are of <see cref="MixedType"/>.
    /// </summary>
    internal sealed class MixedCompareOperationSignature<BaseType, OperationType> : ComparisonOperationSignature
        where BaseType : System.IComparable
        where OperationType : Operation, new()
    {
        private readonly ComparisonOperationSignature internalNumericOperationSignature;
        public MixedCompareOperationSignature(String operationName, ComparisonOperationSignature internalNumericOperationSignature, MixedType<BaseType> argumentType) :
            base(argumentType, operationName)
        {
            this.internalNumericOperationSignature = internalNumericOperationSignature;
        }
        #region Overriden method (EqualOperationSignature)
        /// <summary>
        /// Both types must be MixedType of exactly this BaseType, so MixedType&lt;UInt16&gt; fails
        /// a UInt32 signature.
        /// </summary>
        public override Boolean CheckArguments(IDataType argument1, IDataType argument2)
        {
            Boolean result = false;
            if (argument1 is MixedType<BaseType> && null != (argument2 as MixedType<BaseType>))
            {
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Forwards unchanged, so the wrapped Equal, Less or Greater rule applies.
        /// </summary>
        public override Boolean ExecuteComparison(IAttribute firstOperand, IAttribute secundOperand)
        {
            return internalNumericOperationSignature.ExecuteComparison(firstOperand, secundOperand);
        }

        /// <summary>
        /// The new() constraint lets each call create a fresh OperationType instance.
        /// </summary>
        public override Operation NewOperation()
        {
            return new OperationType();
        }
        #endregion
    }
}
