/*
 * Input service that answers a GetSupportedDevicesArgs XML request with the content of the
 * supported-devices data file matching the request's protocolId attribute. Decode parses the
 * request string and extracts that attribute in lower case, and execute passes it through. Encode
 * then looks the id up in a fixed table built by the constructor and loads the mapped file through
 * the kernel.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;

namespace RENLAVO.SysDev.System
{
  [DefaultService(true)]
  public class GetSupportedDevicesService : InputService
  {
    /// <summary>
    /// The XML schema to use for input validation.
    /// </summary>
    private const string _SERVICE_SCHEMA_FILE = ".\\data\\Schemas\\DtmFmk\\Interface_DD_TL\\DDTechnoInt\\Services\\Internal\\App\\GetSupportedDevicesArgs.xsd";

    private SystemDeviceBrick systemDevice;
    
    /// <summary>
    /// The xpath to the protocolId attribute of the GetSupportedDevicesArgs root element.
    /// </summary>
    private const string _XPathprotocolIdSelect = "./GetSupportedDevicesArgs/@protocolId";

    /// <summary>
    /// The protocol id / file name mapping used to return the adequate file.
    /// </summary>
    private Dictionary<string, string> returnedFilesByProtocolId;

    public GetSupportedDevicesService(SystemDeviceBrick serviceOwner)
      : base("GetSupporteddevices", serviceOwner)
    {
      systemDevice = serviceOwner;
      // Keys are written in lower case because DecodeParameters lowercases the incoming id; a key
      // containing upper-case letters here would never match.
      returnedFilesByProtocolId = new Dictionary<string, string>(2);
      returnedFilesByProtocolId.Add("5acf9421-8950-4d76-845d-0dba019a4944","SupportedDevicesByCANopen.xml");
      returnedFilesByProtocolId.Add("59629a40-285f-11db-a98b-0800200c9a66","SupportedDevicesByModbusSL.xml");
      returnedFilesByProtocolId.Add("59629a41-285f-11db-a98b-0800200c9a66", "SupportedDevicesByModbusTCP.xml");
      returnedFilesByProtocolId.Add("6cd80f51-019d-4e60-aeac-b10144943b4b", "SupportedDevicesByEtherNetIP.xml");
    }

    protected override object[] DecodeParameters(object[] parameters)
    {
      var parameterDocument = new XmlDocument();
      // Clearing the resolver stops the parser from fetching external DTDs or entities referenced
      // by the request text.
      parameterDocument.XmlResolver = null;
      var parameterValue = (string)parameters[0];
      parameterDocument.LoadXml(parameterValue);

      // The path is relative to the document node, so it matches only when GetSupportedDevicesArgs
      // is the root element.
      var protocoleIdAttribute = parameterDocument.SelectSingleNode(_XPathprotocolIdSelect) as XmlAttribute;

      // If the attribute is absent, the method returns null rather than an array.
      object[] returnValue = null;
      if (protocoleIdAttribute != null)
      {
        // Lower-casing makes the lookup case-insensitive: an id sent in upper case still finds its
        // lower-case key.
        returnValue = new object[] { protocoleIdAttribute.Value.ToLower() };
      }

      return returnValue;
    }

    protected override object[] ExecuteService(object[] parameters)
    {
      return parameters;
    }

    protected override object[] EncodeResult(object[] parameters)
    {
      // An id with no table entry leaves this empty string as the result.
      var returnedDocument = "";
      var protocolId = (string)parameters[0];
      if (returnedFilesByProtocolId.ContainsKey(protocolId))
      {
        string returnedFile = returnedFilesByProtocolId[protocolId];
        string filePath = systemDevice.Kernel.GetFullAbsoluteDataPath(systemDevice, returnedFile);
        var xmlDoc = new XmlDocument();
        if (kernel != null)
        {
          xmlDoc = kernel.FilesManager.BuildXmlDocument(filePath, xmlDoc);
        }
        returnedDocument=xmlDoc.InnerXml;

          
        
      }
      
      return new object[] { returnedDocument };
    }
  }
}
