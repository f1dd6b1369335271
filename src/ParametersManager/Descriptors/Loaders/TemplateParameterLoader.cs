
using ParametersManager.Valorizations;


namespace ParametersManager.Descriptors.Loaders
{
    ///
    /// Handle all the loaders for some elements contained in the Descriptions xml configuration file.
    ///
    internal sealed class TemplateParameterLoader : ParameterBaseLoader
    {
        public const string _LOADER_NAME        = "TemplateParameter";

        private const string _XML_PARAMETER_NODE_NAME   = "Template";

        public TemplateParameterLoader(ILoadingContext myLoadingContext)
            : base(_LOADER_NAME, myLoadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName   = _XML_PARAMETER_NODE_NAME;
            }
        }
        
    } // TemplateParameterLoader
    
} // ParametersManager.Descriptors.Loaders
