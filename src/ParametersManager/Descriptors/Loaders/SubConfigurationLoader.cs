using System;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Represents the subConfiguration xml node structure.
    /// </summary>
    internal sealed class SubConfigurationLoader : Loader
    {
        // Constants
        /// <summary>
        /// Subconfiguration reference loader name.
        /// </summary>
        public const String _LOADER_NAME = "SubConfiguration";
        /// <summary>
        /// Configuration identifier attribute name for the subConfiguration xml node.
        /// </summary>
        private const String _XML_SUB_CONFIGURATION_ID_ATTRIBUTE_NAME = "configurationId";
        /// <summary>
        /// Subconfiguration xml node.
        /// </summary>
        private const string _XML_SUB_CONFIGURATION_NODE_NAME = "SubConfiguration";

        // Methods
        /// <summary>
        /// Creates a new subconfiguration loader.
        /// </summary>
        /// <param name="myLoadingContext">Loading context.</param>
        public SubConfigurationLoader(Loader.ILoadingContext myLoadingContext)
            : base(SubConfigurationLoader._LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = SubConfigurationLoader._XML_SUB_CONFIGURATION_NODE_NAME;
                ItemXmlAttributeName = SubConfigurationLoader._XML_SUB_CONFIGURATION_ID_ATTRIBUTE_NAME;
            }
        }
    }
}
