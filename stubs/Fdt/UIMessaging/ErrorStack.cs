// Plain stand-in for the FDT interop assemblies (IDTMUIMessaging, the COM UI messaging contract between a DTM and its UI): called members only.


namespace IDTMUIMessaging
{
	public class ErrorStack
	{
	}
}
