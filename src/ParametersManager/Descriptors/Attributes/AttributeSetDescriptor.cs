using System.Collections.Generic;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.RemoteAccess;
using Tools;
using Tools.Collection;
using Tools.Xml;

namespace ParametersManager.Descriptors.Attributes
{
    internal class AttributeSetDescriptor : Descriptor, IAttributeSetDescriptor
    {
        #region Instance variables

        /// <summary>The template of the attribute set.
        /// </summary>
        protected AttributeSetDescriptor   attributeSetTemplate;

        /// <summary>The attributes external link datas.
        /// </summary>
        private readonly Dictionary<string, ExternalLinkData> attributesExternalLinkData = new Dictionary<string, ExternalLinkData>();

        /// <summary>The attribute descriptor id comparer.
        /// </summary>
        private readonly AttributeDescriptorIdComparer attributeDescriptorIdComparer = new AttributeDescriptorIdComparer();

        /// <summary>The attributes local descriptors (both knowns and unknowns).
        /// </summary>
        protected IdentifiableDictionary<IExtendedAttributeDescriptor> attributeDescriptors = new IdentifiableDictionary<IExtendedAttributeDescriptor>();

        /// <summary>The attributes overriden default values.
        /// </summary>
        private readonly Dictionary<string, string> attributeDefaultValues = new Dictionary<string, string>();

        /// <summary>The attributes overriden range.
        /// </summary>
        private readonly Dictionary<string, string> attributeRanges = new Dictionary<string, string>();

        /// <summary>The attribute properties overriden default values.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> propertyDefaultValues = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>The attribute properties overriden ranges.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, string>> propertyRanges = new Dictionary<string, Dictionary<string, string>>();

        /// <summary>The attributes overriden data types.
        /// </summary>
        private readonly Dictionary<string, IDataType> overridenDataTypes = new Dictionary<string, IDataType>();

        /// <summary>The ids of the parameters linking to the attributes, with their path.
        /// </summary>
        private readonly Dictionary<string, string> linksToAttribute = new Dictionary<string, string>();
        #endregion

        #region Construction and initialization
        /// <summary>Initializes a new instance of the <see cref="AttributeSetDescriptor"/> class.
        /// </summary>
        /// <param name="myId">My id.</param>
        /// <param name="myTemplate">My template.</param>
        public AttributeSetDescriptor(string myId, AttributeSetDescriptor myTemplate)
            : base(myId)
        {
            lock(this){
                this.attributeSetTemplate   = myTemplate;
            }
        }
        #endregion
        #region Public accessors
        /// <summary>The indexer.
        /// </summary>
        public IExtendedAttributeDescriptor this[string attributeId]{
            get{
                lock(this){
                    IExtendedAttributeDescriptor return_value   = null;

                    if(attributeId != null && this.attributeDescriptors.ContainsKey(attributeId)){
                        return_value    = this.attributeDescriptors[attributeId];
                    }
                    return return_value;
                }
            }
        }

        /// <summary>Gets the attribute descriptors.
        /// </summary>
        /// <returns>The attribute descriptors.</returns>
        public virtual IDictionary<IExtendedAttributeDescriptor, IDataType> GetAttributeDescriptors()
        {
            lock(this){
                Dictionary<IExtendedAttributeDescriptor, IDataType> retValue = new Dictionary<IExtendedAttributeDescriptor, IDataType>(this.attributeDescriptorIdComparer);

                foreach(IExtendedAttributeDescriptor attributeDescriptor in this.attributeDescriptors.Values){
                    if(this.overridenDataTypes.ContainsKey(attributeDescriptor.Id)){
                        retValue.Add(attributeDescriptor, this.overridenDataTypes[attributeDescriptor.Id]);
                    } else {
                        retValue.Add(attributeDescriptor, attributeDescriptor.GetDataType());
                    }
                }
                if(this.attributeSetTemplate != null){
                    IDictionary<IExtendedAttributeDescriptor, IDataType> theTemplateAttributes = this.attributeSetTemplate.GetAttributeDescriptors();

                    foreach(IExtendedAttributeDescriptor attributeDescriptor in theTemplateAttributes.Keys){
                        if(retValue.ContainsKey(attributeDescriptor) == false){
                            retValue.Add(attributeDescriptor, theTemplateAttributes[attributeDescriptor]);
                        }
                    }
                }
                return retValue;
            }
        }

