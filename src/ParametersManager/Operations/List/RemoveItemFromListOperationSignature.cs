/*
 * Supplies the signatures used by RemoveItemFromListOperation. The abstract base keeps the list
 * and item types, registers them under the RemoveFromList name with no return type, and creates
 * the operation on demand. The generic subclass casts the operands and calls Remove on the typed
 * list.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.List
{
    sealed class RemoveItemFromListOperationSignature<BaseType, AttributeType> : RemoveItemFromListOperationSignature
        where AttributeType : ParametersManager.Valorizations.Attributes.Attribute
    {
        public RemoveItemFromListOperationSignature(IDataType listDataType, IDataType valueType)
            : base(listDataType, valueType)
        {
        }

        public override void ExecuteOperation(IAttribute listOperand, IAttribute itemOperand)
        {
            ListTemplateAttribute<BaseType> list = (ListTemplateAttribute<BaseType>)listOperand;
            AttributeType attribute = (AttributeType)itemOperand;
            // Unboxing AsObject to BaseType needs an exact type match. For example, a boxed Int32
            // held by an Int16 attribute would throw InvalidCastException.
            list.Remove((BaseType)attribute.AsObject());
        }

    }

    abstract class RemoveItemFromListOperationSignature : OperationSignatureBase
    {
        private readonly IDataType listDataType;
        private readonly IDataType valueType;

        /// <summary>
        /// Only the list and item types are registered, with no return type, in line with Execute
        /// returning null.
        /// </summary>
        protected RemoveItemFromListOperationSignature(IDataType listDataType, IDataType valueType)
            : base(RemoveItemFromListOperation._OperationName, listDataType, valueType)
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
            return new RemoveItemFromListOperation();
        }

        public abstract void ExecuteOperation(IAttribute listOperand, IAttribute itemOperand);
    }
}
