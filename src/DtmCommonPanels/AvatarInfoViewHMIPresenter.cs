/*
 * Forwards HMI event messages from outside to the avatar info panel. Each batch goes to the base
 * presenter first. Then only the first message is read: if it is an HMIEventMessage, its HmiEvent
 * string is matched against fixed event names. For each match, the object[] Value is unpacked by
 * its expected length and passed to the matching panel method as strings or booleans. The panel
 * given at construction is used by both this class and the base presenter.
 */
using System;
using System.Collections.Generic;
using DtmCommonPanels.Common;
using UIMessagesLibrary;
using UIMessagesLibrary.UISpecificMessages;
using KernelInterfaces.Techno;

namespace DtmCommonPanels
{
    public class AvatarInfoViewHMIPresenter:DtmCommonPresenter
    {
        /// <summary>
        /// Holds the panel under its own type, so its methods can be called without casting the
        /// container held by the base class.
        /// </summary>
        AvatarInfoViewPanel _hmiPanel;

        public AvatarInfoViewHMIPresenter(string panelId, AvatarInfoViewPanel panelContainer)
            : base(panelId, panelContainer)
        {
            // Same object that was passed to the base constructor, so both layers act on one
            // panel.
            this._hmiPanel = panelContainer;
        }

        protected override void NotifyAsyncRequestFinish(UiResponseMessage[] responseMessages)
        {
        }

        public override void SetMessagesFromExternal(KernelInterfaces.Techno.UiEventMessage[] eventMessages)
        {
            // The base presenter handles the whole batch before any panel update below.
            base.SetMessagesFromExternal(eventMessages);

            if (eventMessages != null && eventMessages.Length > 0)
            {
                // Only the first element is checked. Anything that is not an HMIEventMessage gives
                // null, and every branch below is then skipped.
                HMIEventMessage tmpRatingMessage = eventMessages[0] as HMIEventMessage;

                if (tmpRatingMessage != null && tmpRatingMessage.HmiEvent == "MOTOR_RATING_UNIT")
                {
                    // Value must be an object[] of exactly the expected length. Any other shape
                    // makes the branch do nothing, with no error.
                    object[] recivedValue = tmpRatingMessage.Value as object[];
                    if (recivedValue != null && recivedValue.Length == 1)
                    {
                        if (recivedValue[0].ToString() == "kW")
                        {
                            _hmiPanel.MotorRatingUnitKw = false;
                        }
                        else
                        {
                            _hmiPanel.MotorRatingUnitKw = true;
                        }
                    }
                }
                if (tmpRatingMessage != null && tmpRatingMessage.HmiEvent == "UPDATE_REFERENCE")
                {
                    object[] recivedValue = tmpRatingMessage.Value as object[];
                    if (recivedValue != null && recivedValue.Length == 1)
                    {
                        // ToString is called on the element itself, so a null element throws
                        // NullReferenceException.
                        _hmiPanel.UpdateReference(recivedValue[0].ToString());

                    }
                }
                if (tmpRatingMessage != null && tmpRatingMessage.HmiEvent == "UPDATE_POSITION")
                {
                    object[] recivedValue = tmpRatingMessage.Value as object[];
                    if (recivedValue != null && recivedValue.Length == 2)
                    {
                        // The two elements are passed in order as two strings, each through
                        // ToString.
                        _hmiPanel.UpdatePosition(recivedValue[0].ToString(), recivedValue[1].ToString());
                    }
                }
                if (tmpRatingMessage != null && tmpRatingMessage.HmiEvent == "UPDATE_DEVICE_IMAGE")
                {
                    object[] recivedValue = tmpRatingMessage.Value as object[];
                    if (recivedValue != null && recivedValue.Length == 2)
                    {
                        _hmiPanel.UpdateDeviceImage(recivedValue[0].ToString(), recivedValue[1].ToString());
                    }
                }

                //Avatar Second Panel

                if (tmpRatingMessage != null && tmpRatingMessage.HmiEvent == "UPDATE_SYSTEM_REFERENCE")
                {
                    object[] recivedValue = tmpRatingMessage.Value as object[];
                    if (recivedValue != null && recivedValue.Length == 1)
                    {
                        int refIndex = Int32.Parse(recivedValue[0].ToString());

                    }

                }

                if (tmpRatingMessage != null && tmpRatingMessage.HmiEvent == "UPDATE_CHARCTERISTIC")
                {
                    object[] recivedValue = tmpRatingMessage.Value as object[];
                    if (recivedValue != null && recivedValue.Length == 1)
                    {
                        // This unboxing cast works only on a boxed bool. Any other element type
                        // throws InvalidCastException.
                        _hmiPanel.Updatecharacteristics((Boolean)recivedValue[0]);

                    }

                }

                if (tmpRatingMessage != null && tmpRatingMessage.HmiEvent == "UPDATE_SIM")
                {
                    object[] recivedValue = tmpRatingMessage.Value as object[];
                    if (recivedValue != null && recivedValue.Length == 1)
                    {
                        _hmiPanel.UpdateSIMModule((Boolean)recivedValue[0]);

                    }

                }
                if (tmpRatingMessage != null && tmpRatingMessage.HmiEvent == "UPDATE_OPTIONAL_DEVICE")
                {
                    object[] recivedValue = tmpRatingMessage.Value as object[];
                    // The second element may be a single string or a List<String>. When it is a
                    // string, this cast throws for a non-bool flag.
                    if (recivedValue != null && recivedValue.Length == 2 && recivedValue[1] is String)
                    {
                        _hmiPanel.UpdateOptionalDevice((Boolean)recivedValue[0], recivedValue[1] as String);
                    }
                    else if (recivedValue != null && recivedValue.Length == 2 && recivedValue[1] is List<String>)
                    {
                        // The single flag goes with every list item. For example, [true,
                        // ["A","B"]] calls UpdateOptionalDevice(true,"A") and then (true,"B"). An
                        // empty list makes no calls.
                        foreach (string item in recivedValue[1] as List<String>)
                        {
                            _hmiPanel.UpdateOptionalDevice((Boolean)recivedValue[0], item);

                        }
                    }
                }
            }
        }
    }
}
