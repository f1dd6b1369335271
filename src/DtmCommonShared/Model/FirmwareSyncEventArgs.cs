/*
 * EventArgs subclass that carries a SyncSuccessful flag and a SyncException string to event
 * handlers.
 */
using System;

namespace DtmCommonShared.Model
{
	public class FirmwareSyncEventArgs : EventArgs
	{
		public bool SyncSuccessful { get; set; }
		public string SyncException { get; set; }
	}
}
