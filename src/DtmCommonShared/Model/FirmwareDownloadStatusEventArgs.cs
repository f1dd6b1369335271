/*
 * Carries a firmware download's success flag and its error message.
 */
using System;

namespace DtmCommonShared.Model
{
	public class FirmwareDownloadStatusEventArgs : EventArgs
	{
		public bool DownloadStatus { get; set; }
		public string ErrorMessage { get; set; }
	}
}
