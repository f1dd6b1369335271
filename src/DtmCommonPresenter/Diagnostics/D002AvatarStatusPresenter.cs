/*
 * Extends the D001 presenter with the D527 configuration attribute and a safe stop status
 * attribute chosen by D527's string value. Initialize runs the base setup and
 * InitializeSafeStopStatus first. It then subscribes to D527 and, when safeStatusParameterMapping
 * holds D527's value, to the matching status attribute. A later D527 change moves the status
 * subscription to the newly mapped attribute, and UnlinkDeviceParameters detaches both handlers
 * before the base detaches its own.
 */
using DtmCommonShared.Common;
using ParametersManager.Valorizations.Attributes;
using System;
using System.Collections.Generic;

namespace DtmCommonPresenter.Diagnostics
{
    public class D002AvatarStatusPresenter : D001AvatarStatusPresenter
    {
    
        private IAttribute d527Attr;
        private IAttribute safeStopStsAttribute;

        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            var retVal = base.Initialize(controlsInfo);
            // Runs before safeStatusParameterMapping is read below.
            InitializeSafeStopStatus();
            var clientOwnerId = GetPropertyValue("CLIENT_OWNER_ID");

            if (avatarDeviceModel != null)
            {
                d527Attr = avatarDeviceModel.GetChild("CFG#CONFIGURATION|PRM#D527|ATB#Value") as IAttribute;
                if (d527Attr != null)
                {

                    d527Attr.ValueChanged += OnSafeGroup_ValueChanged;
                    var value = d527Attr.AsString();
                    SendInfoToHmi("D527", value);

                    // If D527's value has no entry, no status attribute is subscribed and
                    // SafeStopStatus is not sent until a later D527 value finds one.
                    if (safeStatusParameterMapping.ContainsKey(value))
                    {
                        safeStopStsAttribute = safeStatusParameterMapping[value];
                        safeStopStsAttribute.ValueChanged += OnSafeStopStatus_ValueChanged;
                        SendInfoToHmi("SafeStopStatus", safeStopStsAttribute.AsDisplayedValue());
                    }
                }
            }
            return retVal;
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
            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                // D527 is resent first, so a switched status attribute is in place before the
                // status value is resent.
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

        private void OnSafeGroup_ValueChanged(object sender, IAttribute attribute)
        {
            var value = attribute.AsString();
            if (safeStatusParameterMapping.ContainsKey(value))
            {
                // Resubscribes only when the mapped attribute differs, so the same attribute never
                // gets the handler twice. The old attribute is detached first, so it stops sending
                // SafeStopStatus.
                if (safeStopStsAttribute != safeStatusParameterMapping[value])
                {
                    if (safeStopStsAttribute != null)
                    {
                        safeStopStsAttribute.ValueChanged -= OnSafeStopStatus_ValueChanged;
                    }
                    safeStopStsAttribute = safeStatusParameterMapping[value];
                    safeStopStsAttribute.ValueChanged += OnSafeStopStatus_ValueChanged;
                    SendInfoToHmi("SafeStopStatus", safeStopStsAttribute.AsDisplayedValue());

                }


            }
            // Sent on every call, even for unmapped values, under the parent parameter's id rather
            // than the fixed D527 key that Initialize uses.
            SendInfoToHmi(attribute.Parent.Id, attribute.AsString());
        }

        private void OnSafeStopStatus_ValueChanged(object sender, IAttribute attribute)
        {
            SendInfoToHmi("SafeStopStatus", attribute.AsDisplayedValue());
        }

    }
}
