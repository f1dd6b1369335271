/*
 * Extends the L014 presenter with the safe group D527 and the safe stop status attribute it
 * selects. After the base Initialize, InitializeSafeStopStatus runs. Then, when a device model
 * exists, D527 is bound and its string value is looked up in safeStatusParameterMapping to choose
 * which attribute feeds SafeStopStatus. A change of D527 moves the SafeStopStatus subscription to
 * the newly selected attribute, a SynchronizedYes notification re-sends both values, and
 * UnlinkDeviceParameters detaches both handlers before the base unlinks.
 */
using System.Collections.Generic;
using ParametersManager.Valorizations;
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using ParametersManager.Valorizations.Attributes;
using DevValAttribute = ParametersManager.Valorizations.Attributes.IAttribute;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Class for a L015 Avatar status presenter.
    /// </summary>
    /// <seealso cref="DtmCommonPresenter.Diagnostics.AvatarStatusPresenter" />
    public class L015AvatarStatusPresenter : L014AvatarStatusPresenter
    {
        #region Attributes

        /// <summary>
        /// Safe group selector D527; its string value is the key into safeStatusParameterMapping.
        /// </summary>
        private DevValAttribute d527Attr;

        /// <summary>
        /// The attribute whose ValueChanged currently feeds SafeStopStatus; it stays null while the
        /// group has no mapping entry.
        /// </summary>
        private DevValAttribute safeStopStsAttribute;

        #endregion

        #region Presenter adapter methods

        /// <inheritdoc />
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            var isInitialized = base.Initialize(controlsInfo);

            // InitializeSafeStopStatus runs before UpdateSafeGroupParameters, which reads
            // safeStatusParameterMapping.
            InitializeSafeStopStatus();

            if (avatarDeviceModel != null)
            {
                UpdateSafeGroupParameters();
            }

            return isInitialized;
        }

        /// <inheritdoc />
        /// <summary>
        /// Unlinks the device parameters.
        /// </summary>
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

        protected override void SynchronizedAttributeValueChanged(object sender, DevValAttribute attribute)

        {
            base.SynchronizedAttributeValueChanged(sender, attribute);

            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                // D527 is replayed first, so a changed group rebinds the status attribute before
                // its value is re-sent.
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

        #endregion

        #region Attribute changed events, attribute mapping and notifications

        /// <summary>
        /// Updates the safe group parameters.
        /// </summary>
        private void UpdateSafeGroupParameters()

        {
            d527Attr = avatarDeviceModel.GetChild("CFG#CONFIGURATION|PRM#D527|ATB#Value") as DevValAttribute;

            if (d527Attr != null)
            {
                d527Attr.ValueChanged += OnSafeGroup_ValueChanged;
                string safeGroup = d527Attr.AsString();
                SendInfoToHmi("D527", safeGroup);

                // A group value with no mapping entry is still shown as D527, but SafeStopStatus
                // stays unbound.
                if (safeStatusParameterMapping.ContainsKey(safeGroup))
                {
                    safeStopStsAttribute = safeStatusParameterMapping[safeGroup];
                    safeStopStsAttribute.ValueChanged += OnSafeStopStatus_ValueChanged;
                    SendInfoToHmi("SafeStopStatus", safeStopStsAttribute.AsDisplayedValue());
                }
            }
        }

        /// <summary>
        /// Updates the safe group.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="attribute">Changed attribute.</param>
        private void OnSafeGroup_ValueChanged(object sender, DevValAttribute attribute)

        {
            string safeGroup = attribute.AsString();

            // The reference comparison avoids subscribing again when the group still maps to the
            // same attribute. A group without an entry keeps the previous status attribute.
            if (safeStatusParameterMapping.ContainsKey(safeGroup)
                && safeStopStsAttribute != safeStatusParameterMapping[safeGroup])
            {
                // An other module is configured, we need to change parameter reference and reference on value changed event.
                if (safeStopStsAttribute != null)
                {
                    safeStopStsAttribute.ValueChanged -= OnSafeStopStatus_ValueChanged;
                }
                safeStopStsAttribute = safeStatusParameterMapping[safeGroup];
                safeStopStsAttribute.ValueChanged += OnSafeStopStatus_ValueChanged;
                SendInfoToHmi("SafeStopStatus", safeStopStsAttribute.AsDisplayedValue());
            }

            // The HMI key comes from the attribute's parent id, not from the literal D527 used at
            // initialization.
            SendInfoToHmi(attribute.Parent.Id, attribute.AsString());
        }

        /// <summary>
        /// Handles the safe group status event, and triggers the appropriate action.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="attribute">Changed attribute.</param>
        private void OnSafeStopStatus_ValueChanged(object sender, DevValAttribute attribute)

        {
            // The displayed value is sent, not the raw string.
            SendInfoToHmi("SafeStopStatus", attribute.AsDisplayedValue());
        }

        #endregion
    }
}
