/*
 * Provides a physical protocol that carries Modbus frames inside XML data-exchange requests sent
 * over a default connection. The constructor registers the connect, disconnect, abort and
 * data-exchange requests and a Modbus encapsulation whose wrap and unwrap steps pass frames
 * through unchanged. It then loads the default extended id from the kernel's stored configuration.
 * ConnectDefault stores the connection id that SendAndReceiveModBus places in each request, and
 * disconnect and abort clear it. Communication references added by callers decide whether requests
 * are accepted, and user connection info travels as XML with the extended id plus a device
 * identity from an internal service.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;
using ArchitectureLayer.Architecture;
using RENLAVO.EtherNetIPProtocol.Requests;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.ProtMgr.Communication;
using Tools.Xml;

namespace RENLAVO.EtherNetIPProtocol
{
    /// <summary>
    /// This class implements the EtherNetIP Protocol
    /// </summary>
    public class EtherNetIPProtocol : PhysicalProtocol
    {
        #region Constructors

        /// <summary>
        /// Constructs and initializes a new instance of the <see cref="EtherNetIPProtocol"/> class.
        /// </summary>
        /// <param name="kernel">The <see cref="IKernel"/> to use.</param>
        /// <param name="protocolManager">The protocol manager to register at.</param>
        public EtherNetIPProtocol(IKernel kernel, ProtocolsManagerBrick protocolManager)
            : base(ETHERNETIP_ID, kernel, protocolManager)
        {
            // Timeout passed to Connect and Disconnect for the default connection and returned by
            // GetUserConnectionInfoAsObjects; the Modbus exchange uses its own fixed value
            // instead.
            _defaultTimeOut = 10000;
            // ReadDefault, the last step of the constructor, replaces this with the stored value.
            _defaultExtendedId = "0.0.0.0";

            // SendAndReceiveModBus performs the actual exchange for the sub protocol registered
            // under this id.
            RegisterProtocolEncapsulation(MODBUS_SL_ID, SendAndReceiveModBus,
                                          DecapsulateFrameModbus, EncapsulateFrameModbus);

            Request connectRequest = new ConnectRequest(kernel, this);
            Request disconnectRequest = new DisconnectRequest(kernel, this);
            Request abortRequest = new AbortRequest(kernel, this);
            Request dataExchangeRequest = new DataExchangeRequest(kernel, this);

            // Only the data exchange goes through the general registration; the other three have
            // dedicated registration calls.
            RegisterRequest(dataExchangeRequest);

            RegisterConnectRequest(connectRequest);
            RegisterDisconnectRequest(disconnectRequest);
            RegisterAbortRequest(abortRequest);

            // Must exist before requests are checked, because CanAcceptRequest reads its count.
            _connectionReferences = new Dictionary<string, string>();

            ReadDefault();
        }

        #endregion

        #region public members

        public void AddCommunicationReference(string comRef, string extendedIdentifier)
        {
            // Dictionary.Add throws ArgumentException when comRef is already registered.
            _connectionReferences.Add(comRef, extendedIdentifier);
        }

        public void RemoveCommunicationReference(string comRef)
        {
            // Removing a reference that is not registered does nothing.
            if (_connectionReferences.ContainsKey(comRef))
                _connectionReferences.Remove(comRef);
        }

        /// <summary>
        /// Determines whether this instance can accept a new <see cref="Request"/>.
        /// </summary>
        /// <returns>True if the new <see cref="Request"/> is acceptable.</returns>
        protected override bool CanAcceptRequest()
        {
            // Requests are accepted only while at least one communication reference is registered;
            // after adding and then removing the same reference, the count is 0 and requests are
            // refused.
            return (_connectionReferences.Count > 0);
        }

        /// <summary>
        /// Gets the the data to save.
        /// </summary>
        /// <returns></returns>
        public override string GetDataToSave()
        {
            // The only saved state is the default extended id, and LoadSavedData restores it
            // unchanged.
            return _defaultExtendedId;
        }

        /// <summary>
        /// Loads the saved data.
        /// </summary>
        /// <param name="dataToLoad">The data to load.</param>
        public override void LoadSavedData(string dataToLoad)
        {
            _defaultExtendedId = dataToLoad;
        }

        /// <summary>
        /// Connecs the default setting.
        /// </summary>
        /// <returns></returns>
        protected override bool ConnectDefault()
        {
            bool returnValue = false;

            // The first element returned by Connect is taken as the connection id, and success
            // needs a non-empty id. A null or empty result array leaves the stored id as it was
            // and returns false.
            object[] results = Connect(_defaultExtendedId, _defaultTimeOut);

            if (results != null && results.Length != 0)
            {
                _defaultConnectionId = (string)results[0];

                if (!string.IsNullOrEmpty(_defaultConnectionId))
                {
                    returnValue = true;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Disconnecs the default setting.
        /// </summary>
        /// <returns></returns>
        protected override bool DisconnectDefault()
        {
            bool returnValue = false;

            // There are three outcomes: no result array counts as success and keeps the id; a
            // non-empty first result succeeds and clears the id; an empty or null first result
            // fails and keeps the id.
            object[] results = Disconnect(_defaultConnectionId, _defaultTimeOut);

            if (results != null && results.Length != 0)
            {
                if (!string.IsNullOrEmpty((string)results[0]))
                {
                    returnValue = true;
                    _defaultConnectionId = null;
                }
            }
            else
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Aborts the default setting.
        /// </summary>
        protected override void AbortDefault()
        {
            // The id is cleared whatever Abort reports.
            Abort(_defaultConnectionId);
            _defaultConnectionId = null;
        }

        /// <summary>
        /// Creates the connection params.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <returns></returns>
        protected override ConnectionParams CreateConnectionParams(params object[] arguments)
        {
            // The first argument, converted to a string, becomes the extended id of the connection
            // params, so at least one argument is needed.
            return new EIPConnectionParams(Utilities.ConvertIntoString(arguments[0]));
        }

        /// <summary>
        /// Gets the connection id from disconnect.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <returns></returns>
        protected override string GetConnectionIdFromDisconnect(params object[] arguments)
        {
            // The connection id is the first argument converted to a string;
            // GetConnectionIdFromAbort below does the same.
            return Utilities.ConvertIntoString(arguments[0]);
        }

        /// <summary>
        /// Gets the connection id from abort.
        /// </summary>
        /// <param name="arguments">The arguments.</param>
        /// <returns></returns>
        protected override string GetConnectionIdFromAbort(params object[] arguments)
        {
            return Utilities.ConvertIntoString(arguments[0]);
        }

        /// <summary>
        /// Sets the user connection info.
        /// </summary>
        /// <param name="inputReader">The input reader.</param>
        /// <returns></returns>
        public override bool SetUserConnectionInfo(XmlReader inputReader)
        {
            bool changed = false;

            // Moves forward to the next EIPConnectionInfo element unless the reader is already on
            // one.
            if (inputReader.Name != "EIPConnectionInfo")
            {
                inputReader.ReadToFollowing("EIPConnectionInfo");
            }

            // XmlReader.GetAttribute returns null when the attribute or element is missing, and
            // that null then replaces a non-null default and counts as a change.
            string extendedId = inputReader.GetAttribute("ExtendedId");
            if (_defaultExtendedId != extendedId)
            {
                _defaultExtendedId = extendedId;
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Gets the user connection info as xml.
        /// </summary>
        /// <returns></returns>
        public override string GetUserConnectionInfoAsXml()
        {
            StringBuilder result = new StringBuilder();
            XmlWriter xmlWriter = Writing.CreateXmlWriter(true, true, result);
            Writing.StartBuffer(xmlWriter, "EIPConnectionInfo", null, new KeyValuePair<string, string>[0]);

            // Written before any child element, since an XmlWriter attribute must come before the
            // element's content.
            xmlWriter.WriteAttributeString("ExtendedId", _defaultExtendedId);

            // Asks an internal service for the devices supported by this protocol id and expects
            // an XML string as the first result.
            object[] resultd = kernel.ServicesManager.ExecuteInternalService("GetSupporteddevices",
                                                                             "<GetSupportedDevicesArgs protocolId=\"" +
                                                                             ETHERNETIP_ID + "\" />");

            if (resultd != null && resultd.Length != 0)
            {
                string data = resultd[0] as string;

                // Fails only when the first result is null or not a string.
                if (data is string)
                {
                    XmlReader xmlReader = Reading.CreateXmlReader(data, true, true, true, new string[0]);

                    // The reader only moves forward, so these elements are read in this fixed
                    // order. If one is missing, the reader reaches the end and it and every later
                    // value come back null.
                    xmlReader.ReadToFollowing("VendorId");
                    xmlReader.ReadToFollowing("RegExpr");
                    string vendorId= xmlReader.GetAttribute("match");

                    xmlReader.ReadToFollowing("DeviceType");
                    xmlReader.ReadToFollowing("RegExpr");
                    string deviceType = xmlReader.GetAttribute("match");
                    xmlReader.ReadToFollowing("ProductCode");
                    xmlReader.ReadToFollowing("RegExpr");
                    string productCode = xmlReader.GetAttribute("match");
                    xmlReader.ReadToFollowing("MajorRevision");
                    xmlReader.ReadToFollowing("RegExpr");
                    string majorRevision = xmlReader.GetAttribute("match");
                    xmlReader.ReadToFollowing("MinorRevision");
                    xmlReader.ReadToFollowing("RegExpr");
                    string minorRevision = xmlReader.GetAttribute("match");
                    xmlReader.ReadToFollowing("ProductName");
                    xmlReader.ReadToFollowing("RegExpr");
                    string productName = xmlReader.GetAttribute("match");
                    xmlReader.ReadToFollowing("SerialNumber");
                    xmlReader.ReadToFollowing("RegExpr");
                    string serialNumber = xmlReader.GetAttribute("match");

                    // The device identity is written as a child of the EIPConnectionInfo root, one
                    // attribute per value read above.
                    xmlWriter.WriteStartElement("CIPDeviceIdentity");
                    xmlWriter.WriteAttributeString("vendorId", vendorId);
                    xmlWriter.WriteAttributeString("deviceType", deviceType);
                    xmlWriter.WriteAttributeString("productCode", productCode);
                    xmlWriter.WriteAttributeString("majorRevision", majorRevision);
                    xmlWriter.WriteAttributeString("minorRevision", minorRevision);
                    xmlWriter.WriteAttributeString("productName", productName);
                    xmlWriter.WriteAttributeString("serialNumber", serialNumber);
                    xmlWriter.WriteEndElement();
                }
            }

            Writing.CloseBuffer(xmlWriter);

            return result.ToString();
        }

        /// <summary>
        /// Gets the user connection info as objects.
        /// </summary>
        /// <returns></returns>
        public override object[] GetUserConnectionInfoAsObjects()
        {
            // The order is fixed: extended id first, then the timeout.
            return new object[2] {_defaultExtendedId, _defaultTimeOut};
        }

        /// <summary>
        /// Sends the modbus frame using the subprotocol.
        /// </summary>
        /// <param name="encapsulatedFrame">The frame to send.</param>
        /// <returns>The response.</returns>
        protected byte[] SendAndReceiveModBus(byte[] encapsulatedFrame)
        {
            // Lets only one Modbus exchange run at a time; the finally block releases the lock
            // even when sending throws.
            object syncObject = _newActionLocker;
            System.Threading.Monitor.Enter(syncObject);
            try
            {
                // Uses a fixed 30000 timeout rather than _defaultTimeOut, and sends on the current
                // default connection id.
                string request = EncodeDataExchangeRequest(_defaultConnectionId, encapsulatedFrame, 30000);

                string response = SendComRequestToTK(request);

                byte[] receivedFrame = null;

                // An error response gives null, while an empty response gives an empty array from
                // DecodeDataExchangeRequest.
                if (!ResponseIsError(response))
                {
                    receivedFrame = DecodeDataExchangeRequest(response);
                }

                return receivedFrame;
            }
            finally
            {
                System.Threading.Monitor.Exit(syncObject);
            }
        }

        /// <summary>
        /// Encapsulates the frame modbus.
        /// </summary>
        /// <param name="connectionInfo">The connection info.</param>
        /// <param name="frameToEncapsulate">The frame to encapsulate.</param>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        protected byte[] EncapsulateFrameModbus(object[] connectionInfo, byte[] frameToEncapsulate, Request request)
        {
            // Returns the frame unchanged, because SendAndReceiveModBus does the XML wrapping.
            return frameToEncapsulate;
        }

        /// <summary>
        /// Decapsulates the frame modbus.
        /// </summary>
        /// <param name="frameToDecapsulate">The frame to decapsulate.</param>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        protected byte[] DecapsulateFrameModbus(byte[] frameToDecapsulate, Request request)
        {
            // Returns the frame unchanged, because DecodeDataExchangeRequest has already extracted
            // the bytes.
            return frameToDecapsulate;
        }
        #endregion

        #region private members

        /// <summary>
        /// Protocol id passed to the base class and used in the stored configuration path and in
        /// the supported-devices query.
        /// </summary>
        private const string ETHERNETIP_ID = "6cd80f51-019d-4e60-aeac-b10144943b4b";
        /// <summary>
        /// Id under which the Modbus encapsulation is registered.
        /// </summary>
        private const string MODBUS_SL_ID = "59629a40-285f-11db-a98b-0800200c9a66";

        /// <summary>
        /// Maps each communication reference to its extended identifier; its count decides whether
        /// requests are accepted.
        /// </summary>
        private readonly Dictionary<string, string> _connectionReferences;

        private readonly int _defaultTimeOut;
        private string _defaultExtendedId;
        /// <summary>
        /// Null until ConnectDefault succeeds; it is cleared by a successful DisconnectDefault and
        /// always by AbortDefault.
        /// </summary>
        private string _defaultConnectionId;

        /// <summary>
        /// Lock used only by SendAndReceiveModBus.
        /// </summary>
        private readonly object _newActionLocker = new object();

        /// <summary>
        /// Encodes the data exchange request.
        /// </summary>
        /// <param name="connectionId">The connection id.</param>
        /// <param name="modbusFrame">The modbus frame.</param>
        /// <param name="timeOut">The time out.</param>
        /// <returns></returns>
        static internal string EncodeDataExchangeRequest(string connectionId, byte[] modbusFrame, int timeOut)
        {
            StringBuilder result = new StringBuilder();
            XmlWriter xmlWriter = Writing.CreateXmlWriter(true, true, result);
            Writing.StartBuffer(xmlWriter, "EIPDataExchangeRequest", null, new KeyValuePair<string, string>[0]);

            // The frame goes into the byteArray attribute as the hex string produced by the
            // helper.
            string data = Utilities.ConvertBytesTabToStringHex(modbusFrame);
            xmlWriter.WriteAttributeString("communicationReference", connectionId);
            // The service code, class id and instance id are written with the same fixed values on
            // every request.
            xmlWriter.WriteAttributeString("serviceCode", "81");
            xmlWriter.WriteAttributeString("classId", "68");
            xmlWriter.WriteAttributeString("instanceId", "1");

            xmlWriter.WriteAttributeString("byteArray", data);

            xmlWriter.WriteAttributeString("timeOut",
                                           timeOut.ToString(CultureInfo.InvariantCulture));

            Writing.CloseBuffer(xmlWriter);

            return result.ToString();
        }

        /// <summary>
        /// Decodes the data exchange request.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <returns></returns>
        static internal byte[] DecodeDataExchangeRequest(string response)
        {
            byte[] receivedFrame;
            // A null or empty response gives an empty array, not null.
            if (string.IsNullOrEmpty(response))
            {
                receivedFrame = new byte[0];
            }
            else
            {
                XmlReader xmlReader = Reading.CreateXmlReader(response, true, true, true, new string[0]);
                // Takes the byteArray attribute of the first EIPDataExchangeResponse element in
                // the response.
                xmlReader.ReadToFollowing("EIPDataExchangeResponse");
                receivedFrame = Utilities.GetBytes(xmlReader.GetAttribute("byteArray"));
            }

            return receivedFrame;
        }

        /// <summary>
        /// Reads the default settings in PS3 database.
        /// </summary>
        private void ReadDefault()
        {
            // The key path is built from the protocol id, so each protocol keeps its own default
            // extended id.
            _defaultExtendedId = kernel.ReadPS3DBValue(@"Protocols\Configuration\" + ETHERNETIP_ID +
                                                        @"\defaultExtendedId");
        }

        public void OnDisconnectedWhenEncapsulated()
        {
            // The parent connection is reported closed only once no communication reference
            // remains.
            if (_connectionReferences.Count == 0)
            {
                subProtocol.NotifyParentConnectionClosed();
            }
        }
        #endregion
    }
}
