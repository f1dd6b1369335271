// Plain stand-in for the FDT interop assemblies (FDT 1.2 "FDT100" typelib interop): called members only.
using System;

namespace Jigfdt.Fdt100
{
	public interface IDtmActiveXInformation
	{
		string GetActiveXGuid(string functionCall);
		string GetActiveXProgId(string functionCall);
	}
}
