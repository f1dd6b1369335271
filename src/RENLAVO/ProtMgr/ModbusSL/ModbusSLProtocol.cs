using System.Collections.Generic;
using System.Globalization;
using ArchitectureLayer.Architecture;
using RENLAVO.ProtMgr.Architecture;
using RENLAVO.ProtMgr.Communication;

namespace RENLAVO.ProtMgr.ModbusSL
{
    /// <summary>
    /// The Modbus SL logical protocol: the device services' register reads and writes, device identification and UMAS
    /// file transfers, as Modbus requests carried by the physical protocol under it (EtherNet/IP encapsulates them).
    /// A connection is one unit of the device, over a connection of the physical protocol to that unit (EtherNet/IP has one
    /// for all units); the physical protocol's default connection is closed with the last Modbus connection.
    /// </summary>
    public class ModbusSLProtocol : Protocol
    {
        /// <summary>Protocol identifier</summary>
        public const string ModbusSLId = "59629a40-285f-11db-a98b-0800200c9a66";

        /// <summary>The physical protocol connection of each Modbus connection, once for each of its users (as the physical protocol counts them)</summary>
        private readonly List<KeyValuePair<string, string>> connections = new List<KeyValuePair<string, string>>();

        private readonly object sendLocker = new object();

        /// <summary>
        /// Creates the protocol with its requests.
        /// </summary>
        public ModbusSLProtocol(IKernel kernel, ProtocolsManagerBrick protocolManager)
            : base(ModbusSLId, kernel, protocolManager)
        {
            RegisterRequest(new ReadParameterRequest(kernel, this));
            RegisterRequest(new WriteParameterRequest(kernel, this));
            RegisterRequest(new IdentificationRequest(kernel, this));
            RegisterRequest(new UmasFileUploadRequest(kernel, this));
            RegisterRequest(new UmasFileDownloadRequest(kernel, this));
        }

        /// <summary>
        /// Opens a Modbus connection to a unit of the device.
        /// </summary>
        /// <param name="arguments">Extended id and time out of the physical connection, unit id, time out, default unit</param>
        /// <returns>The connection identifier, null if the physical protocol cannot connect</returns>
        public override object[] Connect(params object[] arguments)
        {
            object[] physicalConnection = GetLastSubProtocol().Connect(arguments[0], arguments[1], arguments[2], arguments[4]);
            if (physicalConnection == null || physicalConnection.Length == 0)
            {
                return null;
            }

            string connectionId = physicalConnection[0] + ":" + System.Convert.ToString(arguments[2], CultureInfo.InvariantCulture);
            lock (connections)
            {
                connections.Add(new KeyValuePair<string, string>(connectionId, (string)physicalConnection[0]));
            }
            return new object[] { connectionId };
        }

        /// <summary>
        /// Closes a Modbus connection, and the physical protocol's connection with the last one.
        /// </summary>
        /// <param name="arguments">Connection identifier, time out, default unit</param>
        /// <returns>The connection identifier</returns>
        public override object[] Disconnect(params object[] arguments)
        {
            string connectionId = (string)arguments[0];
            string physicalConnection;
            bool lastConnection;
            lock (connections)
            {
                int index = connections.FindIndex(connection => connection.Key == connectionId);
                if (index < 0)
                {
                    return null;
                }
                physicalConnection = connections[index].Value;
                connections.RemoveAt(index);
                lastConnection = connections.Count == 0;
            }

            PhysicalProtocol physicalProtocol = GetLastSubProtocol();
            physicalProtocol.Disconnect(physicalConnection, arguments[1], arguments[2]);
            if (lastConnection)
            {
                physicalProtocol.CloseDefaultConnection();
            }
            return new object[] { connectionId };
        }

        /// <summary>
        /// Requests are accepted once a connection is open.
        /// </summary>
        protected override bool CanAcceptRequest()
        {
            lock (connections)
            {
                return connections.Count > 0;
            }
        }

        /// <summary>
        /// Sends the Modbus requests one at a time.
        /// </summary>
        public override object[] SendData(Request request, params object[] arguments)
        {
            lock (sendLocker)
            {
                return base.SendData(request, arguments);
            }
        }

        /// <summary>
        /// The topmost protocol: its frames are not encapsulated.
        /// </summary>
        protected override byte[] EncapsulateFrame(object[] connectionInfo, byte[] frameToEncapsulate, Request request)
        {
            return frameToEncapsulate;
        }

        /// <summary>
        /// The topmost protocol: its frames are not encapsulated.
        /// </summary>
        protected override byte[] DecapsulateFrame(byte[] frameToDecapsulate, Request request)
        {
            return frameToDecapsulate;
        }

        /// <summary>
        /// Nothing to save.
        /// </summary>
        public override string GetDataToSave()
        {
            return string.Empty;
        }

        /// <summary>
        /// Nothing to load.
        /// </summary>
        public override void LoadSavedData(string dataToLoad)
        {
        }
    }
}
