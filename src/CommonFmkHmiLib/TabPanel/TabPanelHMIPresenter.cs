/*
 * Routes HMI event messages to a tab panel and sends tab-related requests to other presenters.
 * Incoming messages are matched by their HmiEvent string and passed on, with their Value cast to
 * the matching attribute type, to methods of the TabPanel taken at construction. Outgoing work
 * goes through the base class: action requests and tab activation wait for a synchronous reply and
 * read only its first response, while property application is sent asynchronously and its reply is
 * not used.
 */
using System;
using System.Collections.Generic;
using CommonFmkMessages;
using GUILibraryInterfaces.BaseClassContainer;
using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace CommonFmkHmiLib.TabPanel
{
    public class TabPanelHMIPresenter : HMIPresenter
    {
        #region Member variables
        /// <summary>
        /// Set once in the constructor; it is null when the container passed in is not a TabPanel,
        /// and then every incoming tab event is skipped.
        /// </summary>
        private readonly TabPanel _tabPanel;
        #endregion Member variables
        #region Construtors
        public TabPanelHMIPresenter(String panelId, PanelContainer panel)
            : base(panelId, panel)
        {
            // The as cast gives null instead of throwing for other container types, so a
            // mismatched panel fails quietly rather than at construction.
            _tabPanel = panel as TabPanel;
        }
        #endregion Construtors
        #region Private methods

        /// <summary>
        /// Replies to asynchronous requests, such as the one ApplyProperties sends, are dropped
        /// here.
        /// </summary>
        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }

        #endregion Private methods
        #region Virtual functions

        // <summary>
        // Handles messages from external Presenters
        // </summary>
        // <param name="eventMessages">Messages from external Presenters</param>
        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            if (eventMessages != null && eventMessages.Length > 0)
            {
                foreach (var abstractMsg in eventMessages)
                {
                    // Messages that are not HMIEventMessage instances are skipped without notice.
                    var msg = abstractMsg as HMIEventMessage;
                    if (msg != null)
                    {
                        // Event names not listed below fall through the switch and are ignored.
                        switch (msg.HmiEvent)
                        {
                            case "AddTabPage":
                                // continue goes straight to the next message, which here has the
                                // same effect as break because nothing follows the switch in the
                                // loop.
                                if(_tabPanel == null) continue;
                                // If Value holds another type, the as cast passes null on to the
                                // panel rather than skipping the call.
                                _tabPanel.AddTabPage(msg.Value as List<AddTabPageAttribute>);
                                break;

                            case "PROPERTY_OWNER_ID":
                                if (_tabPanel == null) continue;
                                // Unlike the other cases, the event name itself is passed on as
                                // the property name.
                                _tabPanel.SetProperty(msg.HmiEvent, msg.Value);
                                break;

                            case "RemoveTabPageOwner":
                                if (_tabPanel == null) continue;
                                _tabPanel.RemoveTabPageOwner(msg.Value as string);
                                break;

                            case "RemoveTabPage":
                                if (_tabPanel == null) continue;
                                _tabPanel.RemoveTabPage(msg.Value as RemoveTabPageAttribute);
                                break;

                            case "EnableTabPage":
                                if (_tabPanel == null) continue;
                                _tabPanel.EnableTabPage(msg.Value as EnableTabPageAttribute);
                                break;

                            case "ChangeVisibilityOfTabPage":
                                if (_tabPanel == null) continue;
                                _tabPanel.ChangeVisibilityOfTabPage(msg.Value as TabPageVisibilityChangeAttribute);
                                break;

                            case "ShowTabPage":
                                if (_tabPanel == null) continue;
                                _tabPanel.ShowTabPage(msg.Value as ShowTabPageAttribute);
                                break;

                            case "ActivateTabPage":
                                if (_tabPanel == null) continue;
                                _tabPanel.ActivateTabPage(msg.Value as ActivateTabPageAttribute);
                                break;

                            case "RemovingInProgress":
                                if (_tabPanel == null) continue;
                                // Convert.ToBoolean turns a null Value into false and accepts
                                // bools, numbers and strings such as "True"; a string it cannot
                                // parse throws FormatException.
                                _tabPanel.SetRemoveInProgressFlag(Convert.ToBoolean(msg.Value));
                                break;

                            case "SetDefaultActivatedTabPageId":
                                if (_tabPanel != null)
                                {
                                    _tabPanel.SetDefaultActivatedTabPageData(msg.Value as List<string>);
                                }
                                break;
                        }
                    }
                }
            }
        }

        #endregion Virtual functions
        #region Public methods

        // <summary>
        // Send a request to other Presenters
        // </summary>
        // <param name="actionId">Id of the action to perform</param>
        // <param name="arguments">Arguments for this action</param>
        public virtual Object SendPerformActionRequest(string actionId, Object arguments)
        {
            // A null or empty action id sends nothing and returns null.
            if (!String.IsNullOrEmpty(actionId))
            {
                var rqstMessage = new PerformActionRqst(panelId)
                {
                    ActionId = actionId,
                    Arguments = arguments,
                };

                var responseMessages = SendRequestsSync(rqstMessage);

                if (responseMessages != null && responseMessages.Length > 0)
                {
                    PerformActionRspExt rspMessage;

                    // Only the first response is read; if it is not a PerformActionRspExt the
                    // method returns null, just as with no response, so callers cannot tell that
                    // apart from a null Result.
                    if ((rspMessage = responseMessages[0] as PerformActionRspExt) != null)
                    {
                        return rspMessage.Result;
                    }
                }
            }

            return null;
        }

        public void ApplyProperties(string InfoID)
        {
            // The caller's string becomes the InfoId with no Value set.
            var setRequest = new SetInfoRqst(panelId)
            {
                InfoId = InfoID
            };
            SendRequestAsync(setRequest);
        }

        public bool ChangeActiveTab(string tabDescritorID)
        {
            // A fixed InfoId marks the request as a tab change, and the descriptor id travels as
            // its Value.
            var setRequest = new SetInfoRqst(panelId)
            {
                InfoId = "ChangeActiveTabID",
                Value = tabDescritorID
            };
            var result = SendRequestsSync(setRequest);
            if (result != null && result.Length > 0)
            {
                var response = result[0] as SetInfoRsp;
                if (response != null)
                {
                    return response.Success;
                }
            }
            // False covers no response and a first response of another type, as well as a reply
            // whose Success is false.
            return false;
        }
        #endregion Public methods
    }
}
