/*
 * Extends L011AvatarStatusPresenter so the HMI also follows the D527 configuration value and a
 * safe-stop status attribute, which safeStatusParameterMapping picks by that value. Initialize
 * hooks D527 up. Each D527 change swaps the subscribed safe-stop attribute when the mapping points
 * to a different one. A synchronization reading SynchronizedYes pushes both values again, and
 * UnlinkDeviceParameters detaches the handlers before the base unlinks.
 */
using System;
using System.Collections.Generic;
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using UIMessagesLibrary.UISpecificMessages;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations.Attributes;

namespace DtmCommonPresenter.Diagnostics
{
    public class L012AvatarStatusPresenter : L011AvatarStatusPresenter
    {
        /// <summary>
        /// d527Attr is the watched D527 value; safeStopStsAttribute is whichever mapped attribute
        /// currently carries OnSafeStopStatus_ValueChanged, and stays null while no mapping
        /// matched.
        /// </summary>
        private IAttribute d527Attr, safeStopStsAttribute;

        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            // InitializeSafeStopStatus runs before UpdateSafeGroupParameters, which reads
            // safeStatusParameterMapping. Without a device model nothing is subscribed, but the
            // base result is still returned.
            bool result = base.Initialize(controlsInfo);
            InitializeSafeStopStatus();
            if (avatarDeviceModel != null)
            {
                UpdateSafeGroupParameters();
            }
            return result;
        }

        protected override void UnlinkDeviceParameters()
        {
            if (d527Attr != null)
            {
                d527Attr.ValueChanged -= OnSafeGroup_ValueChanged;
            }

            if (safeStopStsAttribute != null)
            {
                safeStopStsAttribute.ValueChanged -= OnSafeStopStatus_ValueChanged;
            }

            base.UnlinkDeviceParameters();
        }

        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            base.SynchronizedAttributeValueChanged(sender, attribute);
            // Only a SynchronizedYes value triggers the resend; calling the handlers directly
            // pushes the current values without waiting for a change.
            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                if (d527Attr != null)
                {
                    OnSafeGroup_ValueChanged(this, d527Attr);
                }
                if (safeStopStsAttribute != null)
                {
                    OnSafeStopStatus_ValueChanged(this, safeStopStsAttribute);
                }
            }
        }

        private void UpdateSafeGroupParameters()
        {
            //Listen for changes on the safe group and send update to HMI
            d527Attr = avatarDeviceModel.GetChild($"CFG#CONFIGURATION|PRM#D527|ATB#Value") as IAttribute;
            if (d527Attr != null)
            {
                d527Attr.ValueChanged += OnSafeGroup_ValueChanged;
                string safeGroup = d527Attr.AsString();
                SendInfoToHmi("D527", safeGroup);
                // A D527 value with no mapping entry leaves safeStopStsAttribute null, so no
                // safe-stop status is sent.
                if (safeStatusParameterMapping.ContainsKey(safeGroup))
                {
                    safeStopStsAttribute = safeStatusParameterMapping[safeGroup];
                    safeStopStsAttribute.ValueChanged += OnSafeStopStatus_ValueChanged;
                    SendInfoToHmi("SafeStopStatus", safeStopStsAttribute.AsDisplayedValue());
                }
            }
        }

        private void OnSafeGroup_ValueChanged(object sender, IAttribute attribute)
        {
            var attributeValue = attribute.AsString();
            // The reference check stops a second handler from being added to an unchanged
            // attribute; a value missing from the mapping keeps the previous attribute subscribed.
            if (safeStatusParameterMapping.ContainsKey(attributeValue) && (safeStopStsAttribute != safeStatusParameterMapping[attributeValue]))
            {
                if (safeStopStsAttribute != null)
                {
                    safeStopStsAttribute.ValueChanged -= OnSafeStopStatus_ValueChanged;
                }
                safeStopStsAttribute = safeStatusParameterMapping[attributeValue];
                safeStopStsAttribute.ValueChanged += OnSafeStopStatus_ValueChanged;
                SendInfoToHmi("SafeStopStatus", safeStopStsAttribute.AsDisplayedValue());
            }
            // D527 is always forwarded, keyed by its parent's Id.
            SendInfoToHmi(attribute.Parent.Id, attribute.AsString());
        }

        private void OnSafeStopStatus_ValueChanged(object sender, IAttribute attribute)
        {
            SendInfoToHmi("SafeStopStatus", attribute.AsDisplayedValue());
        }
    }
}
