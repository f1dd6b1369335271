using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.Schema;

namespace ScopeGUI
{
    public class SchemaValidator
    {
        /// <summary>
        /// Xml Document
        /// </summary>
        private readonly XmlDocument xmlDocument;
        /// <summary>
        /// Xml schema file(.xsd)
        /// </summary>
        private readonly string xmlSchemaFile;
        /// <summary>
        /// if xml file is invalid, this field is true
        /// </summary>
        private bool isInValid;
        /// <summary>
        /// true once the schema has been added to the document's schema set
        /// </summary>
        private bool isSchemaAdded;
        /// <summary>
        /// the errors of the validation
        /// </summary>
        private Collection<ValidationEventArgs> validationErrors;

        /// <summary>
        /// Initializes a new instance of the SchemaValidator class with the specified
        /// XmlDocument and schema file. This constructor requires an XmlDocument and a
        /// file name of the schema to be passed in.
        /// </summary>
        /// <param name="xmlDocument">XmlDocument which should to be validated against the schema.</param>
        /// <param name="xmlSchemaFile">Schema file to validate against.</param>
        public SchemaValidator(XmlDocument xmlDocument, string xmlSchemaFile)
        {
            this.xmlDocument = xmlDocument;
            this.xmlSchemaFile = xmlSchemaFile;
        }

        /// <summary>
        /// Initializes a new instance of the SchemaValidator class with the specified
        /// schema and xml file. This constructor requires file name by a schema and xml.
        /// </summary>
        /// <param name="xmlFile">XmlFile which should to be validated against the schema.</param>
        /// <param name="xmlSchemaFile">Schema file  to validate against.</param>
        public SchemaValidator(string xmlFile, string xmlSchemaFile)
        {
            xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(xmlFile);
            this.xmlSchemaFile = xmlSchemaFile;
        }

        /// <summary>
        /// Validates an XmlDocument against an XML schema.
        /// </summary>
        /// <returns>True if invalid, False if valid</returns>
        public bool Validate()
        {
            var schemas = new XmlSchemaSet();

            ValidationEventHandler handler = ValidationHandler;

            isInValid = false;
            if (validationErrors != null)
            {
                validationErrors.Clear();
            }

            if (!isSchemaAdded)
            {
                schemas.Add(null, xmlSchemaFile);
                xmlDocument.Schemas.Add(schemas);
                isSchemaAdded = true;
            }
            xmlDocument.Validate(handler);

            Thread.Sleep(100);
            return isInValid;
        }

        /// <summary>
        /// Handler for XmlDocument.LoadSchema which gets called for any validation errors encountered.
        /// </summary>
        /// <param name="sender">The object calling the handler delegate.</param>
        /// <param name="validationArgs">Arguments which contains the error messages and exceptions.</param>
        private void ValidationHandler(object sender, ValidationEventArgs validationArgs)
        {
            if (validationErrors == null)
            {
                validationErrors = new Collection<ValidationEventArgs>();
            }

            if (validationArgs.Severity == XmlSeverityType.Error)
            {
                validationErrors.Add(validationArgs);
                isInValid = true;
            }


            using (StreamWriter writer = File.AppendText("SchemaValidation.log"))
            {
                writer.WriteLine(DateTime.Now.ToString());
                writer.WriteLine("SOURCE : " + validationArgs.Exception.SourceUri);
                writer.WriteLine(validationArgs.Severity + ": " + validationArgs.Message);
                writer.WriteLine("--------------------------------------------");
            }
        }
    }
}
