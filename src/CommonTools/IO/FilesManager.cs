using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Xml.Schema;
using Ionic.Zip;
using System.IO.Compression;
using System.IO.IsolatedStorage;
using System.Reflection;
using CommonTools.Application;

namespace CommonTools.IO
{
    /// <summary>
    /// Implements IFilesManager and provides methods to
    /// get <see cref="XmlDocument"/>, <see cref="XmlReaderSettings"/> and stream
    /// from data path.
    /// the structure of data is the following
    /// - Vendor_Name\\Zigbee\\Version
    ///     - Bin : nothing in the moment
    ///     - Data : all the data (xml files,images, dll ...)
    ///     - Temp : directory for temp files.
    /// </summary>
    [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "zippedFile")]
    public class FilesManager : IFilesManager
    {       
        /// <summary>
        /// size of a zero length string
        /// </summary>
        private const int _iStringZeroLentgh = 0;

        /// <summary>
        /// no item in a list
        /// </summary>
        private const int _iNoitem = 0;

        /// <summary>
        /// app data key
        /// </summary>
        private const string _APP_DATA_KEY = "Data";

        /// <summary>
        /// vendor name
        /// </summary>
        private const string _DEFAULT_VENDOR_NAME = "Zallanex Electric";

        /// <summary>
        /// app bin key; relative to <see cref="CommonTools.Application.ApplicationInformation"/> class
        /// </summary>
        private const string _APP_BIN_KEY = "Bin";

        /// <summary>
        /// app temp key; relative to <see cref="CommonTools.Application.ApplicationInformation"/> class
        /// </summary>
        private const string _APP_TEMP_KEY = "Temp";

        /// <summary>
        /// bitmaps folder path
        /// </summary>
        private const string _BITMAPS_FOLDER_PATH = "Bitmaps";

        /// <summary>
        /// A dictionary which key is the guid of the block containing temp files and value is
        /// a list of absolute path of temp file
        /// </summary>
        private Dictionary<string, List<string>> TempFile;

        /// <summary>
        /// A dictionary which key is the guid of the block containing file or folder used by the block
        /// and value is the absolute path of file or folder.
        /// for example : key=element index value=element.xst
        /// </summary>
        private Dictionary<string, string> BrickPathInfo;

        /// <summary>
        /// is temp folder creator
        /// </summary>
        private bool bTempFoldersCreator = false;

        /// <summary>
        /// data folder absolute path
        /// </summary>
        private string dataFolderAbsolutePath;

        /// <summary>
        /// bin folder absolute path
        /// </summary>
        private string binFolderAbsolutePath;

        /// <summary>
        /// file temp folder abloute path
        /// </summary>
        private string fileTempFolderAbsolutePath;

        /// <summary>
        /// bitmaps folder absolute path
        /// </summary>
        private string bitmapsFolderAbsolutePath;

        /// <summary>
        /// is the data fodler zipped
        /// </summary>
        private bool dataFolderZipped = false;

        /// <summary>
        /// home data file name
        /// </summary>
        private string zipfolderName = string.Empty;

        /// <summary>
        /// data folder protection status
        /// </summary>
        private bool dataFolderProtected = false;

        /// <summary>
        /// password of the data folder
        /// </summary>
        private string password = string.Empty;

        /// <summary>
        /// zip file
        /// </summary>
        private Ionic.Zip.ZipFile _zippedFile;

        /// <summary>
        /// Gets the data folder absolute path
        /// </summary>
        public string DataFolderAbsolutePath
        {
            get { return dataFolderAbsolutePath; }
        }

        /// <summary>
        /// Gets the bin folder absolute path
        /// </summary>
        public string BinFolderAbsolutePath
        {
            get { return binFolderAbsolutePath; }
        }

        /// <summary>
        /// Gets the absolute path of the bitmaps folder
        /// </summary>
        public string BitmapsFolderAbsolutePath
        {
            get { return bitmapsFolderAbsolutePath; }
        }

        /// <summary>
        /// Gets if the data folder is zipped
        /// </summary>
        public bool DataFolderZipped
        {
            get { return dataFolderZipped; }
        }

        /// <summary>
        /// Gets the Zip File
        /// </summary>
        private Ionic.Zip.ZipFile zippedFile
        {
            get
            {
                if (_zippedFile == null)
                {
                    _zippedFile = new Ionic.Zip.ZipFile(Path.Combine(dataFolderAbsolutePath, zipfolderName));
                    if (dataFolderProtected && !string.IsNullOrEmpty(password))
                    {
                        _zippedFile.Password = password;
                    }
                }
                return _zippedFile;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilesManager"/> class
        /// </summary>
        /// <param name="appId">applciation ID</param>
        public FilesManager(string appId)
        {
            dataFolderAbsolutePath = CommonTools.Application.ApplicationInformation.GetAppInformation(_DEFAULT_VENDOR_NAME,
                                                                                                 appId,
                                                                                                 _APP_DATA_KEY);
            fileTempFolderAbsolutePath = CommonTools.Application.ApplicationInformation.GetAppInformation(_DEFAULT_VENDOR_NAME,
                                                                                                         appId,
                                                                                                         _APP_TEMP_KEY);
            Initialize(appId);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FilesManager"/> class
        /// </summary>
        /// <param name="appId">application ID</param>
        /// <param name="archiveFileList">archive file list</param>
        public FilesManager(string appId, object[] archiveFileList)
        {
            Initialize(appId);


            int nArchivedListParameteLenght = 4;
            //first element is always archived folder status; second is the name of arhive; third is protection status; fouth is password.
            if (archiveFileList != null && archiveFileList.Length >= nArchivedListParameteLenght)
            {
                if (archiveFileList[0] is bool && archiveFileList[1] != null && archiveFileList[2] is bool && archiveFileList[3] != null)
                {
                    dataFolderZipped = (bool)archiveFileList[0];
                    zipfolderName = archiveFileList[1] as string;
                    dataFolderProtected = (bool)archiveFileList[2];

                    password = archiveFileList[3] as string;
                }
            }

            dataFolderAbsolutePath = CommonTools.Application.ApplicationInformation.GetAppInformation(_DEFAULT_VENDOR_NAME,
                                                                                                    appId,
                                                                                                    _APP_DATA_KEY);
            fileTempFolderAbsolutePath = CommonTools.Application.ApplicationInformation.GetAppInformation(_DEFAULT_VENDOR_NAME,
                                                                                                         appId,
                                                                                                         _APP_TEMP_KEY);
            _zippedFile = new Ionic.Zip.ZipFile(Path.Combine(dataFolderAbsolutePath, zipfolderName));
            if (dataFolderProtected && !string.IsNullOrEmpty(password))
            {
                _zippedFile.Password = password;
            }
        }

        /// <summary>
        /// Initializes collections
        /// </summary>
        /// <param name="appId">application Id</param>
        private void Initialize(string appId)
        {
            BrickPathInfo = new Dictionary<string, string>();
            TempFile = new Dictionary<string, List<string>>();

            binFolderAbsolutePath = CommonTools.Application.ApplicationInformation.GetAppInformation(_DEFAULT_VENDOR_NAME,
                                                                                                   appId,
                                                                                                   _APP_BIN_KEY);
            bitmapsFolderAbsolutePath = Path.Combine(binFolderAbsolutePath,
                                                   _BITMAPS_FOLDER_PATH);
        }


        /// <summary>
        /// Uncompress the zip file
        /// </summary>
        /// <param name="archiveFileList">list of archived files</param>
        private void Unarchive(string[] archiveFileList)
        {
            for (int i = 0; i < archiveFileList.Length; i++)
            {
                ArchiveManager.Unarchive(Path.Combine(binFolderAbsolutePath, archiveFileList[i]), Path.Combine(dataFolderAbsolutePath, Constants.Data));
            }
        }

        /// <summary>
        /// Finalizer; deletes the data and temp folders if this instance created them
        /// </summary>
        ~FilesManager()
        {
            if (bTempFoldersCreator)
            {
                Directory.Delete(dataFolderAbsolutePath, true);
                Directory.Delete(fileTempFolderAbsolutePath, true);
            }
        }

        #region IFilesManager Members

        /// <summary>
        /// Creates a temp file, gives it some files and registers the
        /// absolute path.
        /// </summary>
        /// <param name="fileName">file name</param>
        /// <param name="brickFullIdPath">file ID path</param>
        /// <returns>file absolute path</returns>
        public string CreateTempFile(string fileName, string brickFullIdPath)
        {
            string absolutePath = Path.Combine(fileTempFolderAbsolutePath, Path.GetRandomFileName());

            if (!TempFile.ContainsKey(brickFullIdPath))
            {
                TempFile.Add(brickFullIdPath, new List<string>());
            }

            TempFile[brickFullIdPath].Add(absolutePath);

            //try to create file
            try
            {
                File.Create(absolutePath).Dispose();
            }            
            catch (IOException)
            {
                absolutePath = string.Empty;
            }

            return absolutePath;
        }

        /// <summary>
        /// Builds a <see cref="XmlDocument"/>
        /// </summary>
        /// <param name="dataPath">file ID path</param>
        /// <param name="document">document ID</param>
        /// <returns>new xml docuemnt</returns>
        public XmlDocument BuildXmlDocument(string dataPath, XmlDocument document)
        {
            document.XmlResolver = null;
            if (dataFolderZipped && zippedFile != null && !string.IsNullOrEmpty(dataPath))
            {
                //remove absolute path
                if (dataPath.Contains(".."))
                {
                    dataPath = new FileInfo(dataPath).FullName;
                }

                //Find data folder start index
                string sMatchedStr = dataPath.Substring(dataPath.IndexOf(Constants.Data));

                //for example : data\ZBS\Components\CFG_CMT.xml
                string sbuildStr = sMatchedStr.Contains(Constants.CharBackSlash) ? sMatchedStr.Replace(Constants.CharBackSlash, "/") : sMatchedStr;
                sbuildStr = sbuildStr.Contains(Constants.DatawithEscChar) ? sbuildStr.Replace(Constants.DatawithEscChar, String.Empty) : sbuildStr;
                sbuildStr = sbuildStr.Contains(Constants.CharFrontSlash) ? sbuildStr.Replace(Constants.CharFrontSlash, String.Empty) : sbuildStr;

                ZipEntry entry = zippedFile[sbuildStr];
                if (entry == null)
                {
                    throw (new ArgumentNullException("File not found inside the Zipped Folder. Zip Entry is Null..."));
                }
                MemoryStream stream = new MemoryStream();
                //read data
                entry.Extract(stream);
                stream.Position = 0;
                document.Load(stream);
            }
            else if (dataPath != null)
            {
                document.Load(dataPath);
            }
            return document;
        }


        /// <summary>
        /// Builds a <see cref="XmlReaderSettings"/> 
        /// </summary>
        /// <param name="schemaPath">schema ID path</param>
        /// <param name="validationEventHandler">a reference to a validation event handler object</param>
        /// <returns>a default xml reader settings</returns>
        public XmlReaderSettings BuildXmlReaderSettings(string schemaPath, ValidationEventHandler validationEventHandler)
        {
            XmlReaderSettings readerSettings = new XmlReaderSettings()
            {
                IgnoreComments = true,
                IgnoreWhitespace = true,
                IgnoreProcessingInstructions = true
            };

            if (!dataFolderZipped || string.IsNullOrEmpty(dataFolderAbsolutePath))
            {
                readerSettings.Schemas.Add(null,
                                           schemaPath);
                if (validationEventHandler != null)
                {
                    readerSettings.ValidationEventHandler += validationEventHandler;
                }
                else
                {
                    readerSettings.ValidationEventHandler += new ValidationEventHandler(readerSettings_ValidationEventHandler);                    
                }                

                readerSettings.CloseInput = true;
            }
            
            return readerSettings;
        }

        /// <summary>
        /// Builds a <see cref="XmlReaderSettings"/>
        /// </summary>
        /// <param name="readerSettings">xml reader settings object</param>       
        /// <param name="validationEventHandler">a reference ot a validation event handler object</param>
        /// <param name="absolutSchemaPath">schema paths</param>
        /// <returns>a default xml reader settings</returns>
        public XmlReaderSettings BuildXmlReaderSettings(XmlReaderSettings readerSettings, ValidationEventHandler validationEventHandler, params string[] absolutSchemaPath)
        {
            if (!dataFolderZipped || string.IsNullOrEmpty(dataFolderAbsolutePath))
            {
                if (absolutSchemaPath != null)
                {

                    foreach (string schema in absolutSchemaPath)
                    {
                        readerSettings.Schemas.Add(null, Path.Combine("", schema));
                    }

                    if (validationEventHandler != null)
                    {
                        readerSettings.ValidationEventHandler += validationEventHandler;
                    }
                    else
                    {
                        readerSettings.ValidationEventHandler += new ValidationEventHandler(readerSettings_ValidationEventHandler);
                    }

                    readerSettings.ValidationType = ValidationType.Schema;                   
                    readerSettings.CloseInput = true;
                }
            }
            return readerSettings;
        }

        /// <summary>
        /// call back funtion to string validation event errors with xsd from XmlReaderSettings
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        void readerSettings_ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            throw new XmlSchemaValidationException("Error occured while parsing xml buffer : " + e.Exception);          
        }


        /// <summary>
        /// Get the absolute path of file from zipped folder
        /// </summary>
        /// <param name="dataFolderPath">dat folder path</param>
        /// <returns>file path</returns>
        public string[] GetAbsoulteDataPathFromZip(string dataFolderPath)
        {
            List<string> absoluteDataPath = new List<string>();
            if (!String.IsNullOrEmpty(dataFolderPath) && zippedFile != null)
            {
                string matchedStr = dataFolderPath.Substring(dataFolderPath.IndexOf(Constants.Data));
                string builtStr = matchedStr.Contains(Constants.CharBackSlash) ? matchedStr.Replace(Constants.CharBackSlash, "/") : matchedStr;
                builtStr = builtStr.Contains(Constants.DatawithEscChar) ? builtStr.Replace(Constants.DatawithEscChar, String.Empty) : builtStr;

                foreach (ZipEntry e in zippedFile)
                {
                    if (!e.IsDirectory && e.ToString().Contains(builtStr))
                    {
                        absoluteDataPath.Add(e.ToString().Replace("ZipEntry::" + builtStr + "/", dataFolderPath + "\\"));
                    }
                }
            }

            return absoluteDataPath.ToArray();
        }

        /// <summary>
        /// Builds a <see cref="XmlReader"/>
        /// </summary>
        /// <param name="dataPath">file ID path</param>
        /// <param name="readerSettings">xml reader settings object</param>
        /// <returns>a xml reader</returns>
        public XmlReader BuildXmlReader(string dataPath, XmlReaderSettings readerSettings)
        {
            XmlReader reader = null;
            if (dataFolderZipped && !string.IsNullOrEmpty(dataPath) && zippedFile != null)
            {
                //remove absolute path
                if (dataPath.Contains(".."))
                {
                    dataPath = new FileInfo(dataPath).FullName;
                }

                //Find data folder start index
                string sMatchedStr = dataPath.Substring(dataPath.IndexOf(Constants.Data));

                //if given path contains extradataparameter model and parameter model, remove these words and
                //search for zip entry
                string sStrippedStr = String.Empty;
                if (sMatchedStr.Contains(Constants.ExtraDataParameterModel))
                {
                    sStrippedStr = sMatchedStr.Replace(Constants.ExtraDataParameterModel, String.Empty);
                }
                else if (sMatchedStr.Contains(Constants.ParameterModel))
                {
                    sStrippedStr = sMatchedStr.Replace(Constants.ParameterModel, String.Empty);
                }
                else
                {
                    sStrippedStr = sMatchedStr;
                }


                MemoryStream stream = new MemoryStream();

                //for example : data\ZBS\Components\CFG_CMT.xml
                string sbuildStr = sStrippedStr.Contains(Constants.CharBackSlash) ? sStrippedStr.Replace(Constants.CharBackSlash, "/") : sStrippedStr;
                sbuildStr = sbuildStr.Contains(Constants.DatawithEscChar) ? sbuildStr.Replace(Constants.DatawithEscChar, String.Empty) : sbuildStr;
                sbuildStr = sbuildStr.Contains(Constants.CharFrontSlash) ? sbuildStr.Replace(Constants.CharFrontSlash, String.Empty) : sbuildStr;

                ZipEntry entry = zippedFile[sbuildStr];
                if (entry == null)
                {
                    throw (new ArgumentNullException("File " + sbuildStr + "not found inside the Zipped Folder. Zip Entry is Null..."));
                }
                entry.Extract(stream);

                stream.Position = 0;
                reader = XmlReader.Create(stream, readerSettings);
            }
            else if (dataPath != null)
            {
                reader = XmlReader.Create(dataPath, readerSettings);
            }
            return reader;
        }

        /// <summary>
        /// Does nothing; the zip file is kept open for the lifetime of this
        /// instance. Kept for backward compatibility.
        /// </summary>
        public void DisposeZipFile()
        {
        }


        /// <summary>
        /// Builds a <see cref="StringReader"/>
        /// </summary>
        /// <param name="dataPath">file ID path</param>
        /// <returns>a new string reader</returns>
        public string BuildStringReader(string dataPath)
        {
            string stringReader = null;
            if (dataFolderZipped && !string.IsNullOrEmpty(dataPath) && zippedFile != null)
            {
                //remove absolute path
                if (dataPath.Contains(".."))
                {
                    dataPath = new FileInfo(dataPath).FullName;
                }

                //Find data folder start index
                string sMatchedStr = dataPath.Contains(Constants.Data) ? dataPath.Substring(dataPath.IndexOf(Constants.Data)) : dataPath;

                //for example : data\ZBS\Components\CFG_CMT.xml
                string sbuildStr = sMatchedStr.Contains(Constants.CharBackSlash) ? sMatchedStr.Replace(Constants.CharBackSlash, "/") : sMatchedStr;
                sbuildStr = sbuildStr.Contains(Constants.DatawithEscChar) ? sbuildStr.Replace(Constants.DatawithEscChar, String.Empty) : sbuildStr;
                sbuildStr = sbuildStr.Contains(Constants.CharFrontSlash) ? sbuildStr.Replace(Constants.CharFrontSlash, String.Empty) : sbuildStr;

                ZipEntry entry = zippedFile[sbuildStr];
                if (entry == null)
                {
                    throw (new ArgumentNullException("File " + sbuildStr + "not found inside the Zipped Folder. Zip Entry is Null..."));
                }
                MemoryStream stream = new MemoryStream();
                entry.Extract(stream);

                stream.Position = 0;
                StreamReader reader = new StreamReader(stream);
                stringReader = reader.ReadToEnd();
            }
            else if (dataPath != null)
            {
                stringReader = File.ReadAllText(dataPath);
            }
            return stringReader;
        }

        /// <summary>
        /// Builds a <see cref="StreamReader "/>
        /// </summary>
        /// <param name="dataPath">file ID path</param>
        /// <returns>a new stream reader</returns>
        public StreamReader BuildStreamReader(string dataPath)
        {
            StreamReader stream = null;
            if (dataFolderZipped && !string.IsNullOrEmpty(dataPath) && zippedFile != null)
            {
                //remove absolute path
                if (dataPath.Contains(".."))
                {
                    dataPath = new FileInfo(dataPath).FullName;
                }

                //Find data folder start index
                string sMatchedStr = dataPath.Contains(Constants.Data) ? dataPath.Substring(dataPath.IndexOf(Constants.Data)) : dataPath;

                //for example : data\ZBS\Components\CFG_CMT.xml
                string sbuildStr = sMatchedStr.Contains(Constants.CharBackSlash) ? sMatchedStr.Replace(Constants.CharBackSlash, "/") : sMatchedStr;
                sbuildStr = sbuildStr.Contains(Constants.DatawithEscChar) ? sbuildStr.Replace(Constants.DatawithEscChar, String.Empty) : sbuildStr;
                sbuildStr = sbuildStr.Contains(Constants.CharFrontSlash) ? sbuildStr.Replace(Constants.CharFrontSlash, String.Empty) : sbuildStr;

                ZipEntry entry = zippedFile[sbuildStr];
                if (entry == null)
                {
                    throw (new ArgumentNullException("File" + sbuildStr + " not found inside the Zipped Folder. Zip Entry is Null..."));
                }
                MemoryStream filestream = new MemoryStream();
                entry.Extract(filestream);

                filestream.Position = 0;
                stream = new StreamReader(filestream);
            }
            else if (dataPath != null)
            {
                stream = new StreamReader(dataPath);
            }

            return stream;
        }

        /// <summary>
        /// Builds a <see cref="Stream "/>
        /// </summary>
        /// <param name="dataPath">file ID path</param>
        /// <returns>a new MemoryStream reader</returns>
        public MemoryStream BuildMemoryReader(string dataPath)
        {
            MemoryStream stream = new MemoryStream();
            if (dataFolderZipped && !string.IsNullOrEmpty(dataPath) && zippedFile != null)
            {
                //remove absolute path
                if (dataPath.Contains(".."))
                {
                    dataPath = new FileInfo(dataPath).FullName;
                }

                //Find data folder start index
                string sMatchedStr = dataPath.Contains(Constants.Data) ? dataPath.Substring(dataPath.IndexOf(Constants.Data)) : dataPath;

                //for example : data\ZBS\Components\CFG_CMT.xml
                string sbuildStr = sMatchedStr.Contains(Constants.CharBackSlash) ? sMatchedStr.Replace(Constants.CharBackSlash, "/") : sMatchedStr;
                sbuildStr = sbuildStr.Contains(Constants.DatawithEscChar) ? sbuildStr.Replace(Constants.DatawithEscChar, String.Empty) : sbuildStr;
                sbuildStr = sbuildStr.Contains(Constants.CharFrontSlash) ? sbuildStr.Replace(Constants.CharFrontSlash, String.Empty) : sbuildStr;

                ZipEntry entry = zippedFile[sbuildStr];
                if (entry == null)
                {
                    throw (new ArgumentNullException("File" + sbuildStr + " not found inside the Zipped Folder. Zip Entry is Null..."));
                }

                stream = new MemoryStream();
                entry.Extract(stream);

                stream.Position = 0;
            }
            else if (dataPath != null)
            {
                stream = new MemoryStream(File.ReadAllBytes(dataPath));
            }

            return stream;
        }

        /// <summary>
        /// Extracts the content from embedded zip file to actual file system
        /// </summary>
        /// <param name="dataPath">data path</param>
        public void UnzipFile(string dataPath)
        {
            if (dataFolderZipped && !string.IsNullOrEmpty(dataFolderAbsolutePath) && zippedFile != null)
            {
                //remove absolute path
                if (dataPath.Contains(".."))
                {
                    dataPath = new FileInfo(dataPath).FullName;
                }

                //Find data folder start index
                string sMatchedStr = dataPath.Substring(dataPath.IndexOf(Constants.Data));

                //for example : data\ZBS\Components\CFG_CMT.xml
                string sbuildStr = sMatchedStr.Contains(Constants.CharBackSlash) ? sMatchedStr.Replace(Constants.CharBackSlash, "/") : sMatchedStr;
                sbuildStr = sbuildStr.Contains(Constants.DatawithEscChar) ? sbuildStr.Replace(Constants.DatawithEscChar, String.Empty) : sbuildStr;

                ZipEntry entry = zippedFile[sbuildStr];
                if (entry == null)
                {
                    throw (new ArgumentNullException("File not found inside the Zipped Folder. Zip Entry is Null..."));
                }
                if (!Directory.Exists(dataFolderAbsolutePath + "\\data"))
                {
                    Directory.CreateDirectory(dataFolderAbsolutePath + "\\data");
                }
                entry.Extract(dataFolderAbsolutePath + "\\data", ExtractExistingFileAction.OverwriteSilently);
            }
        }

        /// <summary>
        /// extract data from zippped fodler to isolated storage
        /// </summary>
        /// <param name="srcdataPath">source file data path</param>
        /// <returns>destination file path</returns>
        public string[] ExtractFileToIsoLatedStorage(string srcdataPath)
        {
            string[] destinationPath = new string[2];
            string destFileName = System.IO.Path.GetRandomFileName();

            try
            {
                IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForAssembly();
                IsolatedStorageFileStream dstfileStream
                    = new IsolatedStorageFileStream(destFileName, FileMode.Create, isoFile);

                String storedFileName = destFileName;

                FieldInfo fieldInfo = dstfileStream.GetType().GetField(
                    "m_FullPath", BindingFlags.NonPublic | BindingFlags.Instance);
                if (fieldInfo != null)
                {
                    String FileName = fieldInfo.GetValue(dstfileStream).ToString();
                    MemoryStream memoryStream = BuildMemoryReader(srcdataPath);
                    byte[] bytes = new byte[memoryStream.Length];

                    memoryStream.Read(bytes, 0, (int)memoryStream.Length);
                    dstfileStream.Write(bytes, 0, (int)memoryStream.Length);

                    memoryStream.Close();
                    dstfileStream.Close();
                    destinationPath[0] = FileName;
                }

                destinationPath[1] = storedFileName;
            }
            catch (Exception)
            {

            }

            return destinationPath;
        }


        /// <summary>
        /// extract data from zippped fodler to isolated storage
        /// </summary>
        /// <param name="srcdataPath">source file data path</param>
        /// <param name="fileName">destination path</param>
        /// <returns>destination file path</returns>
        public string[] ExtractFileToIsoLatedStorage(string srcdataPath, string fileName)
        {
            string[] destinationPath = new string[2];

            try
            {
                IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForAssembly();
                IsolatedStorageFileStream dstfileStream
                    = new IsolatedStorageFileStream(fileName, FileMode.Create, isoFile);

                String storedFileName = fileName;

                FieldInfo fieldInfo = dstfileStream.GetType().GetField(
                    "m_FullPath", BindingFlags.NonPublic | BindingFlags.Instance);
                if (fieldInfo != null)
                {
                    String FileName = fieldInfo.GetValue(dstfileStream).ToString();
                    MemoryStream memoryStream = BuildMemoryReader(srcdataPath);
                    byte[] bytes = new byte[memoryStream.Length];

                    memoryStream.Read(bytes, 0, (int)memoryStream.Length);
                    dstfileStream.Write(bytes, 0, (int)memoryStream.Length);

                    memoryStream.Close();
                    dstfileStream.Close();
                    destinationPath[0] = FileName;
                }

                destinationPath[1] = storedFileName;

            }
            catch (Exception)
            {

            }

            return destinationPath;
        }


        /// <summary>
        /// Delete a file in the Isolated Storage 
        /// </summary>
        /// <param name="filename">Name of the file to delete</param>
        public void DeleteIsolatedStorageFile(String filename)
        {
            if (!String.IsNullOrEmpty(filename))
            {
                IsolatedStorageFile isoFile = IsolatedStorageFile.GetUserStoreForAssembly();
                string[] files = isoFile.GetFileNames(filename);

                foreach (string file in files)
                {
                    if (file == filename)
                    {
                        try
                        {
                            isoFile.DeleteFile(filename);
                        }
                        catch (IsolatedStorageException)
                            
                        {
                        }
                    }
                }
            }
        }

         /// <summary>
        /// Check file is existed in the zipped files list
        /// </summary>
        /// <param name="dataPath">Zip entry for the file</param>
        /// <returns>true, if the file is existed in the zip list</returns>
        public bool IsFileExist(string dataPath)
        { 
            bool status = false;

            if (!string.IsNullOrEmpty(dataPath) && zippedFile != null)
            {
                //remove absolute path
                if (dataPath.Contains(".."))
                {
                    dataPath = new FileInfo(dataPath).FullName;
                }

                //Find data folder start index
                string sMatchedStr = dataPath.Substring(dataPath.IndexOf(Constants.Data));

                //if given path contains extradataparameter model and parameter model remove these words and
                //search for zip entry
                string sStrippedStr = String.Empty;
                if (sMatchedStr.Contains(Constants.ExtraDataParameterModel))
                {
                    sStrippedStr = sMatchedStr.Replace(Constants.ExtraDataParameterModel, String.Empty);
                }
                else if (sMatchedStr.Contains(Constants.ParameterModel))
                {
                    sStrippedStr = sMatchedStr.Replace(Constants.ParameterModel, String.Empty);
                }
                else
                {
                    sStrippedStr = sMatchedStr;
                }

                //for example : data\ZBS\Components\CFG_CMT.xml
                string sbuildStr = sStrippedStr.Contains(Constants.CharBackSlash) ? sStrippedStr.Replace(Constants.CharBackSlash, "/") : sStrippedStr;
                sbuildStr = sbuildStr.Contains(Constants.DatawithEscChar) ? sbuildStr.Replace(Constants.DatawithEscChar, String.Empty) : sbuildStr;


                if (zippedFile[sbuildStr] != null)
                {
                    status = true;
                }               
            }

            return status;
        }

        /// <summary>
        /// Check file is existed in the zipped files list
        /// </summary>
        /// <param name="dataPath">Zip entry for the file</param>
        /// <returns>true, if the file is existed in the zip list</returns>
        public bool IsFileExistEx(string dataPath)
        {
            dataPath = Path.Combine(DataFolderAbsolutePath, dataPath);    
            if(DataFolderZipped)
                return IsFileExist(dataPath);
            else
                return System.IO.File.Exists(dataPath);
        }
        
        /// <summary>
        /// Check file is existed in the zipped files list
        /// </summary>
        /// <param name="dataPath">Zip entry for the file</param>
        /// <returns>true, if the file is existed in the zip list</returns>
        public bool IsDirectoryExist(string dataPath)
        {
            bool status = false;

            if (!string.IsNullOrEmpty(dataPath) && zippedFile != null)
            {
                //remove absolute path
                if (dataPath.Contains(".."))
                {
                    dataPath = new FileInfo(dataPath).FullName;
                }

                //Find data folder start index
                string sMatchedStr = dataPath.Substring(dataPath.IndexOf(Constants.Data));                

                //for example : data\ZBS\Components\CFG_CMT.xml
                string sbuildStr = sMatchedStr.Contains(Constants.CharBackSlash) ? sMatchedStr.Replace(Constants.CharBackSlash, "/") : sMatchedStr;
                sbuildStr = sbuildStr.Contains(Constants.DatawithEscChar) ? sbuildStr.Replace(Constants.DatawithEscChar, String.Empty) : sbuildStr;

                if (zippedFile[sbuildStr] != null)
                {
                    status = zippedFile[sbuildStr].IsDirectory;
                }
            }

            return status;
        }

        /// <summary>
        /// Check file is existed in the zipped files list
        /// Used to check whether the direcoty we are trying to fetch also has the files in it. Similar to IsDirectoryExist
        /// thid can be used efficency only if all the files in a directory are zipped such that we cannot find the directory name but only files in it as a string
        /// </summary>
        /// <param name="dataPath">Zip entry for the file</param>
        /// <returns>true, if the file is existed in the zip list</returns>
        public bool IsDirectory(string dataPath)
        {
            bool status = false;

            if (!string.IsNullOrEmpty(dataPath) && zippedFile != null)
            {
                //Find data folder start index
                string sMatchedStr = dataPath.Substring(dataPath.IndexOf(Constants.Data));

                //for example : data\ZBS\Components\CFG_CMT.xml
                string sbuildStr = sMatchedStr.Contains(Constants.CharBackSlash) ? sMatchedStr.Replace(Constants.CharBackSlash, "/") : sMatchedStr;
                sbuildStr = sbuildStr.Contains(Constants.DatawithEscChar) ? sbuildStr.Replace(Constants.DatawithEscChar, String.Empty) : sbuildStr;

                foreach (ZipEntry e in zippedFile)
                {
                    if (e.ToString().Contains(sbuildStr))
                    {
                        status = true;
                        break;
                    }
                }              
            }

            return status;
        }

        /// <summary>
        /// Deletes temp files associated with a block guid path or all files if no guid argument is passed.
        /// </summary>
        /// <param name="brickFullId">guid of the element which contains the path</param>
        /// <returns>number of deleted tmp files</returns>
        public int DeleteTempFiles(string brickFullId)
        {
            bool bAllGuidFlag = false;
            int tmpFileCpt = _iNoitem;

            //if no guid arg is given, all tmp files with all guid must be deleted
            if (brickFullId.Length == _iStringZeroLentgh)
            {
                bAllGuidFlag = true;
            }

            //this method detetes all tmp files associated with the corresponding guid
            if (!bAllGuidFlag)
            {
                foreach (string absolutePath in TempFile.ContainsKey(brickFullId) ? TempFile[brickFullId] : new List<string>())
                {
                    try
                    {
                        File.Delete(absolutePath);
                        ++tmpFileCpt;
                    }
                    catch (IOException)
                    {
                    }
                }
                TempFile.Remove(brickFullId);
            }
            //this method detetes all tmp files associated with all guid.
            else
            {
                foreach (KeyValuePair<string, List<string>> keyValue in TempFile)
                {
                    foreach (string absolutePath in keyValue.Value)
                    {
                        try
                        {
                            File.Delete(absolutePath);
                            ++tmpFileCpt;
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
                TempFile.Clear();
            }

            return tmpFileCpt;
        }

        #endregion

        /// <summary>
        /// Gets the folder path for a given file path
        /// </summary>
        /// <param name="filePath">file path</param>
        /// <returns>folder path</returns>
        public static string GetFolderPathOfFile(string filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            int lastIndex = filePath.LastIndexOf(fileInfo.Name);
            if (lastIndex > 0)
                lastIndex--;
            return filePath.Remove(lastIndex);
        }

        /// <summary>
        /// Compresses the text
        /// </summary>
        /// <param name="text">Text to Compress</param>
        /// <returns>Compressed text in base64 encoding</returns>
        public static string Compress(string text)
        {
            byte[] buffer = Encoding.UTF8.GetBytes(text);
            MemoryStream stream = new MemoryStream();
            using (GZipStream zip = new GZipStream(stream, CompressionMode.Compress, true))
            {
                zip.Write(buffer, 0, buffer.Length);
            }

            stream.Position = 0;

            byte[] compressed = new byte[stream.Length];
            stream.Read(compressed, 0, compressed.Length);

            byte[] zipBuffer = new byte[compressed.Length + 4];
            Buffer.BlockCopy(compressed, 0, zipBuffer, 4, compressed.Length);
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, zipBuffer, 0, 4);
            return Convert.ToBase64String(zipBuffer);
        }

        /// <summary>
        /// Decompresses the text
        /// </summary>
        /// <param name="compressedText">Compressed text in base64 encoding</param>
        /// <returns>Decompressed text</returns>
        public static string Decompress(string compressedText)
        {
            byte[] zipBuffer = Convert.FromBase64String(compressedText);
            using (MemoryStream memoryStream = new MemoryStream())
            {
                int dataLength = BitConverter.ToInt32(zipBuffer, 0);
                memoryStream.Write(zipBuffer, 4, zipBuffer.Length - 4);

                byte[] buffer = new byte[dataLength];
                memoryStream.Position = 0;
                using (GZipStream gZipStream = new GZipStream(memoryStream, CompressionMode.Decompress))
                {
                    int offset = 0;
                    int read;
                    while (offset < buffer.Length && (read = gZipStream.Read(buffer, offset, buffer.Length - offset)) > 0)
                    {
                        offset += read;
                    }
                }

                return Encoding.UTF8.GetString(buffer);
            }
        }

    }
}
