/*
 * Binds AttributeBaseLoader's attribute loading to elements named "Attribute", under the loader
 * name "Attribute" that AttributesLoader compares against.
 */
using ParametersManager.Descriptors.DataTypes;
using System;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Load an attribute.
    /// </summary>
    internal sealed class AttributeLoader : AttributeBaseLoader
    {
        #region Public Constants

        public const string _LOADER_NAME = "Attribute";

        #endregion Public Constants

        #region Private constants

        private const string _XML_ATTRIBUTE_NODE_NAME = "Attribute";

        #endregion Private constants

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="myLoadingContext"/> is null.</exception>
        public AttributeLoader(ILoadingContext myLoadingContext) : base(_LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                // Sets the node name this loader matches; the base constructor has already set the
                // item id attribute name to "id".
                LoaderXmlNodeName = _XML_ATTRIBUTE_NODE_NAME;
            }
        }

        #endregion Constructors
    }
}
