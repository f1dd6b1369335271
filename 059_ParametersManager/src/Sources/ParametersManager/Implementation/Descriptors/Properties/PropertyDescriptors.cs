using ParametersManager.Descriptors.Properties;
using ParametersManager.Kernel.Factory;
using ParametersManager.Exceptions;

namespace ParametersManager.Descriptors.Properties {
	internal sealed class PropertyDescriptors:DescriptorsList<IAttributeDescriptor>,IPropertyDescriptors
		{
		}
	}