        /// <summary>Gets a attribute descriptor.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <returns>An <see cref="IExtendedAttributeDescriptor"/> or null if not found.</returns>
        public virtual IExtendedAttributeDescriptor GetAttributeDescriptor(string attributeId)
        {
            lock(this){
                IExtendedAttributeDescriptor return_value   = null;

                if(attributeId != null){
                    if(this.attributeDescriptors.ContainsKey(attributeId)){
                        return_value    = this.attributeDescriptors[attributeId];
                    }else if(this.attributeSetTemplate != null){
                        return_value    = this.attributeSetTemplate.GetAttributeDescriptor(attributeId);
                    }
                }
                return return_value;
            }
        }

        /// <summary>Gets an attribute data type.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <returns>An <see cref="IDataType"/>.</returns>
        public virtual IDataType GetAttributeDataType(string attributeId)
        {
            lock(this){
                IDataType return_value  = null;

                if(attributeId != null){
                    return_value    = this.GetAttributeOverridenDataType(attributeId);
                    if(return_value == null){
                        return_value    = this.GetAttributeOriginalDataType(attributeId);
                    }
                }
                return return_value;
            }
        }

        /// <summary>Gets the overriden default value of an attribute.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <returns>A default value or null if no default value was overriden.</returns>
        public virtual string GetAttributeOverridenDefaultValue(string attributeId)
        {
            lock(this){
                string return_value = null;

                if(attributeId != null){
                    if (this.attributeDefaultValues.ContainsKey(attributeId)){
                        return_value    = this.attributeDefaultValues[attributeId];
                    }else if(this.attributeSetTemplate != null){
                        return_value    = this.attributeSetTemplate.GetAttributeDefaultValue(attributeId);
                    }
                }
                return return_value;
            }
        }

        /// <summary>Gets the overriden range of an attribute.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <returns>A range or null if no range was overriden.</returns>
        public virtual string GetAttributeOverridenRange(string attributeId)
        {
            lock(this){
                string return_value = null;

                if(attributeId != null){
                    if (this.attributeRanges.ContainsKey(attributeId)){
                        return_value    = this.attributeRanges[attributeId];
                    }else if(this.attributeSetTemplate != null){
                        return_value    = this.attributeSetTemplate.GetAttributeRange(attributeId);
                    }
                }
                return return_value;
            }
        }

        /// <summary>Gets the original default value of an attribute.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <returns>A default value or null if unknown attribute.</returns>
        public virtual string GetAttributeOriginalDefaultValue(string attributeId)
        {
            lock(this){
                string return_value = null;

                if(attributeId != null){
                    IExtendedAttributeDescriptor theAttributeDescriptor = this.GetAttributeDescriptor(attributeId);

                    if(theAttributeDescriptor != null){
                        return_value    = theAttributeDescriptor.GetValue();
                    }
                }
                return return_value;
            }
        }

        /// <summary>Gets the original range of an attribute.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <returns>A range or null if unknown attribute.</returns>
        public virtual string GetAttributeOriginalRange(string attributeId)
        {
            lock(this){
                string return_value = null;

                if(attributeId != null){
                    IExtendedAttributeDescriptor theAttributeDescriptor = this.GetAttributeDescriptor(attributeId);

                    if(theAttributeDescriptor != null){
                        return_value    = theAttributeDescriptor.GetRange();
                    }
                }
                return return_value;
            }
        }

        /// <summary>Gets the default value of an attribute.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <returns>A default value or null if no overriden default value or a not overriden default value.</returns>
        public virtual string GetAttributeDefaultValue(string attributeId)
        {
            lock(this){
                string return_value = null;

                if(attributeId != null){
                    return_value    = this.GetAttributeOverridenDefaultValue(attributeId);
                    if (return_value == null){
                        IExtendedAttributeDescriptor theAttributeDescriptor = this.GetAttributeDescriptor(attributeId);

                        if(theAttributeDescriptor != null){
                            return_value    = theAttributeDescriptor.GetValue();
                        }
                    }
                }
                return return_value;
            }
        }

