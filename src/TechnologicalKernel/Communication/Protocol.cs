using KernelInterfaces.Architecture;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Xml;
using Jigfdt.Fdt100;
using Tools.Xml;
using System.IO;

namespace TechnologicalKernel.Communication
{
    /// <summary>
    /// This class contains all the transactions of the communication.
    /// This class is the communication engine.
    /// This class need the Manager object to interfere in the state machine.
    /// </summary>
    internal abstract class Protocol : IFdtCommunicationEvents, IFdtCommunicationEvents2
    {
        protected delegate string ExecuteInternalServiceDel(String serviceId, string arguments);

        /// <summary>
        /// This struct contains all the information returned by a connection, disconnection or transaction
        /// procedure
        /// </summary>
        internal struct RequestResult
        {
            public bool success;
            public bool timeOutOrRefused;
            public string errorDesc;
            public string result;
        }

        protected struct TransferConfigParams
        {
            public Byte defaultRetryNumber;
            public Int32 defaultConnectRetryNumber;
            public Int32 defaultDisconnectRetryNumber;
        }

        /// <summary>
        /// Reads the default tranfer info in the xml document given
        /// </summary>
        /// <param name="inputReader"></param>
        /// <returns></returns>
        private TransferConfigParams SetDefaultTransferInfo(System.Xml.XmlReader inputReader)
        {
            TransferConfigParams res = new TransferConfigParams();
            if (inputReader.Name != "TransferConfig")
            {
                Tools.Xml.Reading.ReadToMandatoryElement(inputReader, @"TransferConfig");
                string attrValue = inputReader.GetAttribute(@"DefaultRetryNumber");
                if (!String.IsNullOrEmpty(attrValue))
                {
                    res.defaultRetryNumber = Byte.Parse(attrValue);
                }

                attrValue = inputReader.GetAttribute(@"DefaultConnectRetryNumber");
                res.defaultConnectRetryNumber = 
                    (!String.IsNullOrEmpty(attrValue)) 
                    ? Convert.ToInt32(attrValue, 10) 
                    : res.defaultRetryNumber;

                attrValue = inputReader.GetAttribute(@"DefaultDisonnectRetryNumber");
                res.defaultDisconnectRetryNumber =
                    (!String.IsNullOrEmpty(attrValue))
                    ? Convert.ToInt32(attrValue, 10)
                    : res.defaultRetryNumber;

            }
            return res;
        }
        
        protected TransferConfigParams ReadDefaultTransferConfig(string ConnectionInfoFile)
        {
            TransferConfigParams transferParams = new TransferConfigParams();
            string dtmKnownDevices = Path.Combine(this.communicationManager.FilesManager.DataFolderAbsolutePath, @"./protocols/" + ConnectionInfoFile);
            if (File.Exists(dtmKnownDevices))
            {
                XmlReader devicesReader = Reading.CreateXmlReaderFromFile(dtmKnownDevices, true, true);
                transferParams = SetDefaultTransferInfo(devicesReader);
                devicesReader.Close();
            }
            else
            {
                transferParams.defaultRetryNumber = 3;
                transferParams.defaultConnectRetryNumber = transferParams.defaultRetryNumber;
                transferParams.defaultDisconnectRetryNumber = transferParams.defaultRetryNumber;
            }

            return transferParams;
        }
                
        /// <summary>
        /// This object is the interface with the DTM communication
        /// </summary>
        private IFdtCommunication fdtCommunication;

        /// <summary>
        /// This class instance contains the communication state machine.
        /// </summary>
        protected readonly CommunicationManager communicationManager;
        
        /// <summary>
        /// This field is the convertor who permits to understand the PS3 and the Fdt/Dtm interfaces.
        /// </summary>
        protected IProtocolConvertor protocolConvertor;

        /// <summary>
        /// This field contains the convertor previously instanciate in the class constructor
        /// </summary>
        private readonly CommunicationDataConvertor convertor;
        
        /// <summary>
        /// This field store the Kernel internal os object wich provide Kernel with operation system dependant functionnality
        /// </summary>
        protected IMessageExecutor messagesExecutor;

