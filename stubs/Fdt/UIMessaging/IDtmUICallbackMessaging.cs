// Plain stand-in for the FDT interop assemblies (IDTMUIMessaging, the COM UI messaging contract between a DTM and its UI): called members only.


namespace IDTMUIMessaging
{
	public interface IDtmUICallbackMessaging
	{
		string Id { get; }
		void DtmEventOccured(IUIComMessage[] eventComMessages);
		void DtmAsynchronousResponseOccured(IUIComMessage eventComMessage);
	}
}
