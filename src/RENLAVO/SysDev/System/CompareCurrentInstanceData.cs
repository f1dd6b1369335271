using System.Xml;
using ArchitectureLayer.Services;
using CommonTools.IO;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
    /// <summary>
    /// Compares the instance data of another DTM (as GetCurrentInstanceData gives it) with the DTM's own (the sub-service of
    /// CompareInstanceData; arguments: the data, the compare mode, the project compared with, the compare number): equal when
    /// the modules' data are, their zipped models unzipped; the first difference is named to the frame.
    /// </summary>
    public class CompareCurrentInstanceData : SynchronousService
    {
        public CompareCurrentInstanceData(IDeviceBrick serviceOwner)
            : base("CompareCurrentInstanceData", serviceOwner)
        {
        }

        protected override object[] DoExecute(params object[] arguments)
        {
            string difference = FirstDifference(Unzip(this.kernel.ModulesManager.SaveModulesData().OuterXml), Unzip((string)arguments[0]), string.Empty);
            if (difference != null)
            {
                this.kernel.ServicesManager.NotifyError(ErrorLevel.Warning, "The instance data differ at " + difference);
            }
            return new object[] { difference == null };
        }

        private static XmlElement Unzip(string instanceData)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(instanceData);
            document.LoadXml(FilesManager.Decompress(document.DocumentElement.InnerText));
            foreach (XmlElement model in document.GetElementsByTagName("ZippedModelData"))
            {
                model.InnerXml = FilesManager.Decompress(model.InnerText);
            }
            return document.DocumentElement;
        }

        /// <summary>
        /// The path of the first difference between the elements, or null: each step is an element named with its id attribute,
        /// and the children are matched by name and id.
        /// </summary>
        private static string FirstDifference(XmlElement current, XmlElement other, string path)
        {
            path += "/" + current.Name + Key(current);
            if (other == null || current.Attributes.Count != other.Attributes.Count)
            {
                return path;
            }
            foreach (XmlAttribute attribute in current.Attributes)
            {
                if (other.GetAttribute(attribute.Name) != attribute.Value)
                {
                    return path + "@" + attribute.Name;
                }
            }
            if (current.SelectSingleNode("text()") != null || other.SelectSingleNode("text()") != null)
            {
                return current.InnerText == other.InnerText ? null : path;
            }
            foreach (XmlElement child in current.SelectNodes("*"))
            {
                string difference = FirstDifference(child, Match(other, child), path);
                if (difference != null)
                {
                    return difference;
                }
            }
            foreach (XmlElement otherChild in other.SelectNodes("*"))
            {
                if (Match(current, otherChild) == null)
                {
                    return path + "/" + otherChild.Name + Key(otherChild);
                }
            }
            return null;
        }

        private static XmlElement Match(XmlElement parent, XmlElement child)
        {
            int index = 0;
            for (XmlNode sibling = child.PreviousSibling; sibling != null; sibling = sibling.PreviousSibling)
            {
                if (sibling is XmlElement && sibling.Name == child.Name && Key((XmlElement)sibling) == Key(child))
                {
                    index++;
                }
            }
            foreach (XmlElement candidate in parent.SelectNodes("*"))
            {
                if (candidate.Name == child.Name && Key(candidate) == Key(child) && index-- == 0)
                {
                    return candidate;
                }
            }
            return null;
        }

        private static string Key(XmlElement element)
        {
            foreach (XmlAttribute attribute in element.Attributes)
            {
                if (attribute.Name.EndsWith("Id"))
                {
                    return "[" + attribute.Value + "]";
                }
            }
            return string.Empty;
        }
    }
}
