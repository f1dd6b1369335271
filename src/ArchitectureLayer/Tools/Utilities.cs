using System.Collections.Generic;
using System.Xml;

namespace ArchitectureLayer.Tools
{
    public static class Utilities
    {
        /// <summary>
        /// Reads the given attributes of every child element named <paramref name="childNodeName"/> of a node:
        /// one list of values by attribute name, in the order of the children (an absent attribute or node gives no value).
        /// </summary>
        public static IDictionary<string, IList<string>> _GetXmlNodeAttributesValues(XmlNode parentNode, string childNodeName, string[] attributesNames)
        {
            IDictionary<string, IList<string>> attributesValues = new Dictionary<string, IList<string>>();
            foreach (string attributeName in attributesNames)
            {
                attributesValues[attributeName] = new List<string>();
            }

            if (parentNode != null)
            {
                foreach (XmlNode childNode in parentNode.SelectNodes(childNodeName))
                {
                    foreach (string attributeName in attributesNames)
                    {
                        XmlAttribute attribute = childNode.Attributes[attributeName];
                        if (attribute != null)
                        {
                            attributesValues[attributeName].Add(attribute.Value);
                        }
                    }
                }
            }

            return attributesValues;
        }
    }
}
