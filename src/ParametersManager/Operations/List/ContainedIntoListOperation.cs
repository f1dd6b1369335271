/*
 * Answers whether a value is present in a list of Int16, Int32, UInt16, UInt32 or strings, and
 * returns the answer as a new boolean attribute. Execute matches the operands against the static
 * signatures by exact data type Id and hands the lookup to the matching generic signature.
 * ConvertResult then names and wraps the bool. Each signature's NewOperation creates a
 * ContainedIntoListOperation, which ties the signature table back to this class.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.List
{
    sealed class ContainedIntoListOperation : Operation
    {
        public const String _OperationName = "ContainedIntoList";

        /// <summary>
        /// Each entry pairs a list type with its element type. An item of any other element type,
        /// such as an Int32 against a list of Int16, matches nothing and throws.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
            {
                new ContainedIntoListOperationSignature<Int16, Int16Attribute>(ListTypeFactory._ListOfInt16Type,
                                                                                 Int16TypeFactory._Int16Type),
                new ContainedIntoListOperationSignature<int, Int32Attribute>(ListTypeFactory._ListOfInt32Type,
                                                                               Int32TypeFactory._Int32Type),
                new ContainedIntoListOperationSignature<UInt16, UInt16Attribute>(ListTypeFactory._ListOfUInt16Type,
                                                                                   UInt16TypeFactory._UInt16Type),
                new ContainedIntoListOperationSignature<UInt32, UInt32Attribute>(ListTypeFactory._ListOfUInt32Type,
                                                                                   UInt32TypeFactory._UInt32Type),
                new ContainedIntoListOperationSignature<String, StringAttribute>(ListTypeFactory._ListOfStringsType,
                                                                        StringTypeFactory._StringType),

            };

        public ContainedIntoListOperation()
            : base(s_OperationSignatureBaseArray)
        {
        }

        public override IAttribute Execute(params IAttribute[] operands)
        {
            // The list comes first and the item second. An array with fewer than two operands
            // throws IndexOutOfRangeException here.
            IAttribute FirstOperand = operands[0];
            IAttribute secondOperand = operands[1];
            bool foundSignature, result = false;

            if (FirstOperand == null || secondOperand == null)
            {
                throw new OperandsNotValidException();
            }

            IDataType firstOperandDataType = FirstOperand.DataType;
            IDataType secondOperandDataType = secondOperand.DataType;

            foundSignature = false;

            foreach (ContainedIntoListOperationSignature signature in operationSignatures)
            {
                // Matching compares Ids for equality instead of asking whether a type supports
                // another. Both operand types must therefore be exactly the registered ones.
                if (firstOperandDataType.Id.Equals(signature.ListDataType.Id)
                    && secondOperandDataType.Id.Equals(signature.ValueType.Id))
                {
                    foundSignature = true;
                    result = signature.ExecuteOperation(FirstOperand, secondOperand);
                    break;
                }
            }

            if (!foundSignature)
            {
                throw new OperandsNotValidException();
            }

            // This is reached only after a signature matched, so result holds the real answer.
            return ConvertResult(result, FirstOperand.Id, secondOperand.Id);

        }

        /// <summary>
        /// The attribute name joins the operation name, the list Id and the item Id with
        /// underscores, so list "Codes" and item "X" give "ContainedIntoList_Codes_X". The value
        /// goes in as "True" or "False".
        /// </summary>
        private static IAttribute ConvertResult(bool result, String FirstOperand, String SecondOperand)
        {
            string aux = "False";
            if (result)
            {
                aux = "True";
            }
            StringBuilder attributeName = new StringBuilder();
            attributeName.Append(ContainedIntoListOperation._OperationName);
            attributeName.Append("_");
            attributeName.Append(FirstOperand);
            attributeName.Append("_");
            attributeName.Append(SecondOperand);
            return (BooleanTypeFactory._BooleanType.InstantiateAttribute(attributeName.ToString(), true, aux) as BooleanAttribute);
        }

    }
}
