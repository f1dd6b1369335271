/*
 * Handles communication requests for this protocol: ExecuteComRequest reads the root element name
 * of the request XML and passes the whole request string to the matching handler in the executors
 * table. Connect, disconnect and transaction timeouts come from the timeOut attribute on each
 * request's root element. Retry counts come from the transfer configuration, which the constructor
 * reads once. IsTimeout adds a check for a CommunicationError with code 3A on top of the base
 * check. TRACE is defined so that the Trace.WriteLine call in IsTimeout is compiled in.
 */
#define TRACE

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using Tools.Xml;
using TechnologicalKernel.Shared;
using KernelInterfaces.Architecture;

namespace TechnologicalKernel.Communication.Protocols
{
    using CommonTools = TechnologicalKernel.Shared.CommonTools;

    internal class EtherNetIPProtocol : Protocol
    {
        /// <summary>
        /// Each handler gets the full, unparsed request XML, so it must parse the request again
        /// itself, and it returns the response string.
        /// </summary>
        private delegate string ComRequestExecutor(string argument);

        private const string PROTOCOL_ID = "6cd80f51-019d-4e60-aeac-b10144943b4b";
        public const string CONNECT_ID_REQUEST = "EIPConnectRequest";
        public const string DISCONNECT_ID_REQUEST = "EIPDisconnectRequest";
        public const string ABORT_REQUEST = "EIPAbortRequest"; 
        public const string DATA_EXCHANGE_REQUEST = "EIPDataExchangeRequest";
        private const string CONNECTION_INFO_FILE = "EtherNetIPTransferConfig.xml";

        /// <summary>
        /// Keyed by the root element name of a request; an unknown name makes the indexer in
        /// ExecuteComRequest throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<string, ComRequestExecutor> executors;
        private TransferConfigParams EtherNetIPConfigParams;

        public EtherNetIPProtocol(CommunicationDataConvertor convertor, IMessageExecutor akMessenger, string systemTag, CommunicationManager communicationManager)
            : base(convertor, akMessenger, systemTag, communicationManager)
        {
            executors = new Dictionary<string, ComRequestExecutor>()
            {
                {CONNECT_ID_REQUEST, DoConnect},
                {DISCONNECT_ID_REQUEST, DoDisconnect},
                {DATA_EXCHANGE_REQUEST, DoTransaction},
                {ABORT_REQUEST, DoAbort}
            };

            // Read once here, so the three retry getters return the same values for every request
            // and ignore their argument.
            EtherNetIPConfigParams = ReadDefaultTransferConfig(CONNECTION_INFO_FILE);
        }

        protected override string ProtocolId
        {
            get { return EtherNetIPProtocol.PROTOCOL_ID; }
        }

        /// <summary>
        /// The root element must carry timeOut, because int.Parse fails when the attribute is
        /// absent; GetTransactionTimeOut instead falls back to 0.
        /// </summary>
        public override int GetConnectTimeOut(string connectArgs, out bool notifyStateChange)
        {

            string nameOfTimeOurAttribute = "timeOut";

            notifyStateChange = true;

            XmlReader readerTimeOut = CommonTools.CreateXmlReader(communicationManager.FilesManager,
                connectArgs, true, true, true, new string[0]);
            // The first Read lands on the XML declaration if there is one; the second then moves
            // onto the root element whose attributes are read.
            readerTimeOut.Read();
            if (readerTimeOut.NodeType == XmlNodeType.XmlDeclaration)
                readerTimeOut.Read();
            return int.Parse(readerTimeOut.GetAttribute(nameOfTimeOurAttribute));
        }

        public override int GetDisconnectTimeOut(string disconnectArgs, out bool notifyStateChange)
        {
            string nameOfTimeOurAttribute = "timeOut";

            notifyStateChange = true;

            XmlReader readerTimeOut = CommonTools.CreateXmlReader(communicationManager.FilesManager,
                disconnectArgs, true, true, true, new string[0]);
            readerTimeOut.Read();
            if (readerTimeOut.NodeType == XmlNodeType.XmlDeclaration)
                readerTimeOut.Read();
            return int.Parse(readerTimeOut.GetAttribute(nameOfTimeOurAttribute));
        }

        public override int GetTransactionTimeOut(string transactionRequest)
        {
            string nameOfTimeOurAttribute = "timeOut";

            XmlReader readerTimeOut = CommonTools.CreateXmlReader(communicationManager.FilesManager,
                transactionRequest, true, true, true, new string[0]);
            readerTimeOut.Read();
            if (readerTimeOut.NodeType == XmlNodeType.XmlDeclaration)
                readerTimeOut.Read();
            string stringOgTimeOut = readerTimeOut.GetAttribute(nameOfTimeOurAttribute);
            // A transaction request without timeOut yields 0, while connect and disconnect
            // requests require the attribute.
            return (stringOgTimeOut == null) ? 0 : int.Parse(stringOgTimeOut);
        }

        public override int GetRetryNumber(string transactionRequest)
        {
            return EtherNetIPConfigParams.defaultRetryNumber;
        }

        public override int GetConnectRetryNumber(string transactionRequest)
        {
            return EtherNetIPConfigParams.defaultConnectRetryNumber;
        }

        public override int GetDisonnectRetryNumber(string transactionRequest)
        {
            return EtherNetIPConfigParams.defaultDisconnectRetryNumber;
        }

        public override string ExecuteComRequest(string argument)
        {
            string requestType;

            XmlReader xmlReader = CommonTools.CreateXmlReader(communicationManager.FilesManager,
                argument, true, true, true, new string[0]);
            xmlReader.Read();
            if (xmlReader.NodeType == XmlNodeType.XmlDeclaration)
                xmlReader.Read();

            requestType = xmlReader.Name;

            // The name read from the root element picks the handler; the handler still receives
            // the original string, not the reader.
            return executors[requestType](argument);
        }

        protected override IProtocolConvertor InstanciateConvertor()
        {
            return new EtherNetIPConvertor(this, communicationManager, systemTag);
        }

        /// <summary>
        /// Topology changes need no reaction for this protocol, so the override is empty.
        /// </summary>
        public override void OnTopologyChanged(string eventsArgs, string absolutDataPath)
        {
        }


        protected override bool IsTimeout(string fdtError)
        {
            bool isTimeOut = false;

            // The protocol-specific check only runs when the base class has not already classed
            // the error as a timeout.
            isTimeOut = base.IsTimeout(fdtError);

            if (!isTimeOut)
            {
                if (!String.IsNullOrEmpty(fdtError))
                {
                    XmlReader xmlReader = Reading.CreateXmlReader(fdtError, true, true, true, new string[0]);

                    // ReadToFollowing finds the first CommunicationError anywhere in the error
                    // XML, however deeply nested.
                    if (xmlReader.ReadToFollowing("CommunicationError"))
                    {
                        string err = xmlReader.GetAttribute("errorCode");
                        
                        // Only the exact, case-sensitive code "3A" is counted as a timeout; every
                        // other code leaves the result false.
                        if (err == "3A")
                        {
                            isTimeOut = true;
                        }
                        // Every error code found is traced, including 3A, so the log shows
                        // non-timeout codes as well.
                        if (err != null)
                            Trace.WriteLine("TK::EtherNetIP::IsTimeout() errorType:" + err);

                    }
                }
            }

            return isTimeOut;
        }
    }
}
