using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Xml.Schema;

namespace CommonTools.IO
{
    /// <summary>
    /// Defines pilot folder and provides methods to get
    /// XmlDocument, XsdReaderSettings and stream from data path. this class
    /// should :
    /// - create temporary folders 
    /// - clean this folders
    /// the structure of data is the following
    /// - Vendor_Name\\Zigbee\\Version
    ///     - Bin : nothing in the moment
    ///     - Data : all the data (page,template,xml files,images, dll ...)
    ///     - Temp : directory for temp files
    /// </summary>
    public interface IFilesManager
    {
        ///<summary>
        /// Gets the absolute path of bin folder
        ///</summary>
        string BinFolderAbsolutePath { get; }

        /// <summary>
        /// creates a temporary file with and returns its absolute path.
        /// Don't forget to call DeleteTempFiles to clean up tmp files.
        /// </summary>        
        /// <param name="fileName">the file name</param>
        /// <param name="brickFullIdPath">the brick full path</param>
        /// <returns>absolute file path</returns>
        string CreateTempFile(String fileName, string brickFullIdPath);

        /// <summary>
        /// Gets the absolute of data folder
        /// </summary>
        string DataFolderAbsolutePath { get; }

        /// <summary>
        /// Gets if the data folder is zipped
        /// </summary>
        bool DataFolderZipped { get; }

        /// <summary>
        /// Gets the absolute path of bitmaps folder
        /// </summary>
        string BitmapsFolderAbsolutePath { get; }

        /// <summary>
        /// deletes all temp files
        /// </summary>
        /// <param name="brickFullId">brick full id</param>
        /// <returns>the number of files deleted</returns>
        int DeleteTempFiles(string brickFullId);

        /// <summary>
        /// gets a XsdReaderSettings
        /// </summary>
        /// <param name="schemaPath">path of the xsd shema</param>
        /// <param name="validationState">value of the Validation state reporter </param>
        /// <returns> a XsdReaderSettigns </returns>
        XmlReaderSettings BuildXmlReaderSettings(string schemaPath, ValidationEventHandler validationState);

        /// <summary>
        /// Uncompresses the file
        /// </summary>
        /// <param name="dataPath">data file path</param>
        void UnzipFile( string dataPath );

        /// <summary>
        /// Extracts file from zip to isolated storage
        /// </summary>
        /// <param name="srcdataPath">source file path</param>
        /// <returns>destination file path</returns>
        string[] ExtractFileToIsoLatedStorage(string srcdataPath);

        /// <summary>
        /// Extracts file from zip to isolated storage
        /// </summary>
        /// <param name="srcdataPath">source file path</param>
        /// <param name="fileName">destination file name</param>
        /// <returns>destination file path</returns>
        string[] ExtractFileToIsoLatedStorage(string srcdataPath, string fileName);

        /// <summary>
        /// Deletes file from isolated storage
        /// </summary>
        /// <param name="filename">file name to be deleted</param>
        void DeleteIsolatedStorageFile(String filename);

        /// <summary>
        /// gets a XsdReaderSettings
        /// </summary>
        /// <param name="readerSettings">xml reader settings object</param>
        /// <param name="validationState">value of the Validation state reporter </param>
        /// <param name="absolutSchemaPath">paths of the xsd shemas</param>
        /// <returns> a XsdReaderSettigns </returns>
        XmlReaderSettings BuildXmlReaderSettings(XmlReaderSettings readerSettings, ValidationEventHandler validationState, params string[] absolutSchemaPath );        

        /// <summary>
        /// gets a XmlReader
        /// </summary>
        /// <param name="dataPath">path of the xml to read</param>
        /// <param name="readerSettings">reader settings</param>
        /// <returns>a XmlReader</returns>
        XmlReader BuildXmlReader(string dataPath, XmlReaderSettings readerSettings);

        /// <summary>
        /// gets a XmlDocument
        /// </summary>
        /// <param name="dataPath">path of the xmldocument</param>
        /// <param name="document">xmldocuement instance</param>
        /// <returns>a XmlDocument</returns>
        XmlDocument BuildXmlDocument(string dataPath, XmlDocument document);

        /// <summary>
        /// Gets the absolute data path of the given data directory path
        /// </summary>
        /// <param name="dataFolderPath">data directory inside the zipped folder</param>
        /// <returns>List of absolute data path</returns>
        string[] GetAbsoulteDataPathFromZip(string dataFolderPath);

        /// <summary>
        /// gets the content of a file as a string
        /// </summary>
        /// <param name="dataPath">path of the file</param>
        /// <returns>the file content</returns>
        string BuildStringReader(string dataPath);

        /// <summary>
        /// gets a StreamReader
        /// </summary>
        /// <param name="dataPath">path of the file</param>
        /// <returns>a StreamReader</returns>
        StreamReader BuildStreamReader(string dataPath);

        /// <summary>
        /// Check file is existed in the zipped files list
        /// </summary>
        /// <param name="dataPath">Zip entry for the file</param>
        /// <returns>true, if the file is existed in the zip list</returns>
        bool IsFileExist(string dataPath);

        /// <summary>
        /// Check file is existed in the zipped files list
        /// </summary>
        /// <param name="dataPath">Zip entry for the file</param>
        /// <returns>true, if the file is existed in the zip list</returns>
        bool IsFileExistEx(string dataPath);

        /// <summary>
        /// Check file is existed in the zipped files list
        /// </summary>
        /// <param name="dataPath">Zip entry for the file</param>
        /// <returns>true, if the file is existed in the zip list</returns>
        bool IsDirectoryExist(string dataPath);

        /// <summary>
        /// Check directory because files in that directory are zipped
        /// </summary>
        /// <param name="dataPath">Zip entry for the file</param>
        /// <returns>true, if the file is existed in the zip list</returns>
        bool IsDirectory(string dataPath);

        /// <summary>
        /// gets a MemoryStream
        /// </summary>
        /// <param name="dataPath">path of the file</param>
        /// <returns>a MemoryStream</returns>
        MemoryStream BuildMemoryReader(string dataPath);

        /// <summary>
        /// Kept for backward compatibility; does nothing
        /// </summary>
        void DisposeZipFile();
    }
}
