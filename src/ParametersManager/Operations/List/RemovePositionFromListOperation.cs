/*
 * Removes the element at a given position from a list of Int16, Int32, UInt16, UInt32 or strings.
 * Execute takes the list and an Int32 index and finds a signature whose list type and index type
 * equal the operands' types by Id. That signature calls RemoveAt. All five signatures are
 * instances of one non-generic class that differ only in list type, and the method returns null.
 */
using System;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.List
{
    sealed class RemovePositionFromListOperation : Operation
    {
        public const String _OperationName = "RemoveAtList";

        /// <summary>
        /// The entries differ only in list type; the index type is fixed inside the signature
        /// class.
        /// </summary>
        internal static readonly OperationSignatureBase[] s_OperationSignatureBaseArray = new OperationSignatureBase[]
            {
                new RemovePositionFromListOperationSignature(ListTypeFactory._ListOfInt16Type),
                new RemovePositionFromListOperationSignature(ListTypeFactory._ListOfInt32Type),
                new RemovePositionFromListOperationSignature(ListTypeFactory._ListOfUInt16Type),
                new RemovePositionFromListOperationSignature(ListTypeFactory._ListOfUInt32Type),
                new RemovePositionFromListOperationSignature(ListTypeFactory._ListOfStringsType),
            };

        public RemovePositionFromListOperation()
            : base(s_OperationSignatureBaseArray)
        {
        }

        public override IAttribute Execute(params IAttribute[] operands)
        {
            IAttribute FirstOperand = operands[0];
            IAttribute secondOperand = operands[1];
            bool found;

            if (FirstOperand == null || secondOperand == null)
            {
                throw new OperandsNotValidException();
            }

            IDataType firstOperandDataType = FirstOperand.DataType;
            IDataType secondOperandDataType = secondOperand.DataType;

            found = false;

            foreach (RemovePositionFromListOperationSignature signature in operationSignatures)
            {
                // The index check is the same for every signature, so a non-Int32 index fails on
                // every entry. The list type then selects the entry.
                if (signature.IndexType.Id.Equals(secondOperandDataType.Id) && signature.DataType.Id.Equals(firstOperandDataType.Id))
                {
                    signature.ExecuteOperation(FirstOperand, secondOperand);
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                throw new OperandsNotValidException();
            }

            // On success nothing is returned; only the exception above signals a rejected pair of
            // operands.
            return null;
        }

    }
}
