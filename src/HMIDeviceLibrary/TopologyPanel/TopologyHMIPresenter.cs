/*
 * Connects the topology panel to the presenter's synchronous request channel. Each query builds
 * one request for this panel's id, sends it through SendRequestsSync and reads only the first
 * response. It falls back to false when nothing comes back. Incoming event messages flow the other
 * way and switch the panel's OK button on or off, so the panel container must implement
 * ITopologyPanel.
 */
using GUILibraryInterfaces.UIPresenter;
using HMIDeviceLibrary;
using UIMessagesLibrary.UISpecificMessages;
using GUILibraryInterfaces.BaseClassContainer;
using GUIDeviceLibrary.TopologyPanel;
using GUILibraryInterfaces;
using HMIDeviceLibrary.TopologyPanel;
using KernelInterfaces.Techno;

namespace HMIDeviceLibrary.TopologyPanel
{
    public class TopologyHMIPresenter : HMIPresenter
    {
        public TopologyHMIPresenter(string panelId, PanelContainer panelContainer) 
            : base(panelId, panelContainer)
        {

        }

        /// <summary>
        /// Asks for the "IsPS3FDT" info and unboxes the returned Value as a bool; a null or empty
        /// response array yields false.
        /// </summary>
        public bool IsPS3FDT()
        {
            var ret = false;
            var RequestMessage = new GetInfoRqst(panelId);
            RequestMessage.InfoId = "IsPS3FDT";
            var ResponseMessages = SendRequestsSync(new UiRequestMessage[] { RequestMessage });
            if (ResponseMessages != null && ResponseMessages.Length != 0)
                ret = (bool)(ResponseMessages[0] as GetInfoRsp).Value;
            return ret;
        }

        public bool CreationModeActivated()
        {
            var ret = false;
            var RequestMessage = new GetInfoRqst(panelId);
            RequestMessage.InfoId = "CreationModeActivated";
            var ResponseMessages = SendRequestsSync(new UiRequestMessage[] { RequestMessage });
            if (ResponseMessages != null && ResponseMessages.Length != 0)
                ret = (bool)(ResponseMessages[0] as GetInfoRsp).Value;
            return ret;
        }

        /// <summary>
        /// Requests the "ApplyTopology" action and reports the first response's Success flag, or
        /// false when no response arrives.
        /// </summary>
        public bool ApplyTopology()
        {
            var ret = false;
            var RequestMessage = new PerformActionRqst(panelId);
            RequestMessage.ActionId = "ApplyTopology";
            var ResponseMessages = SendRequestsSync(new UiRequestMessage[] { RequestMessage });
            if (ResponseMessages != null && ResponseMessages.Length != 0)
                ret = (ResponseMessages[0] as PerformActionRsp).Success;
            return ret;
        }

        public override void SetMessagesFromExternal(KernelInterfaces.Techno.UiEventMessage[] eventMessages)
        {
            for (ushort i = 0; i < eventMessages.Length; i++)
            {
                // This is an exact type comparison, so messages whose type derives from
                // HMIEventMessage are skipped rather than handled.
                if (eventMessages[i].GetType() == typeof(HMIEventMessage))
                {
                    if (((HMIEventMessage)eventMessages[i]).HmiEvent == "Enabled")
                    {
                        // Value is unboxed as a bool: an "Enabled" event carrying true enables the
                        // OK button, and one carrying false disables it.
                        bool enable = (bool)((HMIEventMessage)eventMessages[i]).Value;
                        ((ITopologyPanel)panelContainer).SetOKButtonState(enable);
                    }
                }
            }
        }

        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }
    }
}
