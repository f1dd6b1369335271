using System;
using System.Xml;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.DataTypes;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Represents the attributeReference xml node structure.
    /// </summary>
    internal class AttributeReferenceLoader : Loader
    {
        // Interfaces
        /// <summary>
        /// Defines interface to set the property datas read within an attribute reference.
        /// </summary>
        public interface IPropertyDatasSetter
        {
            /// <summary>
            /// Sets default value of the property which has the property identifier given in parameter.
            /// </summary>
            /// <param name="propertyId">The property identifier.</param>
            /// <param name="propertyValue">Default value of the property.</param>
            void SetPropertyDefaultValue(string propertyId, string propertyValue);

            /// <summary>
            /// Sets property range check information.
            /// </summary>
            /// <param name="propertyId">The property identifier.</param>
            /// <param name="propertyRange">Property range.</param>
            void SetPropertyRange(string propertyId, string propertyRange);
        }
        // Constants
        /// <summary>
        /// Attribute reference loader name.
        /// </summary>
        public const String _LOADER_NAME = "AttributeReference";
        /// <summary>
        /// Data type identifier attribute name for the owner (parameter or property) xml node.
        /// </summary>
        private const String _XML_ATTRIBUTE_DATA_TYPE_ID_ATTRIBUTE_NAME = "dataTypeId";
        /// <summary>
        /// Default value attribute name for the owner (parameter or property) xml node.
        /// </summary>
        private const String _XML_ATTRIBUTE_DEFAULT_VALUE_ATTRIBUTE_NAME = "defaultValue";
        /// <summary>
        /// Range attribute.
        /// </summary>
        private const String _XML_ATTRIBUTE_RANGE_ATTRIBUTE_NAME = "range";
        /// <summary>
        /// External link type attribute name for the owner (parameter or property) xml node.
        /// </summary>
        private const String _XML_ATTRIBUTE_EXTERNAL_LINK_TYPE_ATTRIBUTE_NAME = "externalLinkType";
        /// <summary>
        /// External link XML remote path attribute for the owner (parameter or property) xml node.
        /// </summary>
        private const String _XML_ATTRIBUTE_REMOTE_LINK_PATH_ATTRIBUTE_NAME = "remoteLinkPath";

        /// <summary>
        /// Attribute reference identifier attribute name for the owner (parameter or property) xml node.
        /// </summary>
        private const string _XML_ATTRIBUTE_ID_ATTRIBUTE_NAME = "attributeId";
        /// <summary>
        /// Attribute reference xml node attribute.
        /// </summary>
        private const string _XML_ATTRIBUTE_NODE_NAME = "Attribute";

        // Variables
        /// <summary>
        /// Properties loader.
        /// </summary>
        private readonly PropertyReferenceLoader attributePropertyLoader;

        /// <summary>
        /// The interface to set the newly loaded attribute meta datas.
        /// </summary>
        private IPropertyDatasSetter propertyDatasSetter;

        // Methods
        /// <summary>
        /// Creates a new attribute reference loader.
        /// </summary>
        /// <param name="myLoadingContext">Loading context.</param>
        public AttributeReferenceLoader(Loader.ILoadingContext myLoadingContext)
            : base(AttributeReferenceLoader._LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                ItemXmlAttributeName = AttributeReferenceLoader._XML_ATTRIBUTE_ID_ATTRIBUTE_NAME;
                LoaderXmlNodeName = AttributeReferenceLoader._XML_ATTRIBUTE_NODE_NAME;

                attributePropertyLoader = new PropertyReferenceLoader(Context);
                RegisterLoader(this.attributePropertyLoader);
            }
        }

        /// <summary>
        /// Sets the property datas setter interface.
        /// </summary>
        public IPropertyDatasSetter PropertyDatasSetter
        {
            set 
            {
                lock (lockObject)
                {
                    propertyDatasSetter = value;
                }
            }
        }

        /// <summary>
        /// Gets the data type identifier for the given xml reader.
        /// </summary>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        /// <returns>The data type value whether it is found, null otherwise.</returns>
        public virtual String ReadDataType(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                return ReadAttributeValue(_XML_ATTRIBUTE_DATA_TYPE_ID_ATTRIBUTE_NAME, xmlReader);
            }
        }

        /// <summary>
        /// Gets the default value for the given xml reader.
        /// </summary>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        /// <returns>The default value value whether it is found, null otherwise.</returns>
        public virtual String ReadDefaultValue(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                return ReadAttributeValue(_XML_ATTRIBUTE_DEFAULT_VALUE_ATTRIBUTE_NAME, xmlReader);
            }
        }

        /// <summary>
        /// Gets the external link type for the given xml reader.
        /// </summary>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        /// <returns>The external link type value whether it is found, null otherwise.</returns>
        public virtual String ReadExternalLinkType(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                return ReadAttributeValue(_XML_ATTRIBUTE_EXTERNAL_LINK_TYPE_ATTRIBUTE_NAME, xmlReader);
            }
        }

        /// <summary>
        /// Gets the external link remote linking path for the given xml reader.
        /// </summary>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        /// <returns>The remote link path value whether it is found, null otherwise.</returns>
        public virtual String ReadRemoteLinkPathType(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                return ReadAttributeValue(_XML_ATTRIBUTE_REMOTE_LINK_PATH_ATTRIBUTE_NAME, xmlReader);
            }
        }
        

        /// <summary>
        /// Loads attribute instance which is described in the current node' xml node.
        /// </summary>
        /// <param name="attributeDescriptor">Attribute instance which identifier is already read and which will be loaded.</param>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        /// <returns>Attribute instance if the loading was done correctly, null otherwise.</returns>
        public AttributeDescriptor LoadAttribute(AttributeDescriptor attributeDescriptor, XmlReader xmlReader)
        {
            lock (lockObject)
            {
                // Searching item identifier and type.
                if (xmlReader != null && CanLoad(xmlReader))
                {
                    if (attributeDescriptor == null)
                    {
                        // Item identifier is mandatory.
                        String attributeId = ReadItemId(xmlReader);
                        if (attributeId != null)
                        {
                            attributeDescriptor = (AttributeDescriptor) Context.ModelDescriptor.GetAttributeDescriptor(attributeId);
                        }
                    }
                    if (attributeDescriptor != null)
                    {
                        LoadAttributeDatas(xmlReader);
                    }
                }
                return attributeDescriptor;
            }
        }

        /// <summary>
        /// Loads all attributeReferece tags datas.
        /// </summary>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        private void LoadAttributeDatas(XmlReader xmlReader)
        {
            // Reading involved sub tags. => node header must be changed or node footer is reached
            bool hasXmlNode = xmlReader.Read();
            for (; hasXmlNode; hasXmlNode = xmlReader.Read())
            {
                Loader currentLoader = FindMatchingRegisteredLoader(xmlReader);
                if (currentLoader != null)
                {
                    // Loads embedded Property element datas.
                    switch (currentLoader.Name)
                    {
                        case PropertyReferenceLoader._LOADER_NAME:
                            // Property identifier is mandatory : the testing of its presence implies to define a modal structure.
                            String propertyId = attributePropertyLoader.ReadItemId(xmlReader);
                            if ((propertyId != null) && !String.IsNullOrEmpty(propertyId) &&
                                (Context.AttributeDescriptor.GetPropertyDescriptor(propertyId) != null))
                            {
                                // Default value is not mandatory.
                                String defaultValue = attributePropertyLoader.ReadDefaultValue(xmlReader);
                                if ((defaultValue != null) && (this.propertyDatasSetter != null))
                                {
                                    this.propertyDatasSetter.SetPropertyDefaultValue(propertyId, defaultValue);
                                }

                                // Range is not mandatory.
                                String range = attributePropertyLoader.ReadRange(xmlReader);
                                if ((range != null) && (this.propertyDatasSetter != null))
                                {
                                    this.propertyDatasSetter.SetPropertyRange(propertyId, range);
                                }
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the attribute range from the current node.
        /// If it not find the attribute then it returns null.
        /// </summary>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        /// <returns>The range value during its reading.</returns>
        public String ReadRange(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                return ReadAttributeValue(_XML_ATTRIBUTE_RANGE_ATTRIBUTE_NAME, xmlReader);
            }
        }
    }
}
