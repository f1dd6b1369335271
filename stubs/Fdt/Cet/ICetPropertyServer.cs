// Plain stand-in for the FDT interop assemblies (JaldeMex CET frame/DTM extension interop): called members only.
using System;

namespace JaldeMex.Cet.FrameDtm
{
	public interface ICetPropertyServer
	{
		int GetProperty(string propID, out string value);
		int Subscribe(string targetID, string propID, ICetEventable target);
		int Unsubscribe(string targetID, string propID);
	}
}
