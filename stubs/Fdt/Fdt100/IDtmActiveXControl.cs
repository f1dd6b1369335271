// Plain stand-in for the FDT interop assemblies (FDT 1.2 "FDT100" typelib interop): called members only.
using System;

namespace Jigfdt.Fdt100
{
	public interface IDtmActiveXControl
	{
		bool Init(string invokeId, string functionCall, IDtm dtm);
		bool PrepareToRelease();
	}
}
