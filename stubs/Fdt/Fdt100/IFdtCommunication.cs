// Plain stand-in for the FDT interop assemblies (FDT 1.2 "FDT100" typelib interop): called members only.
using System;

namespace Jigfdt.Fdt100
{
	public interface IFdtCommunication
	{
		bool ConnectRequest(IFdtCommunicationEvents callback, string invokeId, string protocolId, string connectRequest);
		bool DisconnectRequest(string invokeId, string disconnectRequest);
		bool TransactionRequest(string invokeId, string transactionRequest);
		void Abort(string communicationReference);
		string GetSupportedProtocols();
	}
}
