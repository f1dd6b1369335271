using System;
using System.Collections.Generic;
using System.Xml;
using RENLAVO.ProtMgr.Architecture;

namespace RENLAVO.ProtMgr.Communication
{
    /// <summary>
    /// Represent physical protocol
    /// </summary>
    public abstract class PhysicalProtocol : Protocol
    {
        #region Fields

        private Dictionary<string, Dictionary<string, Delegate>> protocolsDelegates;
        private List<Connection> openedConnections;
        private bool physicalProtocolConnected;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialise Physical Protocol
        /// </summary>
        protected PhysicalProtocol(string id, ArchitectureLayer.Architecture.IKernel kernel, ProtocolsManagerBrick protocolManager)
            : base(id, kernel, protocolManager)
        {
            openedConnections = new List<Connection>();
            physicalProtocolConnected = false;
            protocolsDelegates = new Dictionary<string, Dictionary<string, Delegate>>();
        }

        #endregion

        #region Connection Management
        /// <summary>
        /// Close physical default connection
        /// </summary>
        public void CloseDefaultConnection()
        {
            for (uint cptTry = 0; physicalProtocolConnected && (cptTry < 3); cptTry++)
            {
                physicalProtocolConnected = !this.DisconnectDefault();
            }
            if (physicalProtocolConnected)
            {
                AbortDefault();
            }
        }

        protected abstract bool ConnectDefault();

        protected abstract bool DisconnectDefault();

        protected abstract void AbortDefault();

        /// <summary>
        /// Create a ConnectionParameter from arguments
        /// </summary>
        /// <param name="arguments">Arguments for porotcol</param>
        /// <returns>Connection Parameters</returns>
        protected abstract ConnectionParams CreateConnectionParams(params object[] arguments);

        /// <summary>
        /// Get Connection identifier from arguments
        /// </summary>
        /// <param name="arguments">Argument for protocol</param>
        /// <returns>Connection identifier</returns>
        protected abstract string GetConnectionIdFromDisconnect(params object[] arguments);

        /// <summary>
        /// Get Connection identifier from arguments
        /// </summary>
        /// <param name="arguments">Argument for protocol</param>
        /// <returns>Connection identifier</returns>
        protected abstract string GetConnectionIdFromAbort(params object[] arguments);

        /// <summary>
        /// Set user connection informations
        /// </summary>
        /// <param name="inputReader">Xml Reader</param>
        /// <returns>True if set, false otherwise</returns>
        public abstract bool SetUserConnectionInfo(XmlReader inputReader);

        /// <summary>
        /// Get user connection informations
        /// </summary>
        /// <returns>Xml description of user connection informations</returns>
        public abstract string GetUserConnectionInfoAsXml();

        /// <summary>
        /// Get user connection informations
        /// </summary>
        /// <returns>User connection informations in a specific Objects[] representation</returns>
        public abstract object[] GetUserConnectionInfoAsObjects();

        /// <summary>
        /// Open a connection
        /// </summary>
        /// <param name="arguments">Argument to open connection</param>
        /// <returns>Connection identifier</returns>
        public override object[] Connect(params object[] arguments)
        {
            object[] finalResult = null;

            ConnectionParams parameters = this.CreateConnectionParams(arguments);

            foreach (Connection currentConnection in this.openedConnections)
            {
                if (currentConnection.connectionParams.Equals(parameters))
                {
                    finalResult = new object[] { currentConnection.connectionId };
                    currentConnection.connectionNumber++;
                    break;
                }
            }

            if (finalResult == null)
            {
                finalResult = base.Connect(arguments);
                if ((finalResult != null) && (finalResult.Length != 0))
                {
                    Connection newconnection = new Connection(parameters, (String)finalResult[0]);
                    this.openedConnections.Add(newconnection);
                }
            }

            return finalResult;
        }

