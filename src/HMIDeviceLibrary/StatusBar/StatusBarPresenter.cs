/*
 * Connects the device status bar panel to the presenter message flow. Pushed event messages that
 * carry a StatusBarInfo are forwarded to the panel. A synchronous request fetches the status bar
 * parameter table, and an asynchronous request asks for the modified parameters. isDialogLaunched
 * is set when that request goes out and is cleared only when a GetInfoRsp with the same InfoId
 * comes back, so repeated calls in between send nothing.
 */
using System.Collections.Generic;

using GUILibraryInterfaces.UIPresenter;
using GUILibraryInterfaces.BaseClassContainer;

using KernelInterfaces;
using KernelInterfaces.Techno;	// UI generic interface

using UIMessagesLibrary.UISpecificMessages;

namespace HMIDeviceLibrary.StatusBar
{
	public class StatusBarHMIPresenter : HMIPresenter
	{
		private readonly DeviceStatusBarPanel statusBarPanel;

		/// <summary>
		/// Guards GetListOfModifiedParameters so only one modified-parameters request is pending at
		/// a time.
		/// </summary>
		private bool isDialogLaunched = false;

		public StatusBarHMIPresenter(string panelId, PanelContainer panelContainer)
			: base(panelId, panelContainer)
		{
		    // Holds null when the container is not a DeviceStatusBarPanel, since the cast uses as.
		    this.statusBarPanel = panelContainer as DeviceStatusBarPanel;
		}

		public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
		{
			for (ushort N = 0; N < eventMessages.Length; N++)
			{
				// Messages that are not EventInfo are skipped; a Value that is not a StatusBarInfo
				// becomes null, which UpdateStatusBar ignores.
				if (eventMessages[N] is EventInfo)
				{
					this.statusBarPanel.UpdateStatusBar(((EventInfo)eventMessages[N]).Value as StatusBarInfo);
				}
			}
		}

		protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
		{
			if (responseMessages != null)
			{
				for (int i = 0; i < responseMessages.Length; i++)
				{
					if (responseMessages[i] is GetInfoRsp)
					{
						GetInfoRsp rsp = (GetInfoRsp)responseMessages[i];
						// Only the response to the modified-parameters request clears the flag;
						// other GetInfoRsp replies leave it set.
						if ("GetModifiedParameters".Equals(rsp.InfoId))
						{
							isDialogLaunched = false;
						}
					}
				}
			}
		}

		/// <summary>
		/// Sends a message to DataBase Presenter to get the parameters list used by the status bar.
		/// </summary>
		/// <returns>Returns the parameters list.</returns>
		internal Dictionary<string, Dictionary<string, StatusBarInfo>> GetStatusBarInfoList()
		{
			Dictionary<string, Dictionary<string, StatusBarInfo>> statusBarInfoList = null;

			GetInfoRqst request = new GetInfoRqst(this.panelId);
			request.InfoId = "GetStatusBarInfoList";
			UiResponseMessage[] responseMessages = SendRequestsSync(new GetInfoRqst[] { request });
			if (responseMessages != null && responseMessages.Length > 0)
			{
				// Only the first response is read; a null or empty response, or a Value of another
				// type, makes the method return null.
				statusBarInfoList = ((GetInfoRsp)responseMessages[0]).Value as Dictionary<string, Dictionary<string, StatusBarInfo>>;
			}
			return statusBarInfoList;
		}

		/// <summary>
		/// Sends a message to DataBase Presenter to get the parameters list of parameters modified in all modules.
		/// </summary>
		internal void GetListOfModifiedParameters()
		{
			// While a request is pending, further calls return without sending anything.
			if (!isDialogLaunched)
			{
				isDialogLaunched = true;
				GetInfoRqst request = new GetInfoRqst(this.panelId);
				request.InfoId = "GetModifiedParameters";
				SendRequestAsync(new GetInfoRqst[] { request });
			}
		}
	}
}
