/*
 * Writes and reads the XML "Att" element of an attribute. The id goes in valueId, the persisted
 * value as a string in value, and each property becomes a child element written by a
 * PropertySerializer. The property serializer is registered in the constructor so that Load can
 * recognise property child nodes through FindMatchingRegisteredSerializer and hand them back to
 * it. Every public method runs under the inherited lockObject.
 */
using System;
using System.Collections.Generic;
using System.Xml;


using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

using Attribute = ParametersManager.Valorizations.Attributes.Attribute;

namespace ParametersManager.Valorizations.Serializers {
    /// <summary>
    /// The AttributeSerializer class inherits from the Serializer class.
    /// It allows the serialization and de-serialization of the IExtendedAttribute class.
    /// The following organization is used to implement this serialization:
    /// <Att valueId="myAttribute" value="...">
    ///     (one element per property, written by the property serializer)
    /// </Att>
    /// The valueId attribute gives the id of the attribute.
    /// </summary>
    internal sealed class AttributeSerializer : Serializer {
        #region public definitions
        /// <summary>
        /// Name given to the base serializer; serializers are matched by name, as the switch in
        /// Load does for "Property".
        /// </summary>
        public const String _SERIALIZATOR_NAME = "Attribute";
        #endregion public definitions

        #region private definitions
        private const String _XML_ATTRIBUTE_ID_ATTRIBUTE_NAME = "valueId";
        private const String _XML_ATTRIBUTE_NODE_NAME = "Att";
        private const String _XML_ATTRIBUTE_VALUE_ATTRIBUTE_NAME = "value";
        #endregion private definitions

        /// <summary>
        /// Shared by Save and Load for every property child node; it is also registered, which is
        /// how Load finds it.
        /// </summary>
        private readonly PropertySerializer propertySerializer;

        #region constructor
        public AttributeSerializer(ISerializationContext mySerializationContext)
            : base(_SERIALIZATOR_NAME, mySerializationContext) {
            lock (lockObject) {
                this.SerializerXmlNodeName = _XML_ATTRIBUTE_NODE_NAME;
                this.ItemXmlAttributeName = _XML_ATTRIBUTE_ID_ATTRIBUTE_NAME;
                this.propertySerializer = new PropertySerializer(mySerializationContext);
                this.RegisterSerializator(this.propertySerializer);
            }
        }
        #endregion constructor

        #region public method
        /// <summary>
        /// A null attribute yields null. Otherwise the element is written with the attribute's own
        /// id, and properties for which the property serializer returns null are left out.
        /// </summary>
        public XmlElement Save(IExtendedAttribute attribute) {
            lock (lockObject) {
                XmlElement retElement = null;
                if (attribute != null) {
                    retElement = CreateXmlSerializerElement();

                    XmlAttribute idAttribute = CreateXmlAttribute(_XML_ATTRIBUTE_ID_ATTRIBUTE_NAME);
                    idAttribute.Value = attribute.Id;
                    retElement.SetAttributeNode(idAttribute);

                    XmlAttribute valueAttribute = CreateXmlAttribute(_XML_ATTRIBUTE_VALUE_ATTRIBUTE_NAME);
                    valueAttribute.Value = attribute.PersistedValueAsString();
                    retElement.SetAttributeNode(valueAttribute);

                    XmlElement propertiesElement;
                    IAttribute subAttribute;

                    IList<IAttribute> subAttributes = attribute.GetProperties();
                    int subAttributesCount = subAttributes.Count;
                    for (int i = 0; i < subAttributesCount; i++) {
                        subAttribute = subAttributes[i];
                        propertiesElement = this.propertySerializer.Save(subAttribute);
                        if (propertiesElement != null) {
                            retElement.AppendChild(propertiesElement);
                        }
                    }
                }

                return retElement;
            }
        }

