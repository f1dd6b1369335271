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
    /// Opens a connection to the device (MBConnectRequest): its address and TCP port, the unit id it is opened for (the
    /// protocol's by default); a connection to another unit than the default one leaves the DTM's online state as it is.
    /// </summary>
    internal class ConnectRequest : SimpleRequestForPhysical
    {
        private readonly ModbusTCPProtocol protocol;

        public ConnectRequest(IKernel kernel, ModbusTCPProtocol protocolOwner)
            : base("MB_CONNECT", kernel, protocolOwner)
        {
            protocol = protocolOwner;
        }

        /// <param name="arguments">Address, TCP port, unit id, whether it is the default unit</param>
        public override string EncodeInPS3Format(object[] arguments)
        {
            StringBuilder result = new StringBuilder();
            XmlWriter xmlWriter = Writing.CreateXmlWriter(true, true, result);
            Writing.StartBuffer(xmlWriter, "MBConnectRequest", null, new KeyValuePair<string, string>[0]);
            xmlWriter.WriteAttributeString("ipaddress", (string)arguments[0]);
            xmlWriter.WriteAttributeString("tcpport", (string)arguments[1]);
            xmlWriter.WriteAttributeString("unitid", arguments.Length > 2 ? System.Convert.ToString(arguments[2], CultureInfo.InvariantCulture) : protocol.UnitId);
            xmlWriter.WriteAttributeString("timeOut", ModbusTCPProtocol.TimeOut.ToString(CultureInfo.InvariantCulture));
            if (arguments.Length > 3 && Equals(arguments[3], false))
            {
                xmlWriter.WriteAttributeString("NotifyStateChange", "false");
            }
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
