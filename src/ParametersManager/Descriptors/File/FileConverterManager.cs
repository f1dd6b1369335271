using System.Text;
using System.Xml;

using ArchitectureLayer.Architecture;

using Tools;
using Tools.Collection;
using Tools.Reflection;
using Tools.Xml;

using ParametersManager.Valorizations.Files;

namespace ParametersManager.Descriptors.File
{
    ///
    /// A manager of file structure that read and creates all the file converters defined in the contained xml.
    ///
    public class FileConverterManager
    {
        #region "Constants"
        #endregion "Constants"

        #region "Fields"
        /// File encoders by file name and file version.
        private readonly DoubleDictionnary<string, string, FileEncoder> fileEncoders;

        /// Lock object for thread safe.
        /// 
        protected object lockObject = new object();
        #endregion "Fields"

        #region "Constructors"

        ///
        /// Builds a new File converter manager.
        ///
        public FileConverterManager()
        {
            lock (lockObject)
            {
                fileEncoders = new DoubleDictionnary<string, string, FileEncoder>();
            }
        }
        #endregion "Constructors"

        #region "Methods"
        
         ///
        /// Initializes the file converter manager by reading the file encoders configuration file.
        ///
        ///
        /// Path of the file encoders configuration file.
        ///
        public void Initialize(string fileEncodersConfig, IKernel kernel)
        {
            lock (lockObject)
            {
                XmlReader fileEncoderReader = Reading.CreateXmlReaderFromFile(fileEncodersConfig, true, true, new string[0]);
                string fileName, fileVersion, fileEncoderPath;
                FileEncoder fileEncoder = null;
               
                while (fileEncoderReader.Read())
                {
                    if (fileEncoderReader.IsStartElement("Encoder"))
                    {
                        fileName = fileEncoderReader.GetAttribute("fileName");
                        fileVersion = fileEncoderReader.GetAttribute("fileVersion");
                        fileEncoderPath = fileEncoderReader.GetAttribute("path");
                        fileEncoderPath = kernel.GetFullAbsoluteBinPath(fileEncoderPath);
                        fileEncoder = (FileEncoder) Load.InstanciateByReflectionFromAbstract(fileEncoderPath, typeof (FileEncoder));
                        fileEncoder.Kernel = kernel;
                        fileEncoders.Add(fileName, fileVersion, fileEncoder);
                   }
                }
            } 
        }
        ///
        /// Get encoder by its id 
        ///
        /// file name
        /// file version
        /// if exists an encoder, null else
        /// 
        public FileEncoder GetEncoder(string fileName, string fileVersion)
        {
            lock (lockObject)
            {
                if (fileEncoders.ContainsKeys(fileName, fileVersion))
                {
                    return fileEncoders[fileName, fileVersion];
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion "Methods"
        
    } // FileConverterManager
    
} // ParametersManager.Descriptors.File
