using GUILibraryInterfaces.UIPresenter;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace ScopeGUI.ScopeViewBase
{
    /// <summary>
    /// The HMI presenter of the scope panel: hands the events the scope's business presenter sends (EventInfo) on to the panel.
    /// </summary>
    public class ScopeHMIPresenter : HMIPresenter
    {
        private readonly ScopePanel panel;

        public ScopeHMIPresenter(string id, ScopePanel panel)
            : base(id, panel)
        {
            this.panel = panel;
        }

        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            base.SetMessagesFromExternal(eventMessages);
            foreach (UiEventMessage message in eventMessages)
            {
                EventInfo eventInfo = message as EventInfo;
                if (eventInfo != null)
                {
                    panel.ShowScopeEvent(eventInfo.InfoId, eventInfo.Value);
                }
            }
        }

        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }
    }
}
