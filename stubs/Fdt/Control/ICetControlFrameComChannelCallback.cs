// Plain stand-in for the FDT interop assemblies (Zallanex private control interface interop): called members only.
using System;

namespace ZallanexPrivateControlInterface.Interop
{
	public interface ICetControlFrameComChannelCallback
	{
		void OnGetCommunicationChannelDescription(string bstrSystemTag, out string pbstrXmlDescription, out bool pbRet);
		void OnDownloadData(string bstrSystemTag, string bstrXmlData, out string pbstrXmlDescription, out bool pbRet);
		void OnUploadData(string bstrSystemTag, string bstrXmlCollectedItems, out string pbstrXmlDescription, out string pbstrXmlRequestedData, out bool pbRet);
	}
}
