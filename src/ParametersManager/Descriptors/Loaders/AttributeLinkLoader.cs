using System;
using System.Xml;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Load an attribute link.
    /// </summary>
    internal sealed class AttributeLinkLoader : Loader
    {
        #region Public Constants

        public const string _LOADER_NAME = "AttributeLink";

        #endregion Public Constants

        #region Private Constants

        private const string _XML_ATTRIBUTE_LOCALID_ATTRIBUTE_NAME = "localId";
        private const string _XML_ATTRIBUTE_PATH_ATTRIBUTE_NAME = "path";
        private const string _XML_ATTRIBUTE_NODE_NAME = "LinkToAttribute";

        #endregion Private Constants

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="myLoadingContext"/> is null.</exception>
        public AttributeLinkLoader(ILoadingContext myLoadingContext) : base(_LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                ItemXmlAttributeName = _XML_ATTRIBUTE_LOCALID_ATTRIBUTE_NAME;
                LoaderXmlNodeName = _XML_ATTRIBUTE_NODE_NAME;
            }
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Read path from current position and return it.
        /// </summary>
        /// <param name="xmlReader">the xml reader to use. Can't be null and can't be closed.</param>
        /// <returns>the read value (can be null).</returns>
        /// <exception cref="ArgumentNullException"><paramref name="xmlReader"/> is null.</exception>
        /// <exception cref="InvalidOperationException"><paramref name="xmlReader"/> is closed.</exception>
        public string ReadPath(XmlReader xmlReader)
        {
            lock (lockObject)
            {
                return ReadAttributeValue(_XML_ATTRIBUTE_PATH_ATTRIBUTE_NAME, xmlReader);
            }
        }

        #endregion Public Methods
    }
}
