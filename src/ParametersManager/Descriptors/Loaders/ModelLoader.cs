/*
 * Builds or fills a ModelDescriptor from a model XML element. The constructor creates seven child
 * loaders on the same context and registers them. LoadModel checks that the reader is on the model
 * element and reads its id and two boolean flags. When no descriptor is passed in, it creates one
 * and seeds it with a fixed set of built-in data types from the context's factories. It then
 * publishes the descriptor on Context.ModelDescriptor while LoadModelDatas hands each recognised
 * section's subtree to the matching child, and clears the context slot afterwards.
 */
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Loaders.File;
using ParametersManager.Descriptors.Model;
using System.Xml;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Model descriptor loader
    /// </summary>
    internal sealed class ModelLoader : Loader
    {
        #region Defines

        /// <summary>
        /// String constant naming a specific loader.
        /// </summary>
        public const string _LOADER_NAME = "Model";

        /// <summary>
        /// String constant naming a model descriptor id xml attribute.
        /// </summary>
        private const string _XML_MODEL_ID_ATTRIBUTE_NAME = "id";

        /// <summary>
        /// Both flag attributes are parsed with bool.TryParse; a missing or unparsable value gives
        /// false.
        /// </summary>
        private const string _XML_MODEL_IS_PERSISTENT = "isPersistent";

        private const string _XML_MODEL_RELEASE_DESCRIPTORS = "releaseDescriptors";

        private const string _XML_MODEL_NODE_NAME = "Model";

        #endregion Defines

        #region Constructor

        /// <summary>
        /// Constructs the model loader and its associated children loader.
        /// </summary>
        /// <param name="myLoadingContext">The loading context.</param>
        public ModelLoader(ILoadingContext myLoadingContext) : base(_LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = _XML_MODEL_NODE_NAME;
                ItemXmlAttributeName = _XML_MODEL_ID_ATTRIBUTE_NAME;
                // Lets CanLoad also accept an XML declaration node named like the model element,
                // in addition to the <Model> element.
                HandleXmlDeclarationType = true;

                // All children share this loader's context, so GroupsLoader and the others see the
                // ModelDescriptor that LoadModel publishes. The registration order below is the
                // order FindMatchingRegisteredLoader tries them.
                dataTypesLoader = new DataTypesLoader(Context);
                propertiesLoader = new PropertiesLoader(Context);
                attributesLoader = new AttributesLoader(Context);
                parametersLoader = new ParametersLoader(Context);
                configurationsLoader = new ConfigurationsLoader(Context);
                groupsLoader = new GroupsLoader(Context);
                filesLoader = new FilesLoader(Context);

                // Register children loaders
                RegisterLoader(dataTypesLoader);
                RegisterLoader(propertiesLoader);
                RegisterLoader(attributesLoader);
                RegisterLoader(parametersLoader);
                RegisterLoader(configurationsLoader);
                RegisterLoader(groupsLoader);
                RegisterLoader(filesLoader);
            }
        }

        #endregion Constructor

        #region Public methods

		/// <summary>
		/// Loads a model
		/// </summary>
		/// <param name="modelDescriptor">An already instantiated model, can be null.</param>
		/// <param name="xmlReader">The xml reader.</param>
		/// <returns>Returns an already instantiate component, a new model or null.</returns>
		public ModelDescriptor LoadModel(ModelDescriptor modelDescriptor, XmlReader xmlReader)
        {
            lock (lockObject)
            {
                // A null reader, or one not on a node this loader accepts, returns the given
                // descriptor untouched, which may be null.
                if (xmlReader != null && CanLoad(xmlReader))
                {
                    var id = ReadItemId(xmlReader);

                    bool isPersistent = ReadIsPersistentFlag(xmlReader);
                    bool releaseDescriptors = ReadreleaseDescriptorsFlag(xmlReader);
                    // A given descriptor is filled as it is, and the element's id does not replace
                    // its own. A new one is created only when none was given and the id is
                    // non-empty. Example: null plus <Model id="M1" isPersistent="true"> creates
                    // "M1" with isPersistent true and releaseDescriptors false.
                    if (modelDescriptor == null && id != null && !string.IsNullOrEmpty(id))
                    {
                        modelDescriptor = new ModelDescriptor(id, isPersistent, releaseDescriptors);
                        DataTypeFactoriesManager dataTypeFactoriesManager = Context.DataTypeFactoriesManager;
                        // The built-in types are added before any section is read. Scalar types
                        // come from the factory registered under their own name, list types from
                        // the "List" factory, and queue types from the "CircularQueue" factory.
                        AddDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, "Int16");
                        AddDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, "Int32");
                        AddDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, "UInt16");
                        AddDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, "UInt32");
                        AddDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, DoubleTypeConstants._Name);
                        AddDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, "String");
                        AddDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, BooleanTypeConstants._Name);
                        AddDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, "PairDouble");
                        AddListDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, "List<Int16>");
                        AddListDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, "List<Int32>");
                        AddListDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, "List<UInt16>");
                        AddListDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, "List<UInt32>");
                        AddListDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, "List<String>");
                        AddCircularQueueDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, "CircularQueue<Double>");
                        AddCircularQueueDataTypeToModelDescriptor(modelDescriptor, dataTypeFactoriesManager, "CircularQueue<PairDouble>");
                    }
                    // With no descriptor given and no usable id, nothing below the model element
                    // is read and null is returned.
                    if (modelDescriptor != null)
                    {
                        // Children read the model through the shared context, so it must be set
                        // before LoadModelDatas runs; it is reset to null once loading returns.
                        Context.ModelDescriptor = modelDescriptor;
                        LoadModelDatas(xmlReader);
                        Context.ModelDescriptor = null;
                    }
                }
                return modelDescriptor;
            }
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Parses "releaseDescriptors" case-insensitively: "True" or "true" gives true, while
        /// absent, "1" or "yes" give false.
        /// </summary>
        private bool ReadreleaseDescriptorsFlag(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                bool parseResult = false;
                bool.TryParse(ReadAttributeValue(_XML_MODEL_RELEASE_DESCRIPTORS, xmlReader), out parseResult);
                return parseResult;
            }
        }

        /// <summary>
        /// Looks up the factory by the type's own name and asks it for that type; for example,
        /// "Int32" uses the "Int32" factory.
        /// </summary>
        private void AddDataTypeToModelDescriptor(ModelDescriptor modelDescriptor, DataTypeFactoriesManager dataTypeFactories, string dataType)
        {
            modelDescriptor.AddDataType(dataTypeFactories[dataType].InstantiateDataType(dataType));
        }

        /// <summary>
        /// Every list type shares the "List" factory, which receives the full name such as
        /// "List&lt;Int16&gt;".
        /// </summary>
        private void AddListDataTypeToModelDescriptor(ModelDescriptor modelDescriptor, DataTypeFactoriesManager dataTypeFactories, string dataType)
        {
            modelDescriptor.AddDataType(dataTypeFactories["List"].InstantiateDataType(dataType));
        }

        /// <summary>
        /// Every queue type shares the "CircularQueue" factory, which receives the full name such
        /// as "CircularQueue&lt;Double&gt;".
        /// </summary>
        private void AddCircularQueueDataTypeToModelDescriptor(ModelDescriptor modelDescriptor, DataTypeFactoriesManager dataTypeFactories, string dataType)
        {
            modelDescriptor.AddDataType(dataTypeFactories["CircularQueue"].InstantiateDataType(dataType));
        }

        /// <summary>
        /// Loads all the child of a model node.
        /// </summary>
        /// <param name="xmlReader">The xml reader.</param>
        private void LoadModelDatas(XmlReader xmlReader)
        {
            // Walks the nodes after the model element until the reader has no more. Because each
            // recognised section is consumed through a closed subtree reader, the loop resumes
            // after that section's end tag.
            while (xmlReader.Read())
            {
                Loader loader = FindMatchingRegisteredLoader(xmlReader);
                if (loader == null)
                {
                    continue;
                }

                string name = loader.Name;
                if(name == null)
                {
                    continue;
                }

                // Dispatch is by the child loader's Name. Most cases are literal strings and must
                // equal the children's loader names; a matched child whose name fits no case is
                // skipped.
                switch (name)
                {
                    case "DataTypes":
                        {
                            // This subtree pattern repeats in each case. The first Read puts the
                            // sub-reader on the section element so the child's CanLoad accepts it,
                            // and Close advances the outer reader past the section.
                            var subReader = xmlReader.ReadSubtree();
                            bool hasAny = subReader.Read();
                            if (hasAny)
                            {
                                dataTypesLoader.LoadDataTypes(subReader);
                            }
                            subReader.Close();
                            break;
                        }
                    case "Properties":
                        {
                            var subReader = xmlReader.ReadSubtree();
                            bool hasAny = subReader.Read();
                            if (hasAny)
                            {
                                propertiesLoader.LoadProperties(subReader);
                            }
                            subReader.Close();
                            break;
                        }
                    case "Attributes":
                        {
                            var subReader = xmlReader.ReadSubtree();
                            bool hasAny = subReader.Read();
                            if (hasAny)
                            {
                                attributesLoader.LoadAttributes(subReader);
                            }
                            subReader.Close();
                            break;
                        }
                    case "Parameters":
                        {
                            var subReader = xmlReader.ReadSubtree();
                            bool hasAny = subReader.Read();
                            if (hasAny)
                            {
                                parametersLoader.LoadParameters(subReader);
                            }
                            subReader.Close();
                            break;
                        }
                    case "Configurations":
                        {
                            var subReader = xmlReader.ReadSubtree();
                            bool hasAny = subReader.Read();
                            if (hasAny)
                            {
                                configurationsLoader.LoadConfigurations(subReader);
                            }
                            subReader.Close();
                            break;
                        }
                    case GroupsLoader._LOADER_NAME:
                        {
                            var subReader = xmlReader.ReadSubtree();
                            bool hasAny = subReader.Read();
                            if (hasAny)
                            {
                                groupsLoader.LoadGroups(subReader);
                            }
                            subReader.Close();
                            break;
                        }
                    case "Files":
                        {
                            var subReader = xmlReader.ReadSubtree();
                            bool hasAny = subReader.Read();
                            // Unlike the other sections, LoadFiles is called even when the
                            // sub-reader's first Read returns false.
                            filesLoader.LoadFiles(subReader);
                            subReader.Close();
                            break;
                        }
                    // Nodes matched by a loader with an unrecognised name are left alone, and the
                    // outer Read then steps into their children.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the flag that indicates if the model must be persisted,
        /// </summary>
        /// <param name="xmlReader">The xml reader.</param>
        /// <returns>The flag that indicates if the model must be persisted.</returns>
        public bool ReadIsPersistentFlag(XmlReader xmlReader)
        {
            // Parses "isPersistent" the same way as releaseDescriptors: only a case-insensitive
            // "true" or "false" is recognised, and anything else gives false.
            lock (lockObject)
            {
                bool parseResult = false;
                bool.TryParse(ReadAttributeValue(_XML_MODEL_IS_PERSISTENT, xmlReader), out parseResult);
                return parseResult;
            }
        }

        #endregion Private methods

        /// <summary>
        /// Each child is assigned once in the constructor and kept with its concrete type so
        /// LoadModelDatas can call its section-specific Load method.
        /// </summary>
        private readonly AttributesLoader attributesLoader;
        private readonly ConfigurationsLoader configurationsLoader;
        private readonly DataTypesLoader dataTypesLoader;
        private readonly GroupsLoader groupsLoader;
        private readonly ParametersLoader parametersLoader;
        private readonly PropertiesLoader propertiesLoader;
        private readonly FilesLoader filesLoader;
    }
}
