using System;
using ParametersManager.Valorizations.Files;
using ParametersManager.Valorizations.Model ;

using Tools;

using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;

namespace ParametersManager.Descriptors.Loaders.File
{
    ///
    /// Description of a parameter attribute.
    ///
    internal sealed class AttributeDescription : ReferenceDescription
    {
        #region "Fields"
        ///
        /// The path of the attribute in the application.
        ///
        private string fullPath;
        #endregion "Fields"
        
        #region "Properties"
        #endregion "Properties"
        
        #region "Constructors"
        ///
        ///  Builds a parameter attribute description.
        ///
        /// The full path of the attribute in the application.
        ///
        public AttributeDescription (string attributePath)
        {
            lock (lockObject)
            {
                fullPath        = attributePath ;
            }
        }
        #endregion "Constructors"
        
        #region "Methods"
        ///
        /// Builds a valorized attribute.
        ///
        /// The model containing the instance of this file descriptor.
        ///
        /// The valorized attribute or null if there is no attribute at this full path in the application.
        ///
        public override System.Collections.Generic.IEnumerable<FileContentElement> CreateNew(IModel model)
        {
            lock (lockObject)
            {
                // Recovery the concrete Attribute.
                IAttribute att = (IAttribute) model.GetChild(fullPath) ;
                
                FileContentElement elem = new FileContentElement(att, null, null);
                return new System.Collections.Generic.List<FileContentElement>{elem};
                
            }
        }
        #endregion "Methods"
        
    } // AttributeDescription
} // Loaders
