namespace Tools.Decoders
{
	/// <summary>
	/// Interface for .PS2 files decoding.
	/// </summary>
	public interface IPS2FileDecoder
	{
    /// <summary>
    /// Indicates if the given file contains one or several products to update, and which is the target family.
    /// </summary>
    /// <param name="filePath">File to test.</param>
    /// <param name="deviceType">Variable to store device type.</param>
    /// <returns>true if the file contains one or several products to update, otherwise false.</returns>
    bool CanDecodePS2File(string filePath, out string deviceType);
    string DecodePS2File(string filePath);
    string GetLastError();
	}
}
