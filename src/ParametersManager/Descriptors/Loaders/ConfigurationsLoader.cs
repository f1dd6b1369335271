/*
 * Walks the children of a Configurations element and turns each Configuration or
 * TemplateConfiguration child into a ConfigurationDescriptor in the model. LoadConfigurations
 * checks the node, then LoadConfigurationsDatas reads each matching child's id and looks for an
 * existing descriptor. It then passes a subtree reader to ConfigurationLoader or
 * TemplateConfigurationLoader. A descriptor already in the model is filled in place; otherwise the
 * loader's result is added to the model.
 */
using ParametersManager.Descriptors.Configurations;
using ParametersManager.Descriptors.DataTypes;
using System;
using System.Xml;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Load configurations.
    /// </summary>
    internal sealed class ConfigurationsLoader : Loader
    {
        #region Public Constants

        public const string _LOADER_NAME = "Configurations";

        #endregion Public Constants

        #region Private constants

        private const string _XML_CONFIGURATIONS_NODE_NAME = "Configurations";

        #endregion Private constants

        #region Private Fields

        /// <summary>
        /// Child loaders matched by name during the scan and then used for the actual load; both
        /// are registered in the constructor.
        /// </summary>
        private readonly ConfigurationLoader configurationLoader;
        private readonly TemplateConfigurationLoader templateConfigurationLoader;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="myLoadingContext"/> is null.</exception>
        public ConfigurationsLoader(ILoadingContext myLoadingContext) : base(_LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = _XML_CONFIGURATIONS_NODE_NAME;

                // The configuration  loaders
                configurationLoader = new ConfigurationLoader(myLoadingContext);
                templateConfigurationLoader = new TemplateConfigurationLoader(myLoadingContext);

                RegisterLoader(configurationLoader);
                RegisterLoader(templateConfigurationLoader);
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Load configurations.
        /// </summary>
        /// <param name="xmlReader">the xml reader to use. Can't be closed.</param>
        /// <exception cref="InvalidOperationException"><paramref name="xmlReader"/> is closed.</exception>
        public void LoadConfigurations(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                // A null reader or a node CanLoad rejects does nothing.
                if (xmlReader != null && CanLoad(xmlReader))
                {
                    LoadConfigurationsDatas(xmlReader);
                }
            }
        }

        #endregion Public Methods

        /// <summary>
        /// Reads until the reader ends; matched children are read through subtree readers, so a
        /// configuration's inner elements are not seen by this loop.
        /// </summary>
        private void LoadConfigurationsDatas(XmlReader xmlReader)
        {
            // Now read child nodes
            while (xmlReader.Read())
            {
                Loader matchingLoader = FindMatchingRegisteredLoader(xmlReader);

                if (matchingLoader != null)
                {
                    bool addToModel = true;
                    // To ease reading, store the name
                    string loaderName = matchingLoader.Name;

                    // Templates are recognised by the literal loader name "TemplateConfiguration".
                    if (loaderName != null && (loaderName == ConfigurationLoader._LOADER_NAME ||
                        loaderName == "TemplateConfiguration"))
                    {
                        // Is the current configuration a template?
                        bool isTemplate = loaderName.Equals("TemplateConfiguration");
                        // The id comes from the matching child loader. A missing or empty id skips
                        // the child, and the loop then continues into its inner nodes.
                        string itemId = matchingLoader.ReadItemId(xmlReader);

                        if (itemId != null && !string.IsNullOrEmpty(itemId))
                        {
                            // Does the config already exist? 
                            // Two case: configuration file load => Yes, model => No.
                            ConfigurationDescriptor configurationDescriptor;

                            if (!isTemplate)
                            {
                                // The cast expects GetConfigurationDescriptor to return a
                                // ConfigurationDescriptor; templates are looked up through a
                                // separate model method.
                                configurationDescriptor =
                                    (ConfigurationDescriptor)Context.ModelDescriptor.GetConfigurationDescriptor(itemId);
                            }
                            else
                            {
                                configurationDescriptor =
                                    Context.ModelDescriptor.GetTemplateConfigurationDescriptor(itemId);
                            }

                            // If it does exist, then keep the descriptor and say that there is no need
                            // to add it to the model
                            if (configurationDescriptor != null)
                            {
                                // An existing descriptor is filled in place and not added again.
                                addToModel = false;
                            }

                            // Create a subtree for the configuration
                            XmlReader attributeXmlReader = xmlReader
                                .ReadSubtree();

                            // Move to the configuration node
                            bool subtreeContainsElements = attributeXmlReader.Read();

                            // The subtree's first Read lands on the configuration element itself,
                            // the node LoadConfiguration checks. Closing it later moves the outer
                            // reader to the element's end tag, so the scan resumes after this
                            // configuration.
                            if (subtreeContainsElements)
                            {
                                if (!isTemplate)
                                {
                                    // The result replaces the looked-up value, so a newly created
                                    // descriptor is what gets added below.
                                    configurationDescriptor = configurationLoader.LoadConfiguration(
                                        configurationDescriptor, attributeXmlReader);
                                }
                                else
                                {
                                    configurationDescriptor = templateConfigurationLoader.LoadConfiguration(
                                        configurationDescriptor, attributeXmlReader);
                                }
                            }

                            // Release
                            attributeXmlReader.Close();

                            // If the configuration must be added to the model
                            if (addToModel)
                            {
                                // Regular and template configurations are added through separate
                                // model methods.
                                if (!isTemplate)
                                {
                                    Context.ModelDescriptor.AddConfigurationDescriptor(configurationDescriptor);
                                }
                                else
                                {
                                    Context.ModelDescriptor.AddTemplateConfigurationDescriptor(configurationDescriptor);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
