using ArchitectureLayer.Architecture;
using System.Collections.Generic;

namespace RENLAVO.ProtMgr.Architecture
{
	/// <summary>
	/// Class handling calls from the Port used by functional and other bricks.
	/// </summary>
	public class ProtocolsManagerPort : FunctionalPort, IProtocolsManagerPort
	{
		private readonly ProtocolsManagerBrick protocolsManagerBrickOwner;

		/// <summary>
		/// Initializes a new instance of the <see cref="ProtocolsManagerPort"/> class.
		/// </summary>
		/// <param name="portOwner">The port owner.</param>
		public ProtocolsManagerPort(ProtocolsManagerBrick portOwner)
			: base(portOwner)
		{
			protocolsManagerBrickOwner = portOwner;
		}

		/// <summary>
		/// Realises the port requirements
		/// </summary>
		protected override void DoRelease()
		{
		}


		/// <summary>
		/// Executes a communication service on the active protocol.
		/// </summary>
		/// <param name="serviceId">The service Id.</param>
		/// <param name="arguments">Array of arguments to use.</param>
		/// <returns>A list of results.</returns>
		public object[] ExecuteCommunicationService(string serviceId, params object[] arguments)
		{
			return protocolsManagerBrickOwner.ExecuteCommunicationService(serviceId, arguments);
		}

		/// <summary>
		/// Performs a physical communication request
		/// </summary>
		/// <param name="serviceId"></param>
		/// <param name="arguments"></param>
		/// <returns></returns>
		public object[] ExecutePhysicalRequest(string serviceId, params object[] arguments)
		{
			return protocolsManagerBrickOwner.ExecutePhysicalRequest(serviceId, arguments);
		}

		/// <summary>
		/// Gets the active protocol.
		/// </summary>
		/// <returns></returns>
		public string GetActiveProtocol()
		{
			return protocolsManagerBrickOwner.GetActiveProtocol();
		}

		/// <summary>
		/// Gets the physical protocol.
		/// </summary>
		/// <returns></returns>
		public string GetWorkingPhysicalProtocol()
		{
			return protocolsManagerBrickOwner.GetWorkingPhysicalProtocol();
		}

		/// <summary>
		/// set communicationFrameSize to reduced or not
		/// </summary>
		/// <param name="value"></param>
		public void SetCommunicationFrameSizeReduced(bool value)
		{
			protocolsManagerBrickOwner.SetCommunicationFrameSizeReduced(value);
		}

		/// <summary>
		/// Adds the protocol chain.
		/// </summary>
		/// <param name="xmlProtocolsChains">Xml buffer describing protocols chains.</param>
		public void AddProtocolChains(string xmlProtocolsChains)
		{
			protocolsManagerBrickOwner.AddProtocolChains(xmlProtocolsChains);
		}

		/// <summary>
		/// Removes protocols chains
		/// </summary>
		/// <param name="xmlProtocolsChains">The xml protocols chains to remove.</param>
		public void RemoveProtocolChains(string xmlProtocolsChains)
		{
			protocolsManagerBrickOwner.RemoveProtocolChains(xmlProtocolsChains);
		}

		/// <summary>
		/// Sets the working physical protocol.
		/// </summary>
		/// <param name="protocolId">The protocol id.</param>
		/// <returns></returns>
		public bool SetWorkingPhysicalProtocol(string protocolId)
		{
			return protocolsManagerBrickOwner.SetWorkingPhysicalProtocol(protocolId);
		}

		/// <summary>
		/// Lock protocol manager
		/// </summary>
		/// <returns></returns>
		public bool LockProtocol()
		{
			return protocolsManagerBrickOwner.LockProtocol();
		}

		/// <summary>
		/// Release a previously locked protocol manager
		/// </summary>
		public void ReleaseProtocolLock()
		{
			protocolsManagerBrickOwner.ReleaseProtocolLock();
		}

		/// <summary>
		/// Asks for a manager release
		/// </summary>
		/// <returns></returns>
		public bool RequestToReleaseProtocol()
		{
			return protocolsManagerBrickOwner.RequestToReleaseProtocol();
		}

		/// <summary>
		/// Retrieves code of the last error
		/// </summary>
		/// <returns></returns>
		public string GetLastErrorCode()
		{
			return protocolsManagerBrickOwner.GetLastErrorCode();
		}

		/// <summary>
		/// Retrieves the last error
		/// </summary>
		/// <returns></returns>
		public string GetLastError()
		{
			return protocolsManagerBrickOwner.GetLastError();
		}

		/// <summary>
		/// Retrieves the description the last error
		/// </summary>
		/// <returns></returns>
		public string GetLastErrorDescription()
		{
			return protocolsManagerBrickOwner.GetLastErrorDescription();
		}

