/*
 * Describes a group as an attribute set that forms a tree through subgroup descriptors. It has a
 * root valorizator and a persistence flag, and exposes parameter full paths and links to
 * parameters and attributes as string dictionaries.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Valorizators;

namespace ParametersManager.Descriptors.Groups
{
    public interface IGroupDescriptor : IAttributeSetDescriptor
    {
        bool IsRoot { get; }

        bool IsPersistent { get; }

        IValorizator GetRootValorizator();

        IList<IGroupDescriptor> GetSubgroupDescriptors();

        IDictionary<string, string> GetParameterFullPaths();

        IDictionary<string, string> GetLinksToParameter();

        IDictionary<string, string> GetLinksToAttribute();
    }
}
