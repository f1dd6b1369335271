using System;
using System.Collections.Generic;
using System.Xml;
using ParametersManager.Architecture;
using ParametersManager.Descriptors.Model;

namespace ParametersManager.Valorizations.Serializers
{
    /// <summary>
    /// Responsible for serializing and unserializing valorization objects.
    /// </summary>
    internal class Serializer
    {
        #region Nested types

        /// <summary>
        /// Description of a context applying to the serialization.
        /// </summary>
        public class SerializationContext : ISerializationContext
        {
            /// <summary>
            /// The model descriptor searched on load.
            /// </summary>
            private ModelDescriptor modelDescriptor;

            /// <summary>
            /// The access to the parameter manager.
            /// </summary>
            private IParametersManagerPort parametersManagerPort;

            /// <summary>
            /// The document of the output.
            /// </summary>
            private XmlDocument xmlDocument;

            /// <summary>
            /// Constructor to use when save parameters manager object.
            /// </summary>
            /// <param name="myXmlDocument">The xml document where to create new element.</param>
            /// <param name="myParameterManagerPort">access to parameter manager object.</param>
            public SerializationContext(XmlDocument myXmlDocument, IParametersManagerPort myParameterManagerPort)
            {
                xmlDocument = myXmlDocument;
                parametersManagerPort = myParameterManagerPort;
            }

            /// <summary>
            /// Constructor to use when loading parameters manager object.
            /// </summary>
            /// <param name="myXmlDocument">The xml document where to create new element.</param>
            /// <param name="myParameterManagerPort">access to parameter manager object.</param>
            /// <param name="myModelDescriptor">The model descriptor searched on load.</param>
            public SerializationContext(XmlDocument myXmlDocument, 
                IParametersManagerPort myParameterManagerPort,
                ModelDescriptor myModelDescriptor)
            {
                xmlDocument = myXmlDocument;
                parametersManagerPort = myParameterManagerPort;
                modelDescriptor = myModelDescriptor;
            }

            /// <see cref="ISerializationContext.ParameterManagerPort"/>
            public IParametersManagerPort ParameterManagerPort
            {
                get { return parametersManagerPort; }
                set { parametersManagerPort = value; }
            }

            /// <see cref="ISerializationContext.ModelDescriptor"/>
            public ModelDescriptor ModelDescriptor
            {
                get { return modelDescriptor; }
                set { modelDescriptor = value; }
            }

            /// <summary>
            /// Access to the xml document.
            /// </summary>
            public XmlDocument XmlDocument
            {
                get { return xmlDocument; }
                set { xmlDocument = value; }
            }
        }

        /// <summary>
        /// Description of a context for parameters manager serializer.
        /// </summary>
        public interface ISerializationContext
        {
            /// <summary>
            /// Access to the parameter manager object.
            /// </summary>
            IParametersManagerPort ParameterManagerPort { get; }

            /// <summary>
            /// The model descriptor searched on load.
            /// </summary>
            ModelDescriptor ModelDescriptor { get; }

            /// <summary>
            /// The xml document where to create new element.
            /// </summary>
            XmlDocument XmlDocument { get; }
        }

        #endregion

        /// <summary>
        /// Used for multithread protection.
        /// </summary>
        protected object lockObject = new object();

        /// <summary>
        /// The collection of serializers to which the serialization process should be delegated.
        /// </summary>
        private readonly IList<Serializer> registeredSerializers = new List<Serializer>();

        /// <summary>
        /// The input serialization context.
        /// </summary>
        private readonly ISerializationContext serializationContext;

        /// <summary>
        /// The name of the serializer.
        /// </summary>
        protected readonly string serializerName = string.Empty;

        /// <summary>
        /// The name of the xml attribute for item id.
        /// </summary>
        protected string itemXmlAttributeName = string.Empty;

        /// <summary>
        /// The name of the xml node serialized by the serializer.
        /// </summary>
        protected string serializerXmlNodeName = string.Empty;

        /// <summary>
        /// Creates a new instance of the <see cref="Serializer"/> class.
        /// </summary>
        protected Serializer(string myName, ISerializationContext mySerializationContext)
        {
            lock (lockObject)
            {
                serializerName = myName;
                serializationContext = mySerializationContext;
            }
        }

        /// <summary>
        /// Access to the serialization context.
        /// </summary>
        protected ISerializationContext Context
        {
            get { return serializationContext; }
        }

        /// <summary>
        /// The name of the xml node that will hold the content generated by the current serializer.
        /// </summary>
        protected string SerializerXmlNodeName
        {
            get { return serializerXmlNodeName; }
            set { serializerXmlNodeName = value; }
        }

