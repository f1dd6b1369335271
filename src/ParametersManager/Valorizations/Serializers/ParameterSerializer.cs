using System;
using System.Collections.Generic;
using System.Xml;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Valorizations.Serializers
{
    /// <summary>
    /// Responsible for serializing and unserializing valorization objects.
    /// </summary>
    internal sealed class ParameterSerializer : Serializer
    {
        /// <summary>
        /// The name of the parameter serializer.
        /// </summary>
        public const string _SERIALIZATOR_NAME = "Parameter";
        /// <summary>
        /// The name of the xml attribute for the set id.
        /// </summary>
        private const string _XML_PARAMETER_ID_ATTRIBUTE_NAME = "setId";
        /// <summary>
        /// The name of the parameter xml node.
        /// </summary>
        private const string _XML_PARAMETER_NODE_NAME = "Par";

        /// <summary>
        /// The attribute serializer.
        /// </summary>
        private readonly AttributeSerializer attributeSerializer;

        /// <summary>
        /// Creates a new instance of the <see cref="ParameterSerializer"/> class.
        /// </summary>
        public ParameterSerializer(Serializer.ISerializationContext mySerializationContext)
            : base(ParameterSerializer._SERIALIZATOR_NAME, mySerializationContext)
        {
            lock (lockObject)
            {
                SerializerXmlNodeName = _XML_PARAMETER_NODE_NAME;
                ItemXmlAttributeName = _XML_PARAMETER_ID_ATTRIBUTE_NAME;
                attributeSerializer = new AttributeSerializer(mySerializationContext);
                RegisterSerializator(attributeSerializer);
            }
        }


        /// <summary>
        /// Serializes a parameter.
        /// </summary>
        /// <param name="parameter">
        /// The parameter to save.
        /// </param>
        /// <param name="persistentAttributes">
        /// List of <see cref="Attributes.Attribute.Id">attribute id</see> to save.
        /// </param>
        /// <returns>
        /// The xml node corresponding to the saved <see cref="Parameters.Parameter">parameter</see>.
        /// </returns>
        public XmlElement Save(IParameter parameter, string[] persistentAttributes)
        {
            lock (lockObject)
            {
                XmlElement savedParameter = null;

                if ((parameter != null) && parameter.Persisted && parameter.IsModifiedFromDefault)
                {
                    // save parameter
                    savedParameter = CreateXmlSerializerElement();
                    XmlAttribute parameterId = CreateXmlAttribute(ParameterSerializer._XML_PARAMETER_ID_ATTRIBUTE_NAME);
                    parameterId.Value = parameter.Id;
                    savedParameter.SetAttributeNode(parameterId);

                    // save attributes
                    if (persistentAttributes == null)
                    { // save all persistentAttributes
                        Dictionary<string, IExtendedAttribute> attributesById = parameter.GetAttributes();
                        if (attributesById != null)
                        {
                            foreach (KeyValuePair<string, IExtendedAttribute> attById in attributesById)
                            {
                                IExtendedAttribute att = attById.Value;
                                if (att.Id == attById.Key)
                                {
                                    XmlElement savedAttribute = attributeSerializer.Save(att);
                                    if (savedAttribute != null)
                                    {
                                        savedParameter.AppendChild(savedAttribute);
                                    }
                                }
                            }
                        }
                    }
                    else
                    { // only save persistentAttributes given in list
                        foreach (string attId in persistentAttributes)
                        {
                            IExtendedAttribute att = parameter.GetAttribute(attId);
                            XmlElement savedAttribute = null;
                            if (att != null)
                            {
                                if (attId != att.Id)
                                {   // if the attribute is not from parameter, save new attribute from value
                                    savedAttribute = attributeSerializer.Save(att, attId);
                                }
                                else
                                {   // save common attribute
                                    savedAttribute = attributeSerializer.Save(att);
                                }
                            }
                            else
                            { // create custom attribute from value
                                if (parameter is ICustomParameter)
                                {
                                    string attValue = ((ICustomParameter)parameter).GetAttributeValue(attId);
                                    if (attValue != null)
                                    {
                                        savedAttribute = attributeSerializer.Save(attId, attValue);
                                    }
                                }
                            }
                            if (savedAttribute != null)
                            {
                                savedParameter.AppendChild(savedAttribute);
                            }
                        }
                    }
                }
                return savedParameter;
            }
        }


        /// <summary>
        /// Load an xml node into a parameter.
        /// </summary>
        /// <param name="parameter">
        /// The parameter into which the xml node content will be loaded.
        /// </param>
        /// <param name="xmlNode">
        /// The xml node to load.
        /// </param>
        public void Load(Parameter parameter, XmlNode xmlNode)
        {
            lock (lockObject)
            {
                if ((xmlNode != null) && (parameter != null) && CanLoad(xmlNode))
                {
                    for (XmlNode childNode = xmlNode.FirstChild; childNode != null; childNode = childNode.NextSibling)
                    {
                        Serializer serializer = FindMatchingRegisteredSerializer(childNode);
                        if (serializer != null)
                        {
                            switch (serializer.Name)
                            {
                                case AttributeSerializer._SERIALIZATOR_NAME:
                                    string attributeId = attributeSerializer.ReadItemId(childNode);
                                    // check if the attribute is common or custom
                                    Valorizations.Attributes.Attribute att = (Attributes.Attribute)parameter.GetAttribute(attributeId);
                                    if (att != null)
                                    {   // attribute common
                                        attributeSerializer.Load(att, childNode);
                                    }
                                    else
                                    {   // attribute custom
                                        if (parameter is ICustomParameter)
                                        {
                                            attributeSerializer.Load((ICustomParameter)parameter, attributeId, childNode);
                                        }
                                    }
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
