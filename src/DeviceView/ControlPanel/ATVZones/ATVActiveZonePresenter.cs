/*
 * Presenter for the activate zone. It routes the InfoId of each EventInfo in an incoming batch to
 * the matching method on the zone, and those methods marshal onto the UI thread. Messages of other
 * types are skipped here, and the whole batch is always passed on to the base class afterwards.
 */
using System;
using DeviceView.ControlPanel.BaseZone;
using KernelInterfaces.Techno;
using UIMessagesLibrary;
using UIMessagesLibrary.UISpecificMessages;

namespace DeviceView.ControlPanel.ATVZones
{
    public class ATVActiveZonePresenter:ZoneBasePresenter
    {
        /// <summary>
        /// The same zone given to the base constructor, kept as its own type so the zone-specific
        /// setters can be called.
        /// </summary>
        private readonly ATVActivateZone atvActivateZone;
        private const string ALLOWED_ZONE = "ALLOWED_ZONE";
        private const string UPDATE_ZONE_BUTTONS = "UPDATE_ZONE_BUTTONS";
        private const string SERVICE_BACKGROUND_RUN = "SERVICE_BACKGROUND_RUN";
        private const string INITIALIZE = "INITIALIZE";
        private const string ENABLED_ZONE = "ENABLED_ZONE";
        
        public ATVActiveZonePresenter(string panelId, ATVActivateZone atvActivateZone) : base(panelId, atvActivateZone)
        {
            this.atvActivateZone = atvActivateZone;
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
        /// Unknown ids are ignored. The value is cast directly to bool for ALLOWED_ZONE,
        /// UPDATE_ZONE_BUTTONS and ENABLED_ZONE, so a non-boolean value throws there; INITIALIZE
        /// does not use the value.
        /// </summary>
        private void SetEventInfoIdValue(String infoId, object value)
        {
            if (infoId == ALLOWED_ZONE)
            {
                atvActivateZone.SetAllowedZone((bool)value);
            }
            else if (infoId == UPDATE_ZONE_BUTTONS)
            {
                atvActivateZone.SetUpdateZoneButtons((bool)value);
            }
            else if(infoId == INITIALIZE)
            {
                atvActivateZone.Initialize();
            }
            else if (infoId == ENABLED_ZONE)
            {
                atvActivateZone.SetEnabledZone((bool)value);
            }
        }

    }
}
