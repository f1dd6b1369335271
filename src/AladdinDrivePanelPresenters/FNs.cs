namespace AladdinDrivePanelPresenters
{
	/// <summary>
	/// Device registers used by the firmware update (addresses as the presenter's traces name them).
	/// </summary>
	public enum FNs : ushort
	{
		ROBAST_FILE_TRANSFER_STATUS = 20023,
		ROBAST_FIRMWARE_VALIDATION_STATUS = 20024
	}
}
