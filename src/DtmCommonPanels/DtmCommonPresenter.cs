using DtmCommonPanels.Common;
using DtmCommonShared.Common;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPanels
{
    /// <summary>
    /// HMI presenter of the DTM common panels: sends the panel's actions to its business presenter and hands the
    /// values the business presenter sends to the panel's SetInfo
    /// </summary>
    public class DtmCommonPresenter : HMIPresenter
    {
        public DtmCommonPresenter(string panelId, PanelContainer container)
            : base(panelId, container)
        {
        }

        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            base.SetMessagesFromExternal(eventMessages);
            // A DTM common panel, or a DTM common dialog box
            System.Action<string, object> setInfo = panelContainer is DtmCommonPanel ? ((DtmCommonPanel)panelContainer).SetInfo
                : panelContainer is DtmCommonDialog ? ((DtmCommonDialog)panelContainer).SetInfo : (System.Action<string, object>)null;
            if (setInfo == null || eventMessages == null)
                return;

            foreach (UiEventMessage eventMessage in eventMessages)
            {
                var eventInfo = eventMessage as EventInfo;
                var hmiEventMessage = eventMessage as HMIEventMessage;
                if (eventInfo != null)
                    setInfo(eventInfo.InfoId, eventInfo.Value);
                else if (hmiEventMessage != null)
                    setInfo(hmiEventMessage.HmiEvent, hmiEventMessage.Value);
            }
        }

        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }

        /// <summary>
        /// Performs an action of the business presenter and returns its result
        /// </summary>
        public object SendPerformActionRequest(string actionId, object arguments)
        {
            object result = null;
            UiResponseMessage[] responses = SendRequestsSync(new PerformActionRqst(panelId) { ActionId = actionId, Arguments = arguments });
            if (responses != null && responses.Length > 0 && responses[0] is PerformActionRspExt)
                result = ((PerformActionRspExt)responses[0]).Result;
            return result;
        }

        /// <summary>
        /// Performs an action of the business presenter whose answer is a PerformActionRspExt, and returns its result
        /// </summary>
        public object SendPerformActionExtRequest(string actionId, object arguments)
        {
            return SendPerformActionRequest(actionId, arguments);
        }

        /// <summary>
        /// Asks the business presenter to perform an action without waiting for it
        /// </summary>
        public void SendPerformActionRequestAsync(string actionId, object arguments)
        {
            SendRequestAsync(new PerformActionRqst(panelId) { ActionId = actionId, Arguments = arguments });
        }

        /// <summary>
        /// Asks the business presenter to run a device service (force command, test command, locate)
        /// </summary>
        public void ExecuteService(ExecuteServiceArgs serviceArgs)
        {
            SendRequestAsync(new PerformActionRqst(panelId) { ActionId = "ExecuteService", Arguments = serviceArgs });
        }

        /// <summary>
        /// Asks the business presenter to run a function of the functions manager
        /// </summary>
        public void ExecuteFunctionId(string functionId)
        {
            SendRequestsSync(new PerformActionRqst(panelId) { ActionId = "ExecuteFunction", Arguments = functionId });
        }
    }
}
