/*
 * Loads the data type definitions under a DataTypes element into the model descriptor, from which
 * AttributeBaseLoader and ConfigurationBaseLoader resolve data type ids. LoadDataTypes copies the
 * element's subtree into an XmlDocument. For each child element it picks a factory from
 * Context.DataTypeFactoriesManager by typeName, instantiates the type from id and baseType, lets
 * it initialise itself from its own element, and adds it to the model. String types are built
 * directly, List entries are skipped, and any other type name throws.
 */
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.DataTypes.Mixed;
using System;
using System.Xml;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Load data types.
    /// </summary>
    internal sealed class DataTypesLoader : Loader
    {
        #region Public Constants

        public const string _LOADER_NAME = "DataTypes";

        #endregion Public Constants

        #region Private constants

        private const string _XML_DATA_TYPES_NODE_NAME = "DataTypes";

        /// <summary>
        /// Read from each child element; XmlElement.GetAttribute returns an empty string, not null,
        /// when the attribute is missing.
        /// </summary>
        private const string _XML_TYPE_NAME_ATTRIBUTE_NAME = "typeName";
        private const string _XML_BASE_TYPE_ATTRIBUTE_NAME = "baseType";
        private const string _XML_ID_ATTRIBUTE_NAME = "id";

        #endregion Private constants

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="myLoadingContext"/> is null.</exception>
        public DataTypesLoader(ILoadingContext myLoadingContext) : base(_LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = _XML_DATA_TYPES_NODE_NAME;
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Load data types.
        /// </summary>
        /// <param name="xmlReader">the xml reader to use. Can't be closed.</param>
        /// <exception cref="InvalidOperationException"><paramref name="xmlReader"/> is closed.</exception>
        public void LoadDataTypes(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                // A null reader or a node CanLoad rejects does nothing and leaves the reader where
                // it was.
                if (xmlReader != null && CanLoad(xmlReader))
                {
                    // Create a subtree
                    XmlReader dataTypesXmlReader = xmlReader
                        .ReadSubtree();

                    // Move to the data types node
                    bool subtreeContainsElements = dataTypesXmlReader.Read();

                    // The subtree's first Read positions it on the DataTypes element, so the
                    // XmlDocument built from it has that element as its root. Closing the subtree
                    // afterwards and reading once more moves the outer reader past the whole
                    // element.
                    if (subtreeContainsElements)
                    {
                        // Create an XML document from the current node
                        XmlDocument xmlDocument = new XmlDocument();
                        xmlDocument.Load(dataTypesXmlReader);

                        // Get the child nodes
                        foreach (object node in xmlDocument.DocumentElement.ChildNodes)
                        {
                            // Only element children are handled; comments, whitespace and text
                            // nodes fail the cast and are skipped.
                            XmlElement dataTypeNode = node as XmlElement;

                            if (dataTypeNode != null)
                            {
                                string typeName = dataTypeNode.GetAttribute(_XML_TYPE_NAME_ATTRIBUTE_NAME);
                                string baseType = dataTypeNode.GetAttribute(_XML_BASE_TYPE_ATTRIBUTE_NAME);
                                string itemId = dataTypeNode.GetAttribute(_XML_ID_ATTRIBUTE_NAME);

                                // typeName is never null here, so a child without typeName reaches
                                // the default case with an empty name and throws.
                                if (typeName != null)
                                {
                                    switch (typeName)
                                    {
                                        // List types are recognised, but nothing is added to the
                                        // model for them.
                                        case "List":
                                            break;
                                        case "Enum":
                                            // The factory is fetched by the same key as the type
                                            // name and cast to its concrete type; the new type
                                            // then reads the rest of its definition from its own
                                            // element before it is added.
                                            IDataType enumDataType = ((EnumTypeFactory)Context.DataTypeFactoriesManager
                                                .DataTypeFactories["Enum"])
                                                .InstantiateDataType(itemId, baseType);
                                            enumDataType.Initialize(dataTypeNode);
                                            Context.ModelDescriptor.AddDataType(enumDataType);
                                            break;
                                        case "Register":
                                            IDataType registerDataType = ((RegisterTypeFactory)Context.DataTypeFactoriesManager
                                                .DataTypeFactories["Register"])
                                                .InstantiateDataType(itemId, baseType);
                                            registerDataType.Initialize(dataTypeNode);
                                            Context.ModelDescriptor.AddDataType(registerDataType);
                                            break;
                                        case "Mixed":
                                            IDataType mixedDataType = ((MixedTypeFactory)Context.DataTypeFactoriesManager
                                                .DataTypeFactories["Mixed"])
                                                .InstantiateDataType(itemId, baseType);
                                            mixedDataType.Initialize(dataTypeNode);
                                            Context.ModelDescriptor.AddDataType(mixedDataType);
                                            break;
                                        case "String":
                                            // String types need no factory or initialisation;
                                            // baseType and any content of the element are ignored.
                                            Context.ModelDescriptor.AddDataType(new StringType(itemId));
                                            break;
                                        default:
                                            // Any other type name, including an empty one, aborts
                                            // the whole load with the name in the message; types
                                            // added before it stay in the model.
                                            throw new System.Exception("CD.PM.LoadDataTypes : unknown data type => " + typeName);
                                    }
                                }
                            }
                        }
                    }

                    // Release
                    dataTypesXmlReader.Close();

                    // Move to the next node
                    xmlReader.Read();
                }
            }
        }

        #endregion Public Methods
    }
}
