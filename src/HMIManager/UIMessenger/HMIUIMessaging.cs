using System;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace HMIManager.UIMessenger
{
    /// <summary>
    /// This class managed the specific HMI UI messages.
    /// </summary>
    internal class HMIUIMessaging
    {
        private IAKUIMessaging akUiMessaging;
        private INoComUIMessaging noComUIMessaging;

        /// <summary>
        /// Raised when an event message comes from the dtm.
        /// </summary>
        public event DtmEventOccuredEventHandler DtmEventOccured;

        /// <summary>
        /// Initializes a new instance of the <see cref="HMIUIMessaging" /> class.
        /// </summary>
        public HMIUIMessaging(IAKUIMessaging akUiMessaging)
        {
            this.akUiMessaging = akUiMessaging;
            noComUIMessaging = akUiMessaging as INoComUIMessaging;
            akUiMessaging.DtmSpecificEventOccured += OnSpecificEventOccuredFromDtm;
        }

        /// <summary>
        /// Creates UI view request messages asynchronously much like the BeginSendMessages method.
        /// However this method targets the dtm, so no need to pass the sender object.
        /// </summary>
        public IAsyncResult SendUIViewRequestAsync(string panelId, int uiFunctionId)
        {
            var registerViewRqst = new RegisterViewRqst(panelId, uiFunctionId);
            UiRequestMessage[] requests = { registerViewRqst };
            return SendUIRequestAsync(this, requests);
        }

        /// <summary>
        /// Sends the UI release view request asynchronous.
        /// </summary>
        public IAsyncResult SendUIReleaseViewRequestAsync(string panelId, int uiFunctionId)
        {
            var unRegisterViewRqst = new UnRegisterViewRqst(panelId, uiFunctionId);
            UiRequestMessage[] requests = { unRegisterViewRqst };
            return SendUIRequestAsync(this, requests);
        }

        /// <summary>
        /// Creates UI synchronous action request messages asynchronously much like the BeginSendMessages method.
        /// However this method targets the dtm, so no need to pass the sender object.
        /// </summary>
        public IAsyncResult SendUIExecuteSyncAction(string eventName, string serviceId, Delegate del)
        {
            var executeSyncRqst = new ExecuteSyncActionRqst(null);
            executeSyncRqst.EventName = eventName;
            executeSyncRqst.ServiceId = serviceId;
            UiRequestMessage[] requests = { executeSyncRqst };
            return SendUIRequestAsync(this, requests, del);
        }

        /// <summary>
        /// Creates UI asynchronous action request messages asynchronously much like the BeginSendMessages method.
        /// However this method targets the dtm, so no need to pass the sender object.
        /// </summary>
        public IAsyncResult SendUIExecuteAsyncAction(string eventName, string synchronousServiceId, string asynchronousServiceId, Delegate del)
        {
            var executeAsyncRqst = new OnExecuteAsyncActionRqst(null);
            executeAsyncRqst.EventName = eventName;
            executeAsyncRqst.AsynchronousServiceId = asynchronousServiceId;
            executeAsyncRqst.SynchronousServiceId = synchronousServiceId;
            UiRequestMessage[] requests = { executeAsyncRqst };
            return SendUIRequestAsync(this, requests, del);
        }

        /// <summary>
        /// Creates UI functionnal properties request messages asynchronously much like the BeginSendNoComMessages method.
        /// However this method targets the dtm, so no need to pass the sender object.
        /// </summary>
        public IAsyncResult SendUIRetreiveFunctionnalProperties(string panelId)
        {
            var listPropertiesRqst = new GetListFunctionnalPropertiesRqst(panelId);
            UiRequestMessage[] requests = { listPropertiesRqst };
            return noComUIMessaging.BeginSendNoComMessages(requests);
        }

        /// <summary>
        /// Sets the dialogResult of the FunctionalPanel.
        /// </summary>
        /// <param name="panelId"></param>
        /// <param name="dialogResult"></param>
        /// <returns></returns>
        public IAsyncResult SetDialogResult(string panelId, object[] dialogResult)
        {
            var setRqst = new SetDialogResultRqst(panelId) {DialogResult = dialogResult};
            UiRequestMessage[] requests = {setRqst};
            return noComUIMessaging.BeginSendNoComMessages(requests);
        }

        /// <summary>
        /// Creates UI asynchronously much like the BeginSendNoComMessages method.
        /// However this method targets the dtm, so no need to pass the sender object.
        /// </summary>
        public IAsyncResult SendRetreiveUserData(string panelId)
        {
            var getUserDataRqst = new GetUserDataRqst(panelId);
            UiRequestMessage[] requests = { getUserDataRqst };
            return noComUIMessaging.BeginSendNoComMessages(requests);
        }

        /// <summary>
        /// Asynchronously retreive the help data for the given device id.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public IAsyncResult SendRetreiveHelpData(string deviceId)
        {
            var getHelpDataRqst = new GetHelpDataRqst(string.Empty) { DeviceID = deviceId };
            UiRequestMessage[] requests = { getHelpDataRqst };
            return SendUIRequestAsync(this, requests);
        }

        /// <summary>
        /// Send message to PM getting ExtraData
        /// </summary>
        /// <param name="attributeFullPath"></param>
        /// <returns></returns>
        public IAsyncResult SendGetFromExtraDataPM(string attributeFullPath)
        {
            var getHelpDataRqst = new GetFromExtraDataPMRqst(string.Empty) { AttributeFullPath = attributeFullPath };
            UiRequestMessage[] requests = { getHelpDataRqst };
            return SendUIRequestAsync(this, requests);
        }

        /// <summary>
        /// Asynchronously retreive whether help is to be shown.
        /// </summary>
        /// <returns></returns>
        public IAsyncResult SendRetreiveShowHelpData()
        {
            var getShowHelpDataRqst = new GetShowHelpRqst(string.Empty);
            UiRequestMessage[] requests = { getShowHelpDataRqst };
            return SendUIRequestAsync(this, requests);
        }

        /// <summary>
        /// Asynchronously retreive the help context of the given panel.
        /// </summary>
        /// <returns></returns>
        public IAsyncResult SendGetHelpContextByPanelId(string panelId)
        {
            var getHelpContextByPanelIdRqst = new GetHelpContextByPanelIdRqst(panelId);
            UiRequestMessage[] requests = { getHelpContextByPanelIdRqst };
            return SendUIRequestAsync(this, requests);
        }

        /// <summary>
        /// Creates UI specific request messages asynchronously much like the BeginSendMessages method.
        /// However this method targets the dtm, so no need to pass the sender object.
        /// </summary>
        public IAsyncResult SendUIRequestAsync(object sender, UiRequestMessage[] requests, Delegate callback = null)
        {
            IAsyncResult asyncResult = null;
            if (requests != null)
            {
                asyncResult = akUiMessaging.BeginSendMessages(requests, callback, null);
            }
            return asyncResult;
        }

        /// <summary>
        /// Creates UI specific request messages synchronously.
        /// However this method targets the dtm, so no need to pass the sender object.
        /// </summary>
        public UiResponseMessage[] SendUIRequestSync(object sender, UiRequestMessage[] requests)
        {
            return akUiMessaging.SendMessages(requests);
        }

        /// <summary>
        /// Waits UI response asynchronously. The async result is an object generated
        /// by a BeginSendMessages method.
        /// </summary>
        public UiResponseMessage[] WaitUIResponseAsync(object sender, IAsyncResult asyncResult)
        {
            UiResponseMessage[] uiResponseMessages = null;
            if (asyncResult != null)
            {
                uiResponseMessages = akUiMessaging.EndSendMessages(asyncResult);
            }
            return uiResponseMessages;
        }

        /// <summary>
        /// Waits UI response asynchronously. The async result is an object generated
        /// by a BeginSendMessages method.
        /// </summary>
        public UiResponseMessage[] WaitUINoComResponseAsync(object sender, IAsyncResult asyncResult)
        {
            UiResponseMessage[] uiResponseMessages = null;
            if (asyncResult != null)
            {
                uiResponseMessages = noComUIMessaging.EndSendNoComMessages(asyncResult);
            }
            return uiResponseMessages;
        }

        /// <summary>
        /// Releases this instance.
        /// </summary>
        public void Release()
        {
            akUiMessaging.DtmSpecificEventOccured -= OnSpecificEventOccuredFromDtm;
        }

        /// <summary>
        /// Handles an event message coming from the dtm.
        /// </summary>
        public void OnSpecificEventOccuredFromDtm(UiEventMessage[] eventMessages)
        {
            if (DtmEventOccured != null)
            {
                DtmEventOccured(eventMessages);
            }
        }
    }
}
