// Plain stand-in for the FDT interop assemblies (Zallanex private control interface interop): called members only.
using System;

namespace ZallanexPrivateControlInterface.Interop
{
	public interface ICetControlDtmCore2
	{
		void GetControlInterfaceDescription(out string pbstrXmlControlInterfaceDescription, out bool pbRet);
	}
}