        /// <summary>
        /// Same output as the one-argument Save, except that valueId comes from the caller, which
        /// lets one attribute be stored under another id.
        /// </summary>
        public XmlElement Save(IExtendedAttribute attribute, string attributeId) {
            lock (lockObject) {
                XmlElement retElement = null;
                if (attribute != null) {
                    retElement = CreateXmlSerializerElement();

                    XmlAttribute idAttribute = CreateXmlAttribute(_XML_ATTRIBUTE_ID_ATTRIBUTE_NAME);
                    idAttribute.Value = attributeId;
                    retElement.SetAttributeNode(idAttribute);

                    XmlAttribute valueAttribute = CreateXmlAttribute(_XML_ATTRIBUTE_VALUE_ATTRIBUTE_NAME);
                    valueAttribute.Value = attribute.PersistedValueAsString();
                    retElement.SetAttributeNode(valueAttribute);

                    XmlElement propertiesElement;
                    IAttribute subAttribute;

                    IList<IAttribute> subAttributes = attribute.GetProperties();
                    int subAttributesCount = subAttributes.Count;

                    for (int i = 0; i < subAttributesCount; i++) {
                        subAttribute = subAttributes[i];
                        propertiesElement = this.propertySerializer.Save(subAttribute);
                        if (propertiesElement != null) {
                            retElement.AppendChild(propertiesElement);
                        }
                    }
                }

                return retElement;
            }
        }

        /// <summary>
        /// Writes only id and value, with no property children; if either is null, nothing is
        /// written and null is returned.
        /// </summary>
        public XmlElement Save(string attributeId, string attributeValue) {
            lock (lockObject) {
                XmlElement retElement = null;
                if (attributeId != null && attributeValue != null) {
                    retElement = CreateXmlSerializerElement();

                    XmlAttribute idAttribute = CreateXmlAttribute(_XML_ATTRIBUTE_ID_ATTRIBUTE_NAME);
                    idAttribute.Value = attributeId;
                    retElement.SetAttributeNode(idAttribute);

                    XmlAttribute valueAttribute = CreateXmlAttribute(_XML_ATTRIBUTE_VALUE_ATTRIBUTE_NAME);
                    valueAttribute.Value = attributeValue;
                    retElement.SetAttributeNode(valueAttribute);
                }

                return retElement;
            }
        }

        public void Load(Attribute attribute, XmlNode xmlNode) {
            lock (lockObject) {
                // The node must pass CanLoad, meaning it matches this serializer; otherwise, or
                // for null input, the attribute is left unchanged.
                if (xmlNode != null && attribute != null && this.CanLoad(xmlNode)) {
                    String value = _ReadAttributeValue(_XML_ATTRIBUTE_VALUE_ATTRIBUTE_NAME, xmlNode);
                    attribute.ChangeFromString(null, value, true);

                    XmlNode attributeNode = xmlNode.FirstChild;

                    // Walks all child nodes in order; children that no registered serializer
                    // matches are skipped.
                    while (attributeNode != null) {
                        Serializer serializer = this.FindMatchingRegisteredSerializer(attributeNode);

                        if (serializer != null) {
                            switch (serializer.Name) {
                                // This label must equal the name the property serializer registers
                                // with, otherwise properties are silently not loaded.
                                case "Property":
                                    String id = this.propertySerializer.ReadItemId(attributeNode);
                                    // The property is looked up by the id read from the child node
                                    // and restored by the property serializer.
                                    Attribute subAttribute = (Attribute)attribute.GetProperty(id);
                                    this.propertySerializer.Load(subAttribute, attributeNode);
                                    break;
                            }
                        }
                        attributeNode = attributeNode.NextSibling;
                    }
                }
            }
        }

        /// <summary>
        /// For custom parameters, only the value is applied, under the caller's attribute id;
        /// property child nodes are not read.
        /// </summary>
        public void Load(ICustomParameter customParameter, String attributeId, XmlNode xmlNode) {
            lock (lockObject) {
                if (customParameter != null && xmlNode != null && this.CanLoad(xmlNode)) {
                    String value = _ReadAttributeValue(_XML_ATTRIBUTE_VALUE_ATTRIBUTE_NAME, xmlNode);

                    // A null value leaves the custom parameter unchanged.
                    if (value != null) {
                        customParameter.SetAttributeValue(attributeId, value);
                    }
                }
            }
        }
        #endregion public method
    }
}
