/*
 * Describes an identifiable set of attributes. It maps each attribute descriptor to its data type
 * and, by attribute id, answers the default value, range, data type and external link data. It
 * also gives the default value and range of a property within an attribute.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.RemoteAccess;

namespace ParametersManager.Descriptors.Attributes
{
    public interface IAttributeSetDescriptor : IIdentifiable
    {
        IDictionary<IExtendedAttributeDescriptor, IDataType> GetAttributeDescriptors();

        string GetAttributeDefaultValue(string attributeId);

        string GetAttributeRange(string attributeId);

        IDataType GetAttributeDataType(string attributeId);

        ExternalLinkData GetAttributeExternalLinkData(string attributeId);

        string GetPropertyDefaultValue(string attributeId, string propertyId);

        string GetPropertyRange(string attributeId, string propertyId);
    }
}