        /// <summary>
        /// Close connection if necessary
        /// </summary>
        /// <param name="arguments">Arguments to close connection</param>
        /// <returns>Identifier of closed connection</returns>
        public override object[] Disconnect(params object[] arguments)
        {
            object[] finalResult = null;
            string connectionId = this.GetConnectionIdFromDisconnect(arguments);
            Connection myconnection = null;

            foreach (Connection currentConnection in this.openedConnections)
            {
                if (currentConnection.connectionId.Equals(connectionId))
                {
                    finalResult = new object[] { connectionId };
                    myconnection = currentConnection;
                    myconnection.connectionNumber --;
                    break;
                }
            }
            if (myconnection != null && myconnection.connectionNumber == 0)
            {
                finalResult = base.Disconnect(arguments);
                if (finalResult == null)
                {
                    this.openedConnections.Clear();
                }
                else
                {
                    this.openedConnections.Remove(myconnection);
                }
            }
            return finalResult;
        }

        /// <summary>
        /// Abort connection
        /// </summary>
        /// <param name="arguments">Argument sto abort connection</param>
        public override void Abort(params object[] arguments)
        {
            string connectionId = this.GetConnectionIdFromAbort(arguments);
            Connection myconnection = null;
            foreach (Connection currentConnection in this.openedConnections)
            {
                if (currentConnection.connectionId.Equals(connectionId))
                {
                    myconnection = currentConnection;
                    myconnection.connectionNumber--;
                    break;
                }
            }

            if (myconnection != null && myconnection.connectionNumber == 0)
            {
                base.Abort(arguments);
                this.openedConnections.Remove(myconnection);
            }
        }

        /// <summary>
        /// A sub protocol inform its parent that the connexion has been closed "byMistake"
        /// </summary>
        public override void NotifyParentConnectionClosed()
        {
            //if parent protocol is physical protocol, Disconnect default connection
            if (this.subProtocol == null)
            {
                this.CloseDefaultConnection();
                return;
            }
            base.NotifyParentConnectionClosed();
        }

        #endregion

        protected byte[] EncapsulateAndSend(byte[] frame)
        {
            byte[] finalresult = null;
            if (this.protocolsDelegates.ContainsKey(this.ParentProtocol.Id))
            {
                finalresult =
                    ((SendAndReceiveDelegate)this.protocolsDelegates[this.ParentProtocol.Id][SEND_AND_RECEIVE])(frame);
            }
            return finalresult;
        }

        protected override byte[] DecapsulateFrame(byte[] frameToDecapsulate, Request request)
        {
            byte[] finalresult = null;
            if (this.protocolsDelegates.ContainsKey(this.ParentProtocol.Id))
            {
                finalresult =
                    ((DecapsulateFrameDelegate)this.protocolsDelegates[this.ParentProtocol.Id][DECAPSULATE_FRAME])(
                        frameToDecapsulate, request);
            }
            return finalresult;
        }

        protected override byte[] EncapsulateFrame(object[] connectionInfo, byte[] frameToEncapsulate,
                                                   Request request)
        {
            byte[] finalresult = null;
            if (this.protocolsDelegates.ContainsKey(this.ParentProtocol.Id))
            {
                finalresult =
                    ((EncapsulateFrameDelegate)
                     this.protocolsDelegates[this.ParentProtocol.Id][ENCAPSULATE_FRAME])(connectionInfo,
                                                                                         frameToEncapsulate, request);
            }
            return finalresult;
        }

        protected delegate byte[] SendAndReceiveDelegate(byte[] encapsulatedFrame);

        protected delegate byte[] DecapsulateFrameDelegate(byte[] frameToDecapsulate, Request request);

        protected delegate byte[] EncapsulateFrameDelegate(Object[] conectionInfo, byte[] frameToEncapsulate, Request request);

        protected const string SEND_AND_RECEIVE = "SendAndReceive";
        protected const string DECAPSULATE_FRAME = "DecapsulateFrame";
        protected const string ENCAPSULATE_FRAME = "EncapsulateFrame";

