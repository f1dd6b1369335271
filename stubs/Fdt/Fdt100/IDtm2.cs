// Plain stand-in for the FDT interop assemblies (FDT 1.2 "FDT100" typelib interop): called members only.
using System;

namespace Jigfdt.Fdt100
{
	public interface IDtm2
	{
		bool Environment2(string systemTag, IFdtContainer container, string frameInfo);
		bool SetSystemGuiLabel(string systemGuiLabel);
	}
}
