
using ParametersManager.Valorizations;


namespace ParametersManager.Descriptors.Loaders
{
    ///
    /// Handle all the loaders for some elements contained in the Descriptions xml configuration file.
    ///
    internal sealed class TemplateGroupLoader : GroupBaseLoader
    {
        public const string _LOADER_NAME        = "TemplateGroup";

        private const string _XML_GROUP_NODE_NAME   = "Template";

        public TemplateGroupLoader(ILoadingContext myLoadingContext)
            : base(_LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName   = _XML_GROUP_NODE_NAME;
            }
        }
        
    } // TemplateGroupLoader
    
} // ParametersManager.Descriptors.Loaders
