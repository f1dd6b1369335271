namespace HMIDeviceLibrary.SynchronizationStatus
{
    using GUILibraryInterfaces.BaseClassContainer;
    using GUILibraryInterfaces.UIPresenter;
    using KernelInterfaces.Techno;
    using UIMessagesLibrary.UISpecificMessages;

    /// <summary>
    /// The presenter of the synchronization status bar: the synchronization state (with its label and tooltip) and
    /// the right area bitmap path its business presenter (SynchronizationStatusBusinessPresenter) sends as EventInfo
    /// messages are shown on the panel.
    /// </summary>
    public class SynchronizationStatusHMIPresenter : HMIPresenter
    {
        private readonly SynchronizationStatusPanel panel;

        public SynchronizationStatusHMIPresenter(string panelId, PanelContainer panelContainer)
            : base(panelId, panelContainer)
        {
            this.panel = panelContainer as SynchronizationStatusPanel;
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
                switch (eventInfo.InfoId)
                {
                    case "OnSynchronizationChanged":
                        this.panel.OnSynchronizationChanged(eventInfo.Value as object[]);
                        break;
                    case "OnRightAreaBitmapPathChanged":
                        this.panel.OnRightAreaBitmapPathChanged(eventInfo.Value as string);
                        break;
                }
            }

            base.SetMessagesFromExternal(eventMessages);
        }
    }
}
