using DeviceView.ControlPanel.BaseZone;
using GUILibraryInterfaces.BaseClassContainer;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace DeviceView.ControlPanel.ATVZones
{
    public class ATVForwardZonePresenter : ZoneBasePresenter
    {
        private readonly ATVForwardZone atvForwardZone;

        private const string ALLOWED_ZONE = nameof(ALLOWED_ZONE);
        private const string ENABLED_ZONE = nameof(ENABLED_ZONE);
        private const string UPDATE_ZONE_BUTTONS = nameof(UPDATE_ZONE_BUTTONS);
        private const string UPDATE_ZONE_STATE = nameof(UPDATE_ZONE_STATE);

        public ATVForwardZonePresenter(string panelId, ATVForwardZone atvForwardZone) : base(panelId, atvForwardZone)
        {
            this.atvForwardZone = atvForwardZone;
        }

        /// <summary>
        /// can over ride in child classes if the recieved message need to be preprocessed
        /// different from the AddEvent(UiEventMessage Message) of ZoneBasePresenter, 
        /// overridden in the child class of presenter which is defined manually. 
        /// </summary>
        /// <param name="eventMessages"></param>
        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            if (eventMessages != null && eventMessages.Length > 0)
            {
                for (int i = 0; i < eventMessages.Length; i++)
                {
                    if (eventMessages[i] is EventInfo eventInfo)
                    {
                        // message event info received from polling
                        SetEventInfoIdValue(eventInfo.InfoId, eventInfo.Value);
                    }

                }
            }
            base.SetMessagesFromExternal(eventMessages);
        }

        /// <summary>
        /// Processing the message from polling
        /// 
        /// invoke the corresponding method in forward zone by infoId
        /// </summary>
        /// <param name="infoId">type of message</param>
        /// <param name="value">message value</param>
        private void SetEventInfoIdValue(string infoId, object value)
        {
            if (infoId == ALLOWED_ZONE)
                atvForwardZone.SetAllowedZone((bool)value);
            else if (infoId == ENABLED_ZONE)
                atvForwardZone.SetEnabledZone((bool)value);
            else if (infoId == UPDATE_ZONE_BUTTONS)
                atvForwardZone.SetUpdateZoneButtons((bool)value);
            else if (infoId == UPDATE_ZONE_STATE)
                atvForwardZone.SetUpdateZoneState((bool)value);
        }
    }
}
