/*
 * Connects the OK/Cancel/Apply control to the back end in both directions. Outgoing calls are
 * synchronous requests tagged with panelId, and only the first response is read. They fetch the
 * initial state of every action and send a clicked action for execution. Incoming EventInfo
 * messages are filtered by InfoId and handed to GlobalActionControl.SetActionState, which moves
 * the change onto the UI thread.
 */
using System.Collections.Generic;
using GUILibraryInterfaces.UIPresenter;
using DeviceView.ActionArea.Common;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace DeviceView.ActionArea.UI.ActionControls
{
    public class GlobalActionsPresenter : HMIPresenter
    {
        private readonly GlobalActionControl globlActionControl;
        public GlobalActionsPresenter(string panelId, GlobalActionControl globlActionControl) : base(panelId, globlActionControl)
        {
            this.globlActionControl = globlActionControl;
        }

        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }

        /// <summary>
        /// Returns an empty dictionary when no response arrives, so callers can test keys with
        /// ContainsKey without a null check. Otherwise Value is cast directly to the dictionary
        /// type.
        /// </summary>
        public Dictionary<GlobalActions, GlobalActionsState> GetInitialStateOfActions()
        {
            var globalActionStateCollection = new Dictionary<GlobalActions, GlobalActionsState>();

            var getInfoRqst = new GetInfoRqst(panelId) { InfoId = "GetInitialStateOfActions" };

            var responses = SendRequestsSync(getInfoRqst);

            if (responses != null && responses.Length > 0)
            {
                globalActionStateCollection =
                    (Dictionary<GlobalActions, GlobalActionsState>)((GetInfoRsp)responses[0]).Value;
            }

            return globalActionStateCollection;
        }

        /// <summary>
        /// Returns a two-slot array, with Success in slot 0 and Result in slot 1. Both come from
        /// the first response, but only when it is a PerformActionRspExt. Otherwise both slots stay
        /// null, so an empty response array gives {null, null}.
        /// </summary>
        public object[] ExecuteAction(GlobalActions globalAction)
        {
            object [] output= new object[2];

            var performActionRqst = new PerformActionRqst(panelId)
            { ActionId = "ExecuteGlobalAction", Arguments = globalAction };

            var responses = SendRequestsSync(performActionRqst);

            if (responses != null && responses.Length > 0)
            {
                var newRspMessage = responses[0] as PerformActionRspExt;
                if (newRspMessage != null)
                {
                    output[0] = newRspMessage.Success;
                    output[1] = newRspMessage.Result;
                }
            }

            return output;
        }

        /// <summary>
        /// Only EventInfo messages are acted on; other message types are skipped, and the base
        /// implementation is not called.
        /// </summary>
        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            for (int index = 0; index < eventMessages.Length; index++)
            {
                var eventInfo = eventMessages[index] as EventInfo;
                if (eventInfo != null)
                {
                    HandleMessagesFromExternal(eventInfo.InfoId, eventInfo.Value);
                }
            }
        }

        void HandleMessagesFromExternal(string infoId, object newValue)
        {
            // The four state IDs are forwarded unchanged and anything else is ignored.
            // SetActionState has no branch for "SetHelpActionState", so that message reaches the
            // control but changes no button.
            switch (infoId)
            {
                case "SetOkActionState":
                case "SetCancelActionState":
                case "SetApplyActionState":
                case "SetHelpActionState":
                    globlActionControl.SetActionState(infoId, newValue);
                    break;
            }
        }
    }
}
