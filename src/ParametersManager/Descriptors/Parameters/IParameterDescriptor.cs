/*
 * Describes a parameter as an attribute set with extended attribute descriptors, a template id, a
 * persistence flag and a settable owner of static attributes.
 */
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Descriptors.Parameters
{
    public interface IParameterDescriptor : IAttributeSetDescriptor
    {
        IParameter OwnerOfStaticAttributes { get; set; }

        bool IsPersistent { get; }

        IExtendedAttributeDescriptor GetAttributeDescriptor(string attributeId);

        string GetTemplateId();
    }
}
