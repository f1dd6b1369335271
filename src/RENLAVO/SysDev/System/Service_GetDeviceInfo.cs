/*
 * Input service that takes no arguments and returns the text of the owning brick's
 * GetDeviceInfo.xml data file. Decode discards any input, execute passes the empty array through,
 * and encode does all the file work.
 */
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
  [DefaultService(true)]
  public class GetDeviceInfoService : InputService
  {
    public GetDeviceInfoService(DeviceBrick serviceOwner)
      : base("GetDeviceInfo", serviceOwner)
    {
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
      string filePath = kernel.GetFullAbsoluteDataPath(serviceOwner, "GetDeviceInfo.xml");
      string buffer = null;
      if (kernel != null)
      {
        buffer = kernel.FilesManager.BuildStringReader(filePath);
      }
      // Every occurrence of the {rootPath} token is replaced by the kernel's absolute binary path,
      // so callers receive absolute paths rather than the template token.
      buffer = buffer.Replace("{rootPath}", kernel.GetFullAbsoluteBinPath(""));
      return new object[] { buffer };
    }
  }
}
