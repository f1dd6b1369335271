using System;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Comparison
{
    /// <summary>
    /// Comparison operation signature.
    /// </summary>
    internal abstract class ComparisonOperationSignature : OperationSignatureBase
    {
        #region Instance fields
        /// <summary>
        /// The argument type.
        /// </summary>
        private readonly IDataType argumentType;
        #endregion

        #region Public abstract methods
        /// <summary>
        /// Executes the comparison.
        /// </summary>
        /// <param name="firstOperand">The first operand.</param>
        /// <param name="secundOperand">The secund operand.</param>
        /// <returns><c>true</c> if conditions is reached; otherwise <c>false</c>.</returns>
        public abstract Boolean ExecuteComparison(IAttribute firstOperand, IAttribute secundOperand);
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="ComparisonOperationSignature"/> class.
        /// </summary>
        /// <param name="argumentType">Argument type.</param>
        /// <param name="operationName">Name of the operation.</param>
        internal ComparisonOperationSignature(
            IDataType argumentType, string operationName)
            : base(BooleanTypeFactory._BooleanType, operationName,argumentType,argumentType)
        {
            this.argumentType = argumentType;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Gets the type of the argument.
        /// </summary>
        /// <value>Gets the type of the argument.</value>
        public IDataType ArgumentType
        {
            get { return argumentType; }
        }
        #endregion

        #region Overriden Methods (OperationSignatureBase)
        /// <summary>
        /// Determines whether the specified operation signature is instance of
        /// the signature.
        /// </summary>
        /// <param name="signature">The operation signature.</param>
        /// <returns><c>true</c> if the signature is instance of the
        /// OperationSignatureBase; otherwise <c>false</c>.</returns>
        public override Boolean SupportsSignature(OperationSignature signature)
        {
            Boolean result = name.Equals(signature.Name);
            if (result)
                result = arguments.Count == signature.Arguments.Count;
            if (result)
                result = arguments.Count == 2;
            if (result)
            {
                IDataType firstArgument = signature.Arguments[0];
                IDataType secundArgument = signature.Arguments[1];
                result = CheckArguments(firstArgument, secundArgument);
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Checks the arguments.
        /// </summary>
        /// <param name="argument1">The argument1.</param>
        /// <param name="argument2">The argument2.</param>
        /// <returns>
        /// 	<c>true</c> if arguments are OK; otherwise <c>false</c>.
        /// </returns>
        public virtual Boolean CheckArguments(IDataType argument1, IDataType argument2)
        {
            Boolean result = argument1.Id.Equals(argument2.Id);
            if (result)
                result = arguments[0].SupportsType(argument1);
            return result;
        }
    }
    /// <summary>
    /// Comparison operation signature.
    /// </summary>
    internal abstract class ComparisonOperationSignature<BaseType, OperationType> : ComparisonOperationSignature
        where BaseType : System.IComparable
       
        where OperationType : Operation, new() 
    {
        #region Private abstract methods
        /// <summary>
        /// Computes the result.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        protected abstract Boolean ComputeResult(Int32 comparisonResult);
        #endregion

        internal ComparisonOperationSignature(IDataType argumentType, String operationName)
            : base (argumentType,operationName)
        { }

        #region Public methods
        /// <summary>
        /// Executes the comparison.
        /// </summary>
        /// <param name="firstOperand">The first operand.</param>
        /// <param name="secundOperand">The secund operand.</param>
        public override Boolean ExecuteComparison(IAttribute firstOperand, IAttribute secundOperand)
        {
            BaseType firstParameter = (BaseType)firstOperand.AsObject();
            BaseType secondParameter = (BaseType)secundOperand.AsObject();
            Int32 comparisonResult = firstParameter.CompareTo(secondParameter);
            return ComputeResult(comparisonResult);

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
