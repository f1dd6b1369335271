/*
 * Computes the status codes for the avatar node and the device (0 to 3) from diagnostic flags,
 * keeps the IR/FLA rating limits in line with the circuit-breaker reference, and pushes unit
 * selections to the parameters that show them. Each Manage or Management method looks up
 * attributes by path, stores them in fields or lists, subscribes a handler, and usually runs that
 * handler once so the derived value starts out consistent. The handlers then write their result
 * through ChangeFrom. Several handlers skip their work while isLoading is set, and
 * UpdateUnitCustomization applies the saved unit choices once at load.
 */
using ArchitectureLayer.Architecture;
using DtmCommonShared;
using ParametersManager;
using ParametersManager.Architecture;
using ParametersManager.Services;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Configurations;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace AladdinParametersManager
{
    #region Parameter Manager Brick

    /// <summary>
    /// Parameter Manager Brick
    /// </summary>
    public partial class AladdinParametersManagerBrick : ParametersManagerBrick
    {
        /// <summary>
        /// Avatar Status Management
        /// </summary>
        private void AvatarStatusManagement()
        {
            // The extra-data brick is found by formatting this element's owner Id into the path.
            // If it is missing, every lookup below yields null and no node status attribute is
            // added.
            string parametersManagerPath = string.Format(PARAMETER_EXTRADATA_PATH, elementOwner.Id);
            ParametersManagerBrick extraData = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parametersManagerPath);
            IAttribute serviceConnection = extraData?.GetElement("MDL#ExtraDataPM|CFG#Diagnostics.Links|PRM#AvatarLink1|ATB#avatarNodeId") as IAttribute;
            String serviceConnectionId = serviceConnection?.AsString();
            // The link's avatarNodeId names a group in the extra-data model, and that group's
            // AvatarStatus attribute is the one status codes are written to.
            if (!string.IsNullOrEmpty(serviceConnectionId))
            {
                serviceConnection = extraData?.GetElement("MDL#ExtraDataPM|GRP#" + serviceConnectionId + "|ATB#AvatarStatus") as IAttribute;
                // The Contains check keeps one entry when the diagnostics and energy-monitor links
                // point at the same node, so that node is not written twice.
                if (serviceConnection != null && !avatarNodeStatusAttributes.Contains(serviceConnection))
                {
                    avatarNodeStatusAttributes.Add(serviceConnection);
                }
            }
            serviceConnection = extraData?.GetElement("MDL#ExtraDataPM|CFG#EnergyMonitor.Links|PRM#AvatarLink1|ATB#avatarNodeId") as IAttribute;
            serviceConnectionId = serviceConnection?.AsString();
            if (!string.IsNullOrEmpty(serviceConnectionId))
            {
                serviceConnection = extraData?.GetElement("MDL#ExtraDataPM|GRP#" + serviceConnectionId + "|ATB#AvatarStatus") as IAttribute;
                if (serviceConnection != null && !avatarNodeStatusAttributes.Contains(serviceConnection))
                {
                    avatarNodeStatusAttributes.Add(serviceConnection);
                }
            }
            // These five flags feed OnAvatarStatusUpdate. Each one found is both recorded and
            // subscribed, so a change to any of them recomputes the status.
            d83Attribute = GetElement("MDL#DeviceParameters|CFG#STATUS|PRM#D83|ATB#Value") as IAttribute;
            d80Attribute = GetElement("MDL#DeviceParameters|CFG#STATUS|PRM#D80|ATB#Value") as IAttribute;
            d1008Attribute = GetElement("MDL#DeviceParameters|CFG#DIAGNOSTIC|PRM#D1008|ATB#Value") as IAttribute;
            d81Attribute = GetElement("MDL#DeviceParameters|CFG#STATUS|PRM#D81|ATB#Value") as IAttribute;
            d702Attribute = GetElement("MDL#DeviceParameters|CFG#STATUS|PRM#D702|ATB#Value") as IAttribute;
            if (d83Attribute != null)
            {
                avatarStatusAttributes.Add(d83Attribute);
                d83Attribute.ValueChanged += OnAvatarStatusUpdate;
            }
            if (d80Attribute != null)
            {
                avatarStatusAttributes.Add(d80Attribute);
                d80Attribute.ValueChanged += OnAvatarStatusUpdate;
            }
            if (d81Attribute != null)
            {
                avatarStatusAttributes.Add(d81Attribute);
                d81Attribute.ValueChanged += OnAvatarStatusUpdate;
            }
            if (d1008Attribute != null)
            {
                avatarStatusAttributes.Add(d1008Attribute);
                d1008Attribute.ValueChanged += OnAvatarStatusUpdate;
            }
            if (d702Attribute != null)
            {
                avatarStatusAttributes.Add(d702Attribute);
                d702Attribute.ValueChanged += OnAvatarStatusUpdate;
            }
            // Seeds the node status from the current flag values before any change event fires.
            OnAvatarStatusUpdate(null, null);
        }

        /// <summary>
        /// Device Status Management
        /// </summary>
        private void DeviceStatusManagement()
        {
            // The device status summary is written to the DeviceStatus attribute of the module
            // configuration, which OnDeviceStatusUpdate fills from D833 and D1023.
            deviceStatusAttribute = GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DeviceStatus") as IAttribute;
            
            d833Attribute = GetElement("MDL#DeviceParameters|CFG#DIAGNOSTIC|PRM#D833|ATB#Value") as IAttribute;
            d1023Attribute = GetElement("MDL#DeviceParameters|CFG#DIAGNOSTIC|PRM#D1023|ATB#Value") as IAttribute;
            if (d833Attribute != null)
            {
                deviceStatusAttributes.Add(d833Attribute);
                d833Attribute.ValueChanged += OnDeviceStatusUpdate;
            }

            if (d1023Attribute != null)
            {
                deviceStatusAttributes.Add(d1023Attribute);
                d1023Attribute.ValueChanged += OnDeviceStatusUpdate;
            }
            // Runs the handler once so the device status reflects the current diagnostics right
            // away.
            OnDeviceStatusUpdate(null, null);


        }

        /// <summary>
        /// Checks conditions in priority order: not synchronized gives 0, D827 gives 3, D826 gives
        /// 1, a D530, D825 or D828 flag gives 2, connected gives 1, and anything else gives 2. The
        /// result goes to every node status attribute and the device status, and the fault flag is
        /// set only for status 3.
        /// </summary>
        private void OnSystemAvatarStatusUpdate(object sender, IAttribute attribute)
        {

            int status = 0;

            bool connectionStatus = d83Attribute != null && d83Attribute.AsBoolean();

            //case NO_COMMUNICATION

            if ("NO".Equals(synchronizationAtt.AsString()))
            {
                // synchronizationAtt is read without a null check, so it must be resolved before
                // this handler runs.
                status = 0;
            }
            else if (d827Attribute != null && d827Attribute.AsBoolean())
            {
                status = 3;
            }
            else if (d826Attribute != null && d826Attribute.AsBoolean())
            {
                status = 1;
            }
            else if ((d530Attribute != null) && (d825Attribute != null) && (d828Attribute != null) && 
                ( d530Attribute.AsBoolean() || d825Attribute.AsBoolean() || d828Attribute.AsBoolean()))
            {
                // This branch is reached only when D530, D825 and D828 all exist. A single missing
                // one skips it even if another is true.
                status = 2;
                kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, new object[] { "System", "EnergyMonitoringTab", false });
            }
            else if (connectionStatus)
            {
                status = 1;
            }
            else
            {
                status = 2;
            }

            // Runs after the branch above, so when D825 or D828 caused status 2 while D530 is
            // false, the tab is first disabled and then set again from GetIsVimPresent. This later
            // call wins.
            if (d530Attribute != null && !d530Attribute.AsBoolean())
            {
                kernel.ServicesManager.ExecuteInternalService(ENABLE_TAB, new object[] { "System", "EnergyMonitoringTab", GetIsVimPresent() });
            }
            avatarNodeStatusAttributes?.ForEach(a => { a?.ChangeFrom(this, status); });
            deviceStatusAttribute?.ChangeFrom(this, status);
            deviceInFaultAttribute?.ChangeFrom(this, (status == 3));
        }

        /// <summary>
        /// Priority order: not synchronized gives 0, fault D80 or health D1008 gives 3, warning D81
        /// or D702 gives 2, connected D83 gives 1, and otherwise 3. A missing attribute counts as
        /// false. Example: D83 true and D81 true gives 2, because warnings are checked before the
        /// connection.
        /// </summary>
        private void OnAvatarStatusUpdate(object sender, IAttribute attribute)
        {

            int status = 0;

            bool connectionStatus = d83Attribute != null && d83Attribute.AsBoolean();

            bool faultStatus = d80Attribute != null && d80Attribute.AsBoolean();

            bool warningStatus = d81Attribute != null && d81Attribute.AsBoolean();

            bool healthStatus = d1008Attribute != null && d1008Attribute.AsBoolean();

            bool warningStatusDiagnosticClear = d702Attribute != null && d702Attribute.AsBoolean();


            //case NO_COMMUNICATION
            if ("NO".Equals(synchronizationAtt.AsString()))
            {
                status = 0;
            }
            else if (faultStatus || healthStatus)
            {
                status = 3;
            }
            else if (warningStatus || (warningStatusDiagnosticClear))
            {
                status = 2;
            }
            else if (connectionStatus)
            {
                status = 1;
            }
            else
            {
                // Connected is the only path to status 1, so a link with no active flags that is
                // not connected is reported at the fault level.
                status = 3;
            }

            // Only the linked node status attributes are written here. The device status is
            // handled separately by OnDeviceStatusUpdate.
            avatarNodeStatusAttributes?.ForEach(a => { a?.ChangeFrom(this, status); });
        }

        /// <summary>
        /// Maps the D833 and D1023 codes to a device status. D833 equal to 5 or 3 gives 3.
        /// Otherwise either attribute at 2 or 4 gives 1, and everything else gives 0. Example: D833
        /// = 1 and D1023 = 4 gives 1.
        /// </summary>
        private void OnDeviceStatusUpdate(object sender, IAttribute attribute)
        {

            int status = 0;

            if ("NO".Equals(synchronizationAtt.AsString()))
            {
                status = 0;
            }

            else if (d833Attribute != null && (ushort)d833Attribute.AsObject() == 5)
            {
                // The (ushort) casts unbox, so AsObject must return a boxed ushort. Any other
                // boxed type throws InvalidCastException.
                status = 3;
            }
            else if (d833Attribute != null && (ushort)d833Attribute.AsObject() == 3)
            {
                status = 3;
            }
            else if ((d833Attribute != null && ((ushort)d833Attribute.AsObject() == 2 || (ushort)d833Attribute.AsObject() == 4)) ||
                (d1023Attribute != null && ((ushort)d1023Attribute.AsObject() == 2 || (ushort)d1023Attribute.AsObject() == 4)))
            {
                status = 1;
            }
            else
            {
                status = 0;
            }

            deviceStatusAttribute?.ChangeFrom(this, status);
        }

        /// <summary>
        /// Only the brick that is the first circuit breaker of its parent avatar subscribes to its
        /// own D11 reference and loads the parent avatar's IR/FLA parameters. Every other brick
        /// returns without changes.
        /// </summary>
        private void IrFLaDependencyManagement()
        {
            // The parent avatar is found by parentSlotId in the topology. A null topology or no
            // match leaves device null and skips everything.
            AvatarInfo parentAvatar = AvatarTopology?.Avatars?.FirstOrDefault(a => a.SlotId == parentSlotId);
            AvatarDevice device = null;
            if(parentAvatar != null)
            {
                foreach (var avatarDevice in parentAvatar.Devices)
                {
                    if (avatarDevice.Type == DeviceType.CIRCUIT_BREAKER)
                    {
                        device = avatarDevice;
                        break;
                    }
                }
            }

            if (device != null && device.SlotId == elementOwner.Id)
            {
                deviceReferenceAttribute = GetModel(DevicePMModelId)?.GetConfiguration("INFORMATION")?.GetParameter("D11")?.GetAttribute("Value");
                if (deviceReferenceAttribute != null)
                {
                    deviceReferenceAttribute.ValueChanged += OnDeviceReferenceChanged;
                }

                GetIrFlaParameters(parentSlotId);
            }
        }

        /// <summary>
        /// Resolves D165 and D637 from the thermal-overload configuration of the given avatar's
        /// brick. When the slot is given but the brick is missing, both fields are reset to null.
        /// When the slot is empty, they are left unchanged.
        /// </summary>
        private void GetIrFlaParameters(string avatarSlotId)
        {
            if(!string.IsNullOrEmpty(avatarSlotId))
            {
                string parametersManagerPath = string.Format(PARAMETER_BRICK_PATH, avatarSlotId);
                ParametersManagerBrick parametersManagerBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parametersManagerPath);
                irFlaParameter = parametersManagerBrick?.GetElement("MDL#DeviceParameters|CFG#LPRTHOVERLOAD|PRM#D165") as IParameter;
                irFlaParameter2 = parametersManagerBrick?.GetElement("MDL#DeviceParameters|CFG#LPRTHOVERLOAD|PRM#D637") as IParameter;
            }
        }

        /// <summary>
        /// Handles the reverse case, called with an avatar's slot. It finds that avatar's first
        /// circuit breaker, reads the breaker's D11 reference attribute, and loads the avatar's
        /// IR/FLA parameters only if that attribute exists. It does not subscribe to reference
        /// changes.
        /// </summary>
        private void SetIrFlaParametersIfDeviceLoadsFirst(string avatarSlotId)
        {
            if (!string.IsNullOrEmpty(avatarSlotId))
            {
                AvatarInfo parentAvatar = AvatarTopology?.Avatars?.FirstOrDefault(a => a.SlotId == avatarSlotId);
                AvatarDevice avatarDevice = null;
                if (parentAvatar != null)
                {
                    foreach (var device in parentAvatar.Devices)
                    {
                        if (device.Type == DeviceType.CIRCUIT_BREAKER)
                        {
                            avatarDevice = device;
                            break;
                        }
                    }
                }

                if (avatarDevice != null && !string.IsNullOrEmpty(avatarDevice.SlotId))
                {
                    string parametersManagerPath = string.Format(PARAMETER_BRICK_PATH, avatarDevice.SlotId);
                    ParametersManagerBrick parametersManagerBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parametersManagerPath);
                    deviceReferenceAttribute = parametersManagerBrick?.GetElement("MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value") as IAttribute;
                    if(deviceReferenceAttribute != null)
                    {
                        GetIrFlaParameters(avatarSlotId);
                    }
                }
            }
        }

        /// <summary>
        /// Reference changes during loading are ignored. After loading, the IR/FLA limits are
        /// recomputed and the current value is clamped if needed.
        /// </summary>
        private void OnDeviceReferenceChanged(object sender, IAttribute attribute)
        {
            if (!isLoading)
            {
                string deviceReference = attribute.AsString();
                UpdateIrFlaMinMaxValue(deviceReference, true);
            }
        }

        /// <summary>
        /// Picks a rating, a limit pair and a default value from the breaker reference, using
        /// larger numbers for avatars L009 and L010. A reference that matches none of the cases
        /// leaves all three at 0. Both IR/FLA parameters are then updated the same way.
        /// </summary>
        private void UpdateIrFlaMinMaxValue(string reference, bool updateValue)
        {
            ushort maxValue = 0;
            ushort minValue = 0;
            ushort valueToSet = 0;
            string avatarId = string.Empty;
            // This local avatarId is the parent avatar's ID and hides the brick's own avatarId
            // field inside this method.
            AvatarInfo avatarInfo = AvatarTopology?.Avatars?.FirstOrDefault(a => a.SlotId == parentSlotId);
            avatarId = avatarInfo?.ID;
            List<string> exceptionAvatars = new List<string> { "L009", "L010" };
            if ("TPRST009".Equals(reference) || "TPRSS009".Equals(reference) || "TPRPM009".Equals(reference))
            {
                if (exceptionAvatars.Contains(avatarId))
                {
                    valueToSet = maxValue = minValue = 32;
                }
                else
                {
                    valueToSet = maxValue = minValue = 18;
                }
                
                // The chained assignment sets value, max and min to the rating, then min is
                // overwritten. Example: "TPRST009" on a non-exception avatar leaves valueToSet 18,
                // maxValue 18 and minValue 900.
                minValue = 900;
            }
            else if ("TPRST025".Equals(reference) || "TPRSS025".Equals(reference))
            {
                if (exceptionAvatars.Contains(avatarId))
                {
                    valueToSet = maxValue = minValue = 87;
                }
                else
                {
                    valueToSet = maxValue = minValue = 50;
                }
                minValue = 2500;
            }
            else if ("TPRST038".Equals(reference) || "TPRSS038".Equals(reference) || "TPRPM038".Equals(reference))
            {
                if (exceptionAvatars.Contains(avatarId))
                {
                    valueToSet = maxValue = minValue = 132;
                }
                else
                {
                    valueToSet = maxValue = minValue = 76;
                }
                minValue = 3800;
            }
            else if ("TPRST065".Equals(reference) || "TPRSS065".Equals(reference))
            {
                if (exceptionAvatars.Contains(avatarId))
                {
                    valueToSet = maxValue = minValue = 561;
                }
                else
                {
                    valueToSet = maxValue = minValue = 325;
                }
                minValue = 6500;
            }
            else if ("TPRST080".Equals(reference) || "TPRSS080".Equals(reference) || "TPRPM080".Equals(reference))
            {
                if (exceptionAvatars.Contains(avatarId))
                {
                    valueToSet = maxValue = minValue = 690;
                }
                else
                {
                    valueToSet = maxValue = minValue = 400;
                }
                minValue = 8000;
            }

            // The parameters are resolved lazily in case the parent brick was not available when
            // the dependency was first set up.
            if (irFlaParameter == null)
            {
                GetIrFlaParameters(parentSlotId);
            }

            if (irFlaParameter != null)
            {
                // The arguments bind by position to (max, min), so minValue goes to the max slot.
                // In the TPRST009 example, MaxValue becomes 900 and MinValue becomes 18, with 18
                // as the fallback value.
                UpdateIRFLAparameterValues(irFlaParameter, minValue, maxValue, valueToSet, updateValue);
            }

            if (irFlaParameter2 != null)
            {
                UpdateIRFLAparameterValues(irFlaParameter2, minValue, maxValue, valueToSet, updateValue);
            }
        }

        /// <summary>
        /// When an update is requested, the current value is reset to the given value if it falls
        /// outside [min, max]. The limit attributes are then always written. Example: current 50
        /// with min 18 and max 900 is kept, while 5 is replaced.
        /// </summary>
        private void UpdateIRFLAparameterValues(IParameter flaparmeter, ushort max, ushort min, ushort value, bool isUpdateRequired)
        {
            if (isUpdateRequired)
            {
                string tempValue = flaparmeter?.GetAttribute("Value")?.AsString();
                ushort ValueToUpdate = 0;
                // A value that fails to parse, or is empty, counts as 0, so with a nonzero min it
                // is always replaced.
                ushort.TryParse(tempValue, out ValueToUpdate);

                if (ValueToUpdate < min || ValueToUpdate > max)
                {
                    flaparmeter?.GetAttribute("Value")?.ChangeFrom(this, value);
                }
            }

            // The limits are written after the value check, so the check uses the new bounds
            // passed in, not the old attributes.
            flaparmeter?.GetAttribute("MinValue")?.ChangeFrom(this, min);
            flaparmeter?.GetAttribute("MaxValue")?.ChangeFrom(this, max);
        }

        /// <summary>
        /// Subscribes the space-update handler to the Value of every parameter in the width,
        /// weight, heat and energy-consumption groups of the device model, and records each
        /// attribute in the matching list.
        /// </summary>
        private void LoadDeviceRelatedParameters()
        {
            IModel deviceModel = GetModel(DevicePMModelId); //device model

            if (deviceModel != null)
            {
                IGroup widthGrp = deviceModel.GetGroup("WidthParameters");
                IGroup weightGrp = deviceModel.GetGroup("WeightParameters");
                IGroup heatGrp = deviceModel.GetGroup("HeatParameters");
                IGroup electricalGrp = deviceModel.GetGroup("EnergyConsumptionParameters");

                if (widthGrp != null)
                {
                    IList<IParameter> widthParameters = widthGrp.GetParameters();

                    foreach (IParameter parameter in widthParameters)
                    {
                        IExtendedAttribute extendedAttribute = parameter.GetAttribute("Value");
                        if (extendedAttribute != null)
                        {
                            // The Contains check stops a rerun from subscribing the same attribute
                            // twice. If the list is null, nothing in that group is subscribed.
                            if (deviceWidthAttributes != null && !deviceWidthAttributes.Contains(extendedAttribute))
                            {
                                deviceWidthAttributes.Add(extendedAttribute);
                                extendedAttribute.ValueChanged += OnDeviceDataChangeUpdateAvailableSpace;
                            }
                        }
                    }
                }

                if (weightGrp != null)
                {
                    IList<IParameter> weightParameters = weightGrp.GetParameters();

                    foreach (IParameter parameter in weightParameters)
                    {
                        IExtendedAttribute extendedAttribute = parameter.GetAttribute("Value");
                        if (extendedAttribute != null)
                        {
                            if (deviceWeightAttributes != null && !deviceWeightAttributes.Contains(extendedAttribute))
                            {
                                deviceWeightAttributes.Add(extendedAttribute);
                                extendedAttribute.ValueChanged += OnDeviceDataChangeUpdateAvailableSpace;
                            }
                        }
                    }
                }

                if (heatGrp != null)
                {
                    IList<IParameter> heatParameters = heatGrp.GetParameters();

                    foreach (IParameter parameter in heatParameters)
                    {
                        IExtendedAttribute extendedAttribute = parameter.GetAttribute("Value");
                        if (extendedAttribute != null)
                        {
                            if (deviceHeatAttributes != null && !deviceHeatAttributes.Contains(extendedAttribute))
                            {
                                deviceHeatAttributes.Add(extendedAttribute);
                                extendedAttribute.ValueChanged += OnDeviceDataChangeUpdateAvailableSpace;
                            }
                        }
                    }
                }

                if (electricalGrp != null)
                {
                    IList<IParameter> electricalParameters = electricalGrp.GetParameters();

                    foreach (IParameter parameter in electricalParameters)
                    {
                        IExtendedAttribute extendedAttribute = parameter.GetAttribute("Value");
                        if (extendedAttribute != null)
                        {
                            if (deviceEnergyConsumptionAttributes != null && !deviceEnergyConsumptionAttributes.Contains(extendedAttribute))
                            {
                                deviceEnergyConsumptionAttributes.Add(extendedAttribute);
                                extendedAttribute.ValueChanged += OnDeviceDataChangeUpdateAvailableSpace;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the saved unit choices once at load. Units are pushed only when the selection is
        /// "in", "°F" or "lb", and otherwise parameters keep their own unit. GetAttribute("Unit")
        /// must exist on every listed parameter.
        /// </summary>
        private void UpdateUnitCustomization()
        {
            if ("in".Equals(unitLengthAttr.AsString()))
            {
                if (unitLengthParameters != null)
                {
                    foreach (IParameter param in unitLengthParameters)
                    {
                        param.GetAttribute("Unit").ChangeFrom(this, "in");
                    }
                }
            }

            if ("°F".Equals(unitTemperatureAttr.AsString()))
            {
                if (unitTemperatureParameters != null)
                {
                    foreach (IParameter param in unitTemperatureParameters)
                    {
                        // For avatar D005, only parameters currently shown in "°C" switch to "°F",
                        // so parameters with other units are left alone.
                        if ("D005".Equals(avatarId))
                        {
                            String unitString = param.GetAttribute("Unit").AsString();
                            if ("°C".Equals(unitString))
                            {
                                param.GetAttribute("Unit").ChangeFrom(this, "°F");
                            }
                        }
                        else
                        {
                            param.GetAttribute("Unit").ChangeFrom(this, "°F");
                        }
                    }
                }
            }

            if ("lb".Equals(unitWeightAttr.AsString()))
            {
                if (unitWeightParameters != null)
                {
                    foreach (IParameter param in unitWeightParameters)
                    {
                        param.GetAttribute("Unit").ChangeFrom(this, "lb");
                    }
                }
            }
        }

        /// <summary>
        /// Pushes a new weight unit to every weight parameter, except while loading.
        /// </summary>
        private void UnitWeightAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            string unitValue = attribute.AsString();

            if (!isLoading)
            {
                if (unitWeightParameters != null)
                {
                    foreach (IParameter param in unitWeightParameters)
                    {
                        param.GetAttribute("Unit").ChangeFrom(this, unitValue);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes a new temperature unit to the temperature parameters, except while loading. For
        /// avatar D005, only parameters whose current unit is "°C" or "°F" are changed.
        /// </summary>
        private void UnitTemperatureAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            string unitValue = attribute.AsString();

            if (!isLoading)
            {
                if (unitTemperatureParameters != null)
                {
                    foreach (IParameter param in unitTemperatureParameters)
                    {
                        if ("D005".Equals(avatarId))
                        {
                            string unitString = param.GetAttribute("Unit").AsString();
                            if ("°C".Equals(unitString) || "°F".Equals(unitString))
                            {
                                param.GetAttribute("Unit").ChangeFrom(this, unitValue);
                            }
                        }
                        else
                        {
                            param.GetAttribute("Unit").ChangeFrom(this, unitValue);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Runs on a motor-rating unit change. It recomputes the kW rating D524 from D164 and D414,
        /// and the hp rating D525 from D164 and D645, on this slot's own brick, then resets
        /// short-circuit setting D425 for the new unit. Unlike the other unit handlers, it does not
        /// check isLoading.
        /// </summary>
        private void UnitMotorRatingAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            string slotId = elementOwner.Id;
            string path = string.Format(PARAMETER_BRICK_PATH, slotId);
            ParametersManagerBrick parameterManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path);
            IConfiguration avatarConfig = parameterManager?.GetModel(DevicePMModelId)?.GetConfiguration("CONFIGURATION");
            if (avatarConfig != null)
            {
                IParameter kwMotorRating = avatarConfig.GetParameter("D524");

                if (kwMotorRating != null)
                {
                    string powerToUnit = avatarConfig.GetParameter("D164")?.GetAttribute("Value")?.AsString();
                    string selectedRatingsetting = avatarConfig.GetParameter("D414")?.GetAttribute("Value")?.AsString();

                    // Both ratings are recomputed whatever unit was chosen, so switching units
                    // overwrites D524 and D525 with defaults.
                    int powerRatingValue = ReferenceHelper.GeDefaultPowerRatingValue(powerToUnit, selectedRatingsetting, "kW");
                    kwMotorRating.GetAttribute("Value")?.ChangeFrom(this, powerRatingValue);
                }

                kwMotorRating = avatarConfig.GetParameter("D525");
                if (kwMotorRating != null)
                {
                    string powertoUnit = avatarConfig.GetParameter("D164")?.GetAttribute("Value")?.AsString();
                    string differentialSettingInHorseUnit = avatarConfig.GetParameter("D645")?.GetAttribute("Value")?.AsString();

                    int hpRatingValue = ReferenceHelper.GeDefaultPowerRatingValue(powertoUnit, differentialSettingInHorseUnit, "hp");
                    kwMotorRating.GetAttribute("Value")?.ChangeFrom(this, hpRatingValue);
                }

                // The new unit string is passed as it is, so its spelling decides the
                // short-circuit value below.
                var shortCircSettings = avatarConfig.GetParameter("D425");
                if (shortCircSettings != null)
                {
                    UpdateScProtectionRange(attribute.AsString(), shortCircSettings);
                }
            }
        }

        /// <summary>
        /// Pushes a new length unit to every length parameter, except while loading.
        /// </summary>
        private void UnitLengthAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            string unitValue = attribute.AsString();

            if (!isLoading)
            {
                if (unitLengthParameters != null)
                {
                    foreach (IParameter param in unitLengthParameters)
                    {
                        param.GetAttribute("Unit").ChangeFrom(this, unitValue);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the short-circuit protection Value to 2 for "kW", compared ignoring case. Any other
        /// unit, including null, gives 3.
        /// </summary>
        private void UpdateScProtectionRange(string motorRatingUnit, IParameter scProtectionParameter)
        {
            var value = scProtectionParameter?.GetAttribute("Value");
            if (value != null)
            {
                if (string.Equals(motorRatingUnit, "kW", StringComparison.InvariantCultureIgnoreCase))
                {
                    value.ChangeFrom(this, 2);
                }
                else
                {
                    value.ChangeFrom(this, 3);
                }
            }
        }


        /// <summary>
        /// Subscribes the scale and unit handlers to the analog type selections: D269 and D274 for
        /// inputs and D270 for the output. Any that are missing are skipped.
        /// </summary>
        private void ManageAnalogIOAvatar()
        {
            d269Attribute = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D269|ATB#Value") as IAttribute;
            d274Attribute = GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D274|ATB#Value") as IAttribute;
            d270Attribute = GetElement("MDL#DeviceParameters|CFG#AOMANAGEMENT|PRM#D270|ATB#Value") as IAttribute;

            if (d269Attribute != null)
            {
                d269Attribute.ValueChanged += D269Attribute_ValueChanged;
            }

            if (d274Attribute != null)
            {
                d274Attribute.ValueChanged += D274Attribute_ValueChanged;
            }

            if (d270Attribute != null)
            {
                d270Attribute.ValueChanged += D270Attribute_ValueChanged;
            }
        }

        /// <summary>
        /// Writes the scale and unit that match the D270 selection onto D757, using the same table
        /// as the analog inputs.
        /// </summary>
        private void D270Attribute_ValueChanged(object sender, IAttribute attribute)
        {
            IAttribute analogScale = GetElement("MDL#DeviceParameters|CFG#AOMANAGEMENT|PRM#D757|ATB#Scale") as IAttribute;
            IAttribute analogUnit = GetElement("MDL#DeviceParameters|CFG#AOMANAGEMENT|PRM#D757|ATB#Unit") as IAttribute;

            string analogInReading = attribute.AsString();
            // The third and fourth outputs receive the min and max range strings, whatever their
            // local names say, and they are not written anywhere.
            GetScaleAndUnit(analogInReading, out string adc2Scale, out string adc2Unit, out string adc1Scale, out string adc1Unit);

            analogScale?.ChangeFrom(this, adc2Scale);
            analogUnit?.ChangeFrom(this, adc2Unit);
        }
    }

    #endregion
}
