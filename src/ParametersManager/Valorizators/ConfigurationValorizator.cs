/*
 * Builds or refreshes a configuration tree from its descriptor: sub-configurations recursively,
 * then parameters, then the configuration's own attributes through the inherited FillAttributes.
 * Each Valorize call brackets Fill with Context.PushConfiguration and PopConfiguration.
 * Sub-configurations are looked up and registered in the context model by Id, so an existing one
 * is reused rather than rebuilt. Parameters are valorized through ParameterValorizator with a
 * ParameterSetDatasGetter, and deviceParameterModel is passed down to every nested configuration
 * and parameter.
 */
using System;
using ParametersManager.Descriptors;
using ParametersManager.Descriptors.Configurations;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.Properties;
using ParametersManager.Descriptors.Parameters;
using KernelInterfaces;
using Parameter = ParametersManager.Valorizations.Parameters.Parameter;

namespace ParametersManager.Valorizators
{
    internal sealed class ConfigurationValorizator : AttributeSetValorizator
    {
        #region Constructeur

        /// <summary>
        /// deviceParameterModel holds for the whole subtree: it is passed to nested
        /// ConfigurationValorizators and to every parameter valorization, where it allows custom
        /// parameter instances.
        /// </summary>
        public ConfigurationValorizator(IValorizationContext myValorizationContext, Valorizator rootValorizator, bool deviceParameterModel)
            : base(myValorizationContext, rootValorizator)
        {
            configurationAttributeDatasGetter = new AttributeSetDatasGetter(myValorizationContext);
            parameterAttributeDatasGetter = new ParameterSetDatasGetter(myValorizationContext);
            this.deviceParameterModel = deviceParameterModel;
        }

        #endregion

        private readonly AttributeSetDatasGetter configurationAttributeDatasGetter;
        /// <summary>
        /// Supplies attribute data for every parameter of this configuration; each nested
        /// configuration gets its own instance from its own constructor.
        /// </summary>
        private readonly ParameterSetDatasGetter parameterAttributeDatasGetter;
        private bool deviceParameterModel;

        public Configuration Valorize(IConfigurationDescriptor configurationDescriptor)
        {
            return Valorize(null, configurationDescriptor);
        }

        /// <summary>
        /// Returns null when the descriptor is null. Otherwise an existing configuration is reused
        /// and refilled, so a repeated call updates the tree rather than duplicating it.
        /// </summary>
        public Configuration Valorize(Configuration existingConfiguration, IConfigurationDescriptor configurationDescriptor)
        {
            Configuration configuration = null;

			if (configurationDescriptor != null)
			{
                if (existingConfiguration != null)
                {
                    configuration = existingConfiguration;
                }
                else
                {
                    configuration = new Configuration(configurationDescriptor.Id, configurationDescriptor);
                }
                // The push/pop pair keeps the context stack balanced; nested configuration and
                // parameter valorizations run while this configuration is on the stack.
                Context.PushConfiguration(configurationDescriptor);

				Fill(configuration, configurationDescriptor);

                Context.PopConfiguration();
			}

            return configuration;
        }

        private void Fill(Configuration configuration, IConfigurationDescriptor configurationDescriptor)
        {
            //Configuration Sous-Configuration management
			System.Collections.Generic.IList<IConfigurationDescriptor> subConfigurationDescriptors = configurationDescriptor.GetSubConfigurationDescriptors();
            // One valorizator serves all direct sub-configurations, and recursion continues as
            // each of them creates its own valorizator for its children.
            ConfigurationValorizator subConfigurationValorizator = new ConfigurationValorizator(Context, rootValorizator, deviceParameterModel);
            {
				IConfigurationDescriptor subConfigurationDescriptor;
				for (int i = 0, count = subConfigurationDescriptors.Count; i < count; i++)
                {
					subConfigurationDescriptor = subConfigurationDescriptors[i];
                    // Sub-configurations are looked up in the whole model rather than in this
                    // configuration. AddConfiguration and AddSubConfiguration are called even when
                    // the instance already existed.
                    Configuration existingSubConfiguration = (Configuration)Context.Model.GetConfiguration(subConfigurationDescriptor.Id);
                    Configuration sub_configuration = subConfigurationValorizator.Valorize(existingSubConfiguration, subConfigurationDescriptor);
                    Context.Model.AddConfiguration(sub_configuration);
                    configuration.AddSubConfiguration(sub_configuration);
                }
            }

            //Configuration Parameter management
			System.Collections.Generic.IList<IParameterDescriptor> parameterDescriptors = configurationDescriptor.GetParameterDescriptors();
            ParameterValorizator parameterValorizator = new ParameterValorizator(Context, rootValorizator);

            parameterValorizator.ParameterDataGetter = parameterAttributeDatasGetter;
            {
				IParameterDescriptor  parameterDescriptor;
				for (int i = 0, count = parameterDescriptors.Count; i < count; i++)
                {
					parameterDescriptor = parameterDescriptors[i];
                    // Passage en valorisation incrementielle
                    Parameter existingParameter = (Parameter)configuration.GetParameter(parameterDescriptor.Id);
                    // Existing parameters are found in this configuration by Id; only a newly
                    // created one is added, which is detected by reference comparison.
                    Parameter parameter = parameterValorizator.Valorize(existingParameter, parameterDescriptor, deviceParameterModel);
                    if ( parameter != existingParameter) configuration.AddParameter(parameter);

                }
            }

            //Attribute management
            FillAttributes(configurationDescriptor, configuration);

        }

    }
}
