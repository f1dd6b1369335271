/*
 * Describes a model through its data types, its file descriptors, and its root group and root
 * configuration descriptors, from which subgroups and sub-configurations hang. Groups,
 * configurations, attributes and parameters can also be fetched directly by id. The model also
 * reports its persistence and whether descriptor release is enabled.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.Configurations;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.File;
using ParametersManager.Descriptors.Groups;
using ParametersManager.Descriptors.Parameters;

namespace ParametersManager.Descriptors.Model
{
    public interface IModelDescriptor : IIdentifiable
    {
        bool IsPersistent { get; }

        bool DescriptorReleaseEnabled();

        IList<IDataType> GetDataTypes();

        IGroupDescriptor GetGroupDescriptor(string groupId);

        IList<IGroupDescriptor> GetRootGroupDescriptors();

        IConfigurationDescriptor GetConfigurationDescriptor(string configurationId);

        IList<IConfigurationDescriptor> GetRootConfigurationDescriptors();

        IExtendedAttributeDescriptor GetAttributeDescriptor(string attributeId);

        IParameterDescriptor GetParameterDescriptor(string parameterId);

        IList<IFileDescriptor> GetFileDescriptors();
    }
}
