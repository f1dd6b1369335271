/*
 * Watches the motor-overheat temperature sensor type (value attribute of D426 in the LPROVERHEAT
 * configuration) and keeps five related parameters (D226, D227, D228, D229, D587) in step with it.
 * The base response to a "GetParameterListForGroup" request is returned unchanged, and the request
 * also triggers Initialize. Initialize subscribes to the sensor-type changes and applies the
 * current value at once. While the type reads "PTC Binary", the five parameters are forced to
 * fixed values and made read-only. UnlinkDeviceParameters drops the subscription.
 */
using System;
using DtmCommonPresenter.Common;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Settings
{
    internal class MotorOverHeatGroupInfoPresenter : SettingsGroupInfoPresenter
    {        
        #region Attributes
        /// <summary>
        /// Value attribute of D426. It is non-null only from a successful Initialize until
        /// UnlinkDeviceParameters, and while set it carries the ValueChanged subscription.
        /// </summary>
        private IAttribute temperatureSensorType;        
        #endregion

        #region Protected Methods
        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            var responseMessage = base.GetInfoIdValue(infoId);
            if ("GetParameterListForGroup".Equals(infoId))
            {
                Initialize();
            }

            return responseMessage;
        }

        protected override void UnlinkDeviceParameters()
        {
            base.UnlinkDeviceParameters();
            // Unlink can run when Initialize never ran or D426 was not found, so the field may be
            // null here.
            if (temperatureSensorType != null)
            {
                temperatureSensorType.ValueChanged -= OnTemperatureSensorTypeValueChange;
                temperatureSensorType = null;
            }
        }
        #endregion

        #region Private Methods
        private void Initialize()
        {            
            temperatureSensorType = GetDeviceModel()
                ?.GetConfiguration("LPROVERHEAT")
                ?.GetParameter("D426")
                ?.GetAttribute(AttributeIds.Att.Value);

            if (temperatureSensorType != null)
            {
                temperatureSensorType.ValueChanged += OnTemperatureSensorTypeValueChange;
                // Invoked directly with the current attribute so the read-only state matches the
                // present sensor type before any change event arrives.
                OnTemperatureSensorTypeValueChange(null, temperatureSensorType);
            }
        }

        private void OnTemperatureSensorTypeValueChange(object sender, IAttribute attribute)
        {
            // The configuration is fetched again on each call; if it or the sensor type is
            // missing, nothing is changed.
            IConfiguration motorOverHeatCfg = GetDeviceModel()?.GetConfiguration("LPROVERHEAT");
            if (temperatureSensorType != null && motorOverHeatCfg != null)
            {
                var PtcBadResistanceFilterReset = motorOverHeatCfg.GetParameter("D226")?.GetAttribute(AttributeIds.Att.Value);
                var PtcBadResistanceFilterSet = motorOverHeatCfg.GetParameter("D227")?.GetAttribute(AttributeIds.Att.Value);
                var PtcBadResistanceFilterTimer = motorOverHeatCfg.GetParameter("D228")?.GetAttribute(AttributeIds.Att.Value);
                var PtcTriptMulID = motorOverHeatCfg.GetParameter("D229")?.GetAttribute(AttributeIds.Att.Value);
                var TempSensorSetting = motorOverHeatCfg.GetParameter("D587")?.GetAttribute(AttributeIds.Att.Value);

                bool shouldGreyTempSensorAttributes;
                // Exact, case-sensitive match. For "PTC Binary", D226 becomes 1, D227 becomes 10,
                // D228 and D229 become 0 and D587 becomes 1. Any parameter that is absent is
                // skipped by the null-conditional.
                if (temperatureSensorType.AsString().Equals("PTC Binary"))
                {
                    shouldGreyTempSensorAttributes = true;
                    PtcBadResistanceFilterReset?.ChangeFrom(this, 1);
                    PtcBadResistanceFilterSet?.ChangeFrom(this, 10);
                    PtcBadResistanceFilterTimer?.ChangeFrom(this, 0);
                    PtcTriptMulID?.ChangeFrom(this, 0);
                    TempSensorSetting?.ChangeFrom(this, 1);
                }
                else
                {
                    // Other sensor types leave the five values as they are; only their read-only
                    // flag is cleared below.
                    shouldGreyTempSensorAttributes = false;
                }

                // Runs in both branches, so switching away from "PTC Binary" makes the five
                // parameters editable again.
                PtcBadResistanceFilterReset?.GetProperty("ReadOnly")?.ChangeFrom(this, shouldGreyTempSensorAttributes);
                PtcBadResistanceFilterSet?.GetProperty("ReadOnly")?.ChangeFrom(this, shouldGreyTempSensorAttributes);
                PtcBadResistanceFilterTimer?.GetProperty("ReadOnly")?.ChangeFrom(this, shouldGreyTempSensorAttributes);
                PtcTriptMulID?.GetProperty("ReadOnly")?.ChangeFrom(this, shouldGreyTempSensorAttributes);
                TempSensorSetting?.GetProperty("ReadOnly")?.ChangeFrom(this, shouldGreyTempSensorAttributes);
            }
        }
        #endregion
    }
}
