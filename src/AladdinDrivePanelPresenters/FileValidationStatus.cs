namespace AladdinDrivePanelPresenters
{
	/// <summary>
	/// Values of the firmware validation status register (FNs.ROBAST_FIRMWARE_VALIDATION_STATUS).
	/// </summary>
	public enum FileValidationStatus : ushort
	{
		VALIDATION_SUCCESS = 1,
		VALIDATION_FAILED = 2
	}
}
