/*
 * Removes a given value from a list of Int16, Int32, UInt16, UInt32 or strings. Execute takes the
 * list and the value, and finds the signature whose list and item types both equal the operands'
 * types by Id. That generic signature calls Remove on the typed list. The method returns null, and
 * a null or unmatched operand is reported with OperandsNotValidException.
 */
using System;
using Int16Attribute = ParametersManager.Valorizations.Attributes.Int16Attribute;
using Int32Attribute = ParametersManager.Valorizations.Attributes.Int32Attribute;
using StringAttribute = ParametersManager.Valorizations.Attributes.StringAttribute;
using UInt16Attribute = ParametersManager.Valorizations.Attributes.UInt16Attribute;
using UInt32Attribute = ParametersManager.Valorizations.Attributes.UInt32Attribute;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.List
{
    sealed class RemoveItemFromListOperation : Operation
    {
        public const String _OperationName = "RemoveFromList";

        /// <summary>
        /// There is one entry per element type. Each pairs a list type with the attribute class of
        /// its items, which the signature casts the value operand to.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
            {
                new RemoveItemFromListOperationSignature<Int16, Int16Attribute>(
                    ListTypeFactory._ListOfInt16Type, Int16TypeFactory._Int16Type), 
                new RemoveItemFromListOperationSignature<int, Int32Attribute>(
                    ListTypeFactory._ListOfInt32Type, Int32TypeFactory._Int32Type),
                new RemoveItemFromListOperationSignature<UInt16, UInt16Attribute>(
                    ListTypeFactory._ListOfUInt16Type, UInt16TypeFactory._UInt16Type),
                new RemoveItemFromListOperationSignature<UInt32, UInt32Attribute>(
                    ListTypeFactory._ListOfUInt32Type, UInt32TypeFactory._UInt32Type),
                new RemoveItemFromListOperationSignature<String, StringAttribute>(
                    ListTypeFactory._ListOfStringsType, StringTypeFactory._StringType),
            };

        public RemoveItemFromListOperation()
            : base(s_OperationSignatureBaseArray)
        {
        }

        public override IAttribute Execute(params IAttribute[] operands)
        {
            // The list comes first and the value second. Fewer than two operands throw
            // IndexOutOfRangeException before any check.
            IAttribute FirstOperand = operands[0];
            IAttribute secondOperand = operands[1];
            bool foundSignature = false;

            if (FirstOperand == null || secondOperand == null)
            {
                throw new OperandsNotValidException();
            }

            IDataType firstOperandDataType = FirstOperand.DataType;
            IDataType secondOperandDataType = secondOperand.DataType;

            foreach (RemoveItemFromListOperationSignature signature in operationSignatures)
            {
                // Both Ids must match exactly, so a UInt16 value cannot be removed from a list of
                // UInt32 without first being converted.
                if (firstOperandDataType.Id.Equals(signature.ListDataType.Id)
                    && secondOperandDataType.Id.Equals(signature.ValueType.Id))
                {
                    foundSignature = true;
                    signature.ExecuteOperation(FirstOperand, secondOperand);
                    break;
                }
            }

            if (!foundSignature)
            {
                throw new OperandsNotValidException();
            }

            // No attribute is produced, so this method reports nothing about whether the value was
            // present.
            return null;

        }

    }
}
