namespace TechnologicalKernel.DtmCore
{
	/// <summary>
	/// The storage states of the DTM data set (FDT storageState).
	/// </summary>
	public enum StorageState
	{
		Transient,
		Persistent
	}
}
