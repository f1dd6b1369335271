using DeviceView.ControlPanel.BaseZone;
using GUILibraryInterfaces.BaseClassContainer;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace DeviceView.ControlPanel.ATVZones
{
    public class ATVDeviceVisualLocalizationZonePresenter : ZoneBasePresenter
    {
        private const string IS_CONNECTED_VALUE_CHANGE = "IsConnectedValueChange";

        private readonly ATVDeviceVisualLocalizationZone atvDeviceVisualLocalizationZone;

        public ATVDeviceVisualLocalizationZonePresenter(string panelId, PanelContainer panelContainer) : base(panelId, panelContainer)
        {
            atvDeviceVisualLocalizationZone = panelContainer as ATVDeviceVisualLocalizationZone;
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

        private void SetEventInfoIdValue(string infoId, object value)
        {
            if (infoId != null)
            {
                switch (infoId)
                {
                    case IS_CONNECTED_VALUE_CHANGE:
                        atvDeviceVisualLocalizationZone.SetConnectedStatus((bool)value);
                        break;

                    default:
                        break;
                }
            }
        }

    }
}
