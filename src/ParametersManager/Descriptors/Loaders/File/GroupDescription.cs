using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Files;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;

namespace ParametersManager.Descriptors.Loaders.File
{
    ///
    /// Description of a group of parameters.
    ///
    internal sealed class GroupDescription : ReferenceDescription
    {
        #region "Fields"
        ///
        /// The full path of the group in the application.
        ///
        private string fullPath;
        #endregion "Fields"
        
        #region "Properties"
        #endregion "Properties"
        
        #region "Constructors"
        ///
        ///  Builds a group description.
        ///
        public GroupDescription(string groupPath)
        {
            lock (lockObject)
            {
                fullPath            = groupPath ;
            }
        }
        #endregion "Constructors"
        
        #region "Methods"
        ///
        ///  Builds the content elements of all the parameters in the group.
        ///
        /// The instance of the model containing the group.
        ///
        public override System.Collections.Generic.IEnumerable<FileContentElement> CreateNew(IModel model)
        {
            lock (lockObject)
            {
                // Recovery the concrete Group.
                IElement elem = model.GetChild(fullPath) ;
                System.Collections.Generic.List<FileContentElement> content = new System.Collections.Generic.List<FileContentElement>() ;
                IGroup grp = (IGroup) elem ;
                FileContentElement contentElement = null;
                foreach (IParameter param in grp.GetParameters())
                {

                    contentElement = new FileContentElement(param.GetAttribute("Value"), grp, null);
                    content.Add(contentElement);
                }
                // Returns the content elements of the group.
                return content ;
            }
        }
        #endregion "Methods"
        
    } // GroupDescription
} // Loaders
