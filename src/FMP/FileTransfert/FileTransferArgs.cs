using System;

namespace FMP.FileTransfert
{
	/// <summary>
	/// Enum class fot file open mode
	/// </summary>
	public class FileOpenMode
	{
		/// <summary>
		/// Configure open file as Read only.
		/// </summary>
		public const string ReadOnly = "r";
		/// <summary>
		/// Configure open file as Write only
		/// </summary>
		public const string WriteOnly = "w";
		/// <summary>
		/// Configure open file as Append
		/// </summary>
		public const string Append = "a";
	}

	/// <summary>
	/// Arguments sended to to a delegate managing the progress of a file operation.
	/// </summary>
	public class FileTransferArgs
	{
		/// <summary>
		/// The delegate method that the client has to declare to retrieve the progress of a file operation.
		/// </summary>
		/// <param name="percent">The percentage of completion of the file operation ([0..100]).</param>
		public delegate void NotifyFileTransferProgressInfoDelegate(uint percent);	//!< Prototype of the delegate method

		/// <summary>
		/// Notifies the progress of the file operation.
		/// </summary>
		/// <param name="percent">The percentage of completion of the file operation ([0..100]).</param>
		public void NotifyFileTransferProgress(uint percent)
		{
			if (this.NotifyFileTransferProgressEvent != null)
				this.NotifyFileTransferProgressEvent(percent);
		}

		/// <summary>
		/// The delegate method to retrieve the progress of a file operation.
		/// </summary>
		public event NotifyFileTransferProgressInfoDelegate NotifyFileTransferProgressEvent;

		/// <summary>
		/// Sets or gets the absolute path of the file to operate on in the local operating system.
		/// </summary>
		public String FilePath { get; set; }
		/// <summary>
		/// Sets or gets the open mode to be used for the operation on the file
		/// <br>Expected values:
		/// <list type="bullet">
		/// <item><description>"r" (Read only)</description></item>
		/// <item><description>"w" (Write only)</description></item>
		/// <item><description>"a" (Append)</description></item>
		/// </list>
		/// </br>
		/// </summary>
		public String FileOpenMode { get; set; }
		/// <summary>
		/// Sets or gets the abort status flag of the file operation.
		/// </summary>
		public Boolean OperationAborted { get; set; }
		/// <summary>
		/// Sets or gets the number of bytes that need to be transfered.
		/// </summary>
		public ushort NumberOfByteTransferred { get; set; }
		/// <summary>
		/// Sets or gets the Data to transfer.
		/// </summary>
		public byte[] DataToTransfer { get; set; }
		/// <summary>
		/// Sets or gets the file transfer progress notification interval in percentage.
		/// </summary>
		public uint ProgressInterval { get; set; }
	}
}
