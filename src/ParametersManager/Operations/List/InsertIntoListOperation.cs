/*
 * Inserts a value at a position in a list of Int16, Int32, UInt16, UInt32 or strings. Execute
 * takes three operands: the list, an Int32 position and the value. It finds the signature whose
 * list and value types match by Id and lets that generic signature call Insert on the typed list.
 * No attribute is produced, so it returns null after the insert.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.List
{
    sealed class InsertIntoListOperation : Operation
    {
        public const String _OperationName = "InsertToList";

        /// <summary>
        /// Entries list only the list and value types, because every signature uses Int32 for the
        /// position.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
            {
                new InsertIntoListOperationSignature<Int16, Int16Attribute>(ListTypeFactory._ListOfInt16Type, Int16TypeFactory._Int16Type), 
                new InsertIntoListOperationSignature<int, Int32Attribute>(ListTypeFactory._ListOfInt32Type, Int32TypeFactory._Int32Type),
                new InsertIntoListOperationSignature<UInt16, UInt16Attribute>(ListTypeFactory._ListOfUInt16Type, UInt16TypeFactory._UInt16Type),
                new InsertIntoListOperationSignature<UInt32, UInt32Attribute>(ListTypeFactory._ListOfUInt32Type, UInt32TypeFactory._UInt32Type),
                new InsertIntoListOperationSignature<String, StringAttribute>(ListTypeFactory._ListOfStringsType, StringTypeFactory._StringType),
            };

        public InsertIntoListOperation()
            : base(s_OperationSignatureBaseArray)
        {
        }

        public override IAttribute Execute(params IAttribute[] operands)
        {
            // The operands come in the order list, position, value. Fewer than three operands
            // throw IndexOutOfRangeException.
            IAttribute FirstOperand = operands[0];
            IAttribute secondOperand = operands[1];
            IAttribute thirdOperand = operands[2];
            bool foundSignature = false;

            if (FirstOperand == null || secondOperand == null || thirdOperand == null)
            {
                throw new OperandsNotValidException();
            }

            IDataType firstOperandDataType = FirstOperand.DataType;
            IDataType secondOperandDataType = secondOperand.DataType;
            IDataType thirdOperandDataType = thirdOperand.DataType;


            foreach (InsertIntoListOperationSignature signature in operationSignatures)
            {
                // The position must be exactly the Int32 type. An Int16 or UInt32 index finds no
                // signature and throws OperandsNotValidException, even when its value would fit.
                if (firstOperandDataType.Id.Equals(signature.ListDataType.Id)
                    && secondOperandDataType.Id.Equals(Int32TypeFactory._Int32Type.Id)
                    && thirdOperandDataType.Id.Equals(signature.ValueType.Id))
                {
                    foundSignature = true;
                    signature.ExecuteOperation(FirstOperand, secondOperand, thirdOperand);
                    break;
                }
            }

            if (!foundSignature)
            {
                throw new OperandsNotValidException();
            }

            // Callers get null on success; failure is reported only through the exceptions above.
            return null;
        }

    }
}
