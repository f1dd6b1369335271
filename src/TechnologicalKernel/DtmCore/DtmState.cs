namespace TechnologicalKernel.DtmCore
{
	/// <summary>
	/// The states of the FDT DTM state machine (lowercased, the names are the FDT dtmStateMachine values).
	/// The values index the state machine arrays, so they start at 0 and follow each other.
	/// </summary>
	public enum DtmState
	{
		Null,
		Up,
		NewCreated,
		ExistingCreated,
		NewEnabled,
		Running,
		Configured,
		GoingOffline,
		Online,
		GoingOnline,
		Destroyed,
		CommunicationSet,
		Zombie
	}
}
