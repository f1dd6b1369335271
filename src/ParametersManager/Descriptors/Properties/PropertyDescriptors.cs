/*
 * Exposes a DescriptorsList of IAttributeDescriptor items as IPropertyDescriptors, adding no
 * members of its own.
 */
using ParametersManager.Descriptors.Properties;

namespace ParametersManager.Descriptors.Properties {
	internal sealed class PropertyDescriptors:DescriptorsList<IAttributeDescriptor>,IPropertyDescriptors
		{
		}
	}
