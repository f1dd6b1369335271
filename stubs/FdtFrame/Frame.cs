// Plain stand-in for an FDT frame application: the frame's container and the callbacks the DTM calls on it.
using System;
using System.Windows.Forms;
using Jigfdt.Fdt100;

namespace FdtFrame
{
	/// <summary>
	/// The frame's side of the DTM: its container (data set lock, save requests), the events the DTM raises (written on the
	/// console), the ActiveX requests (the DTM's screens shown in a window) and the user dialogs. Handed to the DTM as its CET
	/// frame callback (--cet), it makes the DTM run in a PS3 (CET) frame; it presents none of the DTM's screens itself.
	/// </summary>
	public class Frame : IFdtContainer, IDtmEvents, IDtmEvents2, IFdtActiveX, IFdtActiveX2, IFdtDialog, IDtmSingleDeviceDataAccessEvents, JaldeMex.Cet.FrameDtm.ICetFrame
	{
		private readonly IDtm dtm;
		private readonly Control host;
		private IDtmActiveXControl screen;
		private string screenInvokeId;
		private int invokeCount;
		private readonly System.Collections.Generic.Dictionary<string, Form> dialogs = new System.Collections.Generic.Dictionary<string, Form>();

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

		public int GetActiveXPresenter(string dtmID, string functionID, JaldeMex.Cet.FrameDtm.ICetPropertyServer activeX, out string propertyList, out JaldeMex.Cet.FrameDtm.ICetFrameActiveXPresenter presenter)
		{
			propertyList = null;
			presenter = null;
			return (int)JaldeMex.Cet.FrameDtm.ICetLayerError.CET_FRM_ERR_NOT_FOUND;
		}

		#region IFdtContainer
		public bool SaveRequest(string systemTag) { Log("SaveRequest " + systemTag); return true; }
		public bool LockDataSet(string systemTag) { return true; }
		public bool UnlockDataSet(string systemTag) { return true; }
		#endregion

		#region IDtmEvents
		public void OnFunctionChanged(string systemTag) { Log("OnFunctionChanged"); if (this.FunctionsChanged != null) this.FunctionsChanged(); }

		/// <summary>Raised when the DTM's function list changed (the frame reads it again).</summary>
		public event Action FunctionsChanged;
		public void OnParameterChanged(string systemTag, string parameter) { Log("OnParameterChanged"); }
		public void OnErrorMessage(string systemTag, string errorMessage) { Log("OnErrorMessage " + errorMessage); }
		public void OnOnlineStateChanged(string systemTag, bool onlineState) { Log("OnOnlineStateChanged " + onlineState); if (onlineState) this.Offline.Reset(); else this.Offline.Set(); }

		/// <summary>Set while the DTM is offline: the frame releases the DTM's channel once its disconnection is answered.</summary>
		public readonly System.Threading.ManualResetEvent Offline = new System.Threading.ManualResetEvent(true);
		public void OnInvokedFunctionFinished(string invokeId, bool success) { Log("OnInvokedFunctionFinished " + invokeId + " " + success); }
		public void OnApplicationClosed(string invokeId) { Log("OnApplicationClosed " + invokeId); if (this.ApplicationClosed != null) this.ApplicationClosed(invokeId); }

		/// <summary>Raised when an application of the DTM has closed (its invoke id).</summary>
		public event Action<string> ApplicationClosed;
		public void OnUploadFinished(string invokeId, bool success) { Log("OnUploadFinished " + invokeId + " " + success); if (this.TransferFinished != null) this.TransferFinished(); }
		public void OnDownloadFinished(string invokeId, bool success) { Log("OnDownloadFinished " + invokeId + " " + success); if (this.TransferFinished != null) this.TransferFinished(); }

		/// <summary>Raised when the DTM tells an upload or download has finished.</summary>
		public event Action TransferFinished;
		public void OnStateChanged(string systemTag, string dtmState) { Log("OnStateChanged " + dtmState); }
		public void OnItemListResponse(string invokeId, string itemList) { Log("OnItemListResponse " + invokeId + " " + itemList); }
		#endregion

		#region ActiveX and dialogs
		public bool OpenActiveXControlRequest(string systemTag, string functionCall)
		{
			return this.ShowDtmScreen(functionCall);
		}

