using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.Conversions
{
    /// <summary>
    /// Base of the conversions to a register: the second operand is a type attribute naming the register type
    /// (registers are declared by each model), the result is a constant register of that type holding the first operand.
    /// </summary>
    abstract class ConvertToRegister<BaseType> : Operation
    {
        protected ConvertToRegister(IEnumerable<OperationSignatureBase> operationSignatures)
            : base(operationSignatures)
        {
        }

        public override IAttribute Execute(params IAttribute[] operands)
        {
            if (operands.Length != TwoArguments || operands[FirstArrayElement] == null || operands[SecundArrayElement] == null)
            {
                throw new OperandsNotValidException();
            }

            IAttribute firstOperand = operands[FirstArrayElement];
            TypeAttribute typeAttribute = operands[SecundArrayElement] as TypeAttribute;
            RegisterDataTypeTemplate<BaseType> registerType = typeAttribute != null ? typeAttribute.EmbeddedType as RegisterDataTypeTemplate<BaseType> : null;

            if (registerType == null)
            {
                throw new OperandsNotValidException();
            }

            foreach (OperationSignatureBase signature in operationSignatures)
            {
                if (signature.Arguments[FirstArrayElement].SupportsType(firstOperand.DataType))
                {
                    return registerType.InstantiateAttribute(signature.Name + OperationResultSeparator + firstOperand.Id, true, firstOperand.AsString());
                }
            }

            throw new OperandsNotValidException();
        }
    }
}
