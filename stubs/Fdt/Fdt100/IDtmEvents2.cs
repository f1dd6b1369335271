// Plain stand-in for the FDT interop assemblies (FDT 1.2 "FDT100" typelib interop): called members only.
using System;

namespace Jigfdt.Fdt100
{
	public interface IDtmEvents2
	{
		void OnStateChanged(string systemTag, string dtmState);
	}
}
