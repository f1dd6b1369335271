// Plain stand-in for the FDT interop assemblies (Zallanex private control interface interop): called members only.
using System;

namespace ZallanexPrivateControlInterface.Interop
{
	public interface ICetControlDtmProfile
	{
		void GetActiveProfile(out string pbstrXmlActiveProfile, out bool pbRet);
		void GetProfileDesciption(out string pbstrXmlProfileDescription, out bool pbRet);
		void SetActiveProfile(string bstrXmlActiveProfile, out bool pbRet);
	}
}
