namespace DtmCommonShared.Common
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using ParametersManager.Valorizations.Attributes;
    using ParametersManager.Valorizations.Files;

    /// <summary>
    /// Encoder of the device models' files (the island's INSP configuration file, the avatars' parameters and settings files):
    /// the value of each parameter of the file as a Setting (parameter id, value) element, as ContextFileHelper writes the
    /// settings files; written back from any element holding an id and a value (a Setting, or a Parameter of a context file).
    /// </summary>
    public class ParameterValuesFileEncoder : FileEncoder
    {
        public override byte[] EncodeContent(IFileContent fileToEncode)
        {
            XmlDocument document = Encode(fileToEncode, "Settings", "Setting");
            using (var stream = new MemoryStream())
            {
                document.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The file's content as the element a custom avatar file holds (017 CustomAvatarHelper.SaveAvatar): the avatar
        /// parameters as a Parameters element, which its import reads back; any other file as its Settings element.
        /// </summary>
        public override object EncodeContentAsObject(IFileContent fileToEncode, string confName)
        {
            return "AvatarParameters".Equals(confName)
                ? Encode(fileToEncode, "Parameters", "Parameter").OuterXml
                : Encode(fileToEncode, "Settings", "Setting").OuterXml;
        }

        public override void WriteInFile(IFileContent fileToEncode, byte[] fileData)
        {
            XmlDocument document = Read(fileData);
            foreach (IAttribute attribute in fileToEncode.GetContent().Select(e => e.GetAttribute()).Where(a => a?.Parent != null))
            {
                var element = document.SelectSingleNode("//*[@id='" + attribute.Parent.Id + "' and @value]") as XmlElement;
                if (element != null)
                {
                    // The value as written, the attribute's raw value (an enumeration's item value, not its name), applied as the
                    // callers putting a file's values into a model apply them (in blocked mode, not a pending edit)
                    object current = attribute.AsObject();
                    attribute.ChangeFrom(this, current is IConvertible && !(current is string)
                        ? Convert.ChangeType(element.GetAttribute("value"), current.GetType(), CultureInfo.InvariantCulture)
                        : element.GetAttribute("value"), true);
                }
            }
        }

        public override void WriteInFile(IFileContent fileToEncode, byte[] fileData, string configName)
        {
            this.WriteInFile(fileToEncode, fileData);
        }

        public override bool CanWriteData(IFileContent fileToWriteOn, byte[] fileData)
        {
            return Read(fileData) != null;
        }

        public override void WriteInFile(IFileContent fileToEncode, object fileData)
        {
            this.WriteInFile(fileToEncode, System.Text.Encoding.UTF8.GetBytes((string)fileData));
        }

        public override bool CanWriteData(IFileContent fileToWriteOn, object fileData)
        {
            return fileData is string && this.CanWriteData(fileToWriteOn, System.Text.Encoding.UTF8.GetBytes((string)fileData));
        }

        private static XmlDocument Encode(IFileContent fileToEncode, string rootName, string elementName)
        {
            var document = new XmlDocument();
            XmlElement root = document.CreateElement(rootName);
            document.AppendChild(root);
            foreach (IAttribute attribute in fileToEncode.GetContent().Select(e => e.GetAttribute()).Where(a => a?.Parent != null))
            {
                XmlElement element = document.CreateElement(elementName);
                element.SetAttribute("id", attribute.Parent.Id);
                element.SetAttribute("value", Convert.ToString(attribute.AsObject(), CultureInfo.InvariantCulture));
                root.AppendChild(element);
            }

            return document;
        }

        private static XmlDocument Read(byte[] fileData)
        {
            try
            {
                var document = new XmlDocument();
                document.LoadXml(System.Text.Encoding.UTF8.GetString(fileData ?? new byte[0]).TrimStart('\uFEFF'));
                return document;
            }
            catch (XmlException)
            {
                return null;
            }
        }
    }
}
