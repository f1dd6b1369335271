using System.Collections.Generic;
using System.Text;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.BinaryLogic
{
    /// <summary>
    /// Base class for binary logic operations on boolean operands.
    /// </summary>
    internal abstract class BinaryLogicOperation : Operation
    {
        #region Private inner attributes
        /// <summary>
        /// Name of the Knowledge Base Operation.
        /// </summary>
        private readonly string operationName;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryLogicOperation"/> class.
        /// </summary>
        /// <param name="operationSignature">The operation signature
        /// (OperationSignatureBase).</param>
        protected BinaryLogicOperation(OperationSignatureBase operationSignature)
            : base(new List<OperationSignatureBase>(new OperationSignatureBase[]{operationSignature}))
        {
            operationName = operationSignature.Name;
        }
        #endregion

        #region Overriden methods (Operation)
        /// <summary>
        /// Executes the operation with the given operation operands.
        /// Verify that both operands are of the same type (equal
        /// attribute data types).
        /// </summary>
        /// <param name="operands">The operation's operands.</param>
        /// <returns>The operation's result.</returns>
        public override IAttribute Execute(params IAttribute[] operands)
        {
            if (operands.Length != 2)
                throw new OperandsNotValidException();

            IAttribute operand0 = operands[0];
            IAttribute operand1 = operands[1];

            if (operand0 == null || operand1 == null)
                throw new OperandsNotValidException();
            
            bool isTypeOK0 = typeof(Valorizations.Attributes.BooleanAttribute).IsInstanceOfType(operand0);
            bool isTypeOK1 = typeof(Valorizations.Attributes.BooleanAttribute).IsInstanceOfType(operand1);

            if (!isTypeOK0 || !isTypeOK1)
                throw new OperandsNotValidException(); 

            Valorizations.Attributes.BooleanAttribute bAttribute1 = (Valorizations.Attributes.BooleanAttribute)operands[0];
            Valorizations.Attributes.BooleanAttribute bAttribute2 = (Valorizations.Attributes.BooleanAttribute)operands[1];


            bool result = ComputeResult(bAttribute1, bAttribute2);

            string strResult = "False";
            if (result == true)
            {
                strResult = "True";
            }

            StringBuilder strIdAttribute = new StringBuilder(operationName);
            strIdAttribute.Append("_");
            strIdAttribute.Append(bAttribute1.Id);
            strIdAttribute.Append("_");
            strIdAttribute.Append(bAttribute2.Id);

            return BooleanTypeFactory._BooleanType.InstantiateAttribute(strIdAttribute.ToString(), true, strResult) as Valorizations.Attributes.BooleanAttribute;
        }
        #endregion

        #region Private inner methods
        #region Abstract methods
        /// <summary>
        /// Computes the result.
        /// </summary>
        /// <param name="argument1">The argument1.</param>
        /// <param name="argument2">The argument2.</param>
        protected abstract bool ComputeResult(Valorizations.Attributes.BooleanAttribute argument1, Valorizations.Attributes.BooleanAttribute argument2);
        #endregion
        #endregion
        }

    internal sealed class AndOperation : BinaryLogicOperation
    {
        #region Internal constants
        /// <summary>
        /// Name of the And operation.
        /// </summary>
        internal const string _AndOperationName = "AND";
        #endregion
        
        public AndOperation()
            : base(s_AndOperationSignature)
        {}

        protected override bool ComputeResult(Valorizations.Attributes.BooleanAttribute argument1, Valorizations.Attributes.BooleanAttribute argument2)
        {
            return argument1.AsBoolean() && argument2.AsBoolean();
        }
        
        internal static readonly OperationSignatureBase<AndOperation> s_AndOperationSignature =
            new OperationSignatureBase<AndOperation>(BooleanTypeFactory._BooleanType,
            _AndOperationName, BooleanTypeFactory._BooleanType, BooleanTypeFactory._BooleanType);
    }
}
