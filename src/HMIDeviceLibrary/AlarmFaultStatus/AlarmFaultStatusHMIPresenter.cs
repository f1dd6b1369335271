namespace HMIDeviceLibrary.AlarmFaultStatus
{
    using GUILibraryInterfaces.BaseClassContainer;
    using GUILibraryInterfaces.UIPresenter;
    using KernelInterfaces.Techno;
    using UIMessagesLibrary.UISpecificMessages;

    /// <summary>
    /// The presenter of the alarm and fault status panel: asks its business presenter (AlarmFaultStatusBusinessPresenter)
    /// for the last fault and alarm and the synchronization state, and shows on the panel the changes it sends as
    /// EventInfo messages.
    /// </summary>
    public class AlarmFaultStatusHMIPresenter : HMIPresenter
    {
        private readonly AlarmFaultStatusPanel panel;

        public AlarmFaultStatusHMIPresenter(string panelId, PanelContainer panelContainer)
            : base(panelId, panelContainer)
        {
            this.panel = panelContainer as AlarmFaultStatusPanel;
        }

        /// <summary>
        /// The values the business presenter answers for the info (AlarmFaultInfo or SyncStatus).
        /// </summary>
        internal object[] GetAlarmFaultInfo(string infoId)
        {
            UiResponseMessage[] responseMessages = this.SendRequestsSync(new GetInfoRqst(this.panelId) { InfoId = infoId });
            return responseMessages != null && responseMessages.Length > 0 && responseMessages[0] is GetInfoRsp
                ? ((GetInfoRsp)responseMessages[0]).Value as object[]
                : null;
        }

        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }

        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            foreach (UiEventMessage eventMessage in eventMessages)
            {
                EventInfo eventInfo = eventMessage as EventInfo;
                if (eventInfo == null)
                {
                    continue;
                }
                if (eventInfo.InfoId == "OnSynchronizationChanged")
                {
                    this.panel.OnSynchronizationChanged(eventInfo.Value as string);
                }
                else
                {
                    this.panel.SetFault(eventInfo.InfoId, eventInfo.Value as string);
                }
            }

            base.SetMessagesFromExternal(eventMessages);
        }
    }
}
