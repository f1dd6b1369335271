using System;
using System.Xml;
using ParametersManager.Descriptors.Attributes;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Represents the properties xml node structure.
    /// </summary>
    internal sealed class PropertiesLoader : Loader
    {
        // Constants
        /// <summary>
        /// Properties loader name.
        /// </summary>
        public const String _LOADER_NAME = "Properties";
        /// <summary>
        /// Properties xml node.
        /// </summary>
        private const string _XML_PROPERTIES_NODE_NAME = "Properties";

        // Variables
        /// <summary>
        /// Properties loader.
        /// </summary>
        private readonly PropertyLoader propertyLoader;

        // Methods
        /// <summary>
        /// Creates a new properties loader.
        /// </summary>
        /// <param name="myLoadingContext">Loading context.</param>
        public PropertiesLoader(Loader.ILoadingContext myLoadingContext)
            : base(PropertiesLoader._LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = PropertiesLoader._XML_PROPERTIES_NODE_NAME;

                propertyLoader = new PropertyLoader(myLoadingContext);
                RegisterLoader(propertyLoader);
            }
        }

        /// <summary>
        /// Loads the properties xml node.
        /// </summary>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        public void LoadProperties(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                // Searching item identifier and type.
                if (xmlReader != null && CanLoad(xmlReader))
                {
                    // Loads all property nodes.
                    LoadPropertiesDatas(xmlReader);
                }
            }
        }

        /// <summary>
        /// Loads the informations of embedded properties.
        /// </summary>
        /// <param name="xmlReader">Xml reader placed on xml tag which corresponding is matching loader xml node type.</param>
        private void LoadPropertiesDatas(XmlReader xmlReader)
        {
            // Reading involved sub tags. => node header must be changed or node footer is reached
            bool hasXmlNode = xmlReader.Read();
            for (; hasXmlNode; hasXmlNode = xmlReader.Read())
            {
                Loader currentLoader = FindMatchingRegisteredLoader(xmlReader);
                if (currentLoader != null)
                {
                    bool addProperty = true;
                    // Loads embedded Property element datas.
                    switch (currentLoader.Name)
                    {
                        case PropertyLoader._LOADER_NAME:
                            {
                                // Loads item identifier.
                                String propertyId = propertyLoader.ReadItemId(xmlReader);
                                // Item identifier is mandatory.
                                if ((propertyId != null) && !String.IsNullOrEmpty(propertyId))
                                {
                                    AttributeDescriptor propertyDescriptor = (AttributeDescriptor)Context.ModelDescriptor.GetPropertyDescriptor(propertyId);
                                    if (propertyDescriptor != null)
                                    {
                                        addProperty = false;
                                    }

                                    // Loads embedded datas.
                                    XmlReader subReader = xmlReader.ReadSubtree();
                                    hasXmlNode = subReader.Read();
                                    // Dummy test to enter into loader.
                                    if (hasXmlNode)
                                    {
                                        propertyDescriptor = propertyLoader.LoadProperty(propertyDescriptor, subReader);
                                    }
                                    subReader.Close();

                                    // Now descriptor is complete we adds it into the Model context.
                                    if (addProperty)
                                    {
                                        Context.ModelDescriptor.AddPropertyDescriptor(propertyDescriptor);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
        }
    }
}
