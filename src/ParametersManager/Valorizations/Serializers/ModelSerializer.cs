using System.Xml;
using CommonTools.IO;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;

namespace ParametersManager.Valorizations.Serializers
{
    /// <summary>
    /// Responsible for serializing and unserializing valorization objects.
    /// </summary>
    internal sealed class ModelSerializer : Serializer
    {
        /// <summary>
        /// The name of the model serializer.
        /// </summary>
        public const string SERIALIZATOR_NAME = "Model";
        /// <summary>
        /// The name of the xml attribute for the model id.
        /// </summary>
        public const string XML_MODEL_ID_ATTRIBUTE_NAME = "modelId";
        /// <summary>
        /// The name of the xml node describing a model.
        /// </summary>
        public const string XML_MODEL_NODE_NAME = "ModelData";
        /// <summary>
        /// The name of the xml node describing a zipped model.
        /// </summary>
        public const string XML_ZIPPED_MODEL_NODE_NAME = "ZippedModelData";

        /// <summary>
        /// The configuration serializer.
        /// </summary>
        private readonly ConfigurationSerializer configurationSerializer;

        /// <summary>
        /// The group serializer.
        /// </summary>
        private readonly GroupSerializer groupSerializer;

        /// <summary>
        /// Creates a new instance of the <see cref="ModelSerializer"/> class.
        /// </summary>
        public ModelSerializer(Serializer.ISerializationContext mySerializationContext)
            : base(ModelSerializer.SERIALIZATOR_NAME, mySerializationContext)
        {
            lock (lockObject)
            {
                SerializerXmlNodeName = ModelSerializer.XML_MODEL_NODE_NAME;
                ItemXmlAttributeName = ModelSerializer.XML_MODEL_ID_ATTRIBUTE_NAME;
                configurationSerializer = new ConfigurationSerializer(mySerializationContext);
                groupSerializer = new GroupSerializer(mySerializationContext);
                RegisterSerializator(configurationSerializer);
                RegisterSerializator(groupSerializer);
            }
        }


        /// <summary>
        /// Serializes a model.
        /// </summary>
        /// <param name="model">
        /// The model to save.
        /// </param>
        /// <returns>
        /// The xml node corresponding to the saved <see cref="Model.Model">model</see>.
        /// </returns>
        public XmlElement Save(IModel model)
        {
            lock (lockObject)
            {
                XmlElement savedModel = null;

                if ((model != null) && model.IsPersistent)
                {
                    savedModel = CreateXmlSerializerElement();
                    XmlAttribute modelId = CreateXmlAttribute(ModelSerializer.XML_MODEL_ID_ATTRIBUTE_NAME);
                    modelId.Value = model.Id;
                    savedModel.SetAttributeNode(modelId);

                    // Add configurations nodes
                    foreach (IConfiguration configuration in model.GetConfigurations())
                    {
                        XmlElement savedConfiguration = configurationSerializer.Save(configuration);
                        if (savedConfiguration != null)
                        {
                            savedModel.AppendChild(savedConfiguration);
                        }
                    }

                    // Add groups nodes
                    foreach (IGroup group in model.GetGroups())
                    {
                        XmlElement savedGroup = groupSerializer.Save(group);
                        if (savedGroup != null)
                        {
                            savedModel.AppendChild(savedGroup);
                        }
                    }

                    // Compress data
                    string zippedModelData = FilesManager.Compress(savedModel.InnerXml);

                    // Add zipped data to XmlNode
                    XmlElement zippedModel = CreateXmlElement(ModelSerializer.XML_ZIPPED_MODEL_NODE_NAME);
                    zippedModel.SetAttribute(ModelSerializer.XML_MODEL_ID_ATTRIBUTE_NAME, model.Id);

                    zippedModel.InnerText = zippedModelData;
                    savedModel = zippedModel;
                }

                return savedModel;
            }
        }


        /// <summary>
        /// Load an xml node into a model.
        /// </summary>
        /// <param name="model">
        /// The model into which the xml node content will be loaded.
        /// </param>
        /// <param name="xmlNode">
        /// The xml node to load.
        /// </param>
        public void Load(Model.Model model, XmlNode xmlNode)
        {
            lock (lockObject)
            {
                if ((model != null) && (xmlNode != null) && CanLoad(xmlNode))
                {
                    for (XmlNode childNode = xmlNode.FirstChild; childNode != null; childNode = childNode.NextSibling)
                    {
                        Serializer serializer = FindMatchingRegisteredSerializer(childNode);
                        if (serializer != null)
                        {
                            switch (serializer.Name)
                            {
                                case ConfigurationSerializer._SERIALIZATOR_NAME:
                                    string configId = configurationSerializer.ReadItemId(childNode);
                                    Configuration config = (Configuration)model.GetConfiguration(configId);
                                    configurationSerializer.Load(config, childNode);
                                    break;

                                case GroupSerializer._SERIALIZATOR_NAME:
                                    string groupId = groupSerializer.ReadItemId(childNode);
                                    Group group = (Group)model.GetGroup(groupId);
                                    groupSerializer.Load(group, childNode, model);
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
