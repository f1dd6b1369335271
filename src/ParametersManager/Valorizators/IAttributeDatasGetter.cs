/*
 * Declares lookups by attribute id, or by attribute and property id, for default values, ranges,
 * data type and external link data.
 */
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.RemoteAccess;

namespace ParametersManager.Valorizators
{
    public interface IAttributeDatasGetter
    {
        string GetAttributeDefaultValue(string attributeId);

        string GetAttributeRange(string attributeId);

        IDataType GetDataType(string attributeId);

        ExternalLinkData GetExternalLinkData(string attributeId);

        string GetAttributePropertyDefaultValue(string attributeId, string propertyId);

        string GetAttributePropertyRange(string attributeId, string propertyId);
    }
}
