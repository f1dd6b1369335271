using System;
using CommonFmkHmiLib.TreeViewScreenPanel;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace HMIDeviceLibrary.ParameterList
{
    /// <summary>
    /// The HMI presenter of the parameters list: the tree-view screen presenter, which also tells the panel the
    /// synchronization state of the device (the business presenter answers the "SynchronizedAttribute" info with
    /// the Synchronized attribute of the environment model, NO or YES, and sends the "Synchronized" info when it changes).
    /// </summary>
    public class ParameterListHMIPresenter : TreeViewScreenHMIPresenter
    {
        private const string _SYNCHRONIZED_ATTRIBUTE_INFO = "SynchronizedAttribute";
        private const string _SYNCHRONIZED_INFO = "Synchronized";
        private const string _SYNCHRONIZED_VALUE = "YES";

        private readonly ParametersListPanel _parametersListPanel;
        private bool _synchronizedValueSubscribed = false;

        public ParameterListHMIPresenter(ParametersListPanel panel)
            : base(panel)
        {
            _parametersListPanel = panel;
        }

        /// <summary>
        /// From now on the panel follows the synchronization state: it gets the current one now and each change after.
        /// </summary>
        public void SubscribeForSynchronizedValueChange()
        {
            _synchronizedValueSubscribed = true;

            GetInfoRqst requestMessage = new GetInfoRqst(panelId) { InfoId = _SYNCHRONIZED_ATTRIBUTE_INFO };
            UiResponseMessage[] responseMessages = SendRequestsSync(new UiRequestMessage[] { requestMessage });
            if (responseMessages != null && responseMessages.Length > 0 && responseMessages[0] is GetInfoRsp)
            {
                object value = ((GetInfoRsp)responseMessages[0]).Value;
                _parametersListPanel.OnSynchronizedStateChanged(value != null && _SYNCHRONIZED_VALUE.Equals(value.ToString()));
            }
        }

        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            base.SetMessagesFromExternal(eventMessages);

            if (_synchronizedValueSubscribed && eventMessages != null)
            {
                foreach (UiEventMessage eventMessage in eventMessages)
                {
                    EventInfo eventInfo = eventMessage as EventInfo;
                    if (eventInfo != null && _SYNCHRONIZED_INFO.Equals(eventInfo.InfoId) && eventInfo.Value is bool)
                    {
                        _parametersListPanel.OnSynchronizedStateChanged((bool)eventInfo.Value);
                    }
                }
            }
        }
    }
}