        /// <summary>Gets the range of an attribute.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <returns>A range or null if no overriden range or a not overriden range.</returns>
        public virtual string GetAttributeRange(string attributeId)
        {
            lock(this){
                string return_value = null;

                if(attributeId != null){
                    return_value    = this.GetAttributeOverridenRange(attributeId);
                     if (return_value == null){
                        IExtendedAttributeDescriptor theAttributeDescriptor = this.GetAttributeDescriptor(attributeId);

                        if(theAttributeDescriptor != null){
                            return_value    = theAttributeDescriptor.GetRange();
                        }
                    }
                }
                return return_value;
            }
        }

        /// <summary>Gets the default value of an attribute property.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="propertyId">The property id.</param>
        /// <returns>A default value or null.</returns>
        public virtual string GetPropertyDefaultValue(string attributeId, string propertyId)
        {
            lock(this){
                string return_value                         = null;

                if(attributeId != null && propertyId != null){
                    return_value    = this.GetPropertyOverrideDefaultValue(attributeId, propertyId);

                    // If not found we serach it in the local descriptor
                    if(return_value == null){
                        IExtendedAttributeDescriptor theAttributeDescriptor = this.GetAttributeDescriptor(attributeId);

                        if(theAttributeDescriptor != null){
                            return_value    = theAttributeDescriptor.GetPropertyDefaultValue(propertyId);
                        }
                    }
                    if(return_value == null && this.attributeSetTemplate != null){
                        return_value    = this.attributeSetTemplate.GetPropertyDefaultValue(attributeId, propertyId);
                    }
                    // If still not found, we search it in the original descriptor.
                    if(return_value == null){
                        return_value    = this.GetAttributePropertyDefaultValue(attributeId, propertyId);
                    }
                }
                return return_value;
            }
        }    

        /// <summary>Gets the range of an attribute property.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="propertyId">The property id.</param>
        /// <returns>A range or null.</returns>
        public virtual string GetPropertyRange(string attributeId, string propertyId)
        {
            lock(this){
                string return_value = this.GetPropertyOverridenRange(attributeId, propertyId);

                if(return_value == null && attributeId != null && propertyId != null){
                    IExtendedAttributeDescriptor theAttributeDescriptor = this.GetAttributeDescriptor(attributeId);

                    if(theAttributeDescriptor != null){
                        return_value    = theAttributeDescriptor.GetPropertyRange(propertyId);
                    }
                }
                return return_value;
            }
        }    

        /// <summary>Gets the default value of an attribute property.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="propertyId">The property id.</param>
        /// <returns>A default value or null if no overriden property or not overriden property.</returns>
        public virtual string GetPropertyOverrideDefaultValue(string attributeId, string propertyId)
        {
            lock(this){
                string return_value = null;

                if(attributeId != null && propertyId != null){
                    // Is there an overridden property ?
                    if(this.propertyDefaultValues.ContainsKey(attributeId)){
                        Dictionary<string, string> theProperties      = this.propertyDefaultValues[attributeId];

                        if (theProperties.ContainsKey(propertyId)){
                            return_value    = theProperties[propertyId];
                        }
                    }
                    if(return_value == null && this.attributeSetTemplate != null){
                        return_value    = this.attributeSetTemplate.GetPropertyDefaultValue(attributeId, propertyId);
                    }
                }
                return return_value;
            }
        }

        /// <summary>Gets the range of an attribute property.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="propertyId">The property id.</param>
        /// <returns>A range or null.</returns>
        public virtual string GetPropertyOverridenRange(string attributeId, string propertyId)
        {
            lock(this){
                string return_value = null;

                if(attributeId != null && propertyId != null){
                    // Is there an overridden property ?
                    if(this.propertyRanges.ContainsKey(attributeId)){
                        Dictionary<string, string> theProperties      = this.propertyRanges[attributeId];

                        if(theProperties.ContainsKey(propertyId)){
                            return_value    = theProperties[propertyId];
                        }
                    }
                    if(return_value == null && this.attributeSetTemplate != null){
                        return_value    = this.attributeSetTemplate.GetPropertyRange(attributeId, propertyId);
                    }
                }
                return return_value;
            }
        }

