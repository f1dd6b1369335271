/*
 * Modbus TCP protocol for the communication layer. It takes XML request strings, looks up the root
 * element name in a table and hands the whole string to a connect, disconnect, abort or
 * transaction handler. Connect, disconnect and transaction timeouts, and a state-change flag, are
 * read from attributes on the same root element. Retry counts come from transfer settings loaded
 * once in the constructor. The protocol also builds its Modbus convertor from its own manager and
 * system tag.
 */
using System.Collections.Generic;

using TechnologicalKernel.Communication;
using KernelInterfaces.Architecture;
using System.Xml;
using ArchitectureLayer;
using System.Windows.Forms;
using TechnologicalKernel.Shared;
using Jigfdt;
using ErrorStack=IDTMUIMessaging.ErrorStack;
using MessengerStack=IDTMUIMessaging.MessengerStack;
using WarningStack = IDTMUIMessaging.WarningStack;
using KernelInterfaces;
using System.Diagnostics.CodeAnalysis;

namespace TechnologicalKernel.Communication.Protocols
{
    using CommonTools = TechnologicalKernel.Shared.CommonTools;

    class ModbusTCPProtocol : Protocol
    {
        #region Constant values
        /// <summary>
        /// Identifier returned by the ProtocolId override below.
        /// </summary>
        private const string PROTOCOL_ID = "59629a41-285f-11db-a98b-0800200c9a66";

        /// <summary>
        /// Each request name below is matched exactly against the root element name of an incoming
        /// request in ExecuteComRequest.
        /// </summary>
        public const string CONNECT_ID_REQUEST = "MBConnectRequest";
        public const string DISCONNECT_ID_REQUEST = "MBDisconnectRequest";

        public const string READ_HOLDING_REGISTERS_REQUEST = "MBReadHoldingRegistersRequest";

        public const string ABORT_REQUEST = "MBAbortRequest";

        public const string PRIVATE_REQUEST_REQUEST = "MBPrivateRequest";

        public const string PRIVATE_REQUEST_RESPONSE = "PrivateModbusRsp";

        public const string DEVICE_IDENTIFICATION_REQUEST = "MBReadDeviceIdentificationRequest";

        public const string WRITE_SINGLE_REGISTER_REQUEST = "MBWriteSingleRegisterRequest";
        public const string WRITE_SINGLE_REGISTER_RESPONSE = "WriteSingleRegisterRsp";

        public const string WRITE_MULTIPLE_REGISTER_REQUEST = "MBWriteMultipleRegistersRequest";
        public const string WRITE_MULTIPLE_REGISTER_RESPONSE = "WriteMultipleRegistersRsp";

        public const string READ_HOLDING_REGISTERS_RESPONSE = "ReadHoldingRegistersRsp";

        public const string DEVICE_IDENTIFICATION_RESPONSE = "ReadDeviceIdentificationRsp";

        public const string DIAGNOSTIC_REQUEST  = "MBDiagnosticsRequest";

        public const string DIAGNOSTIC_RESPONSE = "DiagnosticsRsp" ;

        public const string MODBUS_ERROR = "ModbusExceptionRsp";

        

        #endregion

        #region attributs
        
        // ********************************************************************
        // Modbus transfer config params from the ModbusTransferConfig.xml file
        // ********************************************************************
        private Protocol.TransferConfigParams ModbusConfigParams;

        
        private const string MODBUS_CONNECTION_INFO_FILE = "ModbusTransferConfig.xml";

        /// <summary>
        /// A handler receives the complete XML request, not only its root name, and returns the
        /// reply string.
        /// </summary>
        private delegate string ComRequestExecutor(string argument);
        /// <summary>
        /// Maps a root element name to its handler; indexing it with a name that was never
        /// registered throws KeyNotFoundException, so a new request kind must be added here as well
        /// as given a constant.
        /// </summary>
        private readonly Dictionary<string, ComRequestExecutor> executors;
        #endregion

        #region constructor & init & distruction
        public ModbusTCPProtocol(CommunicationDataConvertor convertor, IMessageExecutor akMessenger, string systemTag, CommunicationManager communicationManager)
            : base(convertor, akMessenger, systemTag, communicationManager)
        {
            // Dictionary.Add throws on a duplicate key, so each name can be registered only once;
            // six of the nine names share the same transaction handler.
            executors = new Dictionary<string, ComRequestExecutor>();
            executors.Add(CONNECT_ID_REQUEST, DoConnect);
            executors.Add(DISCONNECT_ID_REQUEST, DoDisconnect);
            executors.Add(READ_HOLDING_REGISTERS_REQUEST, DoTransaction);
            executors.Add(PRIVATE_REQUEST_REQUEST, DoTransaction);
            executors.Add(DEVICE_IDENTIFICATION_REQUEST, DoTransaction);
            executors.Add(WRITE_SINGLE_REGISTER_REQUEST, DoTransaction);
            executors.Add(WRITE_MULTIPLE_REGISTER_REQUEST, DoTransaction);
            executors.Add(ABORT_REQUEST, DoAbort);
            executors.Add(DIAGNOSTIC_REQUEST, DoTransaction);

            // Loaded once per instance, so later edits to the file affect only protocols created
            // afterwards.
            ModbusConfigParams = ReadDefaultTransferConfig(MODBUS_CONNECTION_INFO_FILE);
        }

