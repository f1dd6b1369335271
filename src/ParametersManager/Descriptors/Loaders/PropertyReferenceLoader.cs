using System;
using System.Xml;
using ParametersManager.Descriptors.Attributes;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Represents the propertyReference xml node structure.
    /// </summary>
    internal class PropertyReferenceLoader : Loader
    {
        // Constants
        /// <summary>
        /// Property reference loader name.
        /// </summary>
        public const String _LOADER_NAME = "PropertyReference";
        /// <summary>
        /// Default value attribute name for the owner (parameter or property) xml node.
        /// </summary>
        private const String _XML_PROPERTY_DEFAULT_VALUE_ATTRIBUTE_NAME = "defaultValue";
        /// <summary>
        /// Property identifier attribute name for the propertyReferece xml node.
        /// </summary>
        private const String _XML_PROPERTY_ID_ATTRIBUTE_NAME = "propertyId";
        /// <summary>
        /// Mandatory Property tag.
        /// </summary>
        private const string _XML_PROPERTY_NODE_NAME = "Property";
        /// <summary>
        /// Range attribute.
        /// </summary>
        private const String _XML_PROPERTY_RANGE_ATTRIBUTE_NAME = "range";

        // Methods
        /// <summary>
        /// Creates a new property reference loader.
        /// </summary>
        /// <param name="myLoadingContext">Loading context.</param>
        public PropertyReferenceLoader(Loader.ILoadingContext myLoadingContext)
            : base(PropertyReferenceLoader._LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                ItemXmlAttributeName = PropertyReferenceLoader._XML_PROPERTY_ID_ATTRIBUTE_NAME;
                LoaderXmlNodeName = PropertyReferenceLoader._XML_PROPERTY_NODE_NAME;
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
                return ReadAttributeValue(PropertyReferenceLoader._XML_PROPERTY_DEFAULT_VALUE_ATTRIBUTE_NAME, xmlReader);
            }
        }

        /// <summary>
        /// Gets the property range from the current node.
        /// If it not find the attribute then it returns null.
        /// </summary>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        /// <returns>The range value during its reading.</returns>
        public String ReadRange(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                return ReadAttributeValue(_XML_PROPERTY_RANGE_ATTRIBUTE_NAME, xmlReader);
            }
        }
    }
}
