/*
 * Base class for the XML loaders that build a descriptor model. Each loader knows the element name
 * it accepts, an optional id attribute name, and a list of child loaders. Subclasses set
 * LoaderXmlNodeName and ItemXmlAttributeName in their constructors and register children with
 * RegisterLoader. While reading, they call FindMatchingRegisteredLoader, which asks each child's
 * CanLoad in registration order. One LoadingContext instance is handed to every loader and carries
 * the shared state, so children can reach the descriptors their parent is filling. That state
 * covers the domain id, the port, the data-type factories and the descriptors being built. Name,
 * CanLoad and ReadItemId lock on a per-instance object.
 */
using ParametersManager.Architecture;
using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.Configurations;
using ParametersManager.Descriptors.DataTypes;
using ParametersManager.Descriptors.Groups;
using ParametersManager.Descriptors.Model;
using ParametersManager.Descriptors.Parameters;
using System;
using System.Collections.Generic;
using System.Xml;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Base parameters manager xml loader class.
    /// </summary>
    internal class Loader
    {
        private readonly ILoadingContext loadingContext;
        /// <summary>
        /// When set, CanLoad also accepts an XML declaration node whose Name equals the configured
        /// node name, not only element nodes.
        /// </summary>
        private bool handleXmlDeclarationType = false;
        protected readonly string loaderName = string.Empty;

        /// <summary>
        /// Child loaders in registration order; RegisterLoader keeps out null and duplicate
        /// entries.
        /// </summary>
        private readonly IList<Loader> registeredLoaders = new List<Loader>();
        /// <summary>
        /// Left empty, ReadAttributeValue refuses the empty name, so ReadItemId returns null until
        /// a subclass sets it.
        /// </summary>
        protected string itemXmlAttributeName = string.Empty;
        /// <summary>
        /// Left empty, CanLoad returns false for every node, so a subclass must set it before the
        /// loader accepts anything.
        /// </summary>
        protected string loaderXmlNodeName = string.Empty;

        /// <summary>
        /// Locker
        /// </summary>
        protected object lockObject = new object();

        #region Public classes/interfaces

        /// <summary>
        /// Base class for the loading context.
        /// </summary>
		public class LoadingContext : ILoadingContext
        {
            /// <summary>
            /// The context is a plain mutable holder: the setters accept any value, including null,
            /// and every loader that shares the instance sees each change.
            /// </summary>
            private readonly string domainId;
            private readonly DataTypeFactoriesManager dataTypeFactoriesManager;
            private AttributeDescriptor attributeDescriptor;
            private ConfigurationDescriptor configurationDescriptor;
            private GroupDescriptor groupDescriptor;
            private ModelDescriptor modelDescriptor;
            private ParameterDescriptor parameterDescriptor;
            private readonly IParametersManagerPort parametersManagerPort;

            /// <summary>
            /// Only the domain id, port and data-type factories are fixed at construction; the
            /// descriptor slots start null and are filled by loaders. For example,
            /// ModelLoader.LoadModel sets ModelDescriptor for the length of its load and resets it
            /// to null afterwards.
            /// </summary>
            public LoadingContext(string myDomainId, IParametersManagerPort myParameterManagerPort, DataTypeFactoriesManager myDataTypeFactoriesManager)
            {
                domainId = myDomainId;
                parametersManagerPort = myParameterManagerPort;
                dataTypeFactoriesManager = myDataTypeFactoriesManager;
            }

            public string DomainId
            {
                get { return domainId; }
            }

            public IParametersManagerPort ParameterManagerPort
            {
                get { return parametersManagerPort; }
            }

            public ModelDescriptor ModelDescriptor
            {
                get { return modelDescriptor; }
                set { modelDescriptor = value; }
            }

            public ConfigurationDescriptor ConfigurationDescriptor
            {
                get { return configurationDescriptor; }
                set { configurationDescriptor = value; }
            }

            public GroupDescriptor GroupDescriptor
            {
                get { return groupDescriptor; }
                set { groupDescriptor = value; }
            }

            public ParameterDescriptor ParameterDescriptor
            {
                get { return parameterDescriptor; }
                set { parameterDescriptor = value; }
            }

            public AttributeDescriptor AttributeDescriptor
            {
                get { return attributeDescriptor; }
                set { attributeDescriptor = value; }
            }

            public DataTypeFactoriesManager DataTypeFactoriesManager
            {
                get { return dataTypeFactoriesManager; }
            }
        }

        /// <summary>
        /// Interface for the loading context.
        /// </summary>
		public interface ILoadingContext
        {
            string DomainId { get; }
            IParametersManagerPort ParameterManagerPort { get; }
            ModelDescriptor ModelDescriptor { get; set; }
            ConfigurationDescriptor ConfigurationDescriptor { get; set; }
            GroupDescriptor GroupDescriptor { get; set; }
            ParameterDescriptor ParameterDescriptor { get; set; }
            AttributeDescriptor AttributeDescriptor { get; set; }
            DataTypeFactoriesManager DataTypeFactoriesManager { get; }
        }

        #endregion Public classes/interfaces

        #region Constructors

        /// <summary>
        /// Constructs a loader.
        /// </summary>
        protected Loader(string myName, ILoadingContext myLoadingContext)
        {
            // lockObject is created by its field initializer, which runs before this constructor
            // body, so the lock target is never null here.
            lock (lockObject)
            {
                loaderName = myName;
                loadingContext = myLoadingContext;
            }
        }

        #endregion Constructors

        #region Protected and private properties

        /// <summary>
        /// Gets the loading context.
        /// </summary>
        protected ILoadingContext Context
        {
            get { return loadingContext; }
        }

        protected string LoaderXmlNodeName
        {
            get { return loaderXmlNodeName; }
            set { loaderXmlNodeName = value; }
        }

        protected string ItemXmlAttributeName
        {
            get { return itemXmlAttributeName; }
            set { itemXmlAttributeName = value; }
        }

        #endregion Protected and private properties

        #region Public properties

        /// <summary>
        /// Get the name of this loader.
        /// </summary>
        public virtual string Name
        {
            get
            {
                lock (lockObject)
                {
                    return loaderName;
                }
            }
        }

        /// <summary>
        /// Write-only; the value is read only inside CanLoad.
        /// </summary>
        protected bool HandleXmlDeclarationType
        {
            set { handleXmlDeclarationType = value; }
        }

        #endregion Public properties

        #region Protected methods

        /// <summary>
        /// Register a loader in the list of registered loaders.
        /// If the loader is not already contained in the list.
        /// </summary>
        /// <param name="loader">The loader to register</param>
        protected void RegisterLoader(Loader loader)
        {
            // Contains uses the default equality of Loader, so the same instance registered twice
            // is stored once.
            if (loader != null && !registeredLoaders.Contains(loader))
            {
                registeredLoaders.Add(loader);
            }
        }

        /// <summary>
        /// Return the corresponding registered loader for the when can load calls on the xml reader.
        /// </summary>
        /// <param name="xmlReader">The xml reader.</param>
        /// <returns>The specific registered loader or null, if not found.</returns>
        protected Loader FindMatchingRegisteredLoader(XmlReader xmlReader)
        {
            // A linear search that returns the first child whose CanLoad is true; a null reader or
            // no match gives null. No lock is taken here.
            Loader matchingLoader = null;
            if (xmlReader != null)
            {
                var count = registeredLoaders.Count;
                for (int i = 0; i < count; ++i)
                {
                    var loader = registeredLoaders[i];
                    if (loader.CanLoad(xmlReader))
                    {
                        matchingLoader = loader;
                        break;
                    }
                }
            }
            return matchingLoader;
        }

        #endregion Protected methods

        #region Public methods
        /// <summary>
        /// Determine if the loader can load a specific node.
        /// </summary>
        /// <param name="xmlReader">The xml reader.</param>
        /// <returns>True if it can load the node, false otherwise.</returns>
        public virtual bool CanLoad(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                bool canLoad = false;
                // The node type must be Element (or XmlDeclaration when enabled), and the name
                // comparison is ordinal and case-sensitive. Example: with "Groups" configured,
                // <Groups> matches, while <groups> and the end tag </Groups> do not.
                if (xmlReader != null && !string.IsNullOrEmpty(loaderXmlNodeName))
                {
                    if (xmlReader.NodeType == XmlNodeType.Element
                            || (xmlReader.NodeType == XmlNodeType.XmlDeclaration && handleXmlDeclarationType))
                    {
                        if (xmlReader.Name.Equals(loaderXmlNodeName))
                        {
                            canLoad = true;
                        }
                    }
                }
                return canLoad;
            }
        }

        /// <summary>
        /// Reads the value of the specified attribute.
        /// </summary>
        /// <param name="attributeName">The name of the attribute.</param>
        /// <param name="xmlReader">The xml reader.</param>
        /// <returns>The value of the specified attribute.</returns>
        protected string ReadAttributeValue(string attributeName, XmlReader xmlReader)
        {
            string result = null;
            // The attribute is read only when this loader accepts the current node; otherwise the
            // result is null. The XmlReader indexer also returns null when the attribute is
            // absent.
            if(attributeName != null && xmlReader != null && !string.IsNullOrEmpty(attributeName) && CanLoad(xmlReader))
            {
                result = xmlReader[attributeName];
            }
            return result;
        }

        /// <summary>
        /// Reads the identifier.
        /// </summary>
        /// <param name="xmlReader">The xml reader.</param>
        public virtual string ReadItemId(XmlReader xmlReader)
        {
            // Uses the attribute name set by the subclass. Example: ModelLoader sets "id", so on
            // <Model id="M1"> this returns "M1", and on <Model> it returns null.
            lock (lockObject)
            {
                return ReadAttributeValue(itemXmlAttributeName, xmlReader);
            }
        }

        #endregion Public method
    }
}
