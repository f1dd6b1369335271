using System.Collections;
using System.Collections.Generic;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Files;

using ParametersManager.Descriptors;
using ParametersManager.Descriptors.Loaders;
using ParametersManager.Valorizations.Model;

namespace ParametersManager.Descriptors.Loaders.File
{
    ///
    /// Base description of a component referenced by a file.
    /// 
    public abstract class ReferenceDescription
    {
        #region "Fields"
        protected object lockObject = new object();
        #endregion "Fields"
        
        #region "Properties"
        #endregion "Properties"
        
        #region "Constructors"
        #endregion "Constructors"
        
        #region "Methods"
        ///
        /// Builds the content elements of the referenced component.
        ///
        /// The model containing the instance of this file descriptor.
        ///
        /// The new content elements.
        ///
        public abstract System.Collections.Generic.IEnumerable<FileContentElement> CreateNew(IModel model) ;
        #endregion "Methods"
        
    } // ReferenceDescription
} // Loaders
