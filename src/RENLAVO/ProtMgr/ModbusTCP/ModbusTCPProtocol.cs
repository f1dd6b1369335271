using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using ArchitectureLayer.Architecture;
using RENLAVO.EtherNetIPProtocol;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.ProtMgr.Communication;
using RENLAVO.ProtMgr.ModbusSL;
using Tools.Xml;

namespace RENLAVO.ProtMgr.ModbusTCP
{
    /// <summary>
    /// The Modbus TCP physical protocol: a connection to the device at an IP address, TCP port and unit id (the user
    /// connection information, MBAddress; each Modbus SL connection's own unit), each Modbus SL request carried as a private
    /// Modbus request of the technological kernel's Modbus TCP protocol on the connection of its unit (which frames it with
    /// the MBAP header and that unit).
    /// </summary>
    public class ModbusTCPProtocol : PhysicalProtocol
    {
        /// <summary>Protocol identifier</summary>
        public const string ModbusTCPId = "59629a41-285f-11db-a98b-0800200c9a66";

        internal const int TimeOut = 10000;

        private readonly List<string> connectionReferences = new List<string>();
        private readonly object sendLocker = new object();

        private string ipAddress;
        private string tcpPort = "502";
        private string unitId = "255";
        private string defaultConnectionId;
        /// <summary>The Modbus SL connection (communication reference:unit) of the request being sent</summary>
        private string sendingConnection;

        /// <summary>
        /// Creates the protocol with its requests; the device's address is read in the product database.
        /// </summary>
        public ModbusTCPProtocol(IKernel kernel, ProtocolsManagerBrick protocolManager)
            : base(ModbusTCPId, kernel, protocolManager)
        {
            RegisterProtocolEncapsulation(ModbusSLProtocol.ModbusSLId, SendAndReceiveModbus,
                (frame, request) => frame, (connectionInfo, frame, request) => { sendingConnection = ((ModbusRequest)request).connectionId; return frame; });

            RegisterConnectRequest(new ConnectRequest(kernel, this));
            RegisterDisconnectRequest(new ReferenceRequest("MB_DISCONNECT", "MBDisconnectRequest", "MBDisconnectResponse", kernel, this));
            RegisterAbortRequest(new ReferenceRequest("MB_ABORT", "MBAbortRequest", null, kernel, this));

            ipAddress = kernel.ReadPS3DBValue(@"Protocols\Configuration\" + ModbusTCPId + @"\defaultIpAddress");
        }

        /// <summary>
        /// Keeps (true) or forgets (false) a communication reference of the technological kernel.
        /// </summary>
        internal void SetCommunicationReference(string communicationReference, bool open)
        {
            lock (connectionReferences)
            {
                connectionReferences.Remove(communicationReference);
                if (open)
                {
                    connectionReferences.Add(communicationReference);
                }
            }
        }

        /// <summary>
        /// Requests are accepted once a connection is open.
        /// </summary>
        protected override bool CanAcceptRequest()
        {
            lock (connectionReferences)
            {
                return connectionReferences.Count > 0;
            }
        }

        public override string GetDataToSave()
        {
            return ipAddress;
        }

        public override void LoadSavedData(string dataToLoad)
        {
            ipAddress = dataToLoad;
        }

        protected override bool ConnectDefault()
        {
            object[] results = Connect(ipAddress, tcpPort);
            defaultConnectionId = results != null && results.Length != 0 ? (string)results[0] : null;
            return !string.IsNullOrEmpty(defaultConnectionId);
        }

        protected override bool DisconnectDefault()
        {
            Disconnect(defaultConnectionId, TimeOut);
            defaultConnectionId = null;
            return true;
        }

        protected override void AbortDefault()
        {
            Abort(defaultConnectionId);
            defaultConnectionId = null;
        }

        /// <summary>
        /// A connection is to an address, a port and a unit (the protocol's by default).
        /// </summary>
        protected override ConnectionParams CreateConnectionParams(params object[] arguments)
        {
            return new MBConnectionParams(arguments[0] + ":" + arguments[1] + ":" + (arguments.Length > 2 ? arguments[2] : unitId));
        }

        protected override string GetConnectionIdFromDisconnect(params object[] arguments)
        {
            return (string)arguments[0];
        }

        protected override string GetConnectionIdFromAbort(params object[] arguments)
        {
            return (string)arguments[0];
        }

        /// <summary>
        /// Takes the address, port and unit id of an MBAddress.
        /// </summary>
        public override bool SetUserConnectionInfo(XmlReader inputReader)
        {
            if (inputReader.Name != "MBAddress")
            {
                inputReader.ReadToFollowing("MBAddress");
            }

            string[] address = { inputReader.GetAttribute("ipaddress"), inputReader.GetAttribute("tcpport") ?? tcpPort, inputReader.GetAttribute("unitid") ?? unitId };
            bool changed = address[0] != ipAddress || address[1] != tcpPort || address[2] != unitId;
            ipAddress = address[0];
            tcpPort = address[1];
            unitId = address[2];
            return changed;
        }

        public override string GetUserConnectionInfoAsXml()
        {
            StringBuilder result = new StringBuilder();
            XmlWriter xmlWriter = Writing.CreateXmlWriter(true, true, result);
            Writing.StartBuffer(xmlWriter, "MBAddress", null, new KeyValuePair<string, string>[0]);
            xmlWriter.WriteAttributeString("protocolId", ModbusTCPId);
            xmlWriter.WriteAttributeString("ipaddress", ipAddress);
            xmlWriter.WriteAttributeString("tcpport", tcpPort);
            xmlWriter.WriteAttributeString("unitid", unitId);
            Writing.CloseBuffer(xmlWriter);
            return result.ToString();
        }

        /// <summary>
        /// The address, TCP port and unit id.
        /// </summary>
        public override object[] GetUserConnectionInfoAsObjects()
        {
            return new object[] { ipAddress, tcpPort, unitId };
        }

        /// <summary>
        /// The unit id of the default connection.
        /// </summary>
        internal string UnitId
        {
            get { return unitId; }
        }

        /// <summary>
        /// Sends a Modbus request (PDU) as a private request on the connection of its Modbus SL connection's unit and gives
        /// the PDU of the response.
        /// </summary>
        private byte[] SendAndReceiveModbus(byte[] pdu)
        {
            lock (sendLocker)
            {
                StringBuilder request = new StringBuilder();
                XmlWriter xmlWriter = Writing.CreateXmlWriter(true, true, request);
                Writing.StartBuffer(xmlWriter, "MBPrivateRequest", null, new KeyValuePair<string, string>[0]);
                xmlWriter.WriteAttributeString("communicationReference", sendingConnection.Substring(0, sendingConnection.LastIndexOf(':')));
                xmlWriter.WriteAttributeString("privateRequest", Utilities.ConvertBytesTabToStringHex(pdu));
                xmlWriter.WriteAttributeString("timeOut", TimeOut.ToString(CultureInfo.InvariantCulture));
                Writing.CloseBuffer(xmlWriter);

                string response = SendComRequestToTK(request.ToString());
                if (ResponseIsError(response))
                {
                    return null;
                }

                XmlReader xmlReader = Reading.CreateXmlReader(response, true, true, true, new string[0]);
                xmlReader.ReadToFollowing("PrivateModbusRsp");
                return Utilities.GetBytes(xmlReader.GetAttribute("value"));
            }
        }
    }
}
