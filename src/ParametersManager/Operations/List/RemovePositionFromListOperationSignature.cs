/*
 * Describes one list type for the remove-at-position operation, and its index is always the Int32
 * type. ExecuteOperation works on any list through ListBaseAttribute, so it needs no element type,
 * and passes the Int32 value to RemoveAt.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.List
{
    sealed class RemovePositionFromListOperationSignature : OperationSignatureBase
    {
        private readonly IDataType listType;

        public RemovePositionFromListOperationSignature(IDataType listType)
            : base(RemovePositionFromListOperation._OperationName, listType, Int32TypeFactory._Int32Type)
        {
            this.listType = listType;
        }

        public IDataType IndexType
        {
            get
            {
                // The index type is fixed rather than stored; it is the same Int32 type the
                // constructor gives the base as the second operand.
                return Int32TypeFactory._Int32Type;
            }
        }

        public IDataType DataType
        {
            get
            {
                return listType;
            }
        }

        public override Operation NewOperation()
        {
            return new RemovePositionFromListOperation();
        }

        public void ExecuteOperation(IAttribute listOperand, IAttribute itemOperand)
        {
            ListBaseAttribute list = (ListBaseAttribute)listOperand;
            Int32Attribute index = (Int32Attribute)itemOperand;
            // The index is passed on unchecked, so its valid range is whatever RemoveAt enforces.
            list.RemoveAt(index.Value);
        }
    }
}
