using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using ArchitectureLayer.Architecture;
using RENLAVO.ProtMgr.Communication;
using Tools.Xml;

namespace RENLAVO.ProtMgr.ModbusTCP
{
    /// <summary>
    /// Opens a connection to the device (MBConnectRequest): its address and TCP port, the protocol's unit id.
    /// </summary>
    internal class ConnectRequest : SimpleRequestForPhysical
    {
        private readonly ModbusTCPProtocol protocol;

        public ConnectRequest(IKernel kernel, ModbusTCPProtocol protocolOwner)
            : base("MB_CONNECT", kernel, protocolOwner)
        {
            protocol = protocolOwner;
        }

        /// <param name="arguments">Address, TCP port</param>
        public override string EncodeInPS3Format(object[] arguments)
        {
            StringBuilder result = new StringBuilder();
            XmlWriter xmlWriter = Writing.CreateXmlWriter(true, true, result);
            Writing.StartBuffer(xmlWriter, "MBConnectRequest", null, new KeyValuePair<string, string>[0]);
            xmlWriter.WriteAttributeString("ipaddress", (string)arguments[0]);
            xmlWriter.WriteAttributeString("tcpport", (string)arguments[1]);
            xmlWriter.WriteAttributeString("unitid", protocol.UnitId);
            xmlWriter.WriteAttributeString("timeOut", ModbusTCPProtocol.TimeOut.ToString(CultureInfo.InvariantCulture));
            Writing.CloseBuffer(xmlWriter);
            return result.ToString();
        }

        /// <returns>The communication reference</returns>
        public override object[] DecodePS3Format(string response)
        {
            XmlReader xmlReader = Reading.CreateXmlReader(response, true, true, true, new string[0]);
            xmlReader.ReadToFollowing("MBConnectResponse");
            string communicationReference = xmlReader.GetAttribute("communicationReference");
            protocol.SetCommunicationReference(communicationReference, true);
            return new object[] { communicationReference };
        }
    }
}
