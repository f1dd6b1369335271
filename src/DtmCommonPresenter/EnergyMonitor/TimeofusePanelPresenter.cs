using System.Collections.Generic;
using KernelInterfaces;
using KernelInterfaces.Techno;
using RENLAVO.FM.Architecture;
using DtmCommonPresenter.Common;
using DtmCommonShared.Common;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.EnergyMonitor
{
    public class TimeofusePanelPresenter : DtmCommonBusinessPresenter
    {
        #region private attributes

        /// <summary>
        /// Total active energy channel 1 attribute
        /// </summary>
        IAttribute totalActiveEnergyCH1Attr;

        /// <summary>
        /// Total reactive energy channel 1 attribute
        /// </summary>
        IAttribute totalReActiveEnergyCH1Attr;

        /// <summary>
        /// Total active energy channel 2 attribute
        /// </summary>
        IAttribute totalActiveEnergyCH2Attr;

        /// <summary>
        /// Total reactive energy channel 2 attribute
        /// </summary>
        IAttribute totalReActiveEnergyCH2Attr;

        /// <summary>
        /// Total active energy channel 3 attribute
        /// </summary>
        IAttribute totalActiveEnergyCH3Attr;

        /// <summary>
        /// Total reactive energy channel 3 attribute
        /// </summary>
        IAttribute totalReActiveEnergyCH3Attr;

        /// <summary>
        /// Total active energy channel 4 attribute
        /// </summary>
        IAttribute totalActiveEnergyCH4Attr;

        /// <summary>
        /// Total reactive energy channel 4 attribute
        /// </summary>
        IAttribute totalReActiveEnergyCH4Attr;

        #endregion

        #region public methods

        /// <summary>
        /// Initialize presenter with the given controls and the DtmCommon common parameters (survey and system state)
        /// </summary>
        /// <param name="controlsInfo">Dictionary linking control type with a pair containing the number of these controls and the control information</param>
        /// <returns>True if the initialize was successful</returns>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            bool value = base.Initialize(controlsInfo);

            // Get the client owner identifier
            var clienOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;

            // Load the device
            if (!string.IsNullOrEmpty(clienOwnerId))
            {
                string brickPath = string.Format(PARAMETER_BRICK_PATH, clienOwnerId);
                ParametersManagerBrick pmBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath);

                if (pmBrick != null)
                {
                    var model = pmBrick.GetModel(DeviceParameters);
                    if (model != null)
                    {
                        // Get Total Active Energy Channel 1 Attribute
                        totalActiveEnergyCH1Attr = model.GetConfiguration("ENERGYMANAGEMENT")?.GetParameter("D144")?.GetAttribute("Value");
                        if (totalActiveEnergyCH1Attr != null)
                        {
                            totalActiveEnergyCH1Attr.ValueChanged += TotalActiveEnergyCH1Attr_ValueChanged;
                        }

                        // Get Total ReActive Energy Channel 1 Attribute
                        totalReActiveEnergyCH1Attr = model.GetConfiguration("ENERGYMANAGEMENT")?.GetParameter("D305")?.GetAttribute("Value");
                        if (totalReActiveEnergyCH1Attr != null)
                        {
                            totalReActiveEnergyCH1Attr.ValueChanged += TotalReActiveEnergyCH1Attr_ValueChanged;
                        }

                        // Get Total Active Energy Channel 2 Attribute
                        totalActiveEnergyCH2Attr = model.GetConfiguration("ENERGYMANAGEMENT")?.GetParameter("D145")?.GetAttribute("Value");
                        if (totalActiveEnergyCH2Attr != null)
                        {
                            totalActiveEnergyCH2Attr.ValueChanged += TotalActiveEnergyCH2Attr_ValueChanged;
                        }

                        // Get Total ReActive Energy Channel 2 Attribute
                        totalReActiveEnergyCH2Attr = model.GetConfiguration("ENERGYMANAGEMENT")?.GetParameter("D306")?.GetAttribute("Value");
                        if (totalReActiveEnergyCH2Attr != null)
                        {
                            totalReActiveEnergyCH2Attr.ValueChanged += TotalReActiveEnergyCH2Attr_ValueChanged;
                        }

                        // Get Total Active Energy Channel 3 Attribute
                        totalActiveEnergyCH3Attr = model.GetConfiguration("ENERGYMANAGEMENT")?.GetParameter("D146")?.GetAttribute("Value");
                        if (totalActiveEnergyCH3Attr != null)
                        {
                            totalActiveEnergyCH3Attr.ValueChanged += TotalActiveEnergyCH3Attr_ValueChanged;
                        }

                        // Get Total ReActive Energy Channel 3 Attribute
                        totalReActiveEnergyCH3Attr = model.GetConfiguration("ENERGYMANAGEMENT")?.GetParameter("D557")?.GetAttribute("Value");
                        if (totalReActiveEnergyCH3Attr != null)
                        {
                            totalReActiveEnergyCH3Attr.ValueChanged += TotalReActiveEnergyCH3Attr_ValueChanged;
                        }

                        // Get Total Active Energy Channel 4 Attribute
                        totalActiveEnergyCH4Attr = model.GetConfiguration("ENERGYMANAGEMENT")?.GetParameter("D147")?.GetAttribute("Value");
                        if (totalActiveEnergyCH4Attr != null)
                        {
                            totalActiveEnergyCH4Attr.ValueChanged += TotalActiveEnergyCH4Attr_ValueChanged;
                        }

                        // Get Total ReActive Energy Channel 4 Attribute
                        totalReActiveEnergyCH4Attr = model.GetConfiguration("ENERGYMANAGEMENT")?.GetParameter("D558")?.GetAttribute("Value");
                        if (totalReActiveEnergyCH4Attr != null)
                        {
                            totalReActiveEnergyCH4Attr.ValueChanged += TotalReActiveEnergyCH4Attr_ValueChanged;
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Performs GUI Specific actions
        /// </summary>
        /// <param name="actionId">Identifier of the action</param>
        /// <param name="arguments">Context dependant argument if needed, null otherwise</param>
        /// <returns>The result as an UiResponseMessage</returns>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            // Initialize the result
            UiResponseMessage result = null;

            // Dispatch the actionId
            if (actionId == "TouConfigurationDialog")
            {
                // Ask the FunctionsManager brick to execute the Time of use configuration dialog
                IList<FunctionsManagerBrick> touBrick = kernel?.ElementsProvider?.GetElements<FunctionsManagerBrick>();
                if (touBrick != null && touBrick.Count > 0)
                {
                    touBrick[0].DisplayComplexDialogBox("TouConfigurationDialog", GetPropertyValue("CLIENT_OWNER_ID") as string);
                }
            }
            else
            {
                // Default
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

            // Dispatch the infoId
            if (("GetEnergyInfo").Equals(infoId) &&
                totalActiveEnergyCH1Attr != null &&
                totalReActiveEnergyCH1Attr != null &&
                totalActiveEnergyCH2Attr != null &&
                totalReActiveEnergyCH2Attr != null &&
                totalActiveEnergyCH3Attr != null &&
                totalReActiveEnergyCH3Attr != null &&
                totalActiveEnergyCH4Attr != null &&
                totalReActiveEnergyCH4Attr != null &&
                HaveValues(totalActiveEnergyCH1Attr, totalReActiveEnergyCH1Attr,
                           totalActiveEnergyCH2Attr, totalReActiveEnergyCH2Attr,
                           totalActiveEnergyCH3Attr, totalReActiveEnergyCH3Attr,
                           totalActiveEnergyCH4Attr, totalReActiveEnergyCH4Attr))
            {
                Dictionary<string, KeyValuePair<string, double>> energyDictionary =
                        new Dictionary<string, KeyValuePair<string, double>>
                        {
                            { "ActiveEnergyChannel1", new KeyValuePair<string, double>(GetLongLabelWithUnit(totalActiveEnergyCH1Attr), double.Parse(GetDisplayModeValue(totalActiveEnergyCH1Attr))) },
                            { "ReactiveEnergyChannel1", new KeyValuePair<string, double>(GetLongLabelWithUnit(totalReActiveEnergyCH1Attr), double.Parse(GetDisplayModeValue(totalReActiveEnergyCH1Attr))) },

                            { "ActiveEnergyChannel2", new KeyValuePair<string, double>(GetLongLabelWithUnit(totalActiveEnergyCH2Attr), double.Parse(GetDisplayModeValue(totalActiveEnergyCH2Attr))) },
                            { "ReactiveEnergyChannel2", new KeyValuePair<string, double>(GetLongLabelWithUnit(totalReActiveEnergyCH2Attr), double.Parse(GetDisplayModeValue(totalReActiveEnergyCH2Attr))) },

                            { "ActiveEnergyChannel3", new KeyValuePair<string, double>(GetLongLabelWithUnit(totalActiveEnergyCH3Attr), double.Parse(GetDisplayModeValue(totalActiveEnergyCH3Attr))) },
                            { "ReactiveEnergyChannel3", new KeyValuePair<string, double>(GetLongLabelWithUnit(totalReActiveEnergyCH3Attr), double.Parse(GetDisplayModeValue(totalReActiveEnergyCH3Attr))) },

                            { "ActiveEnergyChannel4", new KeyValuePair<string, double>(GetLongLabelWithUnit(totalActiveEnergyCH4Attr), double.Parse(GetDisplayModeValue(totalActiveEnergyCH4Attr))) },
                            { "ReactiveEnergyChannel4", new KeyValuePair<string, double>(GetLongLabelWithUnit(totalReActiveEnergyCH4Attr), double.Parse(GetDisplayModeValue(totalReActiveEnergyCH4Attr))) }
                        };

                result = new GetInfoRsp(panelId) { Value = energyDictionary };
            }
            else
            {
                result = base.GetInfoIdValue(infoId);
            }
            return result;
        }

        #endregion

        #region private methods
        /// <summary>
        /// Unlinks presenter from device parameters
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            #region unsubcribe parameter value changed handler

            // Unsubcribe TotalActiveEnergyCH1 parameter value changed handler
            if (totalActiveEnergyCH1Attr != null)
            {
                totalActiveEnergyCH1Attr.ValueChanged -= TotalActiveEnergyCH1Attr_ValueChanged;
            }

            // Unsubcribe TotalReActiveEnergyCH1 parameter value changed handler
            if (totalReActiveEnergyCH1Attr != null)
            {
                totalReActiveEnergyCH1Attr.ValueChanged -= TotalReActiveEnergyCH1Attr_ValueChanged;
            }

            // Unsubcribe TotalActiveEnergyCH2 parameter value changed handler
            if (totalActiveEnergyCH2Attr != null)
            {
                totalActiveEnergyCH2Attr.ValueChanged -= TotalActiveEnergyCH2Attr_ValueChanged;
            }

            // Unsubcribe TotalReActiveEnergyCH2 parameter value changed handler
            if (totalReActiveEnergyCH2Attr != null)
            {
                totalReActiveEnergyCH2Attr.ValueChanged -= TotalReActiveEnergyCH2Attr_ValueChanged;
            }

            // Unsubcribe TotalActiveEnergyCH3 parameter value changed handler
            if (totalActiveEnergyCH3Attr != null)
            {
                totalActiveEnergyCH3Attr.ValueChanged -= TotalActiveEnergyCH3Attr_ValueChanged;
            }

            // Unsubcribe TotalReActiveEnergyCH3 parameter value changed handler
            if (totalReActiveEnergyCH3Attr != null)
            {
                totalReActiveEnergyCH3Attr.ValueChanged -= TotalReActiveEnergyCH3Attr_ValueChanged;
            }

            // Unsubcribe TotalActiveEnergyCH4 parameter value changed handler
            if (totalActiveEnergyCH4Attr != null)
            {
                totalActiveEnergyCH4Attr.ValueChanged -= TotalActiveEnergyCH4Attr_ValueChanged;
            }

            // Unsubcribe TotalReActiveEnergyCH4 parameter value changed handler
            if (totalReActiveEnergyCH4Attr != null)
            {
                totalReActiveEnergyCH4Attr.ValueChanged -= TotalReActiveEnergyCH4Attr_ValueChanged;
            }

            #endregion

            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// Handles Total active energy CH1 parameter value changed
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="attribute">the value of the changed parameter</param>
        private void TotalActiveEnergyCH1Attr_ValueChanged(object sender, IAttribute attribute)
        {
            SendValueChangedEnergyInfo("ActiveEnergyChannel1", attribute);
        }

        /// <summary>
        /// Handles Total reactive energy CH1 parameter value changed
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="attribute">the value of the changed parameter</param>
        private void TotalReActiveEnergyCH1Attr_ValueChanged(object sender, IAttribute attribute)
        {
            SendValueChangedEnergyInfo("ReactiveEnergyChannel1", attribute);
        }

        /// <summary>
        /// Handles Total active energy CH2 parameter value changed
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="attribute">the value of the changed parameter</param>
        private void TotalActiveEnergyCH2Attr_ValueChanged(object sender, IAttribute attribute)
        {
            SendValueChangedEnergyInfo("ActiveEnergyChannel2", attribute);
        }

        /// <summary>
        /// Handles Total reactive energy CH2 parameter value changed
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="attribute">the value of the changed parameter</param>
        private void TotalReActiveEnergyCH2Attr_ValueChanged(object sender, IAttribute attribute)
        {
            SendValueChangedEnergyInfo("ReactiveEnergyChannel2", attribute);
        }

        /// <summary>
        /// Handles Total active energy CH3 parameter value changed
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="attribute">the value of the changed parameter</param>
        private void TotalActiveEnergyCH3Attr_ValueChanged(object sender, IAttribute attribute)
        {
            SendValueChangedEnergyInfo("ActiveEnergyChannel3", attribute);
        }

        /// <summary>
        /// Handles Total reactive energy CH3 parameter value changed
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="attribute">the value of the changed parameter</param>
        private void TotalReActiveEnergyCH3Attr_ValueChanged(object sender, IAttribute attribute)
        {
            SendValueChangedEnergyInfo("ReactiveEnergyChannel3", attribute);
        }

        /// <summary>
        /// Handles Total active energy CH4 parameter value changed
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="attribute">the value of the changed parameter</param>
        private void TotalActiveEnergyCH4Attr_ValueChanged(object sender, IAttribute attribute)
        {
            SendValueChangedEnergyInfo("ActiveEnergyChannel4", attribute);
        }

        /// <summary>
        /// Handles Total reactive energy CH4 parameter value changed
        /// </summary>
        /// <param name="sender">the event sender</param>
        /// <param name="attribute">the value of the changed parameter</param>
        private void TotalReActiveEnergyCH4Attr_ValueChanged(object sender, IAttribute attribute)
        {
            SendValueChangedEnergyInfo("ReactiveEnergyChannel4", attribute);
        }

        /// <summary>
        /// Send the value changed energy information 
        /// </summary>
        /// <param name="energyInfo">Energy information identifier</param>
        /// <param name="attribute">Value of the parameter who have changed</param>
        private void SendValueChangedEnergyInfo(string energyInfo, IAttribute attribute)
        {
            if (!string.IsNullOrEmpty(attribute.AsString()))
            {
                SendInfoToHmi(energyInfo, double.Parse(GetDisplayModeValue(attribute)));
            }
        }

        /// <summary>
        /// Get the long label with his unit
        /// </summary>
        /// <param name="attribute">The attribute</param>
        /// <returns>The long label with his unit</returns>
        private string GetLongLabelWithUnit(IAttribute attribute)
        {
            string longLabelWithUnit = string.Empty;
            // Get the parameter
            IParameter parameter = attribute?.Parent as IParameter;
            if (parameter != null)
            {
                // Get the long label
                var longLabel = parameter.GetAttribute("LongLabel");
                if (longLabel != null)
                {
                    string longLabelValue = longLabel.AsString();
                    if (!string.IsNullOrEmpty(longLabelValue))
                    {
                        longLabelWithUnit = longLabelValue;
                    }
                }
                // Get the unit
                var unit = parameter.GetAttribute("Unit");
                if (unit != null)
                {
                    string unitValue = unit.AsString();
                    if (!string.IsNullOrEmpty(unitValue))
                    {
                        longLabelWithUnit = longLabelWithUnit + " (" + unitValue + ")";
                    }
                }
            }
            return longLabelWithUnit;
        }

        /// <summary>
        /// Check that every given attribute has a value
        /// </summary>
        /// <param name="attributes">The attributes</param>
        /// <returns>True if no attribute has an empty value</returns>
        private bool HaveValues(params IAttribute[] attributes)
        {
            foreach (IAttribute attribute in attributes)
            {
                if (string.IsNullOrEmpty(attribute.AsString()))
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
