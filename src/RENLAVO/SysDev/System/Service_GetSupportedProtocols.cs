/*
 * Input service that reports which physical protocols the owner's protocol manager supports.
 * Execute collects the supported and hidden protocol lists, and encode writes them as a
 * GetSupportedProtocolsRet XML string with one SupportedProtocol element per supported id.
 */
using System;
using System.Collections.Generic;
using ArchitectureLayer.Architecture.Attributes;
using ArchitectureLayer.Services;
using RENLAVO.SysDev.Architecture;
using System.Text;
using System.Xml;
using Tools.Xml;


namespace RENLAVO.SysDev.System
{
  [DefaultService(true)]
  internal class GetSupportedProtocolsService : InputService
  {
    /// <summary>
    /// The string constant for the default culture (en-US).
    /// </summary>
    private const string DefaultCultureName = "en-US";

    public GetSupportedProtocolsService(DeviceBrick serviceOwner)
      : base("GetSupportedProtocols", serviceOwner)
    {
    }

    protected override object[] DecodeParameters(object[] parameters)
    {
      return new object[] { };
    }

    protected override object[] ExecuteService(object[] parameters)
    {
      // Both lists are returned in this order, and EncodeResult relies on index 0 being the
      // supported ids and index 1 the hidden ids.
      ICollection<String> supportedProtocolList = serviceOwner.ProtocolManager.GetPhysicalProtocolsList();
      ICollection<String> hiddenProtocolList = serviceOwner.ProtocolManager.GetHiddenPhysicalProtocolsList();
      return new object[] { supportedProtocolList, hiddenProtocolList };
    }

    protected override object[] EncodeResult(object[] parameters)
    {
      // builds the buffer string
      StringBuilder buffer = new StringBuilder();

      // builds the buffer
      XmlWriter writer = Writing.CreateXmlWriter(true, true, buffer);

      // creates the buffer
      Writing.StartBuffer(writer, "GetSupportedProtocolsRet");

      // appends the different supported protocols
      if (parameters != null && parameters.Length == 2)
      {
        // If either array entry is not a string collection it becomes null; missing supported ids
        // leave only an empty root element.
        ICollection<String> supportedProtocolIds = parameters[0] as ICollection<String>;
        ICollection<String> hiddenSupportedProtocolIds = parameters[1] as ICollection<String>;
        if (supportedProtocolIds != null)
        {
          // Only supported ids are emitted, so a hidden id absent from the supported list produces
          // no element.
          foreach (String protocolId in supportedProtocolIds)
          {
            writer.WriteStartElement("SupportedProtocol");
            writer.WriteAttributeString("id", protocolId);

            // For example, supported {A, B} with hidden {B} gives an element with id A, then one
            // with id B and hide="true".
            if (hiddenSupportedProtocolIds != null && hiddenSupportedProtocolIds.Contains(protocolId))
            {
              writer.WriteAttributeString("hide", "true");
            }

            writer.WriteEndElement();
          }
        }
      }

      // closes the root element
      Writing.CloseBuffer(writer);

      return new object[] { buffer.ToString() };
    }
  }
}
