namespace FMP
{
	/// <summary>
	/// Contains the common data between all protocols (FID, PID ...)
	/// </summary>
	public abstract class Handle
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		protected Handle()
		{
		}

		/// <summary>
		/// Unique ID based on an index incremented at each handle creation.
		/// </summary>
		public uint index;
	}

	/// <summary>
	/// To use files with FileFID protocol.
	/// </summary>
	public class HandleFID : Handle
	{
		/// <summary>
		/// Constructor of the class.
		/// </summary>
		public HandleFID()
		{
		}

		/// <summary>
		/// 16-bit File ID used to identify the file.
		/// </summary>
		public ushort FID;

		/// <summary>
		/// Contains the error code if the file management failed.
		/// </summary>
		public ushort error;

		/// <summary>
		/// To test if the end of file is reached.
		/// </summary>
		public bool eof;
	}
}
