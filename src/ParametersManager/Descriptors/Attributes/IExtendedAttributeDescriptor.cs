/*
 * Extends an attribute descriptor with properties, which are themselves attribute descriptors
 * found by id with default values and ranges, plus a static-attribute flag.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.Properties;

namespace ParametersManager.Descriptors.Attributes
{
    public interface IExtendedAttributeDescriptor : IAttributeDescriptor
    {
        string GetPropertyDefaultValue(string propertyId);

        string GetPropertyRange(string propertyId);

        IAttributeDescriptor GetPropertyDescriptor(string propertyId);

        IList<IAttributeDescriptor> GetPropertyDescriptors();

        bool IsStaticAttribute();
    }
}