        /// <summary>
        /// /// Send Encapsulate resquest and receipt response
        /// </summary>
        /// <param name="encapsulatedRequestToSend">Encapsulate frame</param>
        /// <returns>Response received (Encapsulated)</returns>
        public byte[] SendEncapsulatedRequest(byte[] encapsulatedRequestToSend)
        {
            bool connectNow = false;
            if (!physicalProtocolConnected)
            {
                physicalProtocolConnected = ConnectDefault();
                connectNow = true;
            }
            byte[] finalesponse = null;
            if (!physicalProtocolConnected)
            {
                return null;
            }

            finalesponse = this.EncapsulateAndSend(encapsulatedRequestToSend);
            if (physicalProtocolConnected & connectNow)
            {
                if (finalesponse == null)
                {
                    physicalProtocolConnected = !DisconnectDefault();
                }
            }

            return finalesponse;
        }
        private object newActionLocker = new object();

        /// <summary>
        /// Send data to communicate
        /// </summary>
        /// <param name="request">Request to perform</param>
        /// <param name="arguments">Arguments to specify connection Id</param>
        /// <returns>Response of this request</returns>
        public override object[] SendData(Request request, params object[] arguments)
        {
            // Dans le cas du DTS, deux tests simultanés invoquent cette méthode en même temps.
            // Une requête est envoyée au TK.
            // Le TK la retourne avec deux réponses successives.
            // DTS déclenche alors deux threads en lisant chaque réponse.
            // Cela provoque des exceptions de type "Index was outside the bounds of the array"
            // Il faut donc éviter d'appeler SendData de DTS en même temps.
            lock (newActionLocker)
            {
                object[] finalResult = null;

                if (subProtocol == null)
                {
                    //Envoyer les données vers le ps3
                    SimpleRequestForPhysical realRequest = (SimpleRequestForPhysical)request;
                    string dataToSend = realRequest.EncodeInPS3Format(arguments);
                    string dataReceived = this.kernel.ServicesManager.ExecuteExternalService("ComRequest", dataToSend);
                    if (!ResponseIsError(dataReceived))
                    {
                        finalResult = realRequest.DecodePS3Format(dataReceived);
                    }
                }
                else
                {
                    finalResult = base.SendData(request, arguments);
                }
                return finalResult;
            }
        }

        protected bool ResponseIsError(string comResponse)
        {
            bool isError = false;
            if (!String.IsNullOrEmpty(comResponse))
            {

                XmlReader comResponseReader = Tools.Xml.Reading.CreateXmlReader(comResponse, true, true, true, new string[0]);
                do
                {
                    comResponseReader.Read();
                } while (comResponseReader.NodeType != XmlNodeType.Element);

                if (comResponseReader.Name == "ComError")
                {
                    isError = true;

                    ProtocolsManager.LastErrorCode = comResponseReader.GetAttribute("errorType");
                    ProtocolsManager.LastError = comResponseReader.ReadOuterXml();
                    String desc = comResponseReader.GetAttribute("description");
                    if (desc == null)
                        desc = String.Empty;
                    ProtocolsManager.LastErrorDescription = desc;
                }
            }
            else
            {
                isError = true;

                ProtocolsManager.LastErrorCode = "unknownError";
                ProtocolsManager.LastErrorDescription = String.Empty;
            }



            return isError;
        }

        protected string SendComRequestToTK(string comRequest)
        {
			//On l'envoie vers le TestKit
            string comResponse = this.kernel.ServicesManager.ExecuteExternalService("ComRequest", comRequest);
            //On regarde si le TK a renvoyer une erreur ComError.
            ResponseIsError(comResponse);

            return comResponse;
        }

        protected void RegisterProtocolEncapsulation(String protocolId,
                                                     SendAndReceiveDelegate sendAndReceiveMethod,
                                                     DecapsulateFrameDelegate decapsulateFrameMethod,
                                                     EncapsulateFrameDelegate encapsulateFrameMethod)
        {
            Dictionary<string, Delegate> currentDictionary = new Dictionary<string, Delegate>();

            currentDictionary.Add(SEND_AND_RECEIVE, sendAndReceiveMethod);
            currentDictionary.Add(DECAPSULATE_FRAME, decapsulateFrameMethod);
            currentDictionary.Add(ENCAPSULATE_FRAME, encapsulateFrameMethod);

            protocolsDelegates.Add(protocolId, currentDictionary);
        }
    }
}
