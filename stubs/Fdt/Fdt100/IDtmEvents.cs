// Plain stand-in for the FDT interop assemblies (FDT 1.2 "FDT100" typelib interop): called members only.
using System;

namespace Jigfdt.Fdt100
{
	public interface IDtmEvents
	{
		void OnFunctionChanged(string systemTag);
		void OnParameterChanged(string systemTag, string parameter);
		void OnErrorMessage(string systemTag, string errorMessage);
		void OnOnlineStateChanged(string systemTag, bool onlineState);
		void OnInvokedFunctionFinished(string invokeId, bool success);
		void OnApplicationClosed(string invokeId);
		void OnUploadFinished(string invokeId, bool success);
		void OnDownloadFinished(string invokeId, bool success);
	}
}
