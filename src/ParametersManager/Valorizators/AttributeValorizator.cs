/*
 * Creates or refreshes a single attribute from its descriptor, then fills in its range, default
 * value, external link manager and properties. Valorize either reuses the existing attribute or
 * instantiates one from the data type, then sets the range-check flag. It brackets Fill with
 * Context.PushAttribute and PopAttribute so nested work sees the current attribute. Fill takes the
 * range and default value first from the data getter set through AttributeDatasGetter, then falls
 * back to the descriptor and the data type. Properties are valorized through a PropertyValorizator
 * that shares the same getter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ParametersManager.Descriptors;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Descriptors.Properties;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Valorizations;
using ParametersManager.Descriptors.RemoteAccess;
using ParametersManager.Valorizations.RemoteAccess;
using Attribute = ParametersManager.Valorizations.Attributes.Attribute;

namespace ParametersManager.Valorizators
{
    internal sealed class AttributeValorizator : Valorizator
    {
        /// <summary>
        /// Write-only through AttributeDatasGetter. Fill calls GetExternalLinkData on it for every
        /// attribute, so callers set it before calling Valorize.
        /// </summary>
        private IAttributeDatasGetter attributeDatasGetter;

        public AttributeValorizator(IValorizationContext myValorizationContext, Valorizator rootValorizator)
            : base(myValorizationContext, rootValorizator)
        {
        }

        public IAttributeDatasGetter AttributeDatasGetter
        {
            set
            {
                attributeDatasGetter = value;
            }
        }

        public Attribute Valorize(IExtendedAttributeDescriptor attributeDescriptor, IDataType dataType)
        {
            return Valorize(null, attributeDescriptor, dataType);
        }

        /// <summary>
        /// Returns null when attributeDescriptor is null. Otherwise it returns existingAttribute
        /// itself when one is given, and callers compare the result by reference to decide whether
        /// to add it.
        /// </summary>
        public Attribute Valorize(Attribute existingAttribute, IExtendedAttributeDescriptor attributeDescriptor, IDataType dataType)
        {
            Attribute attribute = null;

            if (attributeDescriptor != null)
            {
                if (existingAttribute != null)
                {
                    attribute = existingAttribute;
                }
                else
                {
                    String defaultValue;
                    // The descriptor's own value becomes the initial value only when the requested
                    // data type is the same object as the descriptor's data type and can parse
                    // that value. For example, a value that dataType.CanParse rejects falls back
                    // to dataType.GetDefaultValue().
                    if (attributeDescriptor.GetDataType() == dataType)
                    {
                        defaultValue = attributeDescriptor.GetValue();
                        if (!dataType.CanParse(defaultValue))
                        {
                            defaultValue = dataType.GetDefaultValue();
                        }
                    }
                    else
                    {
                        defaultValue = dataType.GetDefaultValue();
                    }

                    // The new attribute gets the descriptor Id, false as its second argument, and
                    // the initial value chosen above.
                    attribute = (dataType as ParametersManager.Descriptors.DataTypes.DataType).InstantiateAttribute(attributeDescriptor.Id, false, defaultValue);
                }

                // Set before Fill, because Fill captures this flag to decide whether any range is
                // looked up and applied.
                attribute.RangeCheckRequired = attributeDescriptor.RangeCheckRequired();

                // Push and Pop must stay paired around Fill so the context's attribute stack is
                // balanced for the next attribute.
                Context.PushAttribute(attributeDescriptor);
				
			    Fill(attribute, attributeDescriptor, dataType);

                Context.PopAttribute();
            }

            return attribute;
        }

        private void Fill(Attribute attribute, IExtendedAttributeDescriptor attributeDescriptor, IDataType dataType)
        {
            if (attribute != null)
            {
                string valueDefaultValue = null;
                string valueRange = null;
                // Captured before Initialize runs, so the later range steps use the flag as
                // Valorize set it, whatever Initialize does.
                bool wasRangeCheckActiv = attribute.RangeCheckRequired;
                (attributeDescriptor as AttributeDescriptor).SetRootValorizator(rootValorizator);
                attribute.Initialize(attributeDescriptor);

                if (attributeDatasGetter != null)
                {
                    valueDefaultValue = attributeDatasGetter.GetAttributeDefaultValue(attribute.Id);
                    valueRange = attributeDatasGetter.GetAttributeRange(attribute.Id);
                }

                // Range sources are tried in order: the getter, then the descriptor, then the data
                // type (the passed one, or the descriptor's own when the passed one is null). The
                // descriptor and data type are consulted only when range checking is on, and even
                // a range from the getter is applied only then.
                if (valueRange == null)
                {
                    if (wasRangeCheckActiv)
                    {
                        valueRange = attributeDescriptor.GetRange();
                    }
                }

                if (valueRange == null)
                {
                    if (wasRangeCheckActiv)
                    {
                        if (dataType != null)
                        {
                            valueRange = dataType.GetRange();
                        }
                        else
                        {
                            valueRange = attributeDescriptor.GetDataType().GetRange();
                        }

                    }
                }

                if (valueRange != null )
                {
                    if (wasRangeCheckActiv)
                    { 
                        attribute.UpdateRange(valueRange);
                    }
                }

                // The default value comes from the getter first and from the descriptor value
                // otherwise. When both are null, SetDefaultValue is not called and the attribute
                // keeps its current default.
                if (valueDefaultValue == null)
                {
                    valueDefaultValue = attributeDescriptor.GetValue();
                }

                if (valueDefaultValue != null)
                {
                    attribute.SetDefaultValue(valueDefaultValue);
                }

                //Remote Data management
                ExternalLinkData externalLinkData = attributeDatasGetter.GetExternalLinkData(attribute.Id);
                // A link manager is built only when the getter returns link data for this Id;
                // otherwise any manager the attribute already has is left as is.
                if (externalLinkData != null)
                {
                    attribute.ExternalLinkManager = BuildExternalLinkManager(externalLinkData);
                }

                //Properties management
                IList<IAttributeDescriptor> propertyDescriptors = attributeDescriptor.GetPropertyDescriptors();
                // The properties use the same data getter as the attribute, so property data comes
                // from the same source as the attribute's own data.
                PropertyValorizator propertyValorizator = new PropertyValorizator(Context, rootValorizator);
                propertyValorizator.PropertyDatasGetter = attributeDatasGetter;
                IAttributeDescriptor propertyDescriptor;
                for (int i = 0, count = propertyDescriptors.Count; i < count; i++)
                {
                    propertyDescriptor = propertyDescriptors[i];
                    // Property descriptors marked as not loaded are skipped unless the context
                    // asks to valorize all properties.
                    if ((!(propertyDescriptor.NotLoadedAttribute()))||(Context.ValorizeWithAllProperties))
                    {
                        Attribute existingProperty = (Attribute)attribute.GetProperty(propertyDescriptor.Id);
                        IDataType propertyDataType = propertyDescriptor.GetDataType();
                        Attribute property = propertyValorizator.Valorize(existingProperty, propertyDescriptor, propertyDataType);
                        // As with attributes, only a newly created property is added; an existing
                        // one has been updated in place.
                        if (property != existingProperty)
                            attribute.AddProperty(property);
                    }
                }
            }
        }
	}
}
