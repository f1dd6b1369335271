using System;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Represents the configuration template xml node structure.
    /// </summary>
    internal sealed class TemplateConfigurationLoader : ConfigurationBaseLoader
    {
        // Constants
        /// <summary>
        /// Template configuration loader name.
        /// </summary>
        public new const String _LOADER_NAME = "TemplateConfiguration";
        /// <summary>
        /// Template configuration xml node.
        /// </summary>
        private const string _XML_CONFIGURATION_NODE_NAME = "Template";

        // Methods
        /// <summary>
        /// Creates a new template configuration loader.
        /// </summary>
        /// <param name="myLoadingContext">Loading context.</param>
        public TemplateConfigurationLoader(Loader.ILoadingContext myLoadingContext)
            : base(TemplateConfigurationLoader._LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = TemplateConfigurationLoader._XML_CONFIGURATION_NODE_NAME;
            }
        }
    }
}
