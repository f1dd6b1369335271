using System.Collections.Generic;
using ParametersManager.Valorizations;

using ParametersManager.Descriptors.Attributes;
using ParametersManager.Descriptors.Loaders.File;

namespace ParametersManager.Descriptors.File
{
    ///
    /// Description of a file.
    /// A file is a wrapper around several attribute, configuration and group parameters to load.
    ///
    internal sealed class FileDescriptor : AttributeSetDescriptor, IFileDescriptor
    {
        #region "Fields"
        ///
        /// The file version.
        ///
        private string version ;

        ///
        /// Different reference to a file's components.
        ///
        private IEnumerable<ReferenceDescription> contentDescription;

        #endregion "Fields"
        
        #region "Constructors"
        ///
        /// Builds a file descriptor.
        ///
        /// The file identifier.
        /// The file version.
        /// References of the components referenced by this file, as a collection of ReferenceDescription.
        ///
        public FileDescriptor(string id, string version, IEnumerable<ReferenceDescription> contentDescription) : base(id, null)
        {
            lock (this)
            {
                this.version = version;
                this.contentDescription = contentDescription;
            }
        }
        #endregion "Constructors"

       

        #region "Methods"
        ///
        /// Get the references to all the components of the file.
        ///
        /// the references to the file's components
        ///
        public IEnumerable<ReferenceDescription> GetContent()
        {
            lock (this)
            {
                return contentDescription;
            }
        }

        ///
        /// Get the name of the file
        ///
        ///
        public string GetName()
        {
            lock (this)
            {
                return Id;
            }
        }

        ///
        /// Get the version of the file
        ///
        /// 
        public string GetVersion()
        {
            lock (this)
            {
                return version;
            }
        }

        #endregion "Methods"




    } // FileDescriptor
}