        /// <summary>
        /// The name of the xml node that will hold the item id of the serialized item.
        /// </summary>
        protected string ItemXmlAttributeName
        {
            get { return itemXmlAttributeName; }
            set { itemXmlAttributeName = value; }
        }

        /// <summary>
        /// Gets the name of the serializer.
        /// </summary>
        /// <value>The name of the serializer.</value>
        public virtual string Name
        {
            get
            {
                lock (lockObject)
                {
                    return serializerName;
                }
            }
        }

        /// <summary>
        /// Register a sub serializer to delegate the serialization of the xml content to child nodes.
        /// The sub serializer are tried in the orders they were registered.
        /// </summary>
        /// <param name="serializer">
        /// The serializer to delegate the serialization too.
        /// </param>
        protected void RegisterSerializator(Serializer serializer)
        {
            if ((serializer != null) && !registeredSerializers.Contains(serializer))
            {
                registeredSerializers.Add(serializer);
            }
        }

        /// <summary>
        /// Find all registered serializers that can load the input xml node.
        /// Serializers are tested in the order they were registered.
        /// </summary>
        /// <param name="xmlNode">
        /// The xml node to test.
        /// </param>
        /// <returns>
        /// The first registered serializer matching the input xml node.
        /// </returns>
        protected Serializer FindMatchingRegisteredSerializer(XmlNode xmlNode)
        {
            Serializer matchingSerializer = null;
            if (xmlNode != null)
            {
                int serializersCount = registeredSerializers.Count; 
                for (int i = 0; i < serializersCount; i++)
                {
                    Serializer serializer = registeredSerializers[i];
                    if (serializer.CanLoad(xmlNode))
                    {
                        matchingSerializer = serializer;
                        break;
                    }
                }
            }
            return matchingSerializer;
        }

        /// <summary>
        /// States if the serializer can extract valorization content from input xml node.
        /// </summary>
        /// <param name="xmlNode">
        /// The xml node holding the valorization content.
        /// </param>
        /// <returns>
        /// True if the serializer can work on this representation, false otherwise.
        /// </returns>
        public virtual bool CanLoad(XmlNode xmlNode)
        {
            lock (lockObject)
            {
                bool canLoad = false;
                if ((xmlNode != null)
                    && !string.IsNullOrEmpty(serializerXmlNodeName)
                    && (xmlNode.NodeType == XmlNodeType.Element)
                    && (xmlNode.Name.Equals(serializerXmlNodeName)))
                {
                    canLoad = true;
                }
                return canLoad;
            }
        }

        /// <summary>
        /// Return the value of the attribute in the xml node.
        /// </summary>
        /// <param name="attributeName">
        /// The name of the attribute to get.
        /// </param>
        /// <param name="xmlNode">
        /// The xml node containing the attribute.
        /// </param>
        /// <returns>
        /// The attribute corresponding to the input name, and the current xml representation.
        /// [null if no attribute with this name was found]
        /// </returns>
        protected static string _ReadAttributeValue(string attributeName, XmlNode xmlNode)
        {
            string value = null;
            if ((attributeName != null) && (xmlNode != null) && !string.IsNullOrEmpty(attributeName))
            {
                XmlAttribute attribute = xmlNode.Attributes[attributeName];
                if (attribute != null)
                {
                    value = attribute.Value;
                }
            }
            return value;
        }

        /// <summary>
        /// Read the item id from the xml node.
        /// </summary>
        /// <param name="xmlNode">
        /// The xml node holding the item id.
        /// </param>
        /// <returns>
        /// The item id.
        /// </returns>
        public virtual string ReadItemId(XmlNode xmlNode)
        {
            lock (lockObject)
            {
                return _ReadAttributeValue(itemXmlAttributeName, xmlNode);
            }
        }


        /// <summary>
        /// Creates a new serializer xml element.
        /// </summary>
        /// <returns>
        /// The serializer xml element.
        /// </returns>
        protected XmlElement CreateXmlSerializerElement()
        {
            return CreateXmlElement(this.SerializerXmlNodeName);
        }

        /// <summary>
        /// Creates a new xml element.
        /// </summary>
        /// <param name="name">
        /// The name of the new element.
        /// </param>
        /// <returns>
        /// The xml element.
        /// </returns>
        protected XmlElement CreateXmlElement(string name)
        {
            return Context.XmlDocument.CreateElement(name);
        }

        /// <summary>
        /// Creates a new xml attribute.
        /// </summary>
        /// <param name="name">
        /// The name of the new attribute.
        /// </param>
        /// <returns>
        /// The xml element.
        /// </returns>
        protected XmlAttribute CreateXmlAttribute(string name)
        {
            return Context.XmlDocument.CreateAttribute(name);
        }
    }
}
