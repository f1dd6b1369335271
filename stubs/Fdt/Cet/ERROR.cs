// Plain stand-in for the FDT interop assemblies (JaldeMex CET frame/DTM extension interop): called members only.
using System;

namespace JaldeMex.Cet.FrameDtm
{
	public enum ERROR
	{
		OK = 0,
		ERR_NOT_EXIST = 1
	}
}
