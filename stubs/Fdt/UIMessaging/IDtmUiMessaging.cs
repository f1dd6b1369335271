// Plain stand-in for the FDT interop assemblies (IDTMUIMessaging, the COM UI messaging contract between a DTM and its UI): called members only.
using System;

namespace IDTMUIMessaging
{
	public interface IDtmUiMessaging
	{
		IAsyncResult BeginSendMessages(UiComRequestMessage[] comRequests, ProgressCallback progress, bool callbackSendCompleteIsNeeded, object asyncState);
		void CancelSendMessages(IAsyncResult asyncResult);
		void EndSendMessages(IAsyncResult asyncResult, out IUIComMessage[] pComResponses);
		void RegisterUICallbackMessaging(IDtmUICallbackMessaging callbackMessaging);
		void UnRegisterUICallbackMessaging(IDtmUICallbackMessaging callbackMessaging);
	}
}