		/// <summary>
		/// Rentre dans la mecanique d etablissement des connexion de Proxy
		/// </summary>
		/// <param name="arguments"></param>
		/// <returns></returns>
		public object[] Connect(params object[] arguments)
		{
			return protocolsManagerBrickOwner.Connect(arguments);
		}

		/// <summary>
		/// Surcharge connect pour pouvoir preciser si le protocole physique doit etre pris en compte
		/// </summary>
		/// <param name="isPhysicalRequest">if set to <c>true</c>  request is a physical request.</param>
		/// <param name="arguments">The arguments.</param>
		/// <returns></returns>
		public object[] Connect(bool isPhysicalRequest, params object[] arguments)
		{
			return protocolsManagerBrickOwner.Connect(isPhysicalRequest, arguments);
		}

		/// <summary>
		/// Rentre dans la mecanique de libération des connexion de Proxy
		/// </summary>
		/// <param name="arguments"></param>
		/// <returns></returns>
		public object[] Disconnect(params object[] arguments)
		{
			return protocolsManagerBrickOwner.Disconnect(arguments);
		}

		/// <summary>
		/// Surcharge de la libertaion de connexion de protocole pour pouvoir preciser si le protocole physique doit etre pris en compte
		/// </summary>
		/// <param name="isPhysicalRequest">if set to <c>true</c>  request is a physical request.</param>
		/// <param name="arguments">The arguments.</param>
		/// <returns></returns>
		public object[] Disconnect(bool isPhysicalRequest, params object[] arguments)
		{
			return protocolsManagerBrickOwner.Disconnect(isPhysicalRequest, arguments);
		}

		/// <summary>
		/// Abort the currently established connection.
		/// </summary>
		/// <param name="arguments"></param>
		public void Abort(params object[] arguments)
		{
			protocolsManagerBrickOwner.Abort(arguments);
		}

		/// <summary>
		/// Gets the list of physical protocols.
		/// </summary>
		/// <returns>List of protocols.</returns>
		public ICollection<string> GetPhysicalProtocolsList()
		{
			return protocolsManagerBrickOwner.GetPhysicalProtocolsList();
		}

		/// <summary>
		/// Gets the list of hidden physical protocols.
		/// </summary>
		/// <returns>List of hidden protocols.</returns>
		public ICollection<string> GetHiddenPhysicalProtocolsList()
		{
			return protocolsManagerBrickOwner.GetHiddenPhysicalProtocolsList();
		}

		/// <summary>
		/// Sets the information about the physical connection
		/// </summary>
		/// <param name="connectionInfoBuffer"></param>
		/// <returns></returns>
		public bool SetUserConnectionInfo(string connectionInfoBuffer)
		{
			return protocolsManagerBrickOwner.SetUserConnectionInfo(connectionInfoBuffer);
		}

		/// <summary>
		/// Gets information 
		/// </summary>
		/// <returns></returns>
		public string GetUserConnectionInfoAsString()
		{
			return protocolsManagerBrickOwner.GetUserConnectionInfoAsString();
		}

		/// <summary>
		/// Returns the user connection information.
		/// </summary>
		/// <returns></returns>
		public object[] GetUserConnectionInfoAsObjects()
		{
			return protocolsManagerBrickOwner.GetUserConnectionInfoAsObjects();
		}

		/// <summary>
		/// Is timeout occurs when protocol is used
		/// </summary>
		/// <returns></returns>
		public bool IsInTimeout()
		{
			return protocolsManagerBrickOwner.IsInTimeout;
		}

		/// <summary>
		/// When timeout occurs, call of DeviceLayer to increment count for current communication stop
		/// set the timeout flag to avoid new request to communicate with device
		/// </summary>
		/// <returns></returns>
		public void SetTimeoutFlag(bool timeOutState)
		{
			protocolsManagerBrickOwner.IsInTimeout = timeOutState;
		}

				/// <summary>
		/// Set the IsPrepareToReleaseCommunicationInProgress flag 
		/// </summary>
		public void SetPrepareToReleaseCommunicationCallInProgress(bool isPrepareToReleaseCommunicationInProgress)
		{
			protocolsManagerBrickOwner.IsPrepareToReleaseCommunicationInProgress = isPrepareToReleaseCommunicationInProgress;
		}		

		/// <summary>
		/// Get the IsPrepareToReleaseCommunicationInProgress flag 
		/// </summary>
		public bool IsPrepareToReleaseCommunicationInProgress()
		{
			return protocolsManagerBrickOwner.IsPrepareToReleaseCommunicationInProgress;
		}

	}
}
