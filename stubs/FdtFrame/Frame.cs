// Plain stand-in for an FDT frame application: the frame's container and the callbacks the DTM calls on it.
using System;
using System.Windows.Forms;
using Jigfdt.Fdt100;

namespace FdtFrame
{
	/// <summary>
	/// The frame's side of the DTM: its container (data set lock, save requests), the events the DTM raises (written on the
	/// console), the ActiveX requests (the DTM's screens shown in a window) and the user dialogs.
	/// </summary>
	public class Frame : IFdtContainer, IDtmEvents, IDtmEvents2, IFdtActiveX, IFdtActiveX2, IFdtDialog, IDtmSingleDeviceDataAccessEvents
	{
		private readonly IDtm dtm;
		private readonly Control host;
		private IDtmActiveXControl screen;
		private int invokeCount;

		/// <param name="dtm">The DTM the frame runs.</param>
		/// <param name="host">The part of the frame's window showing the DTM's screens.</param>
		public Frame(IDtm dtm, Control host)
		{
			this.dtm = dtm;
			this.host = host;
		}

		public string NextInvokeId()
		{
			return "invoke" + (++this.invokeCount);
		}

		private static void Log(string text)
		{
			Console.WriteLine("frame: " + text);
		}

		#region IFdtContainer
		public bool SaveRequest(string systemTag) { Log("SaveRequest " + systemTag); return true; }
		public bool LockDataSet(string systemTag) { return true; }
		public bool UnlockDataSet(string systemTag) { return true; }
		#endregion

		#region IDtmEvents
		public void OnFunctionChanged(string systemTag) { Log("OnFunctionChanged"); }
		public void OnParameterChanged(string systemTag, string parameter) { Log("OnParameterChanged"); }
		public void OnErrorMessage(string systemTag, string errorMessage) { Log("OnErrorMessage " + errorMessage); }
		public void OnOnlineStateChanged(string systemTag, bool onlineState) { Log("OnOnlineStateChanged " + onlineState); }
		public void OnInvokedFunctionFinished(string invokeId, bool success) { Log("OnInvokedFunctionFinished " + invokeId + " " + success); }
		public void OnApplicationClosed(string invokeId) { Log("OnApplicationClosed " + invokeId); }
		public void OnUploadFinished(string invokeId, bool success) { Log("OnUploadFinished " + invokeId + " " + success); }
		public void OnDownloadFinished(string invokeId, bool success) { Log("OnDownloadFinished " + invokeId + " " + success); }
		public void OnStateChanged(string systemTag, string dtmState) { Log("OnStateChanged " + dtmState); }
		public void OnItemListResponse(string invokeId, string itemList) { Log("OnItemListResponse " + invokeId + " " + itemList); }
		#endregion

		#region ActiveX and dialogs
		public bool OpenActiveXControlRequest(string systemTag, string functionCall)
		{
			return this.ShowDtmScreen(functionCall);
		}

		public bool OpenDialogActiveXControlRequest(string systemTag, string functionCall)
		{
			return this.ShowDtmScreen(functionCall);
		}

		public bool CloseActiveXControlRequest(string invokeId)
		{
			this.CloseDtmScreen();
			return true;
		}

		/// <summary>
		/// The DTM's screen shown, if any.
		/// </summary>
		public IDtmActiveXControl Screen
		{
			get { return this.screen; }
		}

		/// <summary>
		/// Releases the DTM's screen shown, if any.
		/// </summary>
		public void CloseDtmScreen()
		{
			if (this.screen != null && this.screen.PrepareToRelease())
			{
				this.host.Controls.Clear();
				this.screen = null;
			}
		}

		public string UserDialog(string systemTag, string userDialog)
		{
			MessageBox.Show(userDialog, "DTM");
			return string.Empty;
		}

		/// <summary>
		/// Creates the DTM's ActiveX control for the function call (by the ProgID the DTM gives), initializes it and shows it in a window.
		/// </summary>
		public bool ShowDtmScreen(string functionCall)
		{
			string progId = ((IDtmActiveXInformation)this.dtm).GetActiveXProgId(functionCall);
			if (string.IsNullOrEmpty(progId))
			{
				Log("no screen for " + functionCall);
				return false;
			}

			Type controlType = this.dtm.GetType().Assembly.GetType(progId);
			Control control = (Control)Activator.CreateInstance(controlType);
			bool initialized = ((IDtmActiveXControl)control).Init(this.NextInvokeId(), functionCall, this.dtm);
			Log("ActiveX " + progId + " Init " + initialized);

			this.CloseDtmScreen();
			control.Dock = DockStyle.Fill;
			this.host.Controls.Add(control);
			this.screen = (IDtmActiveXControl)control;
			return initialized;
		}
		#endregion
	}
}
