namespace DtmCommonShared.Model
{
	/// <summary>
	/// What installing a firmware package does to the device's current firmware.
	/// </summary>
	public enum FirmwareUpdateOption
	{
		NotAvailable,
		Update,
		Rollback,
		Repair,
		UPDATE = Update,
		DOWNGRADE = Rollback,
		REINSTALL = Repair
	}
}
