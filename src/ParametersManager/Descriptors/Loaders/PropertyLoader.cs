using System;
using System.Xml;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Represents the property xml node structure.
    /// </summary>
    internal sealed class PropertyLoader : Loader
    {
        // Constants
        /// <summary>
        /// Property loader name.
        /// </summary>
        public const String _LOADER_NAME = "Property";
        /// <summary>
        /// Data type identifier attribute name for the owner (parameter, property or model) xml node.
        /// </summary>
        private const String _XML_PROPERTY_DATA_TYPE_ID_ATTRIBUTE_NAME = "dataTypeId";
        /// <summary>
        /// Default value attribute name for the owner (parameter, property or model) xml node.
        /// </summary>
        private const String _XML_PROPERTY_DEFAULT_VALUE_ATTRIBUTE_NAME = "defaultValue";
        /// <summary>
        /// Property loading indication.
        /// </summary>
        private const String _XML_PROPERTY_NO_LOAD_ATTRIBUTE_NAME = "notLoaded";
        /// <summary>
        /// Property range check necesseity.
        /// </summary>
        private const String _XML_ATTRIBUTE_RANGE_CHECK_REQUIRED_ATTRIBUTE_NAME = "rangeCheckRequired";
        /// <summary>
        /// Identifier attribute name for the owner (parameter or property) xml node.
        /// </summary>
        private const String _XML_PROPERTY_ID_ATTRIBUTE_NAME = "id";
        /// <summary>
        /// Property xml node.
        /// </summary>
        private const string _XML_PROPERTY_NODE_NAME = "Property";

        // Methods
        /// <summary>
        /// Creates a new property loader.
        /// </summary>
        /// <param name="myLoadingContext">Loading context.</param>
        public PropertyLoader(Loader.ILoadingContext myLoadingContext)
            : base(PropertyLoader._LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = PropertyLoader._XML_PROPERTY_NODE_NAME;
                ItemXmlAttributeName = PropertyLoader._XML_PROPERTY_ID_ATTRIBUTE_NAME;
            }
        }

        /// <summary>
        /// Loads the property xml node.
        /// </summary>
        /// <param name="propertyDescriptor">The property descriptor to complete.</param>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        /// <returns>Newly created property descriptor if the loading was done correctly, null otherwise.</returns>
        public AttributeDescriptor LoadProperty(AttributeDescriptor propertyDescriptor, XmlReader xmlReader)
        {
            lock (lockObject)
            {
                AttributeDescriptor newPropertyDescriptor = null;
                // Searching item identifier and type.
                if (xmlReader != null && CanLoad(xmlReader))
                {
                    // Item identifier is mandatory.
                    String propertyId = ReadItemId(xmlReader);
                    if (propertyId != null)
                    {
                        IDataType dataType = null;
                        String defaultValue = null;
                        bool noLoad = false;
                        bool needRangeCheck = true;

                        bool isTemporaryPropertyId = String.IsNullOrEmpty(propertyId);
                        if (!isTemporaryPropertyId)
                        {
                            // Reading the data type identifier.
                            String dataTypeId = ReadAttributeValue(_XML_PROPERTY_DATA_TYPE_ID_ATTRIBUTE_NAME, xmlReader);
                            if (dataTypeId != null)
                            {
                                dataType = Context.ModelDescriptor.GetDataType(dataTypeId);
                            }

                            // Reading the default value.
                            defaultValue = ReadAttributeValue(_XML_PROPERTY_DEFAULT_VALUE_ATTRIBUTE_NAME, xmlReader);

                            // Reading the no load value.
                            Boolean.TryParse(ReadAttributeValue(_XML_PROPERTY_NO_LOAD_ATTRIBUTE_NAME, xmlReader), out noLoad);

                            if (!Boolean.TryParse(ReadAttributeValue(_XML_ATTRIBUTE_RANGE_CHECK_REQUIRED_ATTRIBUTE_NAME, xmlReader), out needRangeCheck))
                            {
                                needRangeCheck = false;
                            }
                        }

                        // Creates the property if not existing.
                        if ((propertyDescriptor == null) && (!isTemporaryPropertyId) && (dataType != null))
                        {
                            newPropertyDescriptor = new AttributeDescriptor(propertyId, dataType, false, noLoad, needRangeCheck);
                            if (defaultValue != null)
                            {
                                // Writes the default value while reading file : this process does not set it as actual value.
                                newPropertyDescriptor.SetValue(defaultValue);
                            }
                        }
                    }
                }
                return newPropertyDescriptor;
            }
        }
    }
}
