/*
 * Typed descriptor list for extended attribute descriptors, adding no members.
 */
namespace ParametersManager.Descriptors.Attributes
{
    internal sealed class AttributeDescriptors : DescriptorsList<IExtendedAttributeDescriptor> { }
}
