/*
 * Writes a configuration to a "Config" XML element that carries its id in a "setId" attribute and
 * holds one child element per saved attribute and per saved parameter, and reads such an element
 * back into a configuration that already exists. The constructor creates an attribute serializer
 * and a parameter serializer on the same context and registers both. Load can then hand each child
 * node to whichever registered serializer accepts it. Save and Load both run under lockObject.
 * Load creates no attributes or parameters: it finds them on the target configuration by the id
 * stored in each child node.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Serializers
{
    /// <summary>
    /// Responsible for serializing and unserializing valorization objects.
    /// </summary>
    internal sealed class ConfigurationSerializer : Serializer
    {
        /// <summary>
        /// The name of the configuration serializer.
        /// </summary>
        public const string _SERIALIZATOR_NAME = "Configuration";
        /// <summary>
        /// The name of the xml attribute for the set id.
        /// </summary>
        private const string _XML_CONFIGURATION_ID_ATTRIBUTE_NAME = "setId";
        /// <summary>
        /// The name of the configuration xml node.
        /// </summary>
        private const string _XML_CONFIGURATION_NODE_NAME = "Config";

        /// <summary>
        /// The attribute serializer.
        /// </summary>
        private readonly AttributeSerializer attributeSerializer;

        /// <summary>
        /// The parameter serializer.
        /// </summary>
        private readonly ParameterSerializer parameterSerializer;

        /// <summary>
        /// Creates a new instance of the <see cref="ConfigurationSerializer"/> class.
        /// </summary>
        public ConfigurationSerializer(Serializer.ISerializationContext mySerializationContext)
            : base(ConfigurationSerializer._SERIALIZATOR_NAME, mySerializationContext)
        {
            lock (lockObject)
            {
                // CanLoad needs this node name: it returns false while the name is empty.
                // CreateXmlSerializerElement also uses it for the element name, and ReadItemId
                // reads the id from the attribute name set on the next line.
                SerializerXmlNodeName = _XML_CONFIGURATION_NODE_NAME;
                ItemXmlAttributeName = _XML_CONFIGURATION_ID_ATTRIBUTE_NAME;
                // Both child serializers share this context, so every element they build comes
                // from the same XmlDocument and can be appended under the "Config" element.
                attributeSerializer = new AttributeSerializer(mySerializationContext);
                parameterSerializer = new ParameterSerializer(mySerializationContext);
                // Registration order sets which serializer FindMatchingRegisteredSerializer tries
                // first. RegisterSerializator ignores null and already registered serializers.
                RegisterSerializator(attributeSerializer);
                RegisterSerializator(parameterSerializer);
            }
        }


        /// <summary>
        /// Serializes a configuration.
        /// </summary>
        /// <param name="configuration">
        /// The configuration to save.
        /// </param>
        /// <returns>
        /// The xml node corresponding to the saved <see cref="Configurations.IConfiguration">configuration</see>.
        /// </returns>
        public XmlElement Save(IConfiguration configuration)
        {
            lock (lockObject)
            {
                // Stays null when the configuration is null or not persistent. Callers must check
                // for null before appending the result.
                XmlElement savedConfiguration = null;

                if ((configuration != null) && configuration.IsPersistent)
                {
                    savedConfiguration = CreateXmlSerializerElement();
                    XmlAttribute configurationId = CreateXmlAttribute(ConfigurationSerializer._XML_CONFIGURATION_ID_ATTRIBUTE_NAME);
                    // For example, a configuration whose Id is "c1" produces <Config setId="c1">
                    // before any children are added.
                    configurationId.Value = configuration.Id;
                    savedConfiguration.SetAttributeNode(configurationId);

                    // save attributes
                    Dictionary<string, IExtendedAttribute> attributesById = configuration.GetAttributes();
                    if (attributesById != null)
                    {
                        foreach (KeyValuePair<string, IExtendedAttribute> attById in attributesById)
                        {
                            IExtendedAttribute att = attById.Value;
                            // An attribute is written only from the entry whose key equals its own
                            // Id. Entries that hold it under another key are skipped, so each
                            // attribute appears once.
                            if (att.Id == attById.Key)
                            {
                                XmlElement savedAttribute = attributeSerializer.Save(att);
                                // The attribute serializer may return null, and then nothing is
                                // appended.
                                if (savedAttribute != null)
                                {
                                    savedConfiguration.AppendChild(savedAttribute);
                                }
                            }
                        }
                    }

                    // save parameters
                    IList<IParameter> parameters = configuration.GetParameters();
                    foreach (IParameter param in parameters)
                    {
                        // In ParameterSerializer.Save, a null PersistentParameterAttributes saves
                        // all of a parameter's attributes, and a non-null one saves only the
                        // listed ids. It returns null for parameters that are not persisted or not
                        // modified from their default, so only changed parameters get a child
                        // element.
                        XmlElement savedParameter = parameterSerializer.Save(param, configuration.PersistentParameterAttributes);
                        if (savedParameter != null)
                        {
                            savedConfiguration.AppendChild(savedParameter);
                        }
                    }
                }

                return savedConfiguration;
            }
        }


        /// <summary>
        /// Load an xml node into a configuration.
        /// </summary>
        /// <param name="configuration">
        /// The configuration into which the xml node content will be loaded.
        /// </param>
        /// <param name="xmlNode">
        /// The xml node to load.
        /// </param>
        public void Load(Configuration configuration, XmlNode xmlNode)
        {
            lock (lockObject)
            {
                // CanLoad accepts only an element named "Config", so any other node leaves the
                // configuration unchanged.
                if ((xmlNode != null) && (configuration != null) && CanLoad(xmlNode))
                {
                    for (XmlNode childNode = xmlNode.FirstChild; childNode != null; childNode = childNode.NextSibling)
                    {
                        // Child nodes that no registered serializer accepts, such as text,
                        // comments or unknown elements, are skipped.
                        Serializer serializer = FindMatchingRegisteredSerializer(childNode);
                        if (serializer != null)
                        {
                            switch (serializer.Name)
                            {
                                case AttributeSerializer._SERIALIZATOR_NAME:
                                    string attributeId = attributeSerializer.ReadItemId(childNode);
                                    // The attribute is found by the child node's id and updated in
                                    // place, so ids not known to the configuration cannot add new
                                    // attributes.
                                    Valorizations.Attributes.Attribute att = (Attributes.Attribute)configuration.GetAttribute(attributeId);
                                    attributeSerializer.Load(att, childNode);
                                    break;

                                case ParameterSerializer._SERIALIZATOR_NAME:
                                    string paramId = parameterSerializer.ReadItemId(childNode);
                                    // If no parameter has this id, ParameterSerializer.Load gets
                                    // null and does nothing, so the child node is ignored.
                                    Parameter param = (Parameters.Parameter)configuration.GetParameter(paramId);
                                    parameterSerializer.Load(param, childNode);
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
}
