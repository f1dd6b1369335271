/*
 * Extends the L006 presenter with a safe-stop status whose source attribute depends on the safety
 * group in D527. After base initialization and InitializeSafeStopStatus, the D527 text is used as
 * a key into safeStatusParameterMapping to pick which status attribute to watch. A group change
 * moves the subscription to the new attribute, and synchronization re-sends both values.
 */
using System.Collections.Generic;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    public class L007AvatarStatusPresenter : L006AvatarStatusPresenter
    {
        /// <summary>
        /// safeStopStsAttribute is the one status attribute currently subscribed. It stays null
        /// while the group has no entry in the map.
        /// </summary>
        private IAttribute d527Attr;
        private IAttribute safeStopStsAttribute;

        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            bool b = base.Initialize(controlsInfo);

            // Runs before the group lookup below, which reads safeStatusParameterMapping.
            InitializeSafeStopStatus();

            this.GetPropertyValue("CLIENT_OWNER_ID");
            if (avatarDeviceModel != null)
            {
                d527Attr = avatarDeviceModel.GetChild("CFG#CONFIGURATION|PRM#D527|ATB#Value") as IAttribute;
                if (d527Attr != null)
                {
                    d527Attr.ValueChanged += OnSafeGroup_ValueChanged;
                    string group = d527Attr.AsString();
                    SendInfoToHmi("D527", group);

                    // A group with no entry leaves no status attribute watched until
                    // OnSafeGroup_ValueChanged finds one.
                    if (safeStatusParameterMapping.ContainsKey(group))
                    {
                        safeStopStsAttribute = safeStatusParameterMapping[group];
                        safeStopStsAttribute.ValueChanged += OnSafeStopStatus_ValueChanged;
                        SendInfoToHmi("SafeStopStatus", safeStopStsAttribute.AsDisplayedValue());
                    }
                }
            }

            return b;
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
            string value = attribute.AsString();
            if (safeStatusParameterMapping.ContainsKey(value))
            {
                // The handler is re-subscribed only when the mapped attribute differs, so the same
                // attribute never gets it twice. The old attribute is detached first so only one
                // source reports. A group not in the map keeps the previous subscription.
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
            // The group value is sent under the parent's Id on every call, whereas Initialize
            // sends it under the literal "D527".
            SendInfoToHmi(attribute.Parent.Id, attribute.AsString());
        }

        private void OnSafeStopStatus_ValueChanged(object sender, IAttribute attribute)
        {
            SendInfoToHmi("SafeStopStatus", attribute.AsDisplayedValue());
        }

    }
}
