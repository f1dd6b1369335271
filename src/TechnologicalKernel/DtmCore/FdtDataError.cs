namespace TechnologicalKernel.DtmCore
{
	/// <summary>
	/// Errors about the data exchanged with the FDT frame.
	/// </summary>
	public enum FdtDataError
	{
		INTERNAL_ERROR,
		INVALID_PARAMETER,
		MISSING_REQUIREMENT
	}
}
