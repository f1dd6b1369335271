// Plain stand-in for the FDT interop assemblies (IDTMUIMessaging, the COM UI messaging contract between a DTM and its UI): called members only.
using System;
using System.Runtime.Serialization;

namespace IDTMUIMessaging
{
	[Serializable]
	public class UiComRequestMessage : UIComMessage
	{
		public UiComRequestMessage(ISerializable request) : base(request)
		{
		}
	}
}
