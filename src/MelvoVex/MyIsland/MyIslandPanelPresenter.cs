/*
 * Forwards external HMI events to a MyIslandPanel. After the base presenter handles the messages,
 * only the first message is inspected, and its HmiEvent string selects which panel method receives
 * the unpacked Value. Messages with unrecognised event names, or values of the wrong shape, are
 * passed over without any call to the panel.
 */
using System;
using System.Collections.Generic;
using MelvoVex.MyIsland;
using DtmCommonPanels.Common;
using UIMessagesLibrary.UISpecificMessages;

namespace MelvoVex.MyIsland
{
    public class MyIslandPanelPresenter : DtmCommonPanels.DtmCommonPresenter
    {
        /// <summary>
        /// This is the same object passed to the base constructor, kept with its concrete type so
        /// panel-specific update methods can be called.
        /// </summary>
        private readonly MyIslandPanel panel;

        public MyIslandPanelPresenter(string panelId, MyIslandPanel panelContainer) : base(panelId, panelContainer)
        {
            panel = panelContainer;
        }

        protected override void NotifyAsyncRequestFinish(KernelInterfaces.Techno.UiResponseMessage[] responseMessages)
        {
        }

        public override void SetMessagesFromExternal(KernelInterfaces.Techno.UiEventMessage[] eventMessages)
        {
            base.SetMessagesFromExternal(eventMessages);
            // Null or empty arrays stop after base handling; later messages in the array are not
            // examined here.
            if (eventMessages != null && eventMessages.Length != 0)
            {
                if (eventMessages[0] is HMIEventMessage hmiEvent && "REGISTER_AVATAR".Equals(hmiEvent.HmiEvent))
                {
                    // Value must be a one-element object array. An element of another type reaches
                    // the panel as null because of the as cast.
                    if (hmiEvent.Value is object[] params1 && params1.Length == 1)
                    {
                        panel.UpdateRegisterClient(params1[0] as List<DtmCommonShared.BillOfMaterial>);
                    }
                }
                else if (eventMessages[0] is HMIEventMessage hmiEvent1 && "UNREGISTER_AVATAR".Equals(hmiEvent1.HmiEvent))
                {
                    if (hmiEvent1.Value is object[] params1 && params1.Length == 1)
                    {
                        panel.UpdateUnregisterClient(params1[0] as string);
                    }
                }
                else if (eventMessages[0] is HMIEventMessage hmiEvent2 && "UPDTE_BOM".Equals(hmiEvent2.HmiEvent))
                {
                    // This event carries the BillOfMaterial directly in Value rather than wrapped
                    // in an array.
                    if (hmiEvent2.Value is DtmCommonShared.BillOfMaterial enclosureBOM1)
                    {
                        panel.UpdateBillOfMaterial(enclosureBOM1);
                    }
                }
                else if (eventMessages[0] is HMIEventMessage hmiEvent3 && "MOTOR_RATING_UNIT".Equals(hmiEvent3.HmiEvent))
                {
                    if (hmiEvent3.Value is object[] params1 && params1.Length == 1)
                    {
                        if (params1[0].ToString() == "kW")
                        {
                            panel.MotorRatingUnitKw = false;
                        }
                        else
                        {
                            panel.MotorRatingUnitKw = true;
                        }
                    }
                }
            }
        }
    }
}