        /// <summary>
        /// stores the communication entry in the SCADA explorer
        /// </summary>
        protected string systemTag;

        /// <summary>
        /// Indicates if there has been any timeout during the communication session
        /// </summary>
        private volatile bool timeOutOccured;

        /// <summary>
        /// The currently executing request parameters.
        /// </summary>
        private RequestParameters currentRequestParams;
        private readonly Object currentRequestParamsLocker = new Object();

        /// <summary>
        /// A lock object to serielize call of the communication method
        /// </summary>
        private readonly Object communicationLock = new Object();

        /// <summary>
        /// Store the current invokeId to filter answer from the Dtm by it's own requests
        /// </summary>
        private String currentInvokeId;

        /// <summary>
        /// The last communication response stored, but not validated yet
        /// </summary>
        private string currentResponse;

        /// <summary>
        /// set this event if a communication connection has been aborted.
        /// </summary>
        private ManualResetEvent connectionAborted;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="convertor">The convertor instance allowing to traduce Ps3 -- Dtm</param>
        /// <param name="akMessenger">The os dependant access object</param>
        /// <param name="systemTag">Tag on wich the instance of the communication access to in the SCADA explorer</param>
        public Protocol(CommunicationDataConvertor convertor, IMessageExecutor akMessenger, string systemTag, CommunicationManager communicationManager)
        {
            this.communicationManager = communicationManager;
            this.convertor = convertor;
            this.systemTag = systemTag;
            messagesExecutor = akMessenger;
            currentResponse = null;
            currentRequestParams = null;
            connectionAborted = new ManualResetEvent(false);
            timeOutOccured = false;
        }

        /// <summary>
        /// Gets back the convertor object corresponding to the protocol used
        /// </summary>
        /// <returns>THe ProtocolConvertor object, or null if there's no convertor available for this protocol.</returns>
        public IProtocolConvertor GetConvertor() { 
            if (protocolConvertor == null)
            {
                protocolConvertor = this.InstanciateConvertor();
            }

            return protocolConvertor;
        }

        public String GetProtocolId()
        {
            return this.ProtocolId.ToLower();
        }

        protected abstract string ProtocolId { get; }

        /// <summary>
        /// Gets the timeout of a connect request and whether the connection state change has to be notified.
        /// </summary>
        public abstract int GetConnectTimeOut(string connectArgs, out bool notifyStateChange);

        /// <summary>
        /// Gets the timeout of a disconnect request and whether the connection state change has to be notified.
        /// </summary>
        public abstract int GetDisconnectTimeOut(string disconnectArgs, out bool notifyStateChange);

        /// <summary>
        /// Gets the timeout of a transaction request.
        /// </summary>
        public abstract int GetTransactionTimeOut(string transactionRequest);

        /// <summary>
        /// Gets the number of tries of a transaction request.
        /// </summary>
        public abstract int GetRetryNumber(string transactionRequest);

        /// <summary>
        /// Gets the number of tries of a connect request.
        /// </summary>
        public abstract int GetConnectRetryNumber(string transactionRequest);

        /// <summary>
        /// Gets the number of tries of a disconnect request.
        /// </summary>
        public abstract int GetDisonnectRetryNumber(string transactionRequest);

        /// <summary>
        /// This method allows the Fdt interface to talk to the communication.
        /// </summary>
        /// <param name="argument">
        /// Argument is a xml string given by the Com Dtm. The format of this string 
        /// depends on the structure of the data. For example, in the "connect" 
        /// request, the format will be the one described by the Com Dtm. But in 
        /// a transaction request, the argument will be a hexadecimal string.
        /// </param>
        /// <returns>
        /// The result is a xml string too, wich the format depends on the data. 
        /// This result is the same as in the C++ application, it can be the status 
        /// of the device, the result of an action, a log ...
        /// </returns>
        public abstract string ExecuteComRequest(string argument);

        /// <summary>
        /// Called when the topology of the communication has changed.
        /// </summary>
        public abstract void OnTopologyChanged(string eventsArgs, string absolutDataPath);

