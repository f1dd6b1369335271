using System;
using System.Collections.Generic;
using KernelInterfaces;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using DtmCommonPresenter.Common;
using DtmCommonShared.Commands;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.EnergyMonitor
{
    /// <summary>
    /// Power monitor presenter.
    /// </summary>
    public class PowerMonitorPresenter : DtmCommonBusinessPresenter
    {
        /// <summary>
        /// Performs the specific ui action given by the actionId and arguments
        /// </summary>
        /// <param name="actionId"></param>
        /// <param name="arguments"></param>
        /// <returns>The result as an UiResponseMessage</returns>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            // Initialize the result
            UiResponseMessage result = null;

            // Reset Max RMS Voltage
            if (("ResetMaxRMSVoltage").Equals(actionId))
            {
                result = new PerformActionRspExt(panelId) { Success = true };

                // Fill in a property
                VoltageManagement resetMaxRMSVoltage = VoltageManagement.RESET_MAX_RMS_VOLTAGE;

                // Get the client owner identifier
                var clienOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

                // Get the communicationProvider from the UnitIDMapping table
                ushort communicationIndex;
                string brickPath = string.Format(PARAMETER_BRICK_PATH, clienOwnerId);

                // Call the reset method
                if (AvatarTopology != null &&
                    AvatarTopology.UnitIDMapping != null &&
                    AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out communicationIndex))
                {
                    // Send the Reset command in the CommunicationProvider if no timeout for the CommunicationProvider
                    if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout() &&
                        communicationIndex == 255)
                    {
                        CommunicationProvider.WriteParameter(communicationIndex,
                            711,
                            (ushort)resetMaxRMSVoltage);
                    }
                    else
                    {
                        // Send the Reset command in the CommunicationProvider2
                        if (CommunicationProvider2 != null && !CommunicationProvider2.IsInTimeout() &&
                            communicationIndex != 255)
                        {
                            CommunicationProvider2.WriteParameter(communicationIndex,
                                711,
                                (ushort)resetMaxRMSVoltage);
                        }
                    }
                }
            }
            // Reset Max Max Unbalanced Voltage
            else if (("ResetMaxMaxUnbalancedVoltage").Equals(actionId))
            {
                result = new PerformActionRspExt(panelId) { Success = true };

                // Fill in a property
                VoltageManagement resetMaxMaxUnbalancedVoltage = VoltageManagement.RESET_MAX_MAX_UNBALANCED_VOLTAGE;

                // Get the client owner identifier
                var clienOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

                // Get the communicationProvider from the UnitIDMapping table
                ushort communicationIndex;
                string brickPath = string.Format(PARAMETER_BRICK_PATH, clienOwnerId);

                // Call the reset method
                if (AvatarTopology != null &&
                    AvatarTopology.UnitIDMapping != null &&
                    AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out communicationIndex))
                {
                    // Send the Reset command in the CommunicationProvider if no timeout for the CommunicationProvider
                    if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout() &&
                        communicationIndex == 255)
                    {
                        CommunicationProvider.WriteParameter(communicationIndex,
                            711,
                            (ushort)resetMaxMaxUnbalancedVoltage);
                    }
                    else
                    {
                        // Send the Reset command in the CommunicationProvider2
                        if (CommunicationProvider2 != null && !CommunicationProvider2.IsInTimeout() &&
                            communicationIndex != 255)
                        {
                            CommunicationProvider2.WriteParameter(communicationIndex,
                                711,
                                (ushort)resetMaxMaxUnbalancedVoltage);
                        }
                    }
                }
            }
            // Voltage Fluctuation Status RST CMD
            else if (("VoltageFluctuationStsRstCmd").Equals(actionId))
            {
                result = new PerformActionRspExt(panelId) { Success = true };

                // Fill in a property
                VoltageManagement voltageFluctuationStsRstCmd = VoltageManagement.VOLTAGE_FLUCTUATION_STS_RST_CMD;

                // Get the client owner identifier
                var clienOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

                // Get the communicationProvider from the UnitIDMapping table
                ushort communicationIndex;
                string brickPath = string.Format(PARAMETER_BRICK_PATH, clienOwnerId);

                // Call the VoltageFluctuationStsRstCmd method
                if (AvatarTopology != null &&
                    AvatarTopology.UnitIDMapping != null &&
                    AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out communicationIndex))
                {
                    // Send the Reset command in the CommunicationProvider if no timeout for the CommunicationProvider
                    if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout() &&
                        communicationIndex == 255)
                    {
                        CommunicationProvider.WriteParameter(communicationIndex,
                            711,
                            (ushort)voltageFluctuationStsRstCmd);
                    }
                    else
                    {
                        // Send the Reset command in the CommunicationProvider2
                        if (CommunicationProvider2 != null && !CommunicationProvider2.IsInTimeout() &&
                            communicationIndex != 255)
                        {
                            CommunicationProvider2.WriteParameter(communicationIndex,
                                711,
                                (ushort)voltageFluctuationStsRstCmd);
                        }
                    }
                }
            }
            // Voltage Dip Counter RST CMD
            else if (("VoltageDipCntrRstCmd").Equals(actionId))
            {
                result = new PerformActionRspExt(panelId) { Success = true };

                // Fill in a property
                VoltageManagement voltageDipCounterRstCmd = VoltageManagement.VOLTAGE_DIP_COUNTER_RESET;

                // Get the client owner identifier
                var clienOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

                // Get the communicationProvider from the UnitIDMapping table
                ushort communicationIndex;
                string brickPath = string.Format(PARAMETER_BRICK_PATH, clienOwnerId);

                // Call the VoltageDipCntrRstCmd method
                if (AvatarTopology != null &&
                    AvatarTopology.UnitIDMapping != null &&
                    AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out communicationIndex))
                {
                    // Send the Reset command in the CommunicationProvider if no timeout for the CommunicationProvider
                    if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout() &&
                        communicationIndex == 255)
                    {
                        CommunicationProvider.WriteParameter(communicationIndex,
                            711,
                            (ushort)voltageDipCounterRstCmd);
                    }
                    else
                    {
                        // Send the Reset command in the CommunicationProvider2
                        if (CommunicationProvider2 != null && !CommunicationProvider2.IsInTimeout() &&
                            communicationIndex != 255)
                        {
                            CommunicationProvider2.WriteParameter(communicationIndex,
                                711,
                                (ushort)voltageDipCounterRstCmd);
                        }
                    }
                }
            }
            // Voltage Swell Counter RST CMD
            else if (("VoltageSwellCntrRstCmd").Equals(actionId))
            {
                result = new PerformActionRspExt(panelId) { Success = true };

                // Fill in a property
                VoltageManagement voltageSwellCounterRstCmd = VoltageManagement.VOLTAGE_SWELL_COUNTER_RESET;

                // Get the client owner identifier
                var clienOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

                // Get the communicationProvider from the UnitIDMapping table
                ushort communicationIndex;
                string brickPath = string.Format(PARAMETER_BRICK_PATH, clienOwnerId);

                // Call the VoltageSwellCntrRstCmd method
                if (AvatarTopology != null &&
                    AvatarTopology.UnitIDMapping != null &&
                    AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out communicationIndex))
                {
                    // Send the Reset command in the CommunicationProvider if no timeout for the CommunicationProvider
                    if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout() &&
                        communicationIndex == 255)
                    {
                        CommunicationProvider.WriteParameter(communicationIndex,
                            711,
                            (ushort)voltageSwellCounterRstCmd);
                    }
                    else
                    {
                        // Send the Reset command in the CommunicationProvider2
                        if (CommunicationProvider2 != null && !CommunicationProvider2.IsInTimeout() &&
                            communicationIndex != 255)
                        {
                            CommunicationProvider2.WriteParameter(communicationIndex,
                                711,
                                (ushort)voltageSwellCounterRstCmd);
                        }
                    }
                }
            }
            // Reset Max Total Active Power
            else if (("ResetMaxTotalActivePower").Equals(actionId))
            {
                result = new PerformActionRspExt(panelId) { Success = true };

                PowerManagement resetMaxTotalActivePower = PowerManagement.RESET_MAX_TOTAL_ACTIVE_POWER;

                // Get the client owner identifier
                var clienOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

                // Get the communicationProvider from the UnitIDMapping table
                ushort communicationIndex;
                string brickPath = string.Format(PARAMETER_BRICK_PATH, clienOwnerId);

                // Call the reset method
                if (AvatarTopology != null &&
                    AvatarTopology.UnitIDMapping != null &&
                    AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out communicationIndex))
                {
                    // Send the Reset command in the CommunicationProvider if no timeout for the CommunicationProvider
                    if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout() &&
                        communicationIndex == 255)
                    {
                        CommunicationProvider.WriteParameter(communicationIndex,
                            712,
                            (ushort)resetMaxTotalActivePower);
                    }
                    else
                    {
                        // Send the Reset command in the CommunicationProvider2
                        if (CommunicationProvider2 != null && !CommunicationProvider2.IsInTimeout() &&
                            communicationIndex != 255)
                        {
                            CommunicationProvider2.WriteParameter(communicationIndex,
                                712,
                                (ushort)resetMaxTotalActivePower);
                        }
                    }
                }
            }
            // Reset Max Total Reactive Power
            else if (("ResetMaxTotalReactivePower").Equals(actionId))
            {
                result = new PerformActionRspExt(panelId) { Success = true };

                PowerManagement resetMaxTotalReactivePower = PowerManagement.RESET_MAX_TOTAL_REACTIVE_POWER;

                // Get the client owner identifier
                var clienOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

                // Get the communicationProvider from the UnitIDMapping table
                ushort communicationIndex;
                String brickPath = string.Format(PARAMETER_BRICK_PATH, clienOwnerId);

                // Call the ResetMaxTotalReactivePower method
                if (AvatarTopology != null &&
                    AvatarTopology.UnitIDMapping != null &&
                    AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out communicationIndex))
                {
                    // Send the Reset command in the CommunicationProvider if no timeout for the CommunicationProvider
                    if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout() &&
                        communicationIndex == 255)
                    {
                        CommunicationProvider.WriteParameter(communicationIndex,
                            712,
                            (ushort)resetMaxTotalReactivePower);
                    }
                    else
                    {
                        // Send the Reset command in the CommunicationProvider2
                        if (CommunicationProvider2 != null && !CommunicationProvider2.IsInTimeout() &&
                            communicationIndex != 255)
                        {
                            CommunicationProvider2.WriteParameter(communicationIndex,
                                712,
                                (ushort)resetMaxTotalReactivePower);
                        }
                    }
                }
            }
            // Reset Max True Power Factor
            else if (("ResetMaxTruePowerFactor").Equals(actionId))
            {
                result = new PerformActionRspExt(panelId) { Success = true };

                PowerManagement resetMaxTruePowerFactor = PowerManagement.RESET_MAX_TRUE_POWER_FACTOR;

                // Get the client owner identifier
                var clienOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

                // Get the communicationProvider from the UnitIDMapping table
                ushort communicationIndex;
                string brickPath = string.Format(PARAMETER_BRICK_PATH, clienOwnerId);

                // Call the ResetMaxTruePowerFactor method
                if (AvatarTopology != null &&
                    AvatarTopology.UnitIDMapping != null &&
                    AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out communicationIndex))
                {
                    // Send the Reset command in the CommunicationProvider if no timeout for the CommunicationProvider
                    if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout() &&
                        communicationIndex == 255)
                    {
                        CommunicationProvider.WriteParameter(communicationIndex,
                            712,
                            (ushort)resetMaxTruePowerFactor);
                    }
                    else
                    {
                        // Send the Reset command in the CommunicationProvider2
                        if (CommunicationProvider2 != null && !CommunicationProvider2.IsInTimeout() &&
                            communicationIndex != 255)
                        {
                            CommunicationProvider2.WriteParameter(communicationIndex,
                                712,
                                (ushort)resetMaxTruePowerFactor);
                        }
                    }
                }
            }
            // Reset Min True Power Factor
            else if (("ResetMinTruePowerFactor").Equals(actionId))
            {
                result = new PerformActionRspExt(panelId) { Success = true };

                PowerManagement resetMinTruePowerFactor = PowerManagement.RESET_MIN_TRUE_POWER_FACTOR;

                // Get the client owner identifier
                var clienOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

                // Get the communicationProvider from the UnitIDMapping table
                ushort communicationIndex;
                string brickPath = string.Format(PARAMETER_BRICK_PATH, clienOwnerId);

                // Call the ResetMinTruePowerFactor method
                if (AvatarTopology != null &&
                    AvatarTopology.UnitIDMapping != null &&
                    AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out communicationIndex))
                {
                    // Send the Reset command in the CommunicationProvider if no timeout for the CommunicationProvider
                    if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout() &&
                        communicationIndex == 255)
                    {
                        CommunicationProvider.WriteParameter(communicationIndex,
                            712,
                            (ushort)resetMinTruePowerFactor);
                    }
                    else
                    {
                        // Send the Reset command in the CommunicationProvider2
                        if (CommunicationProvider2 != null && !CommunicationProvider2.IsInTimeout() &&
                            communicationIndex != 255)
                        {
                            CommunicationProvider2.WriteParameter(communicationIndex,
                                712,
                                (ushort)resetMinTruePowerFactor);
                        }
                    }
                }
            }
            // Reset Total Active Energy
            else if (("ResetTotalActiveEnergy").Equals(actionId))
            {
                result = new PerformActionRspExt(panelId) { Success = true };

                EnergyManagement resetTotalActiveEnergy = EnergyManagement.RESET_TOTAL_ACTIVE_ENERGY;

                // Get the client owner identifier
                var clienOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

                // Get the communicationProvider from the UnitIDMapping table
                ushort communicationIndex;
                string brickPath = string.Format(PARAMETER_BRICK_PATH, clienOwnerId);

                // Call the ResetTotalActiveEnergy method
                if (AvatarTopology != null &&
                    AvatarTopology.UnitIDMapping != null &&
                    AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out communicationIndex))
                {
                    // Send the Reset command in the CommunicationProvider if no timeout for the CommunicationProvider
                    if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout() &&
                        communicationIndex == 255)
                    {
                        CommunicationProvider.WriteParameter(communicationIndex,
                            713,
                            (ushort)resetTotalActiveEnergy);
                    }
                    else
                    {
                        // Send the Reset command in the CommunicationProvider2
                        if (CommunicationProvider2 != null && !CommunicationProvider2.IsInTimeout() &&
                            communicationIndex != 255)
                        {
                            CommunicationProvider2.WriteParameter(communicationIndex,
                                713,
                                (ushort)resetTotalActiveEnergy);
                        }
                    }
                }
            }
            // Reset Total Reactive Energy
            else if (("ResetTotalReactiveEnergy").Equals(actionId))
            {
                result = new PerformActionRspExt(panelId) { Success = true };

                EnergyManagement resetTotalReactiveEnergy = EnergyManagement.RESET_TOTAL_REACTIVE_ENERGY;

                // Get the client owner identifier
                var clienOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

                // Get the communicationProvider from the UnitIDMapping table
                ushort communicationIndex;
                string brickPath = string.Format(PARAMETER_BRICK_PATH, clienOwnerId);

                // Call the ResetTotalReactiveEnergy method
                if (AvatarTopology != null &&
                    AvatarTopology.UnitIDMapping != null &&
                    AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out communicationIndex))
                {
                    // Send the Reset command in the CommunicationProvider if no timeout for the CommunicationProvider
                    if (CommunicationProvider != null && !CommunicationProvider.IsInTimeout() &&
                        communicationIndex == 255)
                    {
                        CommunicationProvider.WriteParameter(communicationIndex,
                            713,
                            (ushort)resetTotalReactiveEnergy);
                    }
                    else
                    {
                        // Send the Reset command in the CommunicationProvider2
                        if (CommunicationProvider2 != null && !CommunicationProvider2.IsInTimeout() &&
                            communicationIndex != 255)
                        {
                            CommunicationProvider2.WriteParameter(communicationIndex,
                                713,
                                (ushort)resetTotalReactiveEnergy);
                        }
                    }
                }
            }
            else
            {
                result = base.PerformAction(actionId, arguments);
            }
            return result;
        }

        /// <summary>
        /// Handle a the info request
        /// </summary>
        /// <param name="infoId">Identifier of the info</param>
        /// <returns>The result as an UiResponseMessage</returns>
        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            UiResponseMessage result = null;

            if (("Parameters").Equals(infoId))
            {
                IModel model = null;

                var clienOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
                var dataSourceId = GetPropertyValue("DATA_SOURCE_ID") as string;

                // Load the device
                if (!string.IsNullOrEmpty(clienOwnerId))
                {
                    string brickPath = string.Format(PARAMETER_BRICK_PATH, clienOwnerId);

                    if (kernel.ElementsProvider.ContainsElement(brickPath))
                    {
                        var pmBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath);
                        if (pmBrick != null)
                        {
                            model = pmBrick.GetModel(DeviceParameters);
                        }
                    }
                }
                // Convert the datasource identifier to match the Power option name
                if (("EnergyMonitorPanel").Equals(dataSourceId))
                {
                    // Energy
                    dataSourceId = "EnergyMonitoring.Energy";
                }
                else if (("PowerMonitorPanel").Equals(dataSourceId))
                {
                    // Power
                    dataSourceId = "EnergyMonitoring.Power";
                }
                else if (("VoltageMonitorPanel").Equals(dataSourceId))
                {
                    // Voltage
                    dataSourceId = "EnergyMonitoring.Voltage";
                }

                // Ask the model for the data source group
                IGroup group = model?.GetGroup(dataSourceId);
                IList<IParameter> parameters = group?.GetParameters();

                // Build the global parameter info table
                IList<DtmCommonShared.Common.ParameterControlInfo> parameterInfoList = GetParameterControlInfo(parameters);

                // Answer the property value
                result = new GetInfoRsp(panelId) { Value = parameterInfoList };
            }
            else
            {
                result = base.GetInfoIdValue(infoId);
            }
            return result;
        }
    }
}
