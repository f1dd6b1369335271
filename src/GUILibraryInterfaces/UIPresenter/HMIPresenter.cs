/*
 * Drives a panel from the presenter side by turning calls into UI request messages and handing
 * them to whoever subscribes to its request events, so every round trip depends on a subscriber
 * being attached first. Initialize and Release bracket the panel's life with an initialize and a
 * release request, while SetInfo, GetInfo, SetPSProperty and the help methods act on the same
 * panel id in between. Incoming event messages flow the other way through SetMessagesFromExternal,
 * which applies them to the PanelContainer on its UI thread. Asynchronous sends store an
 * IAsyncResult and report completion through the abstract NotifyAsyncRequestFinish, which
 * HMIPresenterGeneric implements as a no-op.
 */
using System;
using System.Collections.Generic;
using GUILibraryInterfaces.Architecture;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using GUILibraryInterfaces.BaseClassContainer;
using System.Windows.Forms;
using GUILibraryInterfaces.LinkerWidgetToPM;
using KernelInterfaces;

namespace GUILibraryInterfaces.UIPresenter
{
    /// <summary>
    /// Base class for all HMI presenters
    /// </summary>
    public abstract class HMIPresenter : IHMIPresenter
    {
        /// <summary>
        /// Holds the handle returned by the last asynchronous send; SendRequest sets it and
        /// WaitResponseSync consumes and clears it.
        /// </summary>
        public IAsyncResult asyncResult;
        /// <summary>
        /// Filled by Initialize; only its string values are forwarded in the initialize request,
        /// the WidgetProperty keys stay local.
        /// </summary>
        private Dictionary<WidgetProperty, string> PSPropertiesList;

        #region attributes

        private object syncLock = new object();
        /// <summary>
        /// Identifies the panel in every request this presenter builds and is also pushed into the
        /// container by the constructor.
        /// </summary>
        public string panelId;
        protected PanelContainer panelContainer;

        /// <summary>
        /// Help manager is set by HMIHelpFormPresenter when display help form
        /// </summary>
        public IHelpManager HelpManager
        {
            get;
            set;
        }

        #endregion
        #region Constructor

        /// <summary>
        /// The container receives the same id, so requests sent by the presenter and state kept by
        /// the panel refer to one panel.
        /// </summary>
        protected HMIPresenter(string id, PanelContainer container)
        {
            panelId = id;
            panelContainer = container;
            panelContainer.SetPanelId(id);
        }

        #endregion

        #region Methods

        public virtual bool Initialize(Dictionary<WidgetProperty, string> psPropertiesList)
        {
            bool InitializeResult = false;
            // Kept before sending so the mapping remains available even when the initialize
            // request fails.
            PSPropertiesList = psPropertiesList;

            InitializePresenterRqst InitializeRequest = new InitializePresenterRqst(panelId);
            InitializeRequest.listPSPropertiesAttribute = new List<string>(psPropertiesList.Values);

            UiResponseMessage[] responses;
            UiRequestMessage[] myRequest =
                {
                    InitializeRequest
                };
            // Without a SendSyncUIRequestHandler subscriber this returns null, and Initialize then
            // reports false.
            responses = SendRequestsSync(myRequest);

            // Only the first response is read and cast to InitializePresenterRsp; any further
            // responses are ignored.
            if (responses != null && responses.Length > 0)
                InitializeResult = ((InitializePresenterRsp)responses[0]).Success;
            return InitializeResult;
        }

        public virtual bool Release()
        {
            bool ReleaseResult = false;
            ReleasePresenterRqst releaseRequest = new ReleasePresenterRqst(panelId);

            UiResponseMessage[] responses;
            UiRequestMessage[] myRequest =
                {
                    releaseRequest
                };
            responses = SendRequestsSync(myRequest);

            // Same pattern as Initialize: false unless a first response arrives and reports
            // success.
            if (responses != null && responses.Length > 0)
                ReleaseResult = ((ReleasePresenterRsp)responses[0]).success;
            return ReleaseResult;
        }

        #region Interaction with GUIManager

        /// <summary>
        /// Show the contextual help page
        /// </summary>
        /// <param name="helpContext"></param>
        public virtual void ShowHelp(string helpContext)
        {
            // A missing help manager or an empty context makes the call a silent no-op.
            if (HelpManager == null)
                return;

            if (string.IsNullOrEmpty(helpContext))
                return;

            HelpManager.ShowHelp(panelContainer, helpContext);
        }

