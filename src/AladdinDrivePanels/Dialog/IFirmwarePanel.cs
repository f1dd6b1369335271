using DtmCommonShared.Model;

namespace AladdinDrivePanels.Dialog
{
	/// <summary>
	/// A panel of the firmware update dialog that offers a package to install.
	/// </summary>
	public interface IFirmwarePanel
	{
		/// <summary>The package chosen in the panel, null when none is.</summary>
		FirmwarePackage SelectedPackage { get; }

		/// <summary>True when the package comes from the update server, false when it is a file on the PC.</summary>
		bool UpdateFromServer { get; }
	}
}
