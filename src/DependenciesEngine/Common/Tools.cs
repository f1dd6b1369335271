using System;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using ArchitectureLayer.Architecture;

namespace DependenciesEngine.Common
{
    /// <summary>
    /// Common tools for the dependencies engine.
    /// </summary>
    class Tools
    {
        /// <summary>
        /// Create Xml reader from the given buffer and
        /// with the schemas designed by the string array.
        /// </summary>
        /// <param name="xmlBuffer">the xml content</param>
        /// <param name="absolutSchemaPath">the array of schemas</param>
        /// <returns>a functionnal xml reader</returns>
        public static XmlReader _CreateXmlReader(IKernel kernel, string xmlBuffer, bool ignoreComments, bool ignoreWhiteSpace, params string[] absolutSchemaPath)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = ignoreComments;
            settings.IgnoreWhitespace = ignoreWhiteSpace;
            settings.ValidationEventHandler += new ValidationEventHandler(_OnSchemaValidationFailled); ;
            if (kernel != null)
            {
                settings = kernel.FilesManager.BuildXmlReaderSettings(settings, null, absolutSchemaPath);
            }
            return XmlReader.Create(new StringReader(xmlBuffer), settings);
        }

        /// <summary>
        /// Create Xml reader from the given path and
        /// with the schemas desiged by the string array.
        /// </summary>
        /// <param name="path">the file loaded</param>
        /// <param name="absolutSchemaPath">the array of schemas</param>
        /// <returns>a functionnal xml reader</returns>
        public static XmlReader _CreateXmlReaderFromFile(IKernel kernel, string path, bool ignoreComments, bool ignoreWhiteSpace, params string[] absolutSchemaPath)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = ignoreComments;
            settings.IgnoreWhitespace = ignoreWhiteSpace;
            XmlReader toReturn = null;
            settings.ValidationEventHandler += new ValidationEventHandler(_OnSchemaValidationFailled);
            if (kernel != null)
            {
                settings = kernel.FilesManager.BuildXmlReaderSettings(settings, null, absolutSchemaPath);
                toReturn = kernel.FilesManager.BuildXmlReader(path, settings);
            }
            return toReturn;
        }

        private static void _OnSchemaValidationFailled(object sender, ValidationEventArgs e)
        {
            throw new XmlSchemaValidationException("Error occured while parsing xml buffer : " + e.Exception.ToString());
        }

        public static string FIXMECurrentPath = "";
    }
}