		/// <summary>
		/// Shows the DTM's dialog modally, in the frame's thread, and returns once it is closed.
		/// </summary>
		public bool OpenDialogActiveXControlRequest(string systemTag, string functionCall)
		{
			if (this.host.InvokeRequired)
			{
				return (bool)this.host.Invoke(new Func<bool>(() => this.OpenDialogActiveXControlRequest(systemTag, functionCall)));
			}
			string invokeId;
			bool initialized;
			Control control = this.CreateDtmScreen(functionCall, out invokeId, out initialized);
			if (control == null)
			{
				return false;
			}
			using (Form dialog = new Form())
			{
				dialog.Text = "DTM dialog";
				dialog.Size = this.host.Size;
				dialog.StartPosition = FormStartPosition.CenterParent;
				control.Dock = DockStyle.Fill;
				dialog.Controls.Add(control);
				this.dialogs[invokeId] = dialog;
				dialog.ShowDialog(this.host.FindForm());
				this.dialogs.Remove(invokeId);
				// Ready to release it, the dialog's screen releases its user interface, which gives the DTM the dialog's result.
				if (((IDtmActiveXControl)control).PrepareToRelease() && control is KernelInterfaces.Architecture.IScreenContainer)
				{
					((KernelInterfaces.Architecture.IScreenContainer)control).OnReadyToRelease();
				}
			}
			return initialized;
		}

		/// <summary>
		/// Closes the DTM's dialogs shown.
		/// </summary>
		public void CloseDialogs()
		{
			foreach (Form dialog in new System.Collections.Generic.List<Form>(this.dialogs.Values))
			{
				dialog.Close();
			}
		}

		public bool CloseActiveXControlRequest(string invokeId)
		{
			Form dialog;
			if (this.dialogs.TryGetValue(invokeId, out dialog))
			{
				dialog.BeginInvoke(new MethodInvoker(dialog.Close));
				return true;
			}
			// A dialog already closed by its own buttons is not the main screen.
			if (invokeId == this.screenInvokeId)
			{
				// Asked from the DTM's thread: the screen is released on the window's thread, as a frame receives the call.
				this.host.BeginInvoke(new MethodInvoker(this.CloseDtmScreen));
			}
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
				// Ready to release it: the screen releases its user interface (as the DTM's own container does).
				KernelInterfaces.Architecture.IScreenContainer container = this.screen as KernelInterfaces.Architecture.IScreenContainer;
				if (container != null)
				{
					container.OnReadyToRelease();
				}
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
		/// Creates the DTM's ActiveX control for the function call and shows it in the frame's window.
		/// </summary>
		public bool ShowDtmScreen(string functionCall)
		{
			string invokeId;
			bool initialized;
			// The screen shown is released before the DTM creates the new one, whose views (by panel id) its release would take.
			if (!string.IsNullOrEmpty(((IDtmActiveXInformation)this.dtm).GetActiveXProgId(functionCall)))
			{
				this.CloseDtmScreen();
			}
			Control control = this.CreateDtmScreen(functionCall, out invokeId, out initialized);
			if (control == null)
			{
				return false;
			}

			control.Dock = DockStyle.Fill;
			this.host.Controls.Add(control);
			this.screen = (IDtmActiveXControl)control;
			this.screenInvokeId = invokeId;
			return initialized;
		}

		/// <summary>
		/// Creates the DTM's ActiveX control for the function call (by the ProgID the DTM gives) and initializes it; null when the
		/// DTM has no screen for it.
		/// </summary>
		private Control CreateDtmScreen(string functionCall, out string invokeId, out bool initialized)
		{
			invokeId = this.NextInvokeId();
			initialized = false;
			string progId = ((IDtmActiveXInformation)this.dtm).GetActiveXProgId(functionCall);
			if (string.IsNullOrEmpty(progId))
			{
				Log("no screen for " + functionCall);
				return null;
			}

			Type controlType = this.dtm.GetType().Assembly.GetType(progId);
			Control control = (Control)Activator.CreateInstance(controlType);
			initialized = ((IDtmActiveXControl)control).Init(invokeId, functionCall, this.dtm);
			Log("ActiveX " + progId + " Init " + initialized);
			return control;
		}
		#endregion
	}
}
