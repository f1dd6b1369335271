// Plain stand-in for the FDT interop assemblies (JaldeMex CET frame/DTM extension interop): called members only.
using System;

namespace JaldeMex.Cet.FrameDtm
{
	public enum ICetLayerError
	{
		CET_FRM_ERR_OK = 0,
		CET_FRM_ERR_NOT_FOUND = 1
	}
}
