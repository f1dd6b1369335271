// Plain stand-in for an FDT frame application: the COM stream over a file that the frame hands to a DTM's Import and Export.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace FdtFrame
{
	/// <summary>
	/// A file as the COM stream (IStream) of FDT's IDtmImportExport: the DTM reads and writes it (the other members are not called).
	/// </summary>
	public class FileComStream : UCOMIStream, IDisposable
	{
		private readonly FileStream file;

		public FileComStream(string path, FileMode mode)
		{
			this.file = new FileStream(path, mode);
		}

		public void Read(byte[] pv, int cb, IntPtr pcbRead)
		{
			int read = this.file.Read(pv, 0, cb);
			if (pcbRead != IntPtr.Zero)
			{
				Marshal.WriteInt32(pcbRead, read);
			}
		}

		public void Write(byte[] pv, int cb, IntPtr pcbWritten)
		{
			this.file.Write(pv, 0, cb);
			if (pcbWritten != IntPtr.Zero)
			{
				Marshal.WriteInt32(pcbWritten, cb);
			}
		}

		public void Dispose()
		{
			this.file.Dispose();
		}

		public void Seek(long dlibMove, int dwOrigin, IntPtr plibNewPosition) { throw new NotSupportedException(); }
		public void SetSize(long libNewSize) { throw new NotSupportedException(); }
		public void CopyTo(UCOMIStream pstm, long cb, IntPtr pcbRead, IntPtr pcbWritten) { throw new NotSupportedException(); }
		public void Commit(int grfCommitFlags) { this.file.Flush(); }
		public void Revert() { throw new NotSupportedException(); }
		public void LockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
		public void UnlockRegion(long libOffset, long cb, int dwLockType) { throw new NotSupportedException(); }
		public void Stat(out STATSTG pstatstg, int grfStatFlag) { throw new NotSupportedException(); }
		public void Clone(out UCOMIStream ppstm) { throw new NotSupportedException(); }
	}
}
