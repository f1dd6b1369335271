/*
 * Binds ConfigurationBaseLoader's configuration loading to XML elements named "Configuration",
 * under the loader name "Configuration" that ConfigurationsLoader compares against to tell regular
 * configurations from templates.
 */
using ParametersManager.Descriptors.Configurations;
using ParametersManager.Descriptors.DataTypes;
using System;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Load a configuration.
    /// </summary>
    internal sealed class ConfigurationLoader : ConfigurationBaseLoader
    {
        #region Public Constants

        public const string _LOADER_NAME = "Configuration";

        #endregion Public Constants

        #region Private Constants

        private const string _XML_CONFIGURATION_NODE_NAME = "Configuration";

        #endregion Private Constants

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="myLoadingContext"/> is null.</exception>
        public ConfigurationLoader(ILoadingContext myLoadingContext)
            : base(_LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                // Sets the node name this loader matches; the id attribute name comes from the
                // base constructor.
                LoaderXmlNodeName = _XML_CONFIGURATION_NODE_NAME;
            }
        }

        #endregion Constructors
    }
}
