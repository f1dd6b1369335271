/*
 * Describes a configuration as an attribute set that also holds parameter descriptors and nested
 * sub-configuration descriptors, forming a tree whose top is marked by IsRoot. By parameter id and
 * attribute id it answers a parameter attribute's default value, range and external link data. It
 * also lists persistent parameter attributes and exposes links to attributes, both flat and as a
 * nested dictionary.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.Parameters;
using ParametersManager.Descriptors.RemoteAccess;

namespace ParametersManager.Descriptors.Configurations
{
    public interface IConfigurationDescriptor : IAttributeSetDescriptor
    {
        bool IsRoot { get; }

        bool IsPersistent { get; }

        IParameterDescriptor GetParameterDescriptor(string parameterId);

        IList<IParameterDescriptor> GetParameterDescriptors();

        IList<IConfigurationDescriptor> GetSubConfigurationDescriptors();

        string GetParameterAttributeDefaultValue(string parameterId, string attributeId);

        string GetParameterAttributeRange(string parameterId, string attributeId);

        ExternalLinkData GetParameterAttributeExternalLinkData(string parameterId, string attributeId);

        string[] GetPersistentParameterAttributes();

        IDictionary<string, string> GetLinksToAttribute();

        IDictionary<string, IDictionary<string, string>> GetParameterLinksToAttribute();
    }
}
