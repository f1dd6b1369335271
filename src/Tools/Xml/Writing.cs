/*
 * Produces XML text into a StringBuilder and copies or converts attribute values while turning one
 * XML document into another. StartBuffer opens the document and root element, with optional xmlns
 * prefix declarations. CloseBuffer is called last to close the root, end the document and close
 * the writer, after which the StringBuilder holds the output. The copy helpers read an attribute
 * from an XmlReader positioned on an element and write it under a possibly different name, turning
 * boolean values into 0 or 1; the write helpers do the same conversion from plain strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Tools.Xml
{
    public static class Writing
	{
        /// <summary>
        /// With omitDeclaration false, StartBuffer's WriteStartDocument emits the XML declaration;
        /// with indent true, nested elements start on new, indented lines.
        /// </summary>
        public static XmlWriter CreateXmlWriter(bool indent, bool omitDeclaration, StringBuilder output)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = Encoding.UTF8;
            settings.Indent = indent;
            settings.OmitXmlDeclaration = omitDeclaration;

            return XmlWriter.Create(output, settings); ;
        }

        /// <summary>
        /// WriteEndElement closes the innermost open element, which is the root when the caller has
        /// closed everything it opened; WriteEndDocument then closes anything still open, and after
        /// Close the writer cannot be used again.
        /// </summary>
        public static void CloseBuffer(XmlWriter writer)
        {
            writer.WriteEndElement();
            writer.WriteEndDocument();

            writer.Flush();
            writer.Close();
        }

        public static void StartBuffer(XmlWriter writer, string rootName, string documentNameSpace = null, params KeyValuePair<string, string>[] namespaces)
        {
            writer.WriteStartDocument();
            writer.WriteStartElement(rootName, documentNameSpace);

            if (namespaces != null)
            {
                foreach (KeyValuePair<string, string> namespaceKeyValuePair in namespaces)
                {
                    // The "xmlns" prefix with a null namespace writes a prefix declaration on the
                    // root, so a pair ("x", "urn:a") gives xmlns:x="urn:a" and child elements can
                    // then use the x prefix.
                    writer.WriteAttributeString("xmlns", namespaceKeyValuePair.Key, null, namespaceKeyValuePair.Value);
                }
            }
        }

        public static void CopyAnAttributeIfExists(XmlReader inputReader, XmlWriter outputWriter, string inputAttName, string outputAttName)
        {
            if (inputReader.MoveToAttribute(inputAttName) == true)
            {
                string attributeValue = inputReader.Value;
                // ValueType is bool only when the reader has typed the attribute as a boolean
                // through schema validation; otherwise it is string and the text is copied
                // unchanged. Values already 0 or 1 pass through, and bool.Parse maps true or false
                // in any letter case, so "True" becomes "1".
                if (inputReader.ValueType == typeof(bool) && attributeValue != "0" && attributeValue != "1")
                {
                    if (bool.Parse(attributeValue) == true)
                    {
                        attributeValue = "1";
                    }
                    else
                    {
                        attributeValue = "0";
                    }
                }
                outputWriter.WriteAttributeString(outputAttName, attributeValue);

                // MoveToAttribute left the reader on the attribute node, and returning to the
                // element lets the caller read further attributes or move past the element; when
                // the attribute is missing, the reader never moved and nothing is written.
                inputReader.MoveToElement(); // back to metadatas container
            }
        }

        public static void CopyAnAttribute(XmlReader inputReader, XmlWriter outputWriter, string inputAttName, string outputAttName)
        {
            bool moveToAttResult = inputReader.MoveToAttribute(inputAttName);
            string attributeValue = inputReader.Value;
            
            if (moveToAttResult == true)
            {
                if (inputReader.ValueType == typeof(bool) && attributeValue != "0" && attributeValue != "1")
                {
                    if (bool.Parse(attributeValue) == true)
                    {
                        attributeValue = "1";
                    }
                    else
                    {
                        attributeValue = "0";
                    }
                }
                outputWriter.WriteAttributeString(outputAttName, attributeValue);

                inputReader.MoveToElement(); // back to metadatas container
            }
            else
            {
                // Unlike CopyAnAttributeIfExists, a missing attribute is treated as an error here.
                throw new XmlException("Cannot reach the attribute '" + inputAttName + "'.");
            }
        }

        public static void CopyAnHexBinAttribute(XmlReader inputReader, XmlWriter outputWriter, string inputAttName, string outputAttName)
        {
            string attValue = inputReader.GetAttribute(inputAttName);
            if (attValue != null)
            {
                // Convert.ToByte parses the text as a decimal number from 0 to 255 and throws on
                // anything else; WriteBinHex then writes the byte as two hex digits, so "200"
                // becomes "C8".
                Byte hexValue = Convert.ToByte(attValue);
                outputWriter.WriteStartAttribute(outputAttName);
                outputWriter.WriteBinHex(new byte[] { hexValue }, 0, 1); // a value of 54 is converted to 36
                outputWriter.WriteEndAttribute();
            }
            else
            {
                throw new XmlException("Cannot reach the attribute '" + inputAttName + "'.");
            }
    }

        /// <summary>
        /// Works like the params overload, but takes the prefix declarations from a dictionary
        /// whose keys are the prefixes and whose values are the namespaces.
        /// </summary>
        public static void StartBuffer(XmlWriter writer, string rootName, string documentNameSpace, Dictionary<string, string> namespaces)
        {
            writer.WriteStartDocument();
            writer.WriteStartElement(rootName, documentNameSpace);

            if (namespaces != null)
            {
                foreach (KeyValuePair<string, string> namespaceKeyValuePair in namespaces)
                {
                    writer.WriteAttributeString("xmlns", namespaceKeyValuePair.Key, null, namespaceKeyValuePair.Value);
                }
            }
        }

        /// <summary>
        /// Skips null sources so optional attributes are left out entirely; an empty string is
        /// still written as an empty attribute.
        /// </summary>
        public static void WriteAttributeIfSourceNotNull(string source, string attName, XmlWriter writer)
		{
			if (source != null)
			{
				writer.WriteAttributeString(attName, source);
			}
		}

        /// <summary>
        /// Writes the attribute whatever the source, for attributes the output must always carry.
        /// </summary>
        public static void WriteMandatoryAttribute(string source, string attName, XmlWriter writer)
        {
            writer.WriteAttributeString(attName, source);
        }

        /// <summary>
        /// The value is written between WriteStartAttribute and WriteEndAttribute, so the text that
        /// WriteAsBoolean writes through WriteValue becomes the attribute's content.
        /// </summary>
        public static void WriteAsBooleanAttribute(XmlWriter outputWriter, string attributeValue, string attributeName)
        {
            outputWriter.WriteStartAttribute(attributeName);
            WriteAsBoolean(outputWriter, attributeValue);
            outputWriter.WriteEndAttribute();
        }

        /// <summary>
        /// Anything other than 0 or 1 must parse as a boolean: bool.Parse accepts true or false in
        /// any letter case with surrounding whitespace, so " false " writes "0", and any other text
        /// makes it throw FormatException.
        /// </summary>
        public static void WriteAsBoolean(XmlWriter outputWriter, string attributeValue)
        {
            if (attributeValue != "0" && attributeValue != "1")
            {
                if (bool.Parse(attributeValue) == true)
                {
                    attributeValue = "1";
                }
                else
                {
                    attributeValue = "0";
                }
            }

            outputWriter.WriteValue(attributeValue);
        }
    }
}
