/*
 * Routes UI request messages to the GUI manager and relays the manager's DTM events back out.
 * SendMessages and the BeginSendMessages/EndSendMessages pair both hand TreatUiRequestMessages to
 * a GuiMessageExecutor, which runs it and gives back its response array. TreatUiRequestMessages
 * turns each request into one response by testing its type and calling the matching GUI manager
 * method, sending anything unmatched to the business presenter. The manager's DtmEventOccured is
 * subscribed in the constructor, re-raised as DtmSpecificEventOccured, and detached in the
 * finalizer.
 */
using System;
using System.Runtime.Remoting.Lifetime;
using ArchitectureLayer.Messages;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using GUIManager.Manager;

namespace GUIManager.UIMessenger
{
    public partial class BusinessUIMessaging : IAKUIMessaging
    {
        #region private attribut
        
        /// <summary>
        /// Has the same signature as TreatUiRequestMessages, so that method can be handed to the
        /// executor as a Delegate.
        /// </summary>
        private delegate UiResponseMessage[] TreatUiRequestMessageDelegate(UiRequestMessage[] param); 
        private readonly GuiMessageExecutor uiMessagesExecutor;
        private readonly IGUIManager guiManager;
       

        #endregion

        #region ctor

        /// <summary>
        /// Throws ArgumentNullException when no manager is given, before any handler is attached.
        /// </summary>
        public BusinessUIMessaging(IGUIManager theguiManager)
        {
            if(theguiManager == null)
            {
                throw new ArgumentNullException("theguiManager");
            }
            this.guiManager = theguiManager;
            this.guiManager.DtmEventOccured += NotifyDtmEventOccured;
            this.uiMessagesExecutor = new GuiMessageExecutor();

        }

        #endregion

        #region dtor

        /// <summary>
        /// Detaches the relay handler attached in the constructor.
        /// </summary>
        ~BusinessUIMessaging ()
        {
          
            this.guiManager.DtmEventOccured -= NotifyDtmEventOccured;
        }

        #endregion

        #region IAKUIMessaging Members

        /// <summary>
        /// The callback reaches the executor only if it is an AsyncCallback; any other delegate
        /// type becomes null through the as cast. The requests are wrapped as the single element of
        /// the argument array, matching the delegate's one parameter.
        /// </summary>
        public IAsyncResult BeginSendMessages(UiRequestMessage[] requests, Delegate callback, object asyncState)
        {
            TreatUiRequestMessageDelegate delegateDispatchMessages = TreatUiRequestMessages;
            return uiMessagesExecutor.ExecuteAsync(delegateDispatchMessages, callback as AsyncCallback, asyncState, new object[] { requests });
        }

        public void CancelSendMessages(IAsyncResult asyncResult)
        {
            uiMessagesExecutor.CancelExecute(asyncResult);
        }

        /// <summary>
        /// Casts the executor result back to the response array; a non-null result of another type
        /// throws InvalidCastException.
        /// </summary>
        public UiResponseMessage[] EndSendMessages(IAsyncResult asyncResult)
        {
            return (UiResponseMessage[])uiMessagesExecutor.EndExecute(asyncResult);
        }

        public event KernelInterfaces.Techno.DtmEventOccuredEventHandler DtmSpecificEventOccured;

        /// <summary>
        /// Re-raises the manager's events unchanged; with no subscribers it does nothing.
        /// </summary>
        public void NotifyDtmEventOccured(params UiEventMessage[] eventMessages)
        {
            if (DtmSpecificEventOccured != null)
            {
                DtmSpecificEventOccured(eventMessages);
            }
        }

        /// <summary>
        /// Fixed at false.
        /// </summary>
        public bool IsMultiProc
        {
            get { return false; }
        }

        /// <summary>
        /// Only stops the executor; the manager event subscription stays in place until the
        /// finalizer runs.
        /// </summary>
        public void Stop()
        {
            uiMessagesExecutor.Stop();
        }
        #region Miscellaneous
        /// <summary>
        /// Synchronous counterpart of BeginSendMessages; the as cast yields null if the executor
        /// result is not a response array.
        /// </summary>
        public UiResponseMessage[] SendMessages(UiRequestMessage[] requests)
        {
            TreatUiRequestMessageDelegate delegateTreatMessages = TreatUiRequestMessages;
            return uiMessagesExecutor.Execute(delegateTreatMessages, new object[] { requests }) as UiResponseMessage[];
        }
        #endregion


        #endregion

        #region Dispatching

        /// <summary>
        /// Builds one response per request at the same index; an empty array gives an empty array,
        /// and a null array throws NullReferenceException on Length.
        /// </summary>
        private UiResponseMessage[] TreatUiRequestMessages(UiRequestMessage[] requests)
        {
            UiResponseMessage[] responses = new UiResponseMessage[requests.Length];
            for (int i = 0; i < requests.Length; i++)
            {
                responses[i] = TreatUiRequestMessage(requests[i]);
            }
            return responses;
        }

        /// <summary>
        /// Type tests run in order and the first match wins; request kinds not listed fall through
        /// to SendRequestsToBusinessPresenter. The help, show-help, extra-data and help-context
        /// requests are passed uncast, as the base request type.
        /// </summary>
        private UiResponseMessage TreatUiRequestMessage(UiRequestMessage request)
        {
            if (request is RegisterViewRqst) return guiManager.RegisterView((RegisterViewRqst)request);
            if (request is UnRegisterViewRqst) return guiManager.UnRegisterView((UnRegisterViewRqst)request);
            if (request is InitializePresenterRqst) return guiManager.InitilaizeBusinessPresenter((InitializePresenterRqst)request);
            if (request is ReleasePresenterRqst) return guiManager.ReleaseBusinessPresenter((ReleasePresenterRqst)request);
            if (request is SetPSPropertyRqst) return guiManager.SetPSPropertyValue((SetPSPropertyRqst)request);
            if (request is ExecuteSyncActionRqst) return guiManager.ExecuteSyncWidgetAction((ExecuteSyncActionRqst)request);
            if (request is OnExecuteAsyncActionRqst) return guiManager.ExecuteAsyncWidgetAction((OnExecuteAsyncActionRqst)request);
            if (request is GetListFunctionnalPropertiesRqst) return guiManager.GetFunctionnalProperties((GetListFunctionnalPropertiesRqst)request);
            if (request is GetUserDataRqst) return guiManager.GetUserData((GetUserDataRqst)request);
            if (request is GetHelpDataRqst) return guiManager.GetHelpData(request);
            if (request is GetShowHelpRqst) return guiManager.GetShowHelpData(request);
            if (request is GetFromExtraDataPMRqst) return guiManager.GetFromExtraDataPM(request);
            if (request is GetHelpContextByPanelIdRqst) return guiManager.GetHelpContextByPanelId(request);
            if (request is SetDialogResultRqst) return guiManager.SetDialogResult((SetDialogResultRqst)request);
            return guiManager.SendRequestsToBusinessPresenter(request);
        }

        #endregion
    }
}
