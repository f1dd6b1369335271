/*
 * Supplies the signatures used by ContainedIntoListOperation. The abstract base stores the list
 * and item data types, registers them with a boolean return type, and creates the operation on
 * demand. The generic subclass does the membership test itself by casting the operands and calling
 * Contains on the typed list.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.List
{
    sealed class ContainedIntoListOperationSignature<BaseType, AttributeType> : ContainedIntoListOperationSignature
        where AttributeType : ParametersManager.Valorizations.Attributes.Attribute
    {
        public ContainedIntoListOperationSignature(IDataType listDataType, IDataType valueType)
            : base(listDataType, valueType)
        {
        }

        public override bool ExecuteOperation(IAttribute listOperand, IAttribute itemOperand)
        {
            // Execute only reaches this after an exact Id match. Even so, these casts throw
            // InvalidCastException if the runtime classes are not ListTemplateAttribute of
            // BaseType and AttributeType.
            ListTemplateAttribute<BaseType> list = (ListTemplateAttribute<BaseType>)listOperand;
            AttributeType AttributeOperand = (AttributeType)itemOperand;

            // For value types the unboxing cast needs AsObject to return exactly a boxed BaseType;
            // for strings it is a reference cast.
            return list.Contains((BaseType)AttributeOperand.AsObject());
        }

    }

    abstract class ContainedIntoListOperationSignature : OperationSignatureBase
    {
        private readonly IDataType listDataType;
        private readonly IDataType valueType;

        protected ContainedIntoListOperationSignature(IDataType listDataType, IDataType valueType)
            : base(BooleanTypeFactory._BooleanType, ContainedIntoListOperation._OperationName, listDataType, valueType)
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
            return new ContainedIntoListOperation();
        }

        public abstract bool ExecuteOperation(IAttribute listOperand, IAttribute itemOperand);
    }
}
