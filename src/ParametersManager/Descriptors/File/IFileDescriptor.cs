/*
 * Describes a file as an attribute set with a name, a version and content given as reference
 * descriptions.
 */
using System.Collections.Generic;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.Loaders.File;

namespace ParametersManager.Descriptors.File
{
    public interface IFileDescriptor : IAttributeSetDescriptor
    {
        string GetName();

        string GetVersion();

        IEnumerable<ReferenceDescription> GetContent();
    }
}
