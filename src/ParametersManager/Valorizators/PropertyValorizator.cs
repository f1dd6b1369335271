namespace ParametersManager.Valorizators
{
    using Descriptors.Attributes;
    using Descriptors.DataTypes;
    using Descriptors.Properties;
    using Valorizations.Attributes;

    internal sealed class PropertyValorizator : Valorizator
    {
        #region private

        #region fields

        private IAttributeDatasGetter propertyDataGetter; // Specific property data getter (i.e. data file)

        #endregion

        #endregion

        public PropertyValorizator(Valorizator.IValorizationContext myValorizationContext, Valorizator rootValorizator)
            : base(myValorizationContext, rootValorizator)
        {
        }

        public IAttributeDatasGetter PropertyDatasGetter { set { this.propertyDataGetter = value; } }
        /// <summary>
        /// Fill the property which is described by the descriptor.
        /// The valorization is done on a new destination property.
        /// </summary>
        public Attribute Valorize(IAttributeDescriptor propertyDescriptor, IDataType dataType)
        {
            return this.Valorize(null, propertyDescriptor, dataType);
        }

        public Attribute Valorize(Attribute existingProperty, IAttributeDescriptor propertyDescriptor, IDataType dataType)
        {
            Attribute newProperty = null;
            if (propertyDescriptor != null)
            {
                if (existingProperty != null)
                {
                    newProperty = existingProperty;
                }
                else
                {
                    newProperty = ((DataType)(dataType ?? propertyDescriptor.GetDataType())).InstantiateAttribute(propertyDescriptor.Id, false, propertyDescriptor.GetValue());
                }

                newProperty.RangeCheckRequired = propertyDescriptor.RangeCheckRequired();
                // Push the current valorized property in the property stack....
                this.Context.PushProperty(propertyDescriptor);

                this.Fill(newProperty, propertyDescriptor, dataType);

                // Pop the valorized property in the property stack....
                this.Context.PopProperty();
            }

            return newProperty;
        }

        /// <summary>
        /// Fill an existing property, against all updatable descriptor content
        /// </summary>
        private void Fill(Valorizations.Attributes.Attribute property, IAttributeDescriptor propertyDescriptor, IDataType dataType)
        {
            if (property != null)
            {
                string defaultValue = null;
                string range = null;
                bool rangeCheckRequired = property.RangeCheckRequired;

               ((AttributeDescriptor)propertyDescriptor).SetRootValorizator(this.rootValorizator);

                // Initialize attribute content
                property.Initialize(propertyDescriptor);

                if (this.propertyDataGetter != null)
                {
                    // Get new attribute specific values
                    defaultValue = this.propertyDataGetter.GetAttributePropertyDefaultValue(
                        this.valorizationContext.Attribute.Id,
                        property.Id);

                    range = this.propertyDataGetter.GetAttributePropertyRange(
                        this.valorizationContext.Attribute.Id,
                        property.Id);
                }

                if (range == null)
                {
                    if (rangeCheckRequired)
                    {
                        range = propertyDescriptor.GetRange();
                    }
                }

                // If the property range is not valorized, try to get the range from dataType or propertyDescriptor obtained from dataType
                if (range == null)
                {
                    if (rangeCheckRequired)
                    {
                        if (dataType != null)
                        {
                            range = dataType.GetRange();
                        }
                        else
                        {
                            range = propertyDescriptor.GetDataType().GetRange();
                        }
                    }
                }

                // Create the property Range
                if (range != null)
                {
                    if (rangeCheckRequired)
                    {
                        property.UpdateRange(range);
                    }
                }

                // Valorize property value, by giving priority to the new value if exists....
                if (defaultValue == null)
                {
                    defaultValue = propertyDescriptor.GetValue();
                }

                if (defaultValue != null)
                {
                    property.ChangeFromString(null, defaultValue);
                }
            }
        }
    }
}
