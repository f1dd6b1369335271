/*
 * Answers a help-info request with an XML buffer that lists help documents per language. Decoding
 * and execution carry nothing, so all the work is in EncodeResult. It lists the kernel's Languages
 * sub-property keys and reads each language's Help value. AppendHelpDocumentNode then turns every
 * FileItem in that value into a HelpDocument element whose File path is resolved to an absolute
 * data path.
 */
using System;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using System.Text;
using System.Xml;
using Tools.Xml;

namespace RENLAVO.SysDev.System
{
  [DefaultService(true)]
  internal class GetHelpInfoService : InputService
  {
    private const string _RootElementName = "GetHelpInfoRet";

    public GetHelpInfoService(DeviceBrick serviceOwner)
      : base("GetHelpInfo", serviceOwner)
    {
    }

    protected override object[] DecodeParameters(object[] parameters)
    {
      return new object[] { };
    }

    protected override object[] ExecuteService(object[] parameters)
    {
      return new object[] { };
    }

    protected override object[] EncodeResult(object[] parameters)
    {
      StringBuilder buffer = new StringBuilder();
      XmlWriter writer = Writing.CreateXmlWriter(true, true, buffer);
      Writing.StartBuffer(writer, _RootElementName);
      string[] subPropertiesLanguages = kernel.GetPS3DBSubPropertiesKeys(@"Languages").ToArray();
      foreach (string element in subPropertiesLanguages)
      {
        // The language id is the key's last path segment, whichever slash separates it; for
        // example "Languages/1033" gives "1033".
        string[] keys = element.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries);
        string languageId = keys[keys.Length - 1];
        string propertyName = @"Languages\" + languageId + @"\Help";
        string helpBuffer = kernel.ReadPS3DBValue(propertyName);
        // A language with no stored Help value adds nothing to the buffer.
        if (!string.IsNullOrEmpty(helpBuffer))
        {
          AppendHelpDocumentNode(writer, helpBuffer, languageId);
        }
      }
      Writing.CloseBuffer(writer);
      return new object[] { buffer.ToString() };
    }

    private void AppendHelpDocumentNode(XmlWriter outputWriter, string helpBuffer, string languageId)
    {
      XmlReader inputReader = Reading.CreateXmlReader(helpBuffer, false, false, false);
      // ReadToFollowing finds FileItem elements at any depth, in document order.
      while (inputReader.ReadToFollowing("FileItem"))
      {
        outputWriter.WriteStartElement("HelpDocument");

        Writing.CopyAnAttribute(inputReader, outputWriter, "displayedName", "label");
        outputWriter.WriteAttributeString("languageId", languageId);

        outputWriter.WriteStartElement("File");
        string fileName = inputReader.GetAttribute("fileName");
        // The kernel resolves the fileName attribute into the absolute path written out.
        string filePath = kernel.GetFullAbsoluteDataPath(null, fileName);
        outputWriter.WriteAttributeString("path", filePath);
        outputWriter.WriteEndElement();

        outputWriter.WriteEndElement();
      }
      inputReader.Close();
    }
  }
}
