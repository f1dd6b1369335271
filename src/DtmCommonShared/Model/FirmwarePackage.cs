using System;

namespace DtmCommonShared.Model
{
	/// <summary>
	/// A firmware package: from the update server catalog, or read from a package file on the PC.
	/// </summary>
	public class FirmwarePackage
	{
		public string Name { get; set; }
		public string PackageVersion { get; set; }
		public string PackageCode { get; set; }
		public string Description { get; set; }
		public Version ProductVersion { get; set; }
		public string FilePath { get; set; }
		public FirmwareUpdateOption UpdateOption { get; set; }
	}
}