        /// <summary>
        ///  Show the contextual help page
        /// </summary>
        /// <remarks>
        ///  Try to show the help with HH_DISPLAY_TOPIC. If return false use DisplayIndex method
        /// </remarks>
        /// <param name="helpContext"></param>
        /// <returns></returns>
        public virtual bool ShowHelp2(string helpContext)
        {
            // Short-circuits to false before touching the help manager, so ShowHelp2 is only
            // reached with a manager and a non-empty context.
            return (HelpManager != null) && (!string.IsNullOrEmpty(helpContext)) &&
                   (HelpManager.ShowHelp2(panelContainer, helpContext));
        }

        /// <summary>
        ///  Show the contextual help page
        /// </summary>
        /// <remarks>
        ///  Try to show the help with HH_DISPLAY_TOPIC. If return false use DisplayIndex method
        /// </remarks>
        /// <param name="helpContext"></param>
        /// <param name="result">return the result of the fisrt command HH_DISPLAY_TOPIC</param>
        /// <returns></returns>
        public virtual bool ShowHelp3(string helpContext, out int result)
        {
            // Preset so callers get -1 whenever the short-circuit stops before
            // HelpManager.ShowHelp3 can write the out value.
            result = -1;
            return (HelpManager != null) && (!string.IsNullOrEmpty(helpContext)) &&
                   (HelpManager.ShowHelp3(panelContainer, helpContext, out result));
        }

        /// <summary>
        /// Scans a semicolon-separated tag for the first segment beginning with HHID and returns it
        /// with its first five characters removed; for "Name=x;HHID=120" the second segment
        /// "HHID=120" yields "120", and with no such segment the result is an empty string.
        /// </summary>
        public String ExtractDisplayHelpParams(string TagValue)
        {
            string[] SplittedTag = TagValue.Split(';');

            foreach (string i in SplittedTag)
            {
                //HHID is used for Contextual Hh Help
                if ((i.Contains("HHID")) && (i.StartsWith("HHID", StringComparison.Ordinal)))
                {
                    // Five characters covers the four letters of HHID plus the separator that
                    // follows it, such as '=' in "HHID=120".
                    return i.Remove(0, 5);
                }
            }
            return "";
        }

