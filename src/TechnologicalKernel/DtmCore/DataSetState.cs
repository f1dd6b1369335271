namespace TechnologicalKernel.DtmCore
{
	/// <summary>
	/// The states of the DTM data set (FDT dataSetState). The values index the data set automaton.
	/// </summary>
	public enum DataSetState
	{
		Null,
		Default,
		ValidModified,
		InvalidModified,
		AllDataLoaded,
		Zombie
	}
}
