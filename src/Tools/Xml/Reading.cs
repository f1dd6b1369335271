/*
 * Builds XmlReader instances over a file or an in-memory XML string, letting the caller choose
 * whether comments and whitespace are skipped; some overloads also add XSD schema validation. The
 * overloads taking an IFilesManager let that manager open the source, and they add schemas only
 * when its data folder is not zipped; the others call XmlReader.Create directly.
 * ReadToMandatoryElement turns a missing element into an XmlException. ValidationEventHandlerState
 * hands out a handler that records whether any validation event fired, for use with the overload
 * that accepts a ValidationEventHandler.
 */
using System.IO;
using System.Xml;
using System.Xml.Schema;
using CommonTools.IO;

namespace Tools.Xml
{
    public static class Reading
	{
        /// <summary>
        /// Returns null when filesManager is null, since then no reader is built; otherwise the
        /// manager opens absolutPath with the prepared settings.
        /// </summary>
        public static XmlReader CreateXmlReaderFromFile(IFilesManager filesManager, string absolutPath, bool ignoreComments, bool ignoreWhiteSpace, params string[] absolutSchemaPath)
		{
			XmlReader reader = null;

			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreComments = ignoreComments;
			settings.IgnoreWhitespace = ignoreWhiteSpace;

			if (absolutSchemaPath != null && filesManager != null && filesManager.DataFolderZipped == false) // no schema valdidtion if have to load from zip : resolved files paths are not the same
			{
				foreach (string schemaPath in absolutSchemaPath)
				{
					// A null target namespace makes the schema set take the namespace declared
					// inside each schema file, and the file is loaded at this point, so an
					// unreadable or invalid schema throws here rather than during reading.
					settings.Schemas.Add(null, schemaPath);
				}
				// Once a handler is attached, the reader reports validation errors to it instead
				// of throwing, and this handler's empty body drops them, so an invalid document is
				// still read through.
				settings.ValidationEventHandler += OnSchemaValidationFailled;
				settings.ValidationType = ValidationType.Schema;
			}

            if (filesManager != null)
            {
                reader = filesManager.BuildXmlReader(absolutPath, settings);
            }

			return reader;
		}

        /// <summary>
        /// Only comment and whitespace skipping are applied here, and XmlReader.Create opens
        /// absolutPath itself.
        /// </summary>
        public static XmlReader CreateXmlReaderFromFile(string absolutPath, bool ignoreComments, bool ignoreWhiteSpace, params string[] absolutSchemaPath)
		{
			XmlReader result = null;

			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreComments = ignoreComments;
			settings.IgnoreWhitespace = ignoreWhiteSpace;

			result = XmlReader.Create(absolutPath, settings);

			return result;
		}

        public static XmlReader CreateXmlReader(string xmlBuffer, bool ignoreComments, bool ignoreWhiteSpace, bool ignoreProcessingInstruction, params string[] absolutSchemaPath)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = ignoreComments;
            settings.IgnoreWhitespace = ignoreWhiteSpace;
            settings.IgnoreProcessingInstructions = ignoreProcessingInstruction;

            // The string is wrapped in a StringReader, so the reader works on the buffer in memory
            // and no file is opened for the content.
            return XmlReader.Create(new StringReader(xmlBuffer), settings);
        }

		private static void OnSchemaValidationFailled(object sender, ValidationEventArgs e)
		{
		}

		public static XmlReader CreateXmlReader(string xmlBuffer, bool ignoreComments, bool ignoreWhiteSpace, ValidationEventHandler validationHandler, params string[] absolutSchemaPath)
		{
			XmlReaderSettings settings = new XmlReaderSettings
										 	{
												IgnoreComments = ignoreComments,
											 	IgnoreWhitespace = ignoreWhiteSpace,
												IgnoreProcessingInstructions = true
											};

			// A params array is empty rather than null when no schema paths are passed, so the
			// Length check is what keeps validation off in that case.
			if (absolutSchemaPath != null && absolutSchemaPath.Length > 0)
			{
				foreach (string schemaPath in absolutSchemaPath)
				{
					settings.Schemas.Add(null, schemaPath);
				}
				settings.ValidationType = ValidationType.Schema;
			}
			// Pass the ValidationEventHandler property of a ValidationEventHandlerState here to
			// learn afterwards, through IsValid, whether the document validated.
			if (validationHandler != null)
			{
				settings.ValidationEventHandler += validationHandler;
			}

			return XmlReader.Create(new StringReader(xmlBuffer), settings);
		}

        public static XmlReader CreateXmlReader(IFilesManager filesManager, string xmlBuffer, bool ignoreComments, bool ignoreWhiteSpace, bool ignoreProcessingInstruction, params string[] absolutSchemaPath)
		{
            XmlReaderSettings settings = new XmlReaderSettings{
                IgnoreComments = ignoreComments,
                IgnoreWhitespace = ignoreWhiteSpace, 
                IgnoreProcessingInstructions = true
            };

            if (absolutSchemaPath != null && filesManager != null && filesManager.DataFolderZipped == false) // no schema valdidtion if have to load from zip : resolved files paths are not the same
			{
				foreach (string schemaPath in absolutSchemaPath)
				{
					settings.Schemas.Add(null, schemaPath);
				}
				settings.ValidationEventHandler += OnSchemaValidationFailled;
				settings.ValidationType = ValidationType.Schema;
			}
				
			return XmlReader.Create(new StringReader(xmlBuffer), settings);
		}

		/// <summary>
		/// ReadToFollowing moves forward in document order to the next element with this name, at
		/// any depth; if none is found, the reader ends up at the end of input and the exception is
		/// thrown.
		/// </summary>
		public static void ReadToMandatoryElement(XmlReader reader, string elementName)
		{
			if (reader.ReadToFollowing(elementName) == false)
			{
				throw new XmlException("Cannot reach the element '" + elementName + "'.");
			}
		}
    }

    /// <summary>
    /// Tracks the outcome of one validation run: isValid is set to true when the handler is fetched
    /// and drops to false on any validation event, whatever its severity.
    /// </summary>
    public class ValidationEventHandlerState
	{
		protected const string _ErrorMessage = "An xml validation has failed.\nUser message : {0}\nException message : {1}";

		private string userMessage;

		protected bool isValid;

		public virtual ValidationEventHandler ValidationEventHandler
		{
			get
			{
				// Fetching the handler resets the flag, so get it once before reading and check
				// IsValid only after the reader has been consumed; fetching it again mid-run would
				// erase an earlier failure.
				isValid = true;
				return new ValidationEventHandler(InternalValidationEventHandler);
			}
		}

		public bool IsValid
		{
			get { return isValid; }
		}

		public string UserMessage
		{
			get { return userMessage; }
			set { userMessage = value; }
		}

		protected virtual void InternalValidationEventHandler(object sender, ValidationEventArgs eventArguments)
		{
			isValid = false;
		}
    }
}
