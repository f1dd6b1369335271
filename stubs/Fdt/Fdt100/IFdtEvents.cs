// Plain stand-in for the FDT interop assemblies (FDT 1.2 "FDT100" typelib interop): called members only.
using System;

namespace Jigfdt.Fdt100
{
	public interface IFdtEvents
	{
		void OnChildParameterChanged(string systemTag);
		void OnParameterChanged(string systemTag, string parameter);
		void OnLockDataSet(string systemTag, string userName);
		bool OnUnlockDataSet(string systemTag, string userName);
	}
}
