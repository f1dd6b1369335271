// Plain stand-in for the FDT interop assemblies (COM interop part of the FDT 1.2 frame interfaces): called members only.
using System;

namespace Jigfdt.COMInterop
{
	public interface UCOMIErrorLog
	{
	}
}
