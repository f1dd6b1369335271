/*
 * Leaf operation node that yields a fixed attribute. Its type is that attribute's data type, and
 * it is its own single input.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations.Attributes;

namespace DependenciesEngine.Runtime
{
    internal class AttributeOperation : IOperationNode
    {
        readonly private IAttribute internalAttribute;

        public AttributeOperation(IAttribute attribute)
        {
            internalAttribute = attribute;
        }

        /// <summary>
        /// No computation happens here; the same attribute instance is returned on every call.
        /// </summary>
        public IAttribute Execute()
        {
            return internalAttribute;
        }

        public IDataType GetReturnType()
        {
            return internalAttribute.DataType;
        }

        /// <summary>
        /// Adds the attribute only if the list does not already contain it, so a leaf shared by
        /// several branches is listed once.
        /// </summary>
        public void GetInputAttributes(List<IAttribute> inputAttributes)
        {
            if (!inputAttributes.Contains(internalAttribute))
            {
                inputAttributes.Add(internalAttribute);
            }
        }
    }
}
