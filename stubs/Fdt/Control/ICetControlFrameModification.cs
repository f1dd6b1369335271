// Plain stand-in for the FDT interop assemblies (Zallanex private control interface interop): called members only.
using System;

namespace ZallanexPrivateControlInterface.Interop
{
	public interface ICetControlFrameModification
	{
		void ValidateModification(string bstrSystemTag, string bstrXmlModification, out bool pbRet);
		void ApplyModification(string bstrSystemTag, string bstrXmlModification, out bool pbRet);
	}
}
