namespace TechnologicalKernel.DtmCore
{
	/// <summary>
	/// The FDT version of the frame the DTM runs in (FDTVersion of the DTMEnvironmentSchema).
	/// </summary>
	public class FdtDtmVersion
	{
		public readonly int Major;
		public readonly int Minor;
		public readonly int Release;
		public readonly int Build;

		public FdtDtmVersion(int major, int minor, int release, int build)
		{
			this.Major = major;
			this.Minor = minor;
			this.Release = release;
			this.Build = build;
		}

		public override string ToString()
		{
			return this.Major + "." + this.Minor + "." + this.Release + "." + this.Build;
		}
	}
}
