using System;
using System.Xml;
using System.Xml.Schema;
using Microsoft.Win32;
using System.Globalization;
using System.IO;

namespace CommonDomain.HelpManager.Common
{
    /// <summary>
    /// Utilities class for Help Management.
    /// </summary>
    public static class Utilities
    {
        /// <summary>
        /// This function gets the MimeType based on the filename.
        /// </summary>
        /// <param name="Filename">Complete file path</param>
        /// <returns>MimeType</returns>
        public static string GetMimeTypes(string Filename)
        {
            string mimeType = Constants._MIME_TYPE;
            string ext = Path.GetExtension(Filename).ToLower(CultureInfo.CurrentCulture);

            RegistryKey rk = Registry.ClassesRoot.OpenSubKey(ext);

            if ((rk != null) && (rk.GetValue(Constants._MIME_TYPE_REGISTRYKEY) != null))
            {
                mimeType = rk.GetValue(Constants._MIME_TYPE_REGISTRYKEY).ToString();
            }

            return mimeType;
        }

        /// <summary>
        /// This function populate the file extn based on FileName
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public static string GetFileExtension(string FileName)
        {
            return (Path.GetExtension(FileName).ToLower(CultureInfo.CurrentCulture).Trim('.'));
        }

        /// <summary>
        /// Validate XML.
        /// </summary>
        /// <param name="xmlPath">The XML path.</param>
        /// <param name="schemaPath">The schema path.</param>
        private static void ValidateXML(string xmlPath, string schemaPath)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            FileInfo schemaFile = new FileInfo(schemaPath);
            FileInfo xmlFile = new FileInfo(xmlPath);

            doc.Load(xmlFile.FullName);

            ValidationEventHandler eventHandler = ValidationHandler;
            XmlSchemaSet schemas = new XmlSchemaSet();

            schemas.Add(null, schemaFile.FullName);

            doc.Schemas.Add(schemas);

            doc.Validate(eventHandler);
        }

        /// <summary>
        /// Validation handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="vargs"></param>
        public static void ValidationHandler(object sender, ValidationEventArgs vargs)
        {
            throw (new XmlSchemaException(vargs.Message));
        }
    }
}
