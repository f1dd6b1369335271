/*
 * Routes polled device values to the ATV current-value view: SetMessagesFromExternal picks out
 * EventInfo messages, SetEventInfoIdValue matches each InfoId against the three constants and
 * calls the matching zone setter, then the whole array still goes to the base presenter.
 */
using DeviceView.ControlPanel.BaseZone;
using GUILibraryInterfaces.BaseClassContainer;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;

namespace DeviceView.ControlPanel.ATVZones
{
    public class ATVCurrentValueZonePresenter : ZoneBasePresenter
    {
        /// <summary>
        /// Matching is exact and case-sensitive, so these must equal the InfoId strings character
        /// for character.
        /// </summary>
        private const string UPDATE_FORWARD_STATE = "ForwardStateChnage";
        private const string UPDATE_FREQUENCY_VALUE = "FrequencyValueChange";
        private const string UPDATE_MOTOR_SPEED_VALUE = "MotorSpeedValueChange";

        private readonly ATVCurrentValueZone atvCurrentValueZone;

        public ATVCurrentValueZonePresenter(string panelId, PanelContainer panelContainer) : base(panelId, panelContainer)
        {
            // The setters below use this field; a container of any other type leaves it null.
            atvCurrentValueZone = panelContainer as ATVCurrentValueZone;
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
            // Runs even for null or empty arrays, and also receives messages already handled here.
            base.SetMessagesFromExternal(eventMessages);
        }

        private void SetEventInfoIdValue(string infoId, object value)
        {
            if (!string.IsNullOrEmpty(infoId) && value != null)
            {
                switch (infoId)
                {
                    case UPDATE_FORWARD_STATE:
                        // The value must be a boxed bool, or the cast throws.
                        atvCurrentValueZone.SetForwardState((bool)value);
                        break;
                    case UPDATE_FREQUENCY_VALUE:
                        // "50" sets 50, but "40000" exceeds short's range, so parsing fails and
                        // the view keeps its old value.
                        if (short.TryParse((string)value, out short frequency))
                            atvCurrentValueZone.SetFrequencyValue(frequency);
                        break;
                    case UPDATE_MOTOR_SPEED_VALUE:
                        // Unsigned, so "-5" is dropped while "1450" sets 1450.
                        if (ushort.TryParse((string)value, out ushort motorSpeed))
                            atvCurrentValueZone.SetSpeedValue(motorSpeed);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
