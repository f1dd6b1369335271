/*
 * Connects a device panel to HMI event traffic and to action requests. Incoming event messages of
 * type EventInfo are routed by their info id into panel updates for two bitmaps and a label. Every
 * message is then handed on to the base presenter. Two internal methods turn a function or service
 * id into a PerformActionRqst tagged with this panel's id, one sent synchronously and one
 * asynchronously.
 */
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace HMIDeviceLibrary.MyDevice
{
	public class MyDevicePresenter : HMIPresenter 
	{
        private readonly MyDevicePanel panel;

		public MyDevicePresenter(string panelId, PanelContainer panelContainer) : base(panelId, panelContainer)
		{
            panel = panelContainer as MyDevicePanel;
		}
		
		#region PUBLIC methode
		protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
		{
		}

		public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
		{
			// Only EventInfo entries update the panel here; other message types are skipped in the
			// loop but still reach the base call afterwards.
			for (ushort i = 0; i < eventMessages.Length; i++)
			{
                var evenInfo = eventMessages[i] as EventInfo;
				
                if (evenInfo != null)
                {
                    this.SetHMIInfo(evenInfo.InfoId, evenInfo.Value);
                }
            }

			base.SetMessagesFromExternal(eventMessages);
		}

		public void SetHMIInfo(string infoId, object newValue)
		{
			// Unknown info ids do nothing, and a null value for a known id returns before the
			// panel is touched.
			switch (infoId)
			{
				case "DeviceBitmap":
					if (newValue == null) return;
					this.panel.SetDeviceBitmap(newValue.ToString());
					break;

				case "Product_Range_Bitmap":
					if (newValue == null) return;
					this.panel.SetDeviceBitmap2(newValue.ToString());
					break;

				case "Product_Range_Name":
					if (newValue == null) return;
					this.panel.SetLabelText(newValue.ToString());
					break;
			}
		}

		#endregion
        internal void ExecuteFunctionId(string functionId)
		{
			// The id travels as the request's Arguments under a fixed action name, so the receiver
			// tells functions from services by ActionId alone.
			var req = new PerformActionRqst(this.panelId)
						{
                            ActionId = "ExecuteFunction",
                            Arguments = functionId
						};

			SendRequestsSync(new UiRequestMessage[] { req });
		}

		internal void ExecuteService(string serviceId)
		{
            var req = new PerformActionRqst(this.panelId)
                        {
                            ActionId = "ExecuteService",
                            Arguments = serviceId
                        };

            SendRequestAsync(new UiRequestMessage[] { req });
        }
	}
}
