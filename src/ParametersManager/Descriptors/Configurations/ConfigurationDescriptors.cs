/*
 * Lists configuration descriptors and hands BuildCustomDescriptorsList a validator that accepts
 * only descriptors whose IsRoot is set, to get the root ones.
 */
using System.Collections.Generic;

namespace ParametersManager.Descriptors.Configurations
{
    internal sealed class ConfigurationDescriptors : DescriptorsList<IConfigurationDescriptor>
    {
        #region IConfigurationDescriptors

        public List<IConfigurationDescriptor> GetRootDescriptors()
        {
            // The list is built while holding lockObject, so code that locks the same object waits
            // for it.
            lock (lockObject)
            {
                RootConfigurationValidator validator = new RootConfigurationValidator();
                return BuildCustomDescriptorsList(validator);
            }
        }

        #endregion

        private class RootConfigurationValidator : IDescriptorValidator
        {
            #region IDescriptorValidator Members

            public bool IsValid(IConfigurationDescriptor descriptor)
            {
                // A null descriptor throws here.
                return descriptor.IsRoot;
            }

            #endregion
        }
    }
}
