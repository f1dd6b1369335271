// Plain stand-in for an FDT frame application: the upload and download of its DTM's data set (IDtmOnlineParameter).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Jigfdt.Fdt100;

namespace FdtFrame
{
	/// <summary>
	/// The frame's Upload (the device's parameters into the DTM) and Download (the DTM's parameters to the device): each an
	/// UploadRequest or DownloadRequest, whose end the DTM tells through OnUploadFinished / OnDownloadFinished (written on the
	/// console by the frame). Picked in the Online menu, or named on the command line (--transfer upload,download,...: run in
	/// that order once the frame's window is shown, each once the previous one has finished).
	/// </summary>
	public class Transfers
	{
		private readonly IDtmOnlineParameter dtm;
		private readonly Frame frame;
		private readonly Control window;
		private readonly Queue<string> pending = new Queue<string>();

		public Transfers(IDtmOnlineParameter dtm, Frame frame, Control window)
		{
			this.dtm = dtm;
			this.frame = frame;
			this.window = window;
			this.frame.TransferFinished += delegate { this.window.BeginInvoke(new MethodInvoker(this.Next)); };
		}

		public ToolStripMenuItem CreateMenu()
		{
			ToolStripMenuItem menu = new ToolStripMenuItem("Online");
			menu.DropDownItems.Add("Upload", null, delegate { this.Start("upload"); });
			menu.DropDownItems.Add("Download", null, delegate { this.Start("download"); });
			return menu;
		}

		/// <summary>
		/// Runs the transfers named (upload, download), one after the other.
		/// </summary>
		public void Run(string transfers)
		{
			foreach (string transfer in transfers.Split(','))
			{
				this.pending.Enqueue(transfer);
			}
			this.Next();
		}

		private void Next()
		{
			while (this.pending.Count > 0 && !this.Start(this.pending.Dequeue()))
			{
			}
		}

		/// <summary>
		/// Asks the DTM for the transfer; true if it has started it (its end is told by the DTM).
		/// </summary>
		private bool Start(string transfer)
		{
			string invokeId = this.frame.NextInvokeId();
			bool started;
			switch (transfer)
			{
				case "upload":
					started = this.dtm.UploadRequest(invokeId, string.Empty);
					break;
				case "download":
					started = this.dtm.DownloadRequest(invokeId, string.Empty);
					break;
				default:
					Console.WriteLine("frame: no transfer " + transfer);
					return false;
			}
			Console.WriteLine("frame: " + (transfer == "upload" ? "UploadRequest " : "DownloadRequest ") + invokeId + " " + started);
			return started;
		}
	}
}
