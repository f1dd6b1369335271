using System;
using System.Xml;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Valorizations.Serializers
{
    /// <summary>
    /// Responsible for serializing and unserializing <see cref="Property">property</see>.
    /// </summary>
    internal sealed class PropertySerializer : Serializer
    {
        /// <summary>
        /// The name of the property serializer.
        /// </summary>
        public const string _SERIALIZATOR_NAME = "Property";
        /// <summary>
        /// The name of the xml attribute for the property id.
        /// </summary>
        private const string _XML_PROPERTY_ID_ATTRIBUTE_NAME = "valueId";
        /// <summary>
        /// The name of the xml node describing a property.
        /// </summary>
        private const string _XML_PROPERTY_NODE_NAME = "Prop";
        /// <summary>
        /// The name of the xml attribute for the property value.
        /// </summary>
        private const string _XML_PROPERTY_VALUE_ATTRIBUTE_NAME = "value";

        /// <summary>
        /// Creates a new instance of the <see cref="PropertySerializer"/> class.
        /// </summary>
        public PropertySerializer(Serializer.ISerializationContext mySerializationContext)
            : base(PropertySerializer._SERIALIZATOR_NAME, mySerializationContext)
        {
            lock (lockObject)
            {
                SerializerXmlNodeName = _XML_PROPERTY_NODE_NAME;
                ItemXmlAttributeName = _XML_PROPERTY_ID_ATTRIBUTE_NAME;
            }
        }


        /// <summary>
        /// Serializes a property.
        /// </summary>
        /// <param name="property">
        /// The property to save.
        /// </param>
        /// <returns>
        /// The xml node corresponding to the saved <see cref="Property">property</see>.
        /// </returns>
        public XmlElement Save(IAttribute property)
        {
            lock (lockObject)
            {
                XmlElement savedProperty = null;

                if (property != null)
                {
                    savedProperty = CreateXmlSerializerElement();
                    XmlAttribute propertyId = CreateXmlAttribute(PropertySerializer._XML_PROPERTY_ID_ATTRIBUTE_NAME);
                    propertyId.Value = property.Id;
                    savedProperty.SetAttributeNode(propertyId);

                    XmlAttribute propertyValue = CreateXmlAttribute(PropertySerializer._XML_PROPERTY_VALUE_ATTRIBUTE_NAME);
                    propertyValue.Value = property.AsString();
                    savedProperty.SetAttributeNode(propertyValue);
                }
                return savedProperty;
            }
        }


        /// <summary>
        /// Load an xml node into a property.
        /// </summary>
        /// <param name="property">
        /// The property into which the xml node content will be loaded.
        /// </param>
        /// <param name="xmlNode">
        /// The xml node to load.
        /// </param>
        public void Load(Attributes.Attribute property, XmlNode xmlNode)
        {
            lock (lockObject)
            {
                if ((xmlNode != null) && (property != null) && CanLoad(xmlNode))
                {
                    string value = _ReadAttributeValue(PropertySerializer._XML_PROPERTY_VALUE_ATTRIBUTE_NAME, xmlNode);
                    property.ChangeFromString(null, value, true);
                }
            }
        }
    }
}
