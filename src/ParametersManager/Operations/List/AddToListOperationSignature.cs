/*
 * Holds the common part of every AddToList signature: the list data type and item data type it
 * matches. Both are registered with the base under the AddToList operation name, and NewOperation
 * returns a fresh AddToListOperation. Subclasses supply ExecuteOperation, which acts on the list
 * and item operands and returns nothing.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.List
{
    abstract class AddToListOperationSignature : OperationSignatureBase
    {
        private readonly IDataType listDataType;
        private readonly IDataType valueType;

        /// <summary>
        /// Unlike the ContainedIntoList signature, this one passes no return type to the base.
        /// </summary>
        protected AddToListOperationSignature(IDataType listDataType, IDataType valueType)
            : base(AddToListOperation._OperationName, listDataType, valueType)
        {
            this.listDataType = listDataType;
            this.valueType = valueType;
        }

        public IDataType ListDataType
        {
            get
            {
                return listDataType;
            }
        }

        public IDataType ValueType
        {
            get
            {
                return valueType;
            }
        }

        public override Operation NewOperation()
        {
            return new AddToListOperation();
        }

        public abstract void ExecuteOperation(IAttribute listOperand, IAttribute itemOperand);
    }
}
