/*
 * Connects a monitoring dynamic panel to the presenter messaging of its base class. Incoming event
 * messages are filtered to EventInfo entries and routed by info id, and only the
 * "UpdateChildControl" id changes the panel. Outgoing action, get-info and set-info requests carry
 * the presenter's panelId and are sent one at a time. The first response of the expected type is
 * unwrapped, and null is returned otherwise. The action request can also be sent without waiting
 * for a result.
 */
using System;
using GUILibrary.Panels;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;


namespace HMIDeviceLibrary.Monitoring
{
    public class MonitoringDynamicPanelHMIPresenter: HMIPresenter
    {
        /// <summary>
        /// The panel is kept as its own type so that child-control updates can be forwarded to it.
        /// </summary>
        private readonly MonitoringDynamicPanel _monitoringDynamicPanel;

        public MonitoringDynamicPanelHMIPresenter(string panelId, MonitoringDynamicPanel monitoringDynamicPanel)
            : base(panelId, monitoringDynamicPanel)
        {
            _monitoringDynamicPanel = monitoringDynamicPanel;

        }

        /// <summary>
        /// Implementation of received async request
        /// </summary>
        /// <param name="responseMessages">The response messages</param>
        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }

        /// <summary>
        /// Sets the next external messages, allowing to update the graphic events engine
        /// </summary>
        /// <param name="eventMessages">The event messages, containing updates to each panel on the change</param>
        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            for (int i = 0; i < eventMessages.Length; i++)
            {
                // Messages that are not EventInfo fail the cast and are skipped without notice,
                // and an empty array does nothing.
                var eventInfo = eventMessages[i] as EventInfo;
                if (eventInfo != null)
                {
                    SetEventInfoIdValue(eventInfo.InfoId, eventInfo.Value);
                }
            }
        }

        public object SendPerformActionRequest(string actionId, object arguments)
        {
            var request = new PerformActionRqst(panelId) { ActionId = actionId, Arguments = arguments };

            // The request array always holds one element, so only the first response is read. A
            // null or empty result, or a response of another type, yields null.
            var responses = SendRequestsSync(new UiRequestMessage[] { request });
            if (responses != null && responses.Length > 0)
            {
                var response = responses[0] as PerformActionRspExt;
                if (response != null)
                {
                    return response.Result;
                }
            }

            return null;
        }

        public Object SendGetInfoRequest(string infoId)
        {
            var request = new GetInfoRqst(panelId) { InfoId = infoId };

            // A null return here looks the same as a stored value that is itself null.
            var responses = SendRequestsSync(new UiRequestMessage[] { request });
            if (responses != null && responses.Length > 0)
            {
                var response = responses[0] as GetInfoRsp;
                if (response != null)
                {
                    return response.Value;
                }
            }

            return null;
        }


        public Object SendSetInfoRequest(string infoId, object arguments)
        {
            var request = new SetInfoRqst(panelId) { InfoId = infoId, Value = arguments };

            var responses = SendRequestsSync(new UiRequestMessage[] { request });
            if (responses != null && responses.Length > 0)
            {
                var response = responses[0] as SetInfoRsp;
                // Success is returned boxed as an object, so callers must cast it. Null means no
                // usable response came back.
                if (response != null) return response.Success;
            }

            return null;
        }

        public void SendPerformActionRequestAsync(string actionId, object arguments)
        {
            var request = new PerformActionRqst(panelId) { ActionId = actionId, Arguments = arguments };

            // Returns at once and hands no result back to the caller.
            SendRequestAsync(new UiRequestMessage[] { request });
        }

        /// <summary>
        /// Replace the value of a given variable
        /// </summary>
        /// <param name="infoId">The id of the variable to update</param>
        /// <param name="newValue">The new variable value</param>
        private void SetEventInfoIdValue(string infoId, object newValue)
        {
            // The match is ordinal and case-sensitive, and every other id is ignored.
            if (String.Equals(infoId,"UpdateChildControl"))
            {
                // A value that is not an object array becomes null here and is still passed to the
                // panel.
                object[] strNewValue = newValue as object[];
                _monitoringDynamicPanel.UpdateChildControl(strNewValue);
            }
        }
    }
}
