using System;
using System.Collections.Generic;
using System.Linq;
using Tools.Xml;
using RENLAVO.ProtMgr.Architecture;
using ArchitectureLayer.Architecture;

namespace RENLAVO.ProtMgr.Communication
{
    /// <summary>
    /// Class to manage all communications
    /// </summary>
    public abstract class Protocol
    {
        #region Fields

        /// <summary>
        /// Active Kernel
        /// </summary>
        protected IKernel kernel;

        /// <summary>
        /// All requests for this protocols
        /// </summary>
        protected readonly Dictionary<String, Request> requests;

        private Request connectRequest;
        private Request disconnectRequest;
        private Request abortRequest;

        private readonly String id;
        /// <summary>
        /// Protocol identifier
        /// </summary>
        public String Id { get { return id; } }

        /// <summary>
        /// Sub protocol to use
        /// </summary>
        protected Protocol subProtocol;
        /// <summary>
        /// Specify the sub protocol and update it's parent field
        /// </summary>
        public Protocol SubProtocol
        {
            get { return this.subProtocol; }
            set 
            { 
                this.subProtocol = value;
                if (value != null)
                    value.ParentProtocol = this;
            }
        }

        private Protocol parentProtocol;
        /// <summary>
        /// Specify the parent (necessary for low level protocol)
        /// </summary>
        public Protocol ParentProtocol
        {
            get { return this.parentProtocol; }
            set { this.parentProtocol = value; }
        }
		/// <summary>
		/// The Protocol manager brick
		/// </summary>
        protected ProtocolsManagerBrick protocolsManager;

        /// <summary>
        /// The Protocol manager brick
        /// </summary>
        public ProtocolsManagerBrick ProtocolsManager
        {
            get { return this.protocolsManager; }
        }

		/// <summary>
		/// Indicate if the communication frame size has to be reduced. Part of the control application specification.
		/// </summary>
		public bool IsCommunicationFrameSizeReduced = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Initialized empty Protoocol
        /// </summary>
        protected Protocol(String id, IKernel kernel, ProtocolsManagerBrick protocolManager)
        {
            this.id = id;
            this.protocolsManager = protocolManager;
            this.requests = new Dictionary<String, Request>();
            this.kernel = kernel;
            this.connectRequest = null;
            this.disconnectRequest = null;
            this.abortRequest = null;
        }
        #endregion

        #region Communication Management
        /// <summary>
        /// Register a request for connection
        /// </summary>
        /// <param name="connectRequest">Connection request</param>
        protected void RegisterConnectRequest(Request connectRequest)
        {
            this.connectRequest = connectRequest;
        }

        /// <summary>
        /// Register a request for disconnection
        /// </summary>
        /// <param name="disconnectRequest">Disconnection Request</param>
        protected void RegisterDisconnectRequest(Request disconnectRequest)
        {
            this.disconnectRequest = disconnectRequest;
        }

        /// <summary>
        /// Register a request to abort communication
        /// </summary>
        /// <param name="abortRequest">Abort request</param>
        protected void RegisterAbortRequest(Request abortRequest)
        {
            this.abortRequest = abortRequest;
        }

        /// <summary>
        /// Call a request identified by requestId
        /// </summary>
        /// <param name="requestId">Identifier of the request to execute</param>
        /// <param name="arguments">Arguments for this request</param>
        /// <returns>Response of this request</returns>
        public virtual object[] ExecuteCommunicationRequest(String requestId, params object[] arguments)
        {
            object[] finalResult = null;
            if (this.CanAcceptRequest())
                finalResult = this.requests[requestId].Execute(arguments);
            return finalResult;
        }

        /// <summary>
        /// Check if the protocol is able to send a request
        /// </summary>
        /// <returns>true if the protocol can send a request</returns>
        protected abstract bool CanAcceptRequest();

        /// <summary>
        /// Connect this protocol and if necessary sub protocol
        /// </summary>
        /// <param name="arguments">Arguments to connect (Generally null)</param>
        /// <returns>Connection Identifier</returns>
        public virtual object[] Connect(params object[] arguments)
        {
            return this.connectRequest.Execute(arguments);
        }

        /// <summary>
        /// Set whether the communication frame size has to be reduced
        /// </summary>
        /// <param name="value">True to reduce the frame size</param>
        public void SetCommunicationFrameSizeReduced(bool value)
        {
            this.IsCommunicationFrameSizeReduced = value;
        }

        /// <summary>
        /// Disconnect this protocol and if necessary sub protocol
        /// </summary>
        /// <param name="arguments">Arguments to disconnect (Generally null)</param>
        /// <returns>Connection Identifier</returns>
        public virtual object[] Disconnect(params object[] arguments)
        {
            return this.disconnectRequest.Execute(arguments);
        }

        /// <summary>
        /// Abort connection
        /// </summary>
        /// <param name="arguments">Arguments to abort connection</param>
        public virtual void Abort(params object[] arguments)
        {
            this.abortRequest.Execute(arguments);
        }

