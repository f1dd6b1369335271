namespace AladdinDrivePanelPresenters
{
	/// <summary>
	/// Values of the file transfer status register (FNs.ROBAST_FILE_TRANSFER_STATUS): 0 when idle, 1 written to start
	/// the validation of the transferred package, read back until the device reports the validation completed.
	/// </summary>
	public enum ValidationStatus : ushort
	{
		VALIDATION_IN_PROGRESS = 1,
		VALIDATION_COMPLETED = 2
	}
}