        public virtual bool SetParameters(XmlReader fdtDtmParameter)
        {
            string ps3ConnectionInfo = protocolConvertor.ToPs3ConnectionInfo(fdtDtmParameter);
            string xmlRes = this.communicationManager.SendInternalService("SetUserConnectionInfo", ps3ConnectionInfo);
            if (protocolConvertor.SupportsProcessChannel())
            {
                protocolConvertor.PassProtocolSpecificInfoToDtm(fdtDtmParameter);
            }
             
            return String.Equals("True", xmlRes, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// This method set the IFdtCommunication instance. This instance is the only way to communicate with the
        /// Fdt/Dtm protocol communication part.
        /// </summary>
        /// <param name="comDtm">The Interface that allow send request to the Com Dtm</param>
        public void SetComDtm(IFdtCommunication comDtm)
        {
            fdtCommunication = comDtm;
        }

        /// <summary>
        /// This method instanciate the convertor corresponding to the communication
        /// </summary>
        /// <returns>The convertor to use with this communication class.</returns>
        protected abstract IProtocolConvertor InstanciateConvertor();

        /// <summary>
        /// This method composes an error message thanks from a fdt error string
        /// </summary>
        /// <param name="fdtResponse">Fdt error string</param>
        /// <returns>null if the fdt response is not an error, an xml error otherwise</returns>
        private static string BuildErrorMessage(string fdtResponse)
        {
            string res = null;
            if (String.IsNullOrEmpty(fdtResponse))
            {
                res = "<ComError errorType=\"refused\"/>";
            } 
            else
            {
                XmlReader fdtDataReader = Reading.CreateXmlReader(fdtResponse, true, true, true);
                fdtDataReader.ReadToFollowing("FDT");
                do {
                    if (!fdtDataReader.Read()) break;
                } while (fdtDataReader.NodeType != XmlNodeType.Element);

                //Prefix is a pure formality, non relevant (test mock ignores it properly)
                if (fdtDataReader.Name == "fdt:CommunicationError")
                {
                    StringBuilder strBuilder = new StringBuilder();
                    XmlWriter outputWriter = Writing.CreateXmlWriter(true, true, strBuilder);
                    Writing.StartBuffer(outputWriter, "ComError", null);
                    Writing.CopyAnAttribute(fdtDataReader, outputWriter, "communicationError", "errorType");
                    Writing.CopyAnAttributeIfExists(fdtDataReader, outputWriter, "descriptor", "description");
                    Writing.CloseBuffer(outputWriter);
                    res = strBuilder.ToString();
                }
                else if (fdtDataReader.Name == "CommunicationError")
                {
                    StringBuilder strBuilder = new StringBuilder();
                    XmlWriter outputWriter = Writing.CreateXmlWriter(true, true, strBuilder);
                    Writing.StartBuffer(outputWriter, "ComError", null);
                    Writing.CopyAnAttribute(fdtDataReader, outputWriter, "communicationError", "errorType");
                    Writing.CopyAnAttributeIfExists(fdtDataReader, outputWriter, "descriptor", "description");
                    Writing.CloseBuffer(outputWriter);
                    res = strBuilder.ToString();
                }
            }
            return res;
        }

        /// <summary>
        /// A fdt condition to know if an error value should provoque a communication timeout warning
        /// This method checks if the communicationError error type is a "timeout" or "noConnection" error
        /// or an empty string. Empty string is a error condition because an error raised by a bad connectionArguments
        /// parsing doesn't corresponding to anything.
        /// </summary>
        /// <param name="fdtError">The fdt error in the FdtError xml contained in the response</param>
        /// <returns>True if this expression is true, false otherwise.</returns>
        protected virtual bool IsTimeout(string fdtError)
        {
            bool success = false;

            if (String.IsNullOrEmpty(fdtError))
            {
                success = true;
            } else
            {
                XmlReader fdtDataReader = Reading.CreateXmlReader(fdtError, true, true, true);
                if (fdtDataReader.ReadToFollowing("fdt:CommunicationError"))
                {
                    string error = fdtDataReader.GetAttribute(@"communicationError");
                    if (error == "timeout" || error == "noConnection")
                    {
                        success = true;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Watch the current request parameters and detect an event on it.
        /// </summary>
        /// <param name="timeout">The timeout given, -1 for watching events without timeout</param>
        /// <param name="formatId">The DataFormat to use for response conversion</param>
        /// <returns>A RequestResult instance containing all the informations about the request result.</returns>
        private RequestResult WaitForResponse(int timeout, Enum formatId)
        {
            RequestResult res = new RequestResult();
            res.success = false;
            res.timeOutOrRefused = false;
            res.errorDesc = String.Empty;

            EventWaitHandle[] events = new EventWaitHandle[] {
                this.currentRequestParams.requestFinished,
                this.connectionAborted
            };
            this.currentRequestParams.startRequest.Set();
            String convertionRes;
            //Waiting for a response
            //(this method NEEDS to NOT hold any lock on any resource)
            int result = WaitHandle.WaitAny(events, timeout, true);
            //Timeout or rejected request
            //
            //This couple of "ifs" aims to discriminate refused requests from 
            //timeouts for the TK. But if no Dtm do the difference, this distinction is
            //worthless
            //
            //The "timeout" meaning this method takes explicitly is the time we wait AFTER the
            //request has been successfully sent, and no response have been returned.
            //So please don't alter this meaning.
            
            if (result != WaitHandle.WaitTimeout && result != 1)
            {
                //If the request is sent, we try to convert for the return Fdt ASAP to detect
                //the remote answer : a refusing response leads to a negative connectionResponse
                //else a positive connectionResponse is processed.
                //This case happens for example when a bad path is sent in the connect request.

                if (this.currentRequestParams.RequestSent)
                {
                    //First, we check the presence of an error
                    convertionRes = BuildErrorMessage(this.currentResponse);
                    if (convertionRes == null)
                    {
                        //Then convert the response in the relevant format
                        convertionRes = this.convertor.FromFdtDtmToPS3(formatId, this.currentResponse);
                        res.success = true;
                    }
                    else
                    {
                        res.errorDesc = "TK error : TimeOut or refused during last communication call.";
                        res.timeOutOrRefused = IsTimeout(this.currentResponse);
                    }
                }
                else
                {
                    res.errorDesc = "TK error : The request was refused by the Com Dtm.";
                    convertionRes = BuildErrorMessage(null);
                    res.timeOutOrRefused = true;
                }
            }
            else
            {
                if(result == 1) 
                {
                    res.errorDesc = "Protocol : Connection aborted by com Dtm.";
                } else
                {
                    res.errorDesc = "Protocol : Timeout occured ...";
                    this.timeOutOccured = true;
                }
                res.timeOutOrRefused = true;
                convertionRes = BuildErrorMessage(null);
            }
            //cleanup in a critical section : this is necessary because the Fdt
            //Service requests can arrive asynch.
            lock (currentRequestParamsLocker)
            {
                currentRequestParams = null;
                currentResponse = null;
            }

            if(result != WaitHandle.WaitTimeout || result == 1)
            {
                //invalidate the invokeid so that the manager
                //can quit the service if has not done so already, as it is denial of service attack prone
                currentInvokeId = null;
            }

            res.result = convertionRes;
            return res;
        }

        /// <summary>
        /// Execute all the action to connect to the device.
        /// </summary>
        /// <param name="connectionArgs">A Ps3 connection format string</param>
        /// <returns>The result and error conditions from this connection call</returns>
        protected string DoConnect(string connectionArgs)
        {
            bool notifyConnectionState;

            //Convert PS3 connection string to Fdt/Dtm format
            string fdtConnectionArgs =
                this.convertor.FromPS3ToFdtDtm(CommunicationFormatId.ConnectRequest, connectionArgs);
            int nbRetry = this.GetConnectRetryNumber(connectionArgs);
            int timeout = GetConnectTimeOut(connectionArgs, out notifyConnectionState);
            if (notifyConnectionState)
            {
                this.communicationManager.OnConnecting();
            }

            String protocolId = this.GetProtocolId();
            RequestResult res;
            do
            {
                
                lock (communicationLock)
                {
                    //Nota : The invokeId has to be created at each call, as we will never known
                    //the behavior of each Dtm for a deeper request reference: this way
                    //at each request a fresh invokeId is validated.
                    //
                    //This is the only way to be sure the TK is protected against bad Dtm behavior
                    //accidentally answering past request. Part of the TK Denial of service resistance infrastructure.
                    this.currentInvokeId = System.Guid.NewGuid().ToString().ToLower();
                    this.currentRequestParams = new ConnectParameters(fdtCommunication, 
                        fdtConnectionArgs, this.currentInvokeId, this, protocolId, this.systemTag);
                    
                    ThreadPool.QueueUserWorkItem(new WaitCallback(this.currentRequestParams.Request));
                    this.connectionAborted.Reset();
                    res = WaitForResponse(timeout, CommunicationFormatId.ConnectResponse);

                    --nbRetry;

                }
            } while ((nbRetry > 0) && (res.timeOutOrRefused));

            if (res.success)
            {
                this.timeOutOccured = false;
                if (notifyConnectionState)
                {
                    this.communicationManager.OnConnectSucceed();
                }
            } else
            {
                this.communicationManager.OnConnectFailed(this.currentResponse);
                if (res.timeOutOrRefused)
                {
                    this.communicationManager.servicesProvider.ExecuteInternalService("NotifyCommunicationTimeout", res.errorDesc);
                }
            }
            
            return res.result;
        }

        /// <summary>
        /// Execute the diconnect procedure 
        /// </summary>
        /// <param name="disconnectionArgs">A Ps3 disconnection format argument string</param>
        /// <returns>A string in PS3 disconnectionResponse format, or a ComError element
        /// if the disconnection failed.
        /// </returns>
        protected string DoDisconnect(string disconnectionArgs)
        {
            bool notifyDisconnectionState;

            string fdtDisonnectionArgs =
                this.convertor.FromPS3ToFdtDtm(CommunicationFormatId.DisconnectRequest, disconnectionArgs);

            RequestResult res;
            int nbRetry = this.GetDisonnectRetryNumber(disconnectionArgs);

            int timeout = GetDisconnectTimeOut(disconnectionArgs, out notifyDisconnectionState);
            if (notifyDisconnectionState)
            {
                this.communicationManager.OnDisconnecting();
            }
            if (this.timeOutOccured) {
                nbRetry = 1;
            }

            do
            {
                lock (communicationLock)
                {
                    this.currentInvokeId = System.Guid.NewGuid().ToString().ToLower();
                    this.currentRequestParams = new DisconnectParameters(fdtDisonnectionArgs, 
                        fdtCommunication, this.currentInvokeId, this, this.systemTag);
                    
                    ThreadPool.QueueUserWorkItem(new WaitCallback(this.currentRequestParams.Request));
                    res = WaitForResponse(timeout, 
                        CommunicationFormatId.DisconnectResponse);

                    --nbRetry;
                }
            } while (res.timeOutOrRefused && nbRetry > 0);
            if (res.success)
            {
                if (notifyDisconnectionState)
                {
                    this.communicationManager.OnDisconnectSucceed();
                }
            } else
            {
                this.communicationManager.OnDisconnectFailed(this.currentResponse);
                if (res.timeOutOrRefused)
                {
                    this.communicationManager.servicesProvider.ExecuteInternalService("NotifyCommunicationTimeout", res.errorDesc);
                }
            }

            return res.result;
        }

        /// <summary>
        /// Execute the transaction (write or read action) on the device
        /// </summary>
        /// <param name="transactionArgs">A Ps3 transaction request format string</param>
        /// <returns>
        /// A string in transactionResponse PS3 format, or a ComError element if the transaction failed.
        /// If a communication timeout occured before, no transaction is sent and null is returned.
        /// </returns>
        protected string DoTransaction(string transactionArgs)
        {
            string fdtTransactionArgs =
                this.convertor.FromPS3ToFdtDtm(CommunicationFormatId.TransactionRequest, transactionArgs);

            int timeout = this.GetTransactionTimeOut(transactionArgs);

            int nbRetry = this.GetRetryNumber(transactionArgs);
            
            RequestResult res;
            if (!this.timeOutOccured)
            {
                do
                {

                    lock (communicationLock)
                    {
                        this.currentInvokeId = System.Guid.NewGuid().ToString().ToLower();
                        this.currentRequestParams = new TransactionParameters(fdtCommunication, 
                            this.currentInvokeId, this, fdtTransactionArgs, this.systemTag);

                        ThreadPool.QueueUserWorkItem(new WaitCallback(this.currentRequestParams.Request));
                        res = WaitForResponse(timeout, CommunicationFormatId.TransactionResponse);

                        --nbRetry;
                    }
                } while (res.timeOutOrRefused && nbRetry > 0);
                if (res.timeOutOrRefused)
                {
                    this.timeOutOccured = true;
                    this.communicationManager.servicesProvider.ExecuteInternalService("NotifyCommunicationTimeout", res.errorDesc);
                }
            } else //Disable transaction request if a communication timeout occured
            {
                //Sets res object by default (we don't want to execute a transaction because it would be refused by the Dtm)
                res = new RequestResult();
            }

            return res.result;
        }
        
        
        /// <summary>
        /// Sends an abort request to the Com Dtm.
        /// </summary>
        /// <param name="abortArgs">The Ps3 abort request format string</param>
        /// <returns>Always null.</returns>
        protected string DoAbort(string abortArgs)
        {
            string fdtAbortArgs =
                this.convertor.FromPS3ToFdtDtm(CommunicationFormatId.AbortRequest, abortArgs);

            //We ignore the return value of the call as all answers to the Dtm are asynchronous
            //request only : synchronization is done through ManualResetEvents.
            try
            {
                this.fdtCommunication.Abort(fdtAbortArgs);
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Notify the communication subscribers that the connection has been aborted 
        /// by user request. This request could come from the Com Dtm (eg. the Hart/Serial Interop)
        /// </summary>
        public void OnAbort(String communicationReference)
        {
            this.connectionAborted.Set();

            string fdtAbortedRes =
                this.convertor.FromFdtDtmToPS3(CommunicationFormatId.OnAbortedConnection, communicationReference);

            this.communicationManager.servicesProvider.ExecuteInternalService("OnConnectionAborted", fdtAbortedRes);
            this.communicationManager.OnAbortCalled();
        }

        /// <summary>
        /// A subroutine shared by all OnConnectResponse implementations
        /// </summary>
        private void StoreResponseAndWakeUp(String invokeId, String response)
        {
          lock (this) {

            if (null != invokeId && null != response)
            {
                invokeId = invokeId.ToLower();
                lock (currentRequestParamsLocker)
                {
                    if (invokeId == this.currentInvokeId &&
                        null != this.currentRequestParams)
                    {
                        this.currentResponse = response;
                        this.currentRequestParams.RequestSent = true;

                        this.currentRequestParams.requestFinished.Set();
                    }
                }
            }
          }
        }

        /// <summary>
        /// Called by the Dtm after a connect request is received
        /// </summary>
        public void OnConnectResponse(String invokeId, String response)
        {
            this.StoreResponseAndWakeUp(invokeId, response);
        }

        /// <summary>
        /// Called by the Dtm after a disconnect request is received
        /// </summary>
        public void OnDisconnectResponse(String invokeId, String response)
        {
            this.StoreResponseAndWakeUp(invokeId, response);
        }

        /// <summary>
        /// Called by the Dtm after a transaction request is received
        /// </summary>
        public void OnTransactionResponse(String invokeId, String response)
        {
            this.StoreResponseAndWakeUp(invokeId, response);
        }

        public void OnConnectResponse2(string invokeId, string parentInformation, string response)
        {
            this.StoreResponseAndWakeUp(invokeId, response);
        }

        public IDictionary<String, IFdtChannel> GetChannels()
        {
            Dictionary<String, String> protoChannels = this.protocolConvertor.GetChannels();
            IDictionary<String, IFdtChannel> channels = new Dictionary<String, IFdtChannel>();
            if(protoChannels != null)
            {
                foreach(KeyValuePair<String, String> pair in protoChannels)
                {
                    String basicChannelParameter = this.protocolConvertor.GetBasicChannelParameter(pair.Key);
                    
                    Channel channel = new Channel(pair.Key, 
                        pair.Value, 
                        this.systemTag, 
                        this.ProtocolId,
                        basicChannelParameter);

                    channels.Add(pair.Key, channel);
                }
            }

            return channels;
        }
    }

    /// <summary>
    /// A class to hold the launch request parameters together while
    /// carrying the system control parameters to the fdt Request.
    /// </summary>
    internal abstract class RequestParameters
    {
        /// <summary>
        /// Whether the request has been sent to the Dtm.
        /// </summary>
        private bool requestSent;

        public bool RequestSent
        {
            get { return requestSent; }
            set { requestSent = value; }
        }
        
        /// <summary>
        /// Starts up the request execution
        /// </summary>
        public readonly ManualResetEvent startRequest;
        /// <summary>
        /// Tells the main protocol thread the response has come.
        /// </summary>
        public readonly ManualResetEvent requestFinished;
        /// <summary>
        /// Identifies the current request in execution
        /// </summary>
        protected readonly String invokeId;
        /// <summary>
        /// Ths IFdtCommunication for the DTM
        /// </summary>
        protected readonly IFdtCommunication fdtCommunication;
        /// <summary>
        /// The IFdtCommunicationEvents to answer to
        /// </summary>
        protected readonly IFdtCommunicationEvents launcher;
        /// <summary>
        /// stores the communication entry in the SCADA explorer
        /// </summary>
        protected readonly String systemTag;

        /// <summary>
        /// Creates a Request parameters leftover having its request parameters initialized
        /// </summary>
        public RequestParameters(IFdtCommunication comDtm, String invokeId, IFdtCommunicationEvents launcher, String systemTag)
        {
            this.fdtCommunication = comDtm;
            this.invokeId = invokeId;
            this.systemTag = systemTag;
            this.launcher = launcher;
            startRequest = new ManualResetEvent(false);
            this.requestFinished = new ManualResetEvent(false);
            this.requestSent = false;
        }

        /// <summary>
        /// executes the request
        /// </summary>
        public void Request(Object state)
        {
            startRequest.WaitOne();
            try
            {
                this.requestSent = SendRequest();
            }
            catch (Exception)
            {
                this.requestSent = false;
            }
            if (!this.requestSent)
            {
                this.requestFinished.Set();
            }
        }

        /// <summary>
        /// This method actually sends the request to the Dtm.
        /// </summary>
        /// <returns>Whether the request has been sent or not</returns>
        protected abstract bool SendRequest();
    }

    /// <summary>
    /// A transaction request parameters.
    /// </summary>
    internal class TransactionParameters : RequestParameters
    {
        private readonly String transactionRequest;
        public TransactionParameters(IFdtCommunication comDtm, String invokeId, IFdtCommunicationEvents launcher, 
            String transactionRequest, String systemTag)
            : base (comDtm, invokeId, launcher, systemTag)
        {
            this.transactionRequest = transactionRequest;
        }

        protected override bool SendRequest()
        {
            try
            {
                return fdtCommunication.TransactionRequest(invokeId, transactionRequest);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
    /// <summary>
    /// A class regarding connect parameters.
    /// </summary>
    internal class ConnectParameters : RequestParameters
    {
        private readonly String connectRequest;
        /// <summary>
        /// The protocol identifier passed to the connect request.
        /// </summary>
        private readonly String protocolId;

        public ConnectParameters(IFdtCommunication comDtm, String fdtConnectRequest,
            String invokeId, IFdtCommunicationEvents launcher, String protocolId, String systemTag)
            : base(comDtm, invokeId, launcher, systemTag)
        {
            this.connectRequest = fdtConnectRequest;
            this.protocolId = protocolId;
        }

        protected override bool SendRequest()
        {
            bool success = false;
            try
            {
                success = fdtCommunication.ConnectRequest(launcher, invokeId, protocolId, connectRequest);
            }
            catch (Exception)
            {

            }
            return success;
        }
    }

    /// <summary>
    /// A class regarding disconnect parameters
    /// </summary>
    internal class DisconnectParameters : RequestParameters
    {
        private readonly String disconnectRequest;
        public DisconnectParameters(String disconnectRequest, IFdtCommunication comDtm, String invokeId, IFdtCommunicationEvents launcher, String systemTag)
            : base(comDtm, invokeId, launcher, systemTag)
        {
            this.disconnectRequest = disconnectRequest;
        }

        protected override bool SendRequest()
        {
            bool success = false;
            try
            {
                success = fdtCommunication.DisconnectRequest(invokeId, disconnectRequest);
            }
            catch (Exception)
            {

            }
            return success;
        }
    }

    /// <summary>
    /// This class implements the TKChannelCollection interface. It is used to communicate the available channel for the communication
    /// </summary>
    class ChannelCollection : IFdtChannelCollection, IEnumerable
    {
        IDictionary<String, IFdtChannel> channels;

        public ChannelCollection()
        {
           channels = new Dictionary<string,IFdtChannel>();
        }

        #region IFdtChannelCollection Members

        int IFdtChannelCollection.Count
        {
            get { return this.channels.Count; }
        }

        #endregion

        #region Enumerable members

        public IEnumerator GetEnumerator()
        {
            return this.channels.Values.GetEnumerator();
        }

        #endregion

        #region IFdtChannelCollection Members

        public IFdtChannel get_Item(ref object pvarIndex)
        {
            IFdtChannel res = null;
            if (pvarIndex is String)
            {
                string index = pvarIndex.ToString();
                Debug.Assert(index != null, @"An IFdtChannel object must be asked with a 
                        string or an integral value. String one is null");

                if (this.channels.ContainsKey(index))
                {
                    res = this.channels[index];
                }
            }
            else
            {
                if (pvarIndex is int)
                {
                    int index = (int)pvarIndex;
                    --index; //1 base array
                    int cpt = 0;
                    foreach (KeyValuePair<String, IFdtChannel> channelPair in this.channels)
                    {
                        if (cpt == index)
                        {
                            res = channelPair.Value;
                            break;
                        }
                        ++cpt;
                    }
                }
            }

            return res;
        }

        #endregion
        #region Methods
        public void AddRange(IDictionary<String, IFdtChannel> channels)
        {
            foreach(KeyValuePair<String, IFdtChannel> pair in channels)
            {
                this.channels.Add(pair.Key, pair.Value);
            }
        }

        public void Add(string channelPath, IFdtChannel channel) 
        {
            this.channels.Add(channelPath, channel);
        }

        #endregion
    }

    /// <summary>
    /// A channel description implementation for comm IFdtChannel
    /// </summary>
    class Channel : IFdtChannel
    {
        string channelId;
        string channelParameters;
        string systemTag;
        string protocolId;
        string basicChannelParameter;

        public Channel(String channelId, string channelParameters, string systemTag, string protocolId, string basicChannelParameter)
        {
            this.channelId = channelId;
            this.channelParameters = channelParameters;
            this.systemTag = systemTag;
            this.protocolId = protocolId;
            this.basicChannelParameter = basicChannelParameter;
        }
        #region Methods


        public string GetChannelParameters(string parameterPath, string protocolId)
        {
            if(this.protocolId.Equals(protocolId, StringComparison.InvariantCultureIgnoreCase))
            {
                return this.channelParameters;
            } else
            {
                return this.basicChannelParameter;
            }
        }

        public string GetChannelPath()
        {
            return this.systemTag + '/' + this.channelId;
        }

        public bool SetChannelParameters(string parameterPath, string protocolId, string XmlDocument)
        {
            return true;
        }

        #endregion
    }

}
