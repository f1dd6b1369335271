/*
 * EventArgs subclass that carries two settable strings, Progress and ProgressMessage, to event
 * handlers.
 */
using System;

namespace DtmCommonShared.Model
{
	public class FirmwareDownloadProgressEventArgs : EventArgs
	{
		public string Progress { get; set; }
		public string ProgressMessage { get; set; }
	}
}
