/*
 * Presenter for the autotune zone. It routes each EventInfo in an incoming batch to the zone by
 * InfoId, then hands the whole batch to the base class. Both the fault change and the
 * motor-running change call ChangeZoneState, so the latest of those two messages sets the buttons,
 * and a true value disables them.
 */
using System;
using DeviceView.ControlPanel.BaseZone;
using KernelInterfaces.Techno;
using UIMessagesLibrary;
using UIMessagesLibrary.UISpecificMessages;

namespace DeviceView.ControlPanel.ATVZones
{
    public class ATVAutotuneZonePresenter : ZoneBasePresenter
    {
        public readonly ATVAutotuneZone atvAutotuneZone;
        private const string UPDATE_ZONE_BUTTONS = "UPDATE_ZONE_BUTTONS";
        /// <summary>
        /// The key matched is the string IN_FAULT_VALUE_CHANGE, which differs from the constant's
        /// name.
        /// </summary>
        private const string IN_FAULT_STATUS_CHANGE = "IN_FAULT_VALUE_CHANGE";
        private const string AUTO_TUNE_ALLOWED_VALUE_CHANGE = "AUTO_TUNE_ALLOWED_VALUE_CHANGE";
        private const string MOTOR_RUNNING_STATUS_CHANGE = "MOTOR_RUNNING_STATUS_CHANGE";

        public ATVAutotuneZonePresenter(string panelId, ATVAutotuneZone atvAutotuneZone)
            : base(panelId, atvAutotuneZone)
        {
            this.atvAutotuneZone = atvAutotuneZone;
        }

        public override void SetMessagesFromExternal(UiEventMessage[] eventMessages)
        {
            // A null or empty array skips the loop but still reaches the base call.
            if (eventMessages != null && eventMessages.Length > 0)
            {
                for (int i = 0; i < eventMessages.Length; i++)
                {
                    if (eventMessages[i] is EventInfo == false)
                        continue;

                    EventInfo eventInfo = eventMessages[i] as EventInfo;
                    SetEventInfoIdValue(eventInfo.InfoId, eventInfo.Value);
                }
            }
            base.SetMessagesFromExternal(eventMessages);
        }

        /// <summary>
        /// Unknown ids are ignored, and every handled value is cast directly to bool, so a
        /// non-boolean value throws.
        /// </summary>
        private void SetEventInfoIdValue(String infoId, object value)
        {
            if (infoId == UPDATE_ZONE_BUTTONS)
            {
                atvAutotuneZone.SetUpdateZoneButtons((bool)value);
            }
            else if (infoId == IN_FAULT_STATUS_CHANGE)
            {
                atvAutotuneZone.ChangeZoneState((bool)value);
            }
            else if (infoId == AUTO_TUNE_ALLOWED_VALUE_CHANGE)
            {
                atvAutotuneZone.SetAutotuneAllowedStatus((bool)value);
            }
            else if (infoId == MOTOR_RUNNING_STATUS_CHANGE)
            {
                atvAutotuneZone.ChangeZoneState((bool)value);
            }
        }
    }
}
