/*
 * Supplies the signatures used by InsertIntoListOperation. The abstract base registers three
 * operand types: the list, the Int32 position and the value. It keeps the list and value types for
 * Execute's matching and creates the operation on demand. The generic subclass casts the operands
 * and performs the insert.
 */
using System;
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Operations.List
{
    sealed class InsertIntoListOperationSignature<BaseType, AttributeType> : InsertIntoListOperationSignature
        where AttributeType : ParametersManager.Valorizations.Attributes.Attribute
    {
        public InsertIntoListOperationSignature(IDataType listDataType, IDataType valueType)
                : base(listDataType, valueType)
        {
        }

        public override void ExecuteOperation(IAttribute listOperand, IAttribute positionOperand, IAttribute itemToAddOperand)
        {
            ListTemplateAttribute<BaseType> list = (ListTemplateAttribute<BaseType>)listOperand;
            Int32Attribute index = (Int32Attribute)positionOperand;
            AttributeType attribute = (AttributeType)itemToAddOperand;
            // The position is passed straight from the Int32 attribute's Value, and this method
            // does no range check of its own. The value is unboxed from AsObject, so it must be
            // exactly BaseType.
            list.Insert(index.Value, (BaseType)attribute.AsObject());
        }
    }

    abstract class InsertIntoListOperationSignature : OperationSignatureBase
    {
        private readonly IDataType listDataType;
        private readonly IDataType valueType;

        /// <summary>
        /// No return type is given to the base, in line with an operation that returns no
        /// attribute.
        /// </summary>
        protected InsertIntoListOperationSignature(IDataType listDataType, IDataType valueType)
                : base(InsertIntoListOperation._OperationName, listDataType, Int32TypeFactory._Int32Type, valueType)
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
            return new InsertIntoListOperation();
        }

        public abstract void ExecuteOperation(IAttribute listOperand, IAttribute positionOperand, IAttribute itemToAddOperand);
    }
}
