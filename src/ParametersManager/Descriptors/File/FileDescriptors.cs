using System.Collections.Generic;

namespace ParametersManager.Descriptors.File
{
    ///
    /// List to contain several file descriptors per file IDs and possible file versions.
    ///
    internal sealed class FileDescriptors : List<IFileDescriptor>
    {
        #region "Fields"
        #endregion "Fields"

        #region "Constructors"
        ///
        /// Builds an empty list of file descriptors.
        ///
        public FileDescriptors()
        {
        }
        #endregion "Constructors"

    } // FileDescriptors
}
