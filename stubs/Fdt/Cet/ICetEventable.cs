// Plain stand-in for the FDT interop assemblies (JaldeMex CET frame/DTM extension interop): called members only.
using System;

namespace JaldeMex.Cet.FrameDtm
{
	public interface ICetEventable
	{
		int Event(string sourceID, string eventID, string value);
	}
}
