namespace HMIDeviceLibrary.DeviceView
{
    using System.Linq;
    using System.Windows.Forms;

    using GUILibraryInterfaces.UIPresenter;

    using KernelInterfaces.Techno;



    using UIMessagesLibrary.UISpecificMessages;

    using GUILibraryInterfaces.BaseClassContainer;

    /// <summary>
    /// Presenter for the DeviceViewPanel
    /// </summary>
    public class DeviceViewHMIPresenter : HMIPresenter
    {
        #region Private members

        /// <summary>
        /// The hmi panel to present.
        /// </summary>
        private readonly DeviceViewPanel _hmiPanel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceViewHMIPresenter"/> class.
        /// </summary>
        /// <param name="panel">
        /// The view to present.
        /// </param>
        public DeviceViewHMIPresenter(DeviceViewPanel panel)
            : base(panel.PanelId, panel)
        {
            this._hmiPanel = panel;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Is Topology completely read
        /// </summary>
        /// <returns> true if topology is complete</returns>
        public bool IsTopologyInitialized()
        {
            bool isInitialized = false;
            UiResponseMessage[] responses =
                this.SendRequestsSync(
                    new UiRequestMessage[]
                        {
                            new GetTopologyInitializationStateRequest(this._hmiPanel.PanelId)
                        });
            if (responses != null && responses.Length > 0)
            {
                isInitialized = ((GetTopologyInitializationStateResponse)responses[0]).IsInitialized;
            }

            return isInitialized;
        }

        /// <summary>
        /// Allow to show a specific function in the Treeview
        /// </summary>
        /// <param name="functionID">The functionID to show in the Treeview</param>
        /// <returns>True if the functionID is present</returns>
        public bool ShowFunction(string functionID)
        {
            UIMessagesLibrary.UISpecificMessages.SetInfoRqst setInfoRqst =
                new UIMessagesLibrary.UISpecificMessages.SetInfoRqst(this.panelId) { InfoId = "ShowFunction", Value = functionID };
            UiResponseMessage[] uiMessages = base.SendRequestsSync(new UiRequestMessage[] { setInfoRqst });

            if (uiMessages != null && uiMessages.Length > 0)
            {
                UIMessagesLibrary.UISpecificMessages.SetInfoRsp setInfoRsp = uiMessages[0] as UIMessagesLibrary.UISpecificMessages.SetInfoRsp;
                if (setInfoRsp != null) return setInfoRsp.Success;
            }

            return false;
        }

        /// <summary>
        /// Allow to change the visibility of the view
        /// </summary>
        /// <param name="value">The new visibility</param>
        /// <returns>True if the visibility is changed</returns>
        public bool ChangeVisibility(bool value)
        {
            SetInfoRqst setInfoRqst = new SetInfoRqst(this.panelId) { InfoId = "ChangeVisibility", Value = value };
            UiResponseMessage[] uiMessages = base.SendRequestsSync(new UiRequestMessage[] { setInfoRqst });

            if (uiMessages != null && uiMessages.Length > 0)
            {
                SetInfoRsp setInfoRsp = uiMessages[0] as SetInfoRsp;
                if (setInfoRsp != null) return setInfoRsp.Success;
            }

            return false;

        }

        /// <summary>
        /// Asks the presenter to enable the tab pages by the DTM's state
        /// </summary>
        public void UpdateTabControlStatus()
        {
            base.SendRequestsSync(new UiRequestMessage[] { new SetInfoRqst(this.panelId) { InfoId = "UpdateTabControlStatus" } });
        }

        /// <summary>
        /// Allow to hide a specific function in the Treeview
        /// </summary>
        /// <param name="functionID">The functionID to hide in the Treeview</param>
        /// <returns>True if the functionID is hide</returns>
        public bool HideFunction(string functionID)
        {
            UIMessagesLibrary.UISpecificMessages.SetInfoRqst setInfoRqst =
                new UIMessagesLibrary.UISpecificMessages.SetInfoRqst(this.panelId) { InfoId = "HideFunction", Value = functionID };
            UiResponseMessage[] uiMessages = base.SendRequestsSync(new UiRequestMessage[] { setInfoRqst });

            if (uiMessages != null && uiMessages.Length > 0)
            {
                UIMessagesLibrary.UISpecificMessages.SetInfoRsp setInfoRsp = uiMessages[0] as UIMessagesLibrary.UISpecificMessages.SetInfoRsp;
                if (setInfoRsp != null) return setInfoRsp.Success;
            }

            return false;
        }

        /// <summary>
        /// This method is used to receive the message from the external process.
        /// </summary>
        /// <param name="eventMessages">the messagesEvent sent</param>
        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            if (eventMessages != null && eventMessages.Length > 0)
            {
                HMIEventMessage hmiEventMessage = (HMIEventMessage)eventMessages[0];
                if (hmiEventMessage.HmiEvent == "CommandPanelChecked")
                {
                    bool isChecked = false;
                    bool.TryParse(hmiEventMessage.Value.ToString(), out isChecked);
                    this._hmiPanel.SetCommandPanelCheckedState(isChecked);
                }
                else if (hmiEventMessage.HmiEvent == "CommandPanelHidden")
                {
                    bool isHidden = false;
                    bool.TryParse(hmiEventMessage.Value.ToString(), out isHidden);
                    this._hmiPanel.SetCommandPanelHiddenState(isHidden);
                }
                else if (hmiEventMessage.HmiEvent == "ActionAreaVisibilityStatus")
                {
                    bool isVisible = false;
                    bool.TryParse(hmiEventMessage.Value.ToString(), out isVisible);
                    this._hmiPanel.UpdateActionAreaVisibilityState(isVisible);
                }
                else if (hmiEventMessage.HmiEvent == "CloseApplication")
                {
                    this._hmiPanel.CloseHMI();
                }

                base.SetMessagesFromExternal(eventMessages);
            }

        }

        /// <summary>
        /// This method could be overridden by the inheritor.
        /// It notifies the inheritor of the responses to the asynchronous messages
        /// it has previously sent with <see cref="GUILibraryInterfaces.UIPresenter.HMIPresenter.SendRequestsAsync"/>.
        /// </summary>
        /// <param name="responseMessages">
        /// The responses.
        /// Not null.
        /// </param>
        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }
        #endregion
    }
}
