namespace HMIDeviceLibrary.IdentifyPanel
{
    using GUILibraryInterfaces.BaseClassContainer;
    using GUILibraryInterfaces.UIPresenter;
    using KernelInterfaces.Techno;
    using UIMessagesLibrary.UISpecificMessages;

    /// <summary>
    /// The presenter of the identification panel: the device bitmap, product range bitmap and product range name
    /// its business presenter (IdentifyBusinessPresenter) sends as EventInfo messages are shown on the panel.
    /// </summary>
    public class IdentifyHMIPresenter : HMIPresenter
    {
        private readonly IdentifyInformationPanel panel;

        public IdentifyHMIPresenter(string panelId, PanelContainer panelContainer)
            : base(panelId, panelContainer)
        {
            this.panel = panelContainer as IdentifyInformationPanel;
        }

        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }

        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            foreach (UiEventMessage eventMessage in eventMessages)
            {
                EventInfo eventInfo = eventMessage as EventInfo;
                if (eventInfo != null)
                {
                    this.panel.SetInfo(eventInfo.InfoId, eventInfo.Value);
                }
            }

            base.SetMessagesFromExternal(eventMessages);
        }
    }
}
