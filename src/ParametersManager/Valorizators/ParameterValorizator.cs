/*
 * Creates or refreshes a parameter from its descriptor and valorizes its attributes. Valorize
 * reuses an existing parameter; in device-parameter mode it asks the context's
 * ParameterTypesManager for a custom instance and otherwise falls back to a plain Parameter. Fill
 * then runs each attribute descriptor through an AttributeValorizator fed by the parameter data
 * getter, while holding a lock on the descriptor. Static attributes are looked up through the
 * descriptor's OwnerOfStaticAttributes instead of always being valorized afresh.
 */
using System;
using System.Collections;
using ParametersManager.Descriptors;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Groups;
using ParametersManager.Descriptors.Parameters;

using Parameter = ParametersManager.Valorizations.Parameters.Parameter;
using IParameter = ParametersManager.Valorizations.Parameters.IParameter;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Valorizators
{
    internal sealed class ParameterValorizator : Valorizator
    {
        /// <summary>
        /// Set before Valorize is called; Fill casts it to IAttributeDatasGetter and hands it to
        /// the AttributeValorizator.
        /// </summary>
        private IParameterSetDatasGetter parameterDataGetter;

        public ParameterValorizator(IValorizationContext myValorizationContext, Valorizator rootValorizator)
            : base(myValorizationContext, rootValorizator)
        {
        }

        public IParameterSetDatasGetter ParameterDataGetter
        {
            set
            {
                parameterDataGetter = value;
            }
        }

        public Parameter Valorize(IParameterDescriptor parameterDescriptor)
        {
            // With no existing parameter and deviceParameterModel false, this form always builds a
            // new plain Parameter.
            return Valorize(null, parameterDescriptor, false);
        }
        public Parameter Valorize(Parameter existingParameter, IParameterDescriptor parameterDescriptor, bool deviceParameterModel)
        {
            Parameter parameter = null;

            if (parameterDescriptor != null)
            {
                if (existingParameter != null)
                {
                    parameter = existingParameter;
                }
                else if (deviceParameterModel)
                {
                    // When the manager returns no custom instance, a plain Parameter is built;
                    // otherwise the custom instance is used as the Parameter.
                    ICustomParameter customparameter = Context.ParameterTypesManager.GetParameterInstance(parameterDescriptor, ServicesManager);
                    if (customparameter == null)
                    {
                        parameter = new Parameter(parameterDescriptor.Id, parameterDescriptor);
                    }
                    else
                    {
                        parameter = customparameter as Parameter;
                    }
                }
                else
                {
                    parameter = new Parameter(parameterDescriptor.Id, parameterDescriptor);
                }

                // The push/pop pair around Fill keeps the context's parameter stack balanced.
                Context.PushParameter(parameterDescriptor);

                Fill(parameter, parameterDescriptor);

                Context.PopParameter();
            }

            return parameter;
        }

        private void Fill(Parameter parameter, IParameterDescriptor parameterDescriptor)
        {
            // Mutual exclusion management for static attribute.
            lock (parameterDescriptor)
            {
                System.Collections.Generic.IDictionary<IExtendedAttributeDescriptor, IDataType> attributeDescriptors;
                attributeDescriptors = parameterDescriptor.GetAttributeDescriptors();

                // The lock on the descriptor covers this whole loop because the shared
                // descriptor's OwnerOfStaticAttributes is written and read inside it.
                AttributeValorizator attributeValorizator = new AttributeValorizator(Context, rootValorizator);
                attributeValorizator.AttributeDatasGetter = (IAttributeDatasGetter)parameterDataGetter;
                IExtendedAttributeDescriptor attributeDescriptor;
                ParametersManager.Valorizations.Attributes.Attribute attribute;
                ParametersManager.Valorizations.Attributes.Attribute resultAttribute;
                foreach (System.Collections.Generic.KeyValuePair<IExtendedAttributeDescriptor, IDataType> attributeDescriptorEntry in attributeDescriptors)
                {
                    attributeDescriptor = attributeDescriptorEntry.Key;
                    attribute = (ParametersManager.Valorizations.Attributes.Attribute)parameter.GetAttribute(attributeDescriptor.Id);

                    // Non-static attributes are valorized for each parameter in the same way as
                    // set attributes.
                    if (!(attributeDescriptor.IsStaticAttribute()))
                    {
                        resultAttribute = attributeValorizator.Valorize(attribute, attributeDescriptor, attributeDescriptorEntry.Value);
                    }
                    else
                    {
                        // After this parameter is assigned as owner, the lookup goes through
                        // OwnerOfStaticAttributes. When the attribute is found there it is taken
                        // as is without valorizing; otherwise it is valorized like a non-static
                        // attribute.
                        parameterDescriptor.OwnerOfStaticAttributes = parameter;
                        if (parameterDescriptor.OwnerOfStaticAttributes.GetAttribute(attributeDescriptor.Id) == null)
                        {
                            resultAttribute = attributeValorizator.Valorize(attribute, attributeDescriptor, attributeDescriptorEntry.Value);
                        }
                        else
                        {
                            resultAttribute = (ParametersManager.Valorizations.Attributes.Attribute)parameterDescriptor.OwnerOfStaticAttributes.GetAttribute(attributeDescriptor.Id);
                        }
                    }

                    // Reference inequality signals a new attribute to add; a reused attribute, or
                    // one taken from the owner, is left in place.
                    if (resultAttribute != attribute)
                        parameter.AddAttribute(resultAttribute);
                }
            }
        }
    }
}
