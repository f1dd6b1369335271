using System;
using DtmCommonShared.Model;

namespace AladdinDrivePanels.Dialog
{
	/// <summary>
	/// The package the user asks to download from the update server.
	/// </summary>
	public class DownloadPackageArgs : EventArgs
	{
		public FirmwarePackage FirmwarePackage { get; set; }
	}
}