        public virtual void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            // Messages are applied in array order, so a later message for the same property wins.
            for (ushort i = 0; i < eventMessages.Length; i++)
            {
                // An exact type test, so instances of classes derived from HMIEventMessage are
                // skipped rather than applied.
                if (eventMessages[i].GetType() == typeof(HMIEventMessage))
                {
                    HMIEventMessage hmipresenterEventmessage = (eventMessages[i] as HMIEventMessage);
                    if (hmipresenterEventmessage != null)
                    {
                        switch (hmipresenterEventmessage.HmiEvent)
                        {
                            case "Visible":
                                // Panel controls must be touched on their creating thread;
                                // BeginInvoke queues the change there and returns at once, so from
                                // another thread the property is set after this method has moved
                                // on.
                                if (panelContainer.InvokeRequired)
                                {
                                    panelContainer.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        // The event value is unboxed as bool, so these named
                                        // events must carry a boolean value.
                                        panelContainer.Visible = (bool)hmipresenterEventmessage.Value;
                                    }));
                                }
                                else
                                    panelContainer.Visible = (bool)hmipresenterEventmessage.Value;
                                break;
                            case "Enabled":
                                if (panelContainer.InvokeRequired)
                                {
                                    panelContainer.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        panelContainer.Enabled = (bool)hmipresenterEventmessage.Value;
                                    }));
                                }
                                else
                                    panelContainer.Enabled = (bool)hmipresenterEventmessage.Value;
                                break;
                            case "CanBeClosed":
                                if (panelContainer.InvokeRequired)
                                {
                                    panelContainer.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        panelContainer.CanBeClosed = (bool)hmipresenterEventmessage.Value;
                                    }));
                                }
                                else
                                    panelContainer.CanBeClosed = (bool)hmipresenterEventmessage.Value;
                                break;
                            case "DisplayWarningBeforeClosing":
                                if (panelContainer.InvokeRequired)
                                {
                                    panelContainer.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        panelContainer.DisplayWarningBeforeClosing = (bool)hmipresenterEventmessage.Value;
                                    }));
                                }
                                else
                                    panelContainer.DisplayWarningBeforeClosing = (bool)hmipresenterEventmessage.Value;
                                break;
                            case "EDITING_MODE":
                                if (panelContainer.InvokeRequired)
                                {
                                    panelContainer.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        // EDITING_MODE is not unboxed here; its value passes to
                                        // the container as an object.
                                        panelContainer.SetPropertyValue("EDITING_MODE", hmipresenterEventmessage.Value);
                                    }));
                                }
                                else
                                    panelContainer.SetPropertyValue("EDITING_MODE", hmipresenterEventmessage.Value);
                                break;
                            default:

                                // Any other event name is forwarded to the container as a property
                                // name through ApplyProperty.
                                string pName = hmipresenterEventmessage.HmiEvent;
                                // The UNREGISTER test must come first, because a name like
                                // "UNREGISTER_CLIENT#7" also contains "REGISTER_CLIENT#" and would
                                // otherwise collapse to REGISTER_CLIENT; any suffix after the
                                // marker is dropped.
                                if (pName.Contains("UNREGISTER_CLIENT#"))
                                    pName = "UNREGISTER_CLIENT";
                                else if (pName.Contains("REGISTER_CLIENT#"))
                                    pName = "REGISTER_CLIENT";
                                if (panelContainer.InvokeRequired)
                                {
                                    panelContainer.BeginInvoke(new MethodInvoker(() =>
                                    {
                                        panelContainer.ApplyProperty(pName, (hmipresenterEventmessage).Value);
                                    }));
                                }
                                else
                                    panelContainer.ApplyProperty(pName, (hmipresenterEventmessage).Value);
                                break;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Must be overload if you want modify the visibility of toolstrip during edition
        /// </summary>
        public virtual void UpdateModifiedDataType()
        {
            // Sends a SetInfoRqst with no Value, the variant below adds the kind of dataset
            // change.
            SendRequestsSync(new[]
                                 {
                                     new SetInfoRqst(panelId)
                                         {
                                             InfoId = "UpdateModifiedDataType"
                                         }
                                 });
        }

        /// <summary>
        /// Must be overload if you want modify the visibility of toolstrip during edition
        /// </summary>
        /// <param name="typeOfDatasetChange"></param>
        public virtual void UpdateModifiedDataType(TypeOfDatasetChange typeOfDatasetChange)
        {
            SendRequestsSync(new[]
                                 {
                                     new SetInfoRqst(panelId)
                                         {
                                             InfoId = "UpdateModifiedDataType",
                                             Value = typeOfDatasetChange
                                         }
                                 });
        }

        /// <summary>
        /// Could be Overloaded to implement specific test 
        /// </summary>
        /// <returns>true by defaut</returns>
        public virtual bool ValidateModification()
        {
            // Any answer other than a boolean false counts as valid: null gives true, a string
            // gives true, true gives true, and only false gives false.
            object infoValue = GetInfo("ValidateModification");
            return infoValue == null || !(infoValue is bool) || (bool)infoValue;
        }

        public virtual void SetInfo(string infoId, object value)
        {
            var setInfoRequest = new SetInfoRqst(panelId) { InfoId = infoId, Value = value };
            // The response is discarded, so the caller cannot tell whether the info was accepted.
            SendRequestsSync(new[] { setInfoRequest });

        }

        public virtual object GetInfo(string infoId)
        {
            // Stays null when there is no subscriber, no response, or the first response is not a
            // GetInfoRsp.
            object result = null;

            var getInfoRequest = new GetInfoRqst(panelId) { InfoId = infoId };
            var response = SendRequestsSync(new[] { getInfoRequest });

            if (response != null && response.Length > 0)
            {
                var getInfoResponse = response[0] as GetInfoRsp;

                if (getInfoResponse != null)
                {
                    result = getInfoResponse.Value;
                }
            }
            return result;
        }

        /// <summary>
        /// The asynchronous request path goes through SendUIRequestHandler and the blocking path
        /// through SendSyncUIRequestHandler; a presenter with no subscribers sends nothing.
        /// </summary>
        public event ISendUIRequestHandler SendUIRequestHandler;
        public event ISendSyncUIRequestHandler SendSyncUIRequestHandler;

        protected KernelInterfaces.Techno.UiResponseMessage[] SendRequestsSync(params UiRequestMessage[] requests)
        {
            // Every params call enters the two-argument overload with isAsynchronous set to false.
            return SendRequestsSync(requests, false);
        }

        protected KernelInterfaces.Techno.UiResponseMessage[] SendRequestsSync(KernelInterfaces.Techno.UiRequestMessage[] requests, bool isAsynchronous)
        {
            KernelInterfaces.Techno.UiResponseMessage[] myResponses = null;

            if (isAsynchronous)
            {
                // With isAsynchronous true this re-enters through the params overload, which
                // passes false, so the requests still go through the synchronous handler.
                myResponses = SendRequestsSync(requests);
            }
            else if (requests != null)
            {
                try
                {
                    if (SendSyncUIRequestHandler != null)
                        myResponses = SendSyncUIRequestHandler(this, requests);
                }
                catch (Exception e)
                {

                    // Handler failures are wrapped with a fixed message, keeping the original
                    // exception as InnerException.
                    throw new Exception("SendRequestSync.Execute Failed", e);
                }
            }
            return myResponses;
        }

        protected void SendRequestAsync(params KernelInterfaces.Techno.UiRequestMessage[] requests)
        {
            if (requests != null)
            {
                try
                {
                    // The completion callback is bound to this instance so the response later
                    // reaches NotifyAsyncRequestFinish.
                    CallBackSendRequestFinishedDelegate finishedCallBack = CallBackSendRequestFinished;
                    SendRequest(requests, finishedCallBack);
                }
                catch (Exception e)
                {

                    throw new Exception("SendRequestAsync.Execute Failed", e);
                }
            }
        }

        private void CallBackSendRequestFinished(object[] param)
        {
            // Casting du resultat obtenu
            KernelInterfaces.Techno.UiResponseMessage[] myResult = (KernelInterfaces.Techno.UiResponseMessage[])param;

            NotifyAsyncRequestFinish(myResult);
        }

        /// <summary>
        /// Called from the completion callback with the responses of an asynchronous send, possibly
        /// on whatever thread the handler uses.
        /// </summary>
        protected abstract void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages);

        #endregion
        #endregion

        /// <summary>
        /// Returns true when asyncResult is non-null after the send; without a subscriber the field
        /// is left as it was.
        /// </summary>
        bool SendRequest(KernelInterfaces.Techno.UiRequestMessage[] requests, CallBackSendRequestFinishedDelegate del)
        {
            bool myResult = false;
            if (SendUIRequestHandler!=null)
                asyncResult = SendUIRequestHandler(this, requests, del);
            if (asyncResult!=null)
                myResult = true;
            return myResult;
        }

        /// <summary>
        /// Blocks through WaitUIResponseHandler on the stored handle and then clears it, so one
        /// asynchronous send yields its responses at most once.
        /// </summary>
        UiResponseMessage[] WaitResponseSync()
        {
            UiResponseMessage[] myResult = null;
            if (asyncResult != null)
            {
                if (WaitUIResponseHandler!=null)
                    myResult = WaitUIResponseHandler(this, asyncResult);
                asyncResult = null;
            }
            return myResult;
        }
        public event IWaitUIResponseHandler WaitUIResponseHandler;
        public bool SetPSProperty(string propertyName, object propertyValue)
        {
            
            bool psPropertyResult = false;
            KernelInterfaces.Techno.UiResponseMessage[] responses;
            // Asks the other side to set a named property for this panel and returns the Success
            // flag of the first response, or false when no responses come back.
            var request = new SetPSPropertyRqst(panelId) {PropertyName = propertyName, PropertyValue = propertyValue};
            KernelInterfaces.Techno.UiRequestMessage[] myRequests = { request };

            responses = SendRequestsSync(myRequests);

            if (responses != null)
                psPropertyResult = ((SetPSPropertyRsp) responses[0]).Success;
            return psPropertyResult;
        }
    }


    /// <summary>
    /// Concrete presenter for panels that need only the base behaviour; it adds no handling of its
    /// own.
    /// </summary>
    class HMIPresenterGeneric : HMIPresenter
    {
        public HMIPresenterGeneric(string panelId, PanelContainer panelContainer) : base(panelId, panelContainer)
        {   
        }

        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            // Delegates unchanged, so external messages are applied exactly as the base class
            // does.
            base.SetMessagesFromExternal(eventMessages);
        }

        /// <summary>
        /// Asynchronous completions are ignored, so responses from SendRequestAsync are dropped for
        /// this presenter.
        /// </summary>
        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }
    }
}