        /// <summary>Gets an attribute property default value (from the original (not overridden) source).
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="propertyId">The property id.</param>
        /// <returns>A default value or null.</returns>
        public virtual string GetAttributePropertyDefaultValue(string attributeId, string propertyId)
        {
            lock(this){
                string return_value = null;

                if(attributeId != null && propertyId != null){
                    IExtendedAttributeDescriptor theAttributeDescriptor     = this.GetAttributeDescriptor(attributeId);

                    if(theAttributeDescriptor != null){
                        return_value    = theAttributeDescriptor.GetPropertyDefaultValue(propertyId);
                    }
                }
                return return_value;
            }
        }

        /// <summary>Gets an attribute property range (from the original (not overridden) source).
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="propertyId">The property id.</param>
        /// <returns>A range or null.</returns>
        public virtual string GetAttributePropertyRange(string attributeId, string propertyId)
        {
            lock(this){
                string return_value = null;

                if(attributeId != null && propertyId != null){
                    IExtendedAttributeDescriptor theAttributeDescriptor     = this.GetAttributeDescriptor(attributeId);

                    if(theAttributeDescriptor != null){
                        return_value    = theAttributeDescriptor.GetPropertyRange(propertyId);
                    }
                }
                return return_value;
            }
        }

        /// <summary>Gets an attribute data type.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <returns>An <see cref="IDataType"/> or null.</returns>
        public virtual IDataType GetAttributeOriginalDataType(string attributeId)
        {
            lock(this){
                IDataType return_value  = null;

                if(attributeId != null && this.attributeDescriptors.ContainsKey(attributeId)){
                    return_value    = this.attributeDescriptors[attributeId].GetDataType();
                }
                return return_value;
            }
        }

        /// <summary>Gets the overriden data type of an attribute.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <returns>An <see cref="IDataType"/>.</returns>
        public virtual IDataType GetAttributeOverridenDataType(string attributeId)
        {
            lock(this){
                IDataType return_value  = null;

                if(attributeId != null){
                    if(this.overridenDataTypes.ContainsKey(attributeId)){
                        return_value    = this.overridenDataTypes[attributeId];
                    }else if(this.attributeSetTemplate != null){
                        return_value    = this.attributeSetTemplate.GetAttributeDataType(attributeId);
                    }
                }
                return return_value;
            }
        }        
        #endregion

        #region Public methods

        /// <summary>Sets the default value of an attribute.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="attributeValue">The attribute default value.</param>
        /// <remarks>
        /// If this <see cref="IParameterDescriptor"/> already overrides the default value,
        /// it is updated with the new default value.
        /// </remarks>
        public void SetAttributeDefaultValue(string attributeId, string attributeValue)
        {
            lock(this){
                if(attributeId != null && attributeValue != null && this.GetAttributeDescriptor(attributeId) != null){
                    // We update the default value.
                    if(this.attributeDefaultValues.ContainsKey(attributeId) == false){
                        this.attributeDefaultValues.Add(attributeId, attributeValue);
                    } else {
                        this.attributeDefaultValues[attributeId]    = attributeValue;
                    }
                }       
            }
        }    

        /// <summary>Sets the range of an attribute.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="attributeRange">The attribute range.</param>
        /// <remarks>
        /// If this <see cref="IParameterDescriptor"/> already overrides the range,
        /// it is updated with the new range.
        /// </remarks>
        public void SetAttributeRange(string attributeId, string attributeRange)
        {
            lock(this){
                if(attributeId != null && attributeRange != null && this.GetAttributeDescriptor(attributeId) != null){
                    if(this.attributeRanges.ContainsKey(attributeId) == false){
                        this.attributeRanges.Add(attributeId, attributeRange);
                    } else {
                        this.attributeRanges[attributeId]   = attributeRange;
                    }
                }
            }
        }    

