// Plain stand-in for the FDT interop assemblies (Zallanex private control interface interop): called members only.
using System;

namespace ZallanexPrivateControlInterface.Interop
{
	public interface ICetControlDtmCore
	{
		void GetLastModification(out string pbstrXmlModification, out bool pbRet);
		void OnChildValidateModification(string bstrSystemTag, string bstrXmlModification, out bool pbRet);
		void GetControlParameters(string bstrParameterPath, out string pbstrXmlControlParameter, out bool pbRet);
		void SetControlParameters(string bstrXmlControlParameter, out bool pbRet);
	}
}
