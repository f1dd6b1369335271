using System.IO;
using System.Xml;

using Tools;
using Tools.Xml;


using ParametersManager.Descriptors;
using ParametersManager.Descriptors.Loaders;
using ParametersManager.Descriptors.File;

namespace ParametersManager.Descriptors.Loaders.File
{
    ///
    /// Loader of the files element.
    ///
    internal sealed class FilesLoader : Loader
    {
        #region "Constants"
        public const string _LOADER_NAME        = "Files" ;
        #endregion "Constants"

        private const string ROOT_ELEMENT = "Files";
        private FileLoader fileLoader;
        
        #region "Constructors"
        ///
        /// Builds a files loader with the specified loading strategy.
        ///
        /// Defines how to load the rules.
        ///
        public FilesLoader(ILoadingContext loadingContext)
            : base(_LOADER_NAME, loadingContext)
        {
            lock (lockObject)
            {
                LoaderXmlNodeName               = ROOT_ELEMENT;
            }
        }
        #endregion "Constructors"

        #region "Methods"
        ///
        /// Load the content of files in an xml element.
        ///
        /// Reader on the xml content describing the files.
        ///
        public void LoadFiles(XmlReader filesReader)
        {
            
            lock (lockObject)
            {
                // Get the Files element.
                if (filesReader.Name != ROOT_ELEMENT)
                    filesReader.ReadToFollowing(ROOT_ELEMENT);
                
                while (filesReader.ReadToFollowing("File"))
                {
                   fileLoader = new FileLoader(Context);
                   FileDescriptor fileDescr = fileLoader.LoadDescription(filesReader.ReadSubtree());
                    Context.ModelDescriptor.AddFileDescriptor(fileDescr);
                    
                }
            }
        }
        #endregion "Methods"
        
    } // FilesLoader
} // Loaders
