/*
 * Lets the action area ask the back end which actions it supports, either as one list for the
 * panel or as the entry for a single device. Each query builds one request tagged with panelId,
 * sends it through the base class's SendRequestsSync and reads the Value of the first response.
 * When no response comes back, the caller gets an empty list or null instead.
 */
using System.Collections.Generic;
using GUILibraryInterfaces.UIPresenter;
using DeviceView.ActionArea.Common;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace DeviceView.ActionArea.UI
{
    class ActionAreaPresenter : HMIPresenter
    {
        private readonly ActionArea actionArea;

        public ActionAreaPresenter(string panelId, ActionArea actionArea):base(panelId,actionArea)
        {
            this.actionArea = actionArea;
        }

        /// <summary>
        /// Left empty: every request in this class goes through SendRequestsSync.
        /// </summary>
        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }

        /// <summary>
        /// Starts from an empty list, so a null or empty response array yields an empty list rather
        /// than null. When a response exists, its Value is cast directly, and a Value of another
        /// type throws InvalidCastException.
        /// </summary>
        public List<ActionInfo> GetAllSupportedAtions()
        {
            var action = new List<ActionInfo>();

            var getInfoRqst = new GetInfoRqst(panelId) { InfoId = "GetSupportedActions" };

            var responses = SendRequestsSync(getInfoRqst);

            if (responses != null && responses.Length > 0)
            {
                action = (List<ActionInfo>)((GetInfoRsp)responses[0]).Value;
            }

            return action;
        }

        /// <summary>
        /// Reuses the "GetSupportedActions" ID but sends it as a perform request with the device id
        /// as the argument. The result stays null when nothing comes back, or when Value is not an
        /// ActionInfo.
        /// </summary>
        public ActionInfo GetSupportedAtionsOfDevice(string deviceId)
        {
            ActionInfo deviceActionInfo = null;

            var performActionRqst = new PerformActionRqst(panelId) { ActionId = "GetSupportedActions", Arguments = deviceId };

            var responses = SendRequestsSync(performActionRqst);

            if (responses != null && responses.Length > 0)
            {
                deviceActionInfo = ((GetInfoRsp)responses[0]).Value as ActionInfo;
            }

            return deviceActionInfo;
        }

        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            base.SetMessagesFromExternal(eventMessages);
        }
    }
}
