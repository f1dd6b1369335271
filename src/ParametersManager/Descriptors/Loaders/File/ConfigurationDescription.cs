using ParametersManager.Valorizations.Files;
using ParametersManager.Valorizations.Model ;

using Tools;

using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Descriptors.Loaders.File
{
    ///
    /// Description of a configuration of parameters.
    ///
    internal sealed class ConfigurationDescription : ReferenceDescription
    {
        #region "Fields"
        ///
        /// The full path of the configuration in the application.
        ///
        private string fullPath;
        #endregion "Fields"
        
        #region "Constructors"
        ///
        ///  Builds a configuration description.
        ///
        /// The path of the configuration in the application.
        public ConfigurationDescription (string configPath)
        {
            lock (lockObject)
            {
                fullPath        = configPath ;
            }
        }
        #endregion "Constructors"
        
        #region "Methods"
        ///
        ///  Builds the content elements of all the parameters in the configuration.
        ///
        /// The instance of the model containing the configuration.
        ///
        public override System.Collections.Generic.IEnumerable<FileContentElement> CreateNew(IModel model)
        {
            lock (lockObject)
            {
                // Recovery the concrete Configuration.
                IElement elem = model.GetChild(fullPath) ;
                System.Collections.Generic.List<FileContentElement> content = new System.Collections.Generic.List<FileContentElement>() ;
                IConfiguration conf = (IConfiguration) elem ;
                FileContentElement fileElement = null;
                foreach (IParameter param in conf.GetParameters())
                {
                    fileElement = new FileContentElement(param.GetAttribute("Value"), null, conf);
                    content.Add(fileElement);
                }
                // Returns the content elements of the configuration.
                return content ;
            }
        }
        #endregion "Methods"
        
    } // ConfigurationDescription
} // Loaders