        /// <summary>Adds an attribute.
        /// </summary>
        /// <param name="attributeDescriptor">The attribute descriptor. Might not be null.</param>
        public void AddAttribute(IExtendedAttributeDescriptor attributeDescriptor)
        {
            lock(this){
                this.AddAttribute(attributeDescriptor.Id, attributeDescriptor, null);
            }
        }

        /// <summary>Adds an attribute with an override dataType.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="attributeDescriptor">The attribute descriptor. Might not be null.</param>
        /// <param name="overridenDataType">the data type of the new attribute ( null accepted if the attribute already exists. )</param>
        public void AddAttribute(string attributeId, IExtendedAttributeDescriptor attributeDescriptor, IDataType overridenDataType)
        {
            lock(this){
                if(attributeDescriptor != null){
                    if((this.GetAttributeDescriptor(attributeId) == null) ||(this.attributeDescriptors.ContainsKey(attributeId) == false)){
                        this.attributeDescriptors.Add(attributeId, attributeDescriptor);
                    }
                    if(overridenDataType != null){
                        // We test the data type against the data type of the given attribute descriptor
                        IDataType attributeTemplateDataType = attributeDescriptor.GetDataType();

                        if(overridenDataType.Id != attributeTemplateDataType.Id){
                            // We keep the new data type
                            if(this.overridenDataTypes.ContainsKey(attributeDescriptor.Id)){
                                this.overridenDataTypes[attributeDescriptor.Id]   = overridenDataType;
                            } else {
                                this.overridenDataTypes.Add(attributeDescriptor.Id, overridenDataType);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>Sets the default value of an attribute property.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="propertyId">The property id.</param>
        /// <param name="value">The value to set. Might not be null.</param>
        /// <remarks>
        /// If the attribute already overrides the property, the property is overrided.
        /// </remarks>
        public void SetPropertyDefaultValue(string attributeId, string propertyId, string value)
        {
            lock(this){
                if(attributeId != null && propertyId != null && value != null){
                    IExtendedAttributeDescriptor attributeDescriptor    = this.GetAttributeDescriptor(attributeId);

                    if(attributeDescriptor == null) {
                        return;
                    }
                    Properties.IAttributeDescriptor propertyDescriptor              = attributeDescriptor.GetPropertyDescriptor(propertyId);

                    if(propertyDescriptor == null){
                        return;
                    }
                    Dictionary<string, string>  theProperties;

                    if(this.propertyDefaultValues.ContainsKey(attributeId) == false){
                        theProperties   = new Dictionary<string, string>();
                        this.propertyDefaultValues.Add(attributeId, theProperties);
                    } else {
                        theProperties    = this.propertyDefaultValues[attributeId];
                    }
                    if (theProperties.ContainsKey(propertyId) == false){
                        theProperties.Add(propertyId, value);
                    } else {
                        theProperties[propertyId]   = value;
                    }
                }
            }
        }    

        /// <summary>Sets the range of an attribute property.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="propertyId">The property id.</param>
        /// <param name="range">The range to set. Might not be null.</param>
        /// <remarks>
        /// If the attribute already overrides the property, the property is overrided.
        /// </remarks>
        public void SetPropertyRange(string attributeId, string propertyId, string range)
        {
            lock(this){
                if(attributeId != null && propertyId != null && range != null){
                    IExtendedAttributeDescriptor theAttributeDescriptor = this.GetAttributeDescriptor(attributeId);

                    if(theAttributeDescriptor == null){
                        return;
                    }
                    Properties.IAttributeDescriptor theProperty             = theAttributeDescriptor.GetPropertyDescriptor(propertyId);

                    if(theProperty == null){
                        return;
                    }
                    Dictionary<string, string>  theProperties;

                    if(this.propertyRanges.ContainsKey(attributeId) == false){
                        theProperties   = new Dictionary<string, string>();
                        this.propertyRanges.Add(attributeId, theProperties);
                    } else {
                        theProperties    = this.propertyRanges[attributeId];
                    }
                    if (theProperties.ContainsKey(propertyId) == false){
                        theProperties.Add(propertyId, range);
                    } else {
                        theProperties[propertyId]   = range;
                    }
                }
            }
        }    

        /// <summary>Sets the attribute data (link to external data).
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <param name="linkData">The link data.</param>
        public void SetAttributeExternalLinkData(string attributeId, ExternalLinkData linkData)
        {
            lock(this){
                if(attributeId != null && linkData != null){
                    if(this.attributesExternalLinkData.ContainsKey(attributeId) == false){
                        this.attributesExternalLinkData.Add(attributeId, linkData);
                    } else {
                        this.attributesExternalLinkData[attributeId] = linkData;
                    }
                }
            }
        }
        /// <summary>Gets the external link data attached to the attribute.
        /// </summary>
        /// <param name="attributeId">The attribute id.</param>
        /// <returns>An <see cref="ExternalLinkData"/> or null.</returns>
        public ExternalLinkData GetAttributeExternalLinkData(string attributeId)
        {
            lock(this){
                ExternalLinkData return_value   = null;

                if(attributeId != null && this.attributesExternalLinkData.ContainsKey(attributeId)){
                    return_value    = this.attributesExternalLinkData[attributeId];
                }
                return return_value;
            }
        }
        #endregion

        #region Template accessors

        /// <summary>Adds a link from the local descriptor to a desciption attribute.
        /// </summary>
        /// <param name="localId">The link id.</param>
        /// <param name="path">The path pointing to the attribute.</param>
        public void AddLinkToAttribute(string localId, string path)
        {
            lock(this){
                // if there is a template of this desciption, we add the link only if not declared in the template
                if(this.attributeSetTemplate != null){
                    if(this.attributeSetTemplate.GetLinksToAttribute().ContainsKey(localId) == false && this.linksToAttribute.ContainsKey(localId) == false){
                        this.linksToAttribute.Add(localId, path);
                    }
                } else {
                    if(this.linksToAttribute.ContainsKey(localId) == false){
                        this.linksToAttribute.Add(localId, path);
                    }
                }
            }
        }

        /// <summary>Gets the links to attributes in this parameter descriptor and in its template if there is one.
        /// </summary>
        /// <remarks>
        /// If a link id exists in the template and the current descriptor, only the path of the template is indexed.
        /// </remarks>
        /// <returns>A <see cref="IDictionary&lt;string,string&gt;"/>.</returns>
        public IDictionary<string, string> GetLinksToAttribute()
        {
            lock(this){
                // We copy the links declared in the template (if there is one) .
                Dictionary<string, string> retValue = new Dictionary<string, string>();

                if(this.attributeSetTemplate != null){
                    foreach(KeyValuePair<string, string> link in this.attributeSetTemplate.GetLinksToAttribute()){
                        retValue.Add(link.Key, link.Value);
                    }
                }
                // And we add the links in currents descriptor.
                foreach(KeyValuePair<string, string> link in this.linksToAttribute){
                    if(retValue.ContainsKey(link.Key) == false){
                        retValue.Add(link.Key, link.Value);
                    }
                }
                return retValue;
            }
        }
        #endregion

        /// <summary>Compares two attribute descriptors through their ids.</summary>
        private class AttributeDescriptorIdComparer : IEqualityComparer<IExtendedAttributeDescriptor>
        {		
            /// <summary>Determines whether the specified objects are equals.</summary>
            /// <param name="x">The first object to compare.</param>
            /// <param name="y">The second object to compare.</param>
            /// <returns><c>True</c> if the two attribute descriptors have the same id.</returns>
            public bool Equals(IExtendedAttributeDescriptor x, IExtendedAttributeDescriptor y)
            {
                return x.Id == y.Id;
            }

            /// <summary>Gets the hash code of an attribute descriptor.</summary>
            /// <param name="obj">The <see cref="IExtendedAttributeDescriptor"/>.</param>
            /// <returns>The hash code of its id.</returns>
            public int GetHashCode(IExtendedAttributeDescriptor obj)
            {
                return obj.Id.GetHashCode();
            }
        }
    }
}
