namespace TechnologicalKernel.Communication
{
	/// <summary>
	/// The formats the communication data convertor translates.
	/// </summary>
	public enum CommunicationFormatId
	{
		ConnectRequest,
		ConnectResponse,
		DisconnectRequest,
		DisconnectResponse,
		TransactionRequest,
		TransactionResponse,
		AbortRequest,
		OnAbortedConnection
	}
}
