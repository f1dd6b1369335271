using System.Collections.Generic;
using ArchitectureLayer.Architecture;

namespace RENLAVO.ProtMgr.Architecture
{
	/// <summary>
	/// Provided port by the ProtMgr brick.
	/// This port provides services to protocol management
	/// </summary>
	public interface IProtocolsManagerPort : IFunctionalPort
	{
		/// <summary>
		/// Executes the communication service.
		/// </summary>
		/// <param name="serviceId">The service identifier.</param>
		/// <param name="arguments">The optional parameters.</param>
		/// <returns></returns>
		object[] ExecuteCommunicationService(string serviceId, params object[] arguments);

		/// <summary>
		/// Executes the physical request.
		/// </summary>
		/// <param name="serviceId">The service identifier.</param>
		/// <param name="arguments">The optional parameters.</param>
		/// <returns></returns>
		object[] ExecutePhysicalRequest(string serviceId, params object[] arguments);

		/// <summary>
		/// Connects the specified optional parameters.
		/// </summary>
		/// <param name="arguments">The optional parameters.</param>
		/// <returns></returns>
		object[] Connect(params object[] arguments);

		/// <summary>
		/// Connects the specified is physical request.
		/// </summary>
		/// <param name="isPhysicalRequest">if set to <c>true</c>  request is a physical request.</param>
		/// <param name="arguments">The optional parameters.</param>
		/// <returns></returns>
		object[] Connect(bool isPhysicalRequest, params object[] arguments);

		/// <summary>
		/// Set new communicationFrameSize for Tiny ASN1 protocol.
		/// </summary>
		/// <param name="value"></param>
		void SetCommunicationFrameSizeReduced(bool value);

		/// <summary>
		/// Disconnects the specified optional parameters.
		/// </summary>
		/// <param name="arguments">The optional parameters.</param>
		/// <returns></returns>
		object[] Disconnect(params object[] arguments);

		/// <summary>
		/// Disconnects the specified is physical request.
		/// </summary>
		/// <param name="isPhysicalRequest">if set to <c>true</c>  request is a physical request.</param>
		/// <param name="arguments">The optional parameters.</param>
		/// <returns></returns>
		object[] Disconnect(bool isPhysicalRequest, params object[] arguments);

		/// <summary>
		/// Aborts the currently established connections.
		/// </summary>
		/// <param name="arguments">The optional parameters.</param>
		void Abort(params object[] arguments);
		
		/// <summary>
		/// Gets the physical protocols list.
		/// </summary>
		/// <returns>The physical protocols list.</returns>
		ICollection<string> GetPhysicalProtocolsList();
		
		/// <summary>
		/// Gets a list of physical protocols which should be hidden from the user interface.
		/// </summary>
		/// <returns>The list of hidden physical protocols.</returns>
		ICollection<string> GetHiddenPhysicalProtocolsList();

		/// <summary>
		/// Gets the working physical protocol.
		/// </summary>
		/// <returns>The id of the physical working protocol.</returns>
		string GetWorkingPhysicalProtocol();

		/// <summary>
		/// Sets the working physical protocol.
		/// </summary>
		/// <param name="protocolId">The id of the physical working protocol.</param>
		/// <returns></returns>
		bool SetWorkingPhysicalProtocol(string protocolId);

		/// <summary>
		/// Adds the protocols chains.
		/// </summary>
		/// <param name="xmlProtocolsChains">Xml buffer describing protocols chains.</param>
		void AddProtocolChains(string xmlProtocolsChains);

		/// <summary>
		/// Removes protocols chains
		/// </summary>
		/// <param name="xmlProtocolsChains">The xml protocols chains to remove.</param>
		void RemoveProtocolChains(string xmlProtocolsChains);

		/// <summary>
		/// Gets the protocol that is currently being used for communication.
		/// </summary>
		/// <returns>The id of the protocol currently being used for communication.</returns>
		string GetActiveProtocol();

		/// <summary>
		/// Lock protocol manager
		/// </summary>
		/// <returns></returns>
		bool LockProtocol();

		/// <summary>
		/// Release a previously locked protocol manager
		/// </summary>
		void ReleaseProtocolLock();

		/// <summary>
		/// Asks for a manager release
		/// </summary>
		/// <returns></returns>
		bool RequestToReleaseProtocol();

		/// <summary>
		/// Gets the last error code
		/// </summary>
		/// <returns></returns>
		string GetLastErrorCode();

		/// <summary>
		/// Gets the last error description
		/// </summary>
		/// <returns></returns>
		string GetLastErrorDescription();

		/// <summary>
		/// Sets the information about the physical connection in the setup dialog.
		/// </summary>
		/// <param name="connectionInfoBuffer">Buffer containing the connection information</param>
		/// <returns>True if the information is valid, false otherwise.</returns>
		bool SetUserConnectionInfo(string connectionInfoBuffer);

		/// <summary>
		/// Gets information about physical connection as an XML string.
		/// </summary>
		/// <returns></returns>
		string GetUserConnectionInfoAsString();

		/// <summary>
		/// Gets the user connection information.
		/// </summary>
		/// <returns>Connection parameters.</returns>
		object[] GetUserConnectionInfoAsObjects();

		/// <summary>
		/// returns true if one of connection is in timeout
		/// </summary>
		/// <returns></returns>
		bool IsInTimeout();

		/// <summary>
		/// Set a timeout flag
		/// </summary>
		/// <param name="timeOutState"></param>
		void SetTimeoutFlag(bool timeOutState);

		/// <summary>
		/// Set the IsPrepareToReleaseCommunicationInProgress flag 
		/// </summary>
		void SetPrepareToReleaseCommunicationCallInProgress(bool prepareToReleaseCommunicationInProgress);

		/// <summary>
		/// Get the IsPrepareToReleaseCommunicationInProgress flag 
		/// </summary>
		bool IsPrepareToReleaseCommunicationInProgress();


	}
}