        #endregion

        #region implementation IProtocol

        

        /// <summary>
        /// The request is ignored; all three retry getters return fixed values from the loaded
        /// configuration.
        /// </summary>
        public override int GetRetryNumber(string transactionRequest)
        {
            return ModbusConfigParams.defaultRetryNumber;
        }

        public override int GetConnectRetryNumber(string transactionRequest)
        {
            return ModbusConfigParams.defaultConnectRetryNumber;
        }

        public override int GetDisonnectRetryNumber(string transactionRequest)
        {
            return ModbusConfigParams.defaultDisconnectRetryNumber;
        }

        protected override string ProtocolId
        {
            get { return ModbusTCPProtocol.PROTOCOL_ID; }
        }

        /// <summary>
        /// The first Read lands on the XML declaration if there is one, and the second then moves
        /// to the root element, so attributes are read from the root only. NotifyStateChange
        /// defaults to true, and a present but unparsable value yields false because TryParse
        /// writes false on failure. For example, &lt;MBConnectRequest timeOut="5000"
        /// NotifyStateChange="no"/&gt; returns 5000 with the flag false. A missing timeOut makes
        /// int.Parse(null) throw ArgumentNullException.
        /// </summary>
        public override int GetConnectTimeOut(string connectArgs, out bool notifyStateChange)
        {
            const string TIME_OUT_TAG = "timeOut";
            notifyStateChange = true ;
            System.Xml.XmlReader reader = CommonTools.CreateXmlReader(this.communicationManager.FilesManager, connectArgs, true, true, true);
            reader.Read();
            if (reader.NodeType == XmlNodeType.XmlDeclaration)
                reader.Read();

            string timeOut = reader.GetAttribute(TIME_OUT_TAG);
            string notifyStateChangeStr = reader.GetAttribute("NotifyStateChange");
            if (!string.IsNullOrEmpty(notifyStateChangeStr))
            {
                bool.TryParse(notifyStateChangeStr, out notifyStateChange);
            }
            return  int.Parse(timeOut);
        }

        /// <summary>
        /// Same parsing as GetConnectTimeOut, applied to the disconnect request: a missing timeOut
        /// throws and the flag defaults to true.
        /// </summary>
        public override int GetDisconnectTimeOut(string disconnectArgs, out bool notifyStateChange)
        {
            const string TIME_OUT_TAG = "timeOut";
            notifyStateChange = true;
            System.Xml.XmlReader reader = CommonTools.CreateXmlReader(this.communicationManager.FilesManager, disconnectArgs, true, true, true);
            reader.Read();
            if (reader.NodeType == XmlNodeType.XmlDeclaration)
                reader.Read();

            string timeOut = reader.GetAttribute(TIME_OUT_TAG);
            string notifyStateChangeStr = reader.GetAttribute("NotifyStateChange");
            if (!string.IsNullOrEmpty(notifyStateChangeStr))
            {
                bool.TryParse(notifyStateChangeStr, out notifyStateChange);
            }
            return int.Parse(timeOut);
        }

        /// <summary>
        /// Unlike the connect and disconnect variants, a missing timeOut yields 0 here instead of
        /// throwing, while a non-numeric value still throws FormatException.
        /// </summary>
        public override int GetTransactionTimeOut(string transactionRequest)
        {
            const string TIME_OUT_TAG = "timeOut";
            System.Xml.XmlReader reader = CommonTools.CreateXmlReader(this.communicationManager.FilesManager, transactionRequest, true, true, true);

            reader.Read();
            if (reader.NodeType == XmlNodeType.XmlDeclaration)
                reader.Read();

            string timeOut = reader.GetAttribute(TIME_OUT_TAG);
            return timeOut == null? 0: int.Parse(timeOut);
        }

        /// <summary>
        /// The root name chooses the handler, and the original argument string, declaration
        /// included, is passed on unchanged.
        /// </summary>
        public override string ExecuteComRequest(string argument)
        {
            System.Xml.XmlReader reader = CommonTools.CreateXmlReader(this.communicationManager.FilesManager, argument, true, true, true);
            reader.Read();
            if (reader.NodeType == XmlNodeType.XmlDeclaration)
                reader.Read();

            string nodeName = reader.Name;
            return executors[nodeName](argument);
        }

        /// <summary>
        /// The convertor is given this protocol together with the manager's files manager and the
        /// system tag, so it works on the same files and device as the protocol.
        /// </summary>
        protected override IProtocolConvertor InstanciateConvertor()
        {
            return new ModbusTCPConvertor(this, this.communicationManager.FilesManager, this.systemTag, this.communicationManager);
        }

        public override void OnTopologyChanged(string eventsArgs, string absolutDataPath)
        {
            // Nothing to do

        }

        #endregion
    }
}