        /// <summary>
        /// A sub protocol inform its parent that the connexion has been closed "byMistake"
        /// </summary>
        public virtual void NotifyParentConnectionClosed()
        {
            // Dans le cas d'une connexion Eth/C8P ou Eth/FMP, la ferméture du C8P entraine la ferméture de la connexion avec le PS3
            // alors que la connexion avec l'EV8 reste ouverte.
            // On regarde si le sous protocol (le FMP) a des abonnes notifies d'une deconnexion intempestive
            this.subProtocol.NotifyParentConnectionClosed();
        }


        /// <summary>
        /// Get the low level protocol from a protocol
        /// </summary>
        /// <returns>Return the low level protocol</returns>
        public PhysicalProtocol GetLastSubProtocol()
        {
            Protocol subPtocol = this;
            while (subPtocol.subProtocol != null)
            {
                subPtocol = subPtocol.subProtocol;
            }
            return (PhysicalProtocol)subPtocol;
        }

        /// <summary>
        /// Send data using a request, TO use with firmware services
        /// </summary>
        /// <param name="request">The request to perform</param>
        /// <param name="arguments">Aguments to use to identify connection</param>
        /// <returns>Response to this request</returns>
        public virtual object[] SendData(Request request, params object[] arguments)
        {
            object[] finalResult = null;
            object[] userConnectionInfo = null;
            byte[] encapsulatedFrame = request.EncodeInNativeFormat(arguments);
            if (encapsulatedFrame == null)
            {
                finalResult = request.DecodeFromNativeFormat(null);
            }
            else
            {
                Protocol currentProtocol = this;
                userConnectionInfo = this.GetLastSubProtocol().GetUserConnectionInfoAsObjects();
                while (currentProtocol.subProtocol != null)
                {
                    encapsulatedFrame = currentProtocol.subProtocol.EncapsulateFrame(userConnectionInfo, encapsulatedFrame, request);
                    currentProtocol = currentProtocol.subProtocol;
                    if (currentProtocol is PhysicalProtocol)
                    {
                        userConnectionInfo = ((PhysicalProtocol)currentProtocol).GetUserConnectionInfoAsObjects ();
                    }
                }

                PhysicalProtocol subProto = (PhysicalProtocol)currentProtocol ;

                bool transferOccured = false;
                byte[] responseReceived = subProto.SendEncapsulatedRequest(encapsulatedFrame);
                if (responseReceived != null)
                {
                   responseReceived = currentProtocol.DecapsulateFrame(responseReceived, request);
                } 
                if (responseReceived != null)
                {
                    transferOccured = true;
                }

                if (transferOccured)
                {
                    currentProtocol = currentProtocol.parentProtocol;
                    if (currentProtocol != null)
                    {
                        while (currentProtocol.ParentProtocol != null)
                        {
                            responseReceived = currentProtocol.DecapsulateFrame(responseReceived, request);
                            currentProtocol = currentProtocol.ParentProtocol;
                        }
                    }
                    finalResult = request.DecodeFromNativeFormat(responseReceived);
                }
            }
            
            return finalResult;
        }
        #endregion

        protected virtual void RegisterRequest(Request request)
        {
            this.requests.Add(request.Id, request);
        }

        protected abstract byte[] DecapsulateFrame(byte[] frameToDecapsulate, Request request);

        protected abstract byte[] EncapsulateFrame(object[] connectionInfo, byte[] frameToEncapsulate, Request request);

        /// <summary>
        /// Return data for saving
        /// </summary>
        /// <returns>specific string to save</returns>
        public abstract string GetDataToSave();

        /// <summary>
        /// Load specific data
        /// </summary>
        /// <param name="dataToLoad">Data to load</param>
        public abstract void LoadSavedData(String dataToLoad);
    }

    internal class ProtocolsChainModel
    {
        private List<String> internalChain;

        public String PhysicalProtocol
        {
            get
            {
                return this.internalChain[this.internalChain.Count - 1];
            }
        }

        public String TopProtocol
        {
            get
            {
                return internalChain[0];
            }
        }
        
        public ProtocolsChainModel(IEnumerable<String> protocolsName)
        {
            this.internalChain = new List<String>();
            foreach (String protocolToLog in protocolsName)
            {
                internalChain.Add(protocolToLog.ToLower());
            }
        }


        public void LinkProtocols(Dictionary<string, Protocol> protocolsToLink)
        {
            //on degage le protocole des parent et sub already defined
            foreach (Protocol currentProt in protocolsToLink.Values)
            {
                currentProt.ParentProtocol = null;
                currentProt.SubProtocol = null;
            }

            //on fait les matchs
            for (int cpt = 0; cpt < internalChain.Count -1; cpt++)
            {
                Protocol upperProtocol = protocolsToLink[internalChain[cpt]];
                Protocol lowerProtocol = protocolsToLink[internalChain[cpt + 1]];

                upperProtocol.SubProtocol = lowerProtocol;
                lowerProtocol.ParentProtocol = upperProtocol;
            }
        }
    }
}
