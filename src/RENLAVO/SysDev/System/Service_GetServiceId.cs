/*
 * Maps a GetServiceIdArgs request to a service identifier buffer. DecodeParameters loads the XML,
 * validates it against the schema file only when the data folder is not zipped, and reads
 * functionId. A numeric id goes to the function manager, while any other text is echoed back as
 * the serviceId of a GetServiceIdRet element. EncodeResult returns the buffer unchanged.
 */
using System;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;

namespace RENLAVO.SysDev.System
{
  [DefaultService(true)]
  internal class GetServiceIdService : InputService
  {
    private const string _SERVICE_SCHEMA_FILE = ".\\data\\Schemas\\DtmFmk\\Interface_DD_TL\\DDTechnoInt\\Services\\Internal\\App\\GetServiceIdArgs.xsd";
    private const string _XpathFunctionIdSelect = "./GetServiceIdArgs/@functionId";
    private SystemDeviceBrick systemDevice;

    public GetServiceIdService(SystemDeviceBrick serviceOwner)
      : base("GetServiceId", serviceOwner)
    {
      systemDevice = serviceOwner;
    }

    protected override object[] DecodeParameters(object[] parameters)
    {
      XmlDocument parameterDocument = new XmlDocument();
      // With no resolver, LoadXml does not fetch external entities or DTDs.
      parameterDocument.XmlResolver = null;
      string parameterValue = (string)parameters[0];
      parameterDocument.LoadXml(parameterValue);

      if (systemDevice != null && !systemDevice.Kernel.FilesManager.DataFolderZipped)
      {
        const string uri = null;
        parameterDocument.Schemas.Add(uri, systemDevice.Kernel.GetFullAbsoluteDataPath(null, _SERVICE_SCHEMA_FILE));
        parameterDocument.Validate(new ValidationEventHandler(_OnSchemaValidationFailed));
      }

      XmlAttribute functionIdAttribute = parameterDocument.SelectSingleNode(_XpathFunctionIdSelect) as XmlAttribute;

      // Stays null when functionId is missing.
      object[] returnValue = null;
      if (functionIdAttribute != null)
      {
        // NumberStyles.Integer allows surrounding whitespace and a leading sign, so " -7 " becomes
        // -7, while "Panel1" stays a string.
        var cultureInfo = new CultureInfo(@"en-US");
        int functionId;
        // A dialog the DTM opens itself (DisplayComplexDialogBox) is named by its panel id, its graphical service.
        returnValue = int.TryParse(functionIdAttribute.Value, NumberStyles.Integer, cultureInfo, out functionId)
          ? new object[] { functionId }
          : new object[] { functionIdAttribute.Value };
      }

      return returnValue;
    }

    protected override object[] ExecuteService(object[] parameters)
    {
      // Whether DecodeParameters produced an int or a string decides which branch builds the
      // result.
      string retValue = parameters[0] is int
        ? systemDevice.FunctionManager.GetFunctionService((int)parameters[0])
        : "<GetServiceIdRet serviceId=\"" + parameters[0] + "\"/>";
      return new object[] { retValue };
    }

    protected override object[] EncodeResult(object[] parameters)
    {
      return parameters;
    }
  }
}
