// Plain stand-in for the FDT interop assemblies (JaldeMex CET frame/DTM extension interop): called members only.
using System;

namespace JaldeMex.Cet.FrameDtm
{
	public interface ICetFrame
	{
		int GetActiveXPresenter(string dtmID, string functionID, ICetPropertyServer activeX, out string propertyList, out ICetFrameActiveXPresenter presenter);
	}
}
