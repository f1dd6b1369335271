/*
 * Reads a required XML attribute, treating a missing one and an empty one alike because
 * XmlElement.GetAttribute returns an empty string for both. In either case it throws
 * XmlSchemaValidationException naming the element's markup and the attribute.
 */
using System;
using System.Xml;
using System.Xml.Schema;

namespace ArchitectureLayer.Architecture.Shared
{
    class XmlUtils
    {
        #region Exception messages

        private const string _EXCEPTION_ELEMENT_ATTRIBUTE_NOT_SET = "%1 : attribute %2 not set";

        #endregion Exception messages

        public static string GetSafeAttribute(XmlElement element, string attributeName)
        {
            string attributeValue = element.GetAttribute(attributeName);

            if (attributeValue.Equals(string.Empty))
            {
                throw new XmlSchemaValidationException(_EXCEPTION_ELEMENT_ATTRIBUTE_NOT_SET.Replace("%1", element.OuterXml).Replace("%2", attributeName));
            }

            return attributeValue;
        }
    }
}
