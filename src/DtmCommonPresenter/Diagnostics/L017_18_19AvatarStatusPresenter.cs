/*
 * Extends the D001 presenter with three current monitoring values, D505, D506 and D507, and the
 * configuration value D164. Initialize binds each of these attributes that exists in the device
 * model, sends its current value to the HMI and subscribes a handler that re-sends it on change.
 * The currents go out with their unit through GetDisplayModeValueWithUnit, and D164 goes out as a
 * plain string. currentMonitorParameterMapping links each current attribute to its HMI key so one
 * handler serves all three, and UnlinkDeviceParameters detaches every handler before the base
 * unlinks.
 */
using System;
using System.Collections.Generic;
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations.Attributes;
using UIMessagesLibrary.UISpecificMessages;
using DevValAttribute = ParametersManager.Valorizations.Attributes.IAttribute;

namespace DtmCommonPresenter.Diagnostics
{
    public class L017_18_19AvatarStatusPresenter : D001AvatarStatusPresenter
    {
        #region Attributes

        /// <summary>
        /// Current monitoring attribute to its parameter id, which also serves as the HMI key; only
        /// attributes found in the model are added.
        /// </summary>
        private Dictionary<DevValAttribute, string> currentMonitorParameterMapping = new Dictionary<DevValAttribute, string>();

        /// <summary>
        /// D164 from the CONFIGURATION group, always sent as its string value.
        /// </summary>
        private DevValAttribute d164Attr;

        #endregion

        #region Presenter adapter methods

        /// <inheritdoc />
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            var isInitialized = base.Initialize(controlsInfo);

            GetPropertyValue("CLIENT_OWNER_ID");

            // Without a device model none of these attributes are bound and no handler is
            // subscribed.
            if (avatarDeviceModel != null)
            {
                // Current monitoring

                #region Current 1
                DevValAttribute attribute = avatarDeviceModel.GetChild("CFG#CURRENTMONITORING|PRM#D505|ATB#Value") as DevValAttribute;

                if (attribute != null)
                {
                    // The indexer overwrites an existing entry instead of throwing if the same
                    // attribute is registered again.
                    currentMonitorParameterMapping[attribute] = "D505";
                    attribute.ValueChanged += CurrentMonitorParameters_ValueChanged;
                    // The first value is sent at once with its unit, so the HMI does not wait for
                    // a change.
                    SendInfoToHmi("D505", GetDisplayModeValueWithUnit(attribute));
                }
                #endregion

                #region Current 2
                attribute = avatarDeviceModel.GetChild("CFG#CURRENTMONITORING|PRM#D506|ATB#Value") as DevValAttribute;

                if (attribute != null)
                {
                    currentMonitorParameterMapping[attribute] = "D506";
                    attribute.ValueChanged += CurrentMonitorParameters_ValueChanged;
                    SendInfoToHmi("D506", GetDisplayModeValueWithUnit(attribute));
                }
                #endregion

                #region Current 3
                attribute = avatarDeviceModel.GetChild("CFG#CURRENTMONITORING|PRM#D507|ATB#Value") as DevValAttribute;

                if (attribute != null)
                {
                    currentMonitorParameterMapping[attribute] = "D507";
                    attribute.ValueChanged += CurrentMonitorParameters_ValueChanged;
                    SendInfoToHmi("D507", GetDisplayModeValueWithUnit(attribute));
                }
                #endregion

                d164Attr = avatarDeviceModel.GetChild("CFG#CONFIGURATION|PRM#D164|ATB#Value") as DevValAttribute;

                if (d164Attr != null)
                {
                    d164Attr.ValueChanged += D164Attr_ValueChanged;
                    // D164's current value is sent once here; later values arrive through
                    // D164Attr_ValueChanged.
                    SendInfoToHmi("D164", d164Attr.AsString());
                }
            }

            return isInitialized;
        }

        /// <inheritdoc />
        /// <summary>
        /// Unlinks the device parameters.
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            // Handlers are removed before the map is cleared, so a later Initialize does not
            // double the subscriptions.
            if (currentMonitorParameterMapping != null)
            {
                foreach (var currentMonitorParameter in currentMonitorParameterMapping)
                {
                    currentMonitorParameter.Key.ValueChanged -= CurrentMonitorParameters_ValueChanged;
                }
                currentMonitorParameterMapping.Clear();
            }

            // d164Attr is not reset, so only the handler is removed here.
            if (d164Attr != null)
            {
                d164Attr.ValueChanged -= D164Attr_ValueChanged;
            }

            base.UnlinkDeviceParameters();
        }

        #endregion

        #region Attribute changed event handlers

        /// <summary>
        /// Handles the ValueChanged event of the D164Attr control.
        /// Refresh Encoder config value.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="attribute">The gate bit attribute.</param>
        private void D164Attr_ValueChanged(object sender, DevValAttribute attribute)

        {
            // A null attribute is ignored; otherwise the new string value is sent under D164.
            if (attribute != null)
            {
                SendInfoToHmi("D164", attribute.AsString());
            }
        }

        /// <summary>
        /// Handles the ValueChanged event of the CurrentMonitoringXParameters control.
        /// Refresh Current Monitoring X value.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="attribute">The Current Monitoring X attribute.</param>
        private void CurrentMonitorParameters_ValueChanged(object sender, DevValAttribute attribute)

        {
            // Attributes not in the map are ignored, for example after UnlinkDeviceParameters has
            // cleared it; the rest are sent under their own id with their unit.
            if (attribute != null
               && currentMonitorParameterMapping != null
               && currentMonitorParameterMapping.ContainsKey(attribute))
            {
                SendInfoToHmi(currentMonitorParameterMapping[attribute], GetDisplayModeValueWithUnit(attribute));
            }
        }
        #endregion
    }
}
