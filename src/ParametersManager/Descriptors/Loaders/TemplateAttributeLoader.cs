using System;

namespace ParametersManager.Descriptors.Loaders
{
    /// <summary>
    /// Represents the Template xml node structure.
    /// </summary>
    internal sealed class TemplateAttributeLoader : AttributeBaseLoader
    {
        // Constants
        /// <summary>
        /// Template attribute loader name.
        /// </summary>
        public new const String _LOADER_NAME = "TemplateAttribute";
        /// <summary>
        /// Attribute xml node.
        /// </summary>
        private const string _XML_ATTRIBUTE_NODE_NAME = "Template";

        // Methods
        /// <summary>
        /// Creates a new template attribute loader.
        /// </summary>
        /// <param name="myLoadingContext">Loading context.</param>
        public TemplateAttributeLoader(Loader.ILoadingContext myLoadingContext)
            : base(TemplateAttributeLoader._LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName = TemplateAttributeLoader._XML_ATTRIBUTE_NODE_NAME;
            }
        }
    }
}
