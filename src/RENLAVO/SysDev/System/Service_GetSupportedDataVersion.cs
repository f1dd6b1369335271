/*
 * Input service that ignores its arguments and returns the serialized XML of the owning system
 * device's GetSupportedDataVersion.xml data file. Decode yields an empty array, execute passes it
 * through unchanged, and encode loads the file through the kernel's files manager.
 */
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using System.Xml;

namespace RENLAVO.SysDev.System
{
  [DefaultService(true)]
  public class GetSupportedDataVersionService : InputService
  {
    private SystemDeviceBrick systemDevice;

    public GetSupportedDataVersionService(SystemDeviceBrick serviceOwner)
      : base("GetSupportedDataVersion", serviceOwner)
    {
      systemDevice = serviceOwner;
    }

    protected override object[] DecodeParameters(object[] parameters)
    {
      return new object[] { };
    }

    protected override object[] ExecuteService(object[] parameters)
    {
      return parameters;
    }

    protected override object[] EncodeResult(object[] parameters)
    {
      string relativeFilePath = "GetSupportedDataVersion.xml";
      string filePath = systemDevice.Kernel.GetFullAbsoluteDataPath(systemDevice, relativeFilePath);
      // The document starts empty, so when the kernel reference is null InnerXml yields an empty
      // string instead of file content.
      XmlDocument returnedDocument = new XmlDocument();
      if (kernel != null)
      {
          returnedDocument = kernel.FilesManager.BuildXmlDocument(filePath, returnedDocument);
      }
      return new object[] { returnedDocument.InnerXml };
    }
  }
}
