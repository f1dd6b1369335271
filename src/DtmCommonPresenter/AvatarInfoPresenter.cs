/*
 * Presents one avatar's information and keeps its dependent parameters in step as values change.
 * GetMyAvatarInformation builds the description and device modules from the avatar's parameter
 * brick. It also caches rating, voltage, protection and supply-type attributes in fields and
 * subscribes handlers to them. Those handlers recompute current ratings and device references,
 * toggle read-only flags and push HMI events. Since the handlers read the cached fields,
 * GetMyAvatarInformation must run before they are useful. UnlinkDeviceParameters detaches the
 * per-device handlers. InitializePresenter and ReleasePresenter attach and detach the island-level
 * ones read from the solution brick.
 */
using System.Collections.Generic;
using DtmCommonPresenter.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using DtmCommonShared.ReferenceFiltering;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using UIMessagesLibrary.UISpecificMessages;
using DtmCommonPresenter.Properties;
using static DtmCommonShared.MessageIds;

namespace DtmCommonPresenter
{
    public class AvatarInfoPresenter : DtmCommonBusinessPresenter
    {
        private const string Parameter = "Parameter";
        private const string Panel = "Panel";
        private const string DataSourceType = "DataSourceType";
        private const string PanelId = "PanelId";
        private const string AvatarModules = "AvatarModules";
        private const string DeviceModule = "DeviceModule";
        private const string AvatarPosition = "AvatarPosition";
        private const string DevicePosition = "DevicePosition";
        private const string DeviceCount = "DeviceCount";
        /// <summary>
        /// Paths into the brick found under SYSTEM_AVATAR_PARAMETER_BRICK_PATH. The same kW and hp
        /// voltage paths are also resolved inside each avatar's own brick in
        /// Enable_Or_Disable_EnergyMonitoring_OnPowerSupplyTypeChange, so island and avatar
        /// voltages can be compared.
        /// </summary>
        private const string ISLAND_POWER_SUPPLY_TYPE_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D762|ATB#Value";
        private const string ISLAND_MAIN_VOLTAGE_ATTR_KW_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D414|ATB#Value";
        private const string ISLAND_MAIN_VOLTAGE_ATTR_HP_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D645|ATB#Value";
        private const string ISLAND_MOUNTING_DIRECTION_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D523|ATB#Value";
        private const string ISLAND_AMBIENT_TEMP_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D661|ATB#Value";
        /// <summary>
        /// Position and image attributes already subscribed by ProcessCharacteristics. The Contains
        /// checks against these lists keep each attribute to one handler, and
        /// UnlinkDeviceParameters walks them to detach.
        /// </summary>
        private readonly List<IAttribute> devicePositionAttributes = new List<IAttribute>();
        private readonly List<IAttribute> deviceImageAttributes = new List<IAttribute>();
        /// <summary>
        /// Keyed by "PMId|Path" of each device's D11 parameter, the same format
        /// GetParameterControlInfo gives FullPath. This lets WriteEditModeValue recognise a written
        /// control as a reference and copy it to the others.
        /// </summary>
        private Dictionary<string, IParameter> referenceParameters = new Dictionary<string, IParameter>();
        /// <summary>
        /// False when the motor rating unit reads "kW" and true for any other value. It selects
        /// whether kW or hp voltages are compared when energy monitoring is re-evaluated.
        /// </summary>
        private bool motorRating = false;
        private  bool vimEnabled = false;
        private  bool simEnabled = false;
        /// <summary>
        /// Set by GetParameterControlInfo whenever it meets parameter D526. The handlers for
        /// protection scheme, power rating and derating write the computed current into it.
        /// </summary>
        private  IAttribute currentRatingAttrb = null;
        private bool isEnergyMonEnabled = false;
        private  IAttribute vimEnabledAttribute;
        private  IExtendedAttribute simEnabledAttribute;
        /// <summary>
        /// Backing field of the AvatarInfo property. UnlinkDeviceParameters resets it to null, so
        /// the property resolves it again from the topology on next use.
        /// </summary>
        private AvatarInfo avatarInfo;
        /// <summary>
        /// Devices recorded by ConfigureD7AttrForYDAvatar for avatars L009 and L010.
        /// WriteEditModeValue and UpdateReference route references for these slots through
        /// CheckUpdatedReferenceForYDAvatars.
        /// </summary>
        private readonly List<AvatarDevice> ydSwitches = new List<AvatarDevice>();
        private IAttribute islandPowerSupplyTypeAttr;
        private IAttribute islandMainVoltageKWAttr;
        private IAttribute islandMainVoltageHPAttr;
        private IAttribute powerSupplyTypeAttr;
        private IAttribute motorRatingUnitAttribute;
        private IAttribute powerRatingKwAttr;
        private IAttribute powerRatingHpAttr;
        private IAttribute scProtectionAttr;
        private IAttribute voltageRatingKwAttr;
        private IAttribute voltageRatingHPAttr;
        private IAttribute mountingDirectionAttr;
        private IAttribute ambientTempAttr;
        private ReferenceHelper referenceHelper;

        /// <summary>
        /// Subscribes to the island-level supply type, voltage, mounting and temperature attributes
        /// before the base initialisation runs. ReleasePresenter detaches the same five handlers.
        /// </summary>
        public override bool InitializePresenter(string id)
        {
            modifySymbolRequired = false;
            // When the solution brick is absent, the island fields stay null.
            // Enable_Or_Disable_EnergyMonitoring_OnPowerSupplyTypeChange then returns early,
            // because it requires all three island attributes.
            var solutionBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(SYSTEM_AVATAR_PARAMETER_BRICK_PATH);
            if(solutionBrick != null)
            {
                islandPowerSupplyTypeAttr = solutionBrick.GetElement(ISLAND_POWER_SUPPLY_TYPE_PATH) as IAttribute;
                if(islandPowerSupplyTypeAttr != null)
                {
                    // One handler serves supply type and both voltage units. Any of these changes
                    // re-runs the energy-monitoring check for every non-drive avatar in the
                    // topology.
                    islandPowerSupplyTypeAttr.ValueChanged += PowerSupplyType_Or_Voltage_ValueChanged;
                }

                islandMainVoltageKWAttr = solutionBrick.GetElement(ISLAND_MAIN_VOLTAGE_ATTR_KW_PATH) as IAttribute;
                if(islandMainVoltageKWAttr != null)
                {
                    islandMainVoltageKWAttr.ValueChanged += PowerSupplyType_Or_Voltage_ValueChanged;
                }

                islandMainVoltageHPAttr = solutionBrick.GetElement(ISLAND_MAIN_VOLTAGE_ATTR_HP_PATH) as IAttribute;
                if(islandMainVoltageHPAttr != null)
                {
                    islandMainVoltageHPAttr.ValueChanged += PowerSupplyType_Or_Voltage_ValueChanged;
                }

                mountingDirectionAttr = solutionBrick.GetElement(ISLAND_MOUNTING_DIRECTION_PATH) as IAttribute;
                if(mountingDirectionAttr != null)
                {
                    // Mounting direction and ambient temperature share DeratingChanged. That
                    // handler recomputes the multiplier from both values each time, so either
                    // change gives the same result.
                    mountingDirectionAttr.ValueChanged += DeratingChanged;
                }

                ambientTempAttr = solutionBrick.GetElement(ISLAND_AMBIENT_TEMP_PATH) as IAttribute;
                if(ambientTempAttr != null)
                {
                    ambientTempAttr.ValueChanged += DeratingChanged;
                }
            }

            return base.InitializePresenter(id);
        }

        /// <summary>
        /// Detaches every handler that GetMyAvatarInformation, ProcessCharacteristics and
        /// GetParameterControlInfo attached. The tracking lists are emptied, so the next build
        /// finds every attribute absent from them and subscribes it again.
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            if (devicePositionAttributes != null)
            {
                foreach (IAttribute attribute in this.devicePositionAttributes)
                {
                    // Each attribute in the list was subscribed exactly once, thanks to the
                    // Contains check in ProcessCharacteristics, so one removal detaches it.
                    attribute.ValueChanged -= OnDevicePositionValueChanged;
                }
                this.devicePositionAttributes.Clear();
            }

            if (deviceImageAttributes != null)
            {
                foreach (IAttribute attribute in this.deviceImageAttributes)
                {
                    attribute.ValueChanged -= OnDeviceImageValueChanged;
                }
                this.deviceImageAttributes.Clear();
            }

            // The cached attribute fields are left in place, not nulled. Removing a handler that
            // is not attached has no effect on a .NET event, so a repeated unlink is harmless.
            if (vimEnabledAttribute != null)
            {
                vimEnabledAttribute.ValueChanged -= Atb_energyMonitoring_ValueChanged;
            }

            if (simEnabledAttribute != null)
            {
                simEnabledAttribute.ValueChanged -= SimEnabledAttribute_ValueChanged;
            }

            if (currentRatingAttrb != null)
            {
                currentRatingAttrb.ValueChanged -= Atb_currentRating_ValueChanged;
            }

            if (motorRatingUnitAttribute != null)
            {
                motorRatingUnitAttribute.ValueChanged -= MotorRatingUnitAttribute_ValueChanged;
            }

            if (voltageRatingKwAttr != null)
            {
                voltageRatingKwAttr.ValueChanged -= MotorRatingChanged;
            }

            if (voltageRatingHPAttr != null)
            {
                voltageRatingHPAttr.ValueChanged -= MotorRatingChanged;
            }

            if (powerRatingKwAttr != null)
            {
                powerRatingKwAttr.ValueChanged -= PowerRatingAttr_ValueChanged;
            }

            if (powerRatingHpAttr != null)
            {
                powerRatingHpAttr.ValueChanged -= PowerRatingAttr_ValueChanged;
            }

            if (scProtectionAttr != null)
            {
                scProtectionAttr.ValueChanged -= ScProtectionAttr_ValueChanged;
            }

            // Only avatarInfo is cleared here. The next read of AvatarInfo looks up the avatar
            // again by CLIENT_OWNER_ID.
            this.avatarInfo = null;
            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// Mirrors InitializePresenter: it removes the handlers from the island attributes resolved
        /// there before the base release.
        /// </summary>
        public override bool ReleasePresenter()
        {
            if(islandPowerSupplyTypeAttr != null)
            {
                islandPowerSupplyTypeAttr.ValueChanged -= PowerSupplyType_Or_Voltage_ValueChanged;
            }

            if(islandMainVoltageKWAttr != null)
            {
                islandMainVoltageKWAttr.ValueChanged -= PowerSupplyType_Or_Voltage_ValueChanged;
            }

            if(islandMainVoltageHPAttr != null)
            {
                islandMainVoltageHPAttr.ValueChanged -= PowerSupplyType_Or_Voltage_ValueChanged;
            }

            if(mountingDirectionAttr != null)
            {
                mountingDirectionAttr.ValueChanged -= DeratingChanged;
            }

            if(ambientTempAttr != null)
            {
                ambientTempAttr.ValueChanged -= DeratingChanged;
            }

            return base.ReleasePresenter();
        }
        #region Datasource

        /// <summary>
        /// Answers only GetInfoRqst. It switches on InfoId, and unknown ids, like other request
        /// types, go to the base presenter.
        /// </summary>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage responseMessage = null;
            if (request is GetInfoRqst)
            {
                GetInfoRqst getInfoRequest = (GetInfoRqst)request;
                string id = getInfoRequest.InfoId;
                switch (id)
                {
                    case "AVATAR_INFORMATION":
                        // Building the information also caches attributes and subscribes handlers
                        // as a side effect, so this request is what arms the presenter's
                        // reactions.
                        var avatarInformation = GetMyAvatarInformation();
                        responseMessage = new GetInfoRsp(panelId) { Value = avatarInformation };
                        break;
                    case "RATING_UNIT":
                        // Sends the cached flag, which GetMyAvatarInformation or
                        // MotorRatingUnitAttribute_ValueChanged last set: true means the unit is
                        // not kW.
                        responseMessage = new GetInfoRsp(panelId) { Value = motorRating};
                        break;
                    case "MAIN_VOLTAGE_KW":
                       // Stays empty when the solution brick is missing. It becomes null when the
                       // brick exists but the attribute does not, because the null-conditional
                       // call yields null.
                       var kWVal = string.Empty;
                       var solutionBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(SYSTEM_AVATAR_PARAMETER_BRICK_PATH);
                       if (solutionBrick != null)
                       {
                          kWVal = (solutionBrick.GetElement(ISLAND_MAIN_VOLTAGE_ATTR_KW_PATH) as IAttribute)?.AsString();
                       }
                        responseMessage = new GetInfoRsp(panelId) { Value = kWVal };
                        break;
                    case "MAIN_VOLTAGE_HP":
                         var hpVal = string.Empty;
                        var hpSolutionBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(SYSTEM_AVATAR_PARAMETER_BRICK_PATH);
                       if (hpSolutionBrick != null)
                       {
                          hpVal = (hpSolutionBrick.GetElement(ISLAND_MAIN_VOLTAGE_ATTR_HP_PATH) as IAttribute)?.AsString();
                       }
                        responseMessage = new GetInfoRsp(panelId) { Value = hpVal };
                        break;
                    // The VIM_ENABLE, SIM_ENABLE and OPTIONAL_DEVICE_ENABLE cases share one guard.
                    // If CLIENT_OWNER_ID or DATA_SOURCE_ID is empty, or the owner's brick is
                    // missing, break leaves responseMessage null, and null is returned to the
                    // caller.
                    case "VIM_ENABLE":
                       bool vimEnable = false;
                       string slotId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                       var dataSourceId = this.GetPropertyValue("DATA_SOURCE_ID") as string;
                       if (string.IsNullOrEmpty(slotId) || string.IsNullOrEmpty(dataSourceId))
                       {
                          break;
                       }
                       var blockKey = string.Format(PARAMETER_BRICK_PATH, slotId);
                       var parameterBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKey);
                       if (parameterBlock == null)
                       {
                          break;
                       }
                       // Read fresh from the owner's brick on each request, not from the cached
                       // vimEnabledAttribute, so the answer does not depend on
                       // GetMyAvatarInformation having run.
                       var vimEnableValueAttribute = parameterBlock.GetElement("MDL#DeviceParameters|CFG#AvatarModules|ATB#vimEnabled") as IAttribute;
                       if (vimEnableValueAttribute != null)
                       {
                          vimEnable = vimEnableValueAttribute.AsBoolean();
                       }
                       responseMessage = new GetInfoRsp(panelId) { Value = vimEnable };
                       break;
                    case "SIM_ENABLE":
                       bool simEnable = false;
                       string slotIdForSim = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                       var dataSourceIdForSim = this.GetPropertyValue("DATA_SOURCE_ID") as string;
                       if (string.IsNullOrEmpty(slotIdForSim) || string.IsNullOrEmpty(dataSourceIdForSim))
                       {
                          break;
                       }
                       var blockKeyForSim = string.Format(PARAMETER_BRICK_PATH, slotIdForSim);
                       var parameterBlockForSim = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKeyForSim);
                       if (parameterBlockForSim == null)
                       {
                          break;
                       }
                       var simEnableValueAttribute = parameterBlockForSim.GetElement("MDL#DeviceParameters|CFG#AvatarModules|ATB#simEnabled") as IAttribute;
                       if (simEnableValueAttribute != null)
                       {
                          simEnable = simEnableValueAttribute.AsBoolean();
                       }
                       responseMessage = new GetInfoRsp(panelId) { Value = simEnable };
                       break;
                    case "OPTIONAL_DEVICE_ENABLE":
                       bool optionalDeviceEnable = false;
                       string optionalDeviceSlot = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                       var dataSourceIdForDevice = this.GetPropertyValue("DATA_SOURCE_ID") as string;
                       if (string.IsNullOrEmpty(optionalDeviceSlot) || string.IsNullOrEmpty(dataSourceIdForDevice))
                       {
                          break;
                       }
                       var blockKeyForDevice = string.Format(PARAMETER_BRICK_PATH, optionalDeviceSlot);
                       var parameterBlockForDevice = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKeyForDevice);
                       if (parameterBlockForDevice == null)
                       {
                          break;
                       }
                       var optionalDeviceAttr = parameterBlockForDevice.GetElement("MDL#DeviceParameters|CFG#INFORMATION|PRM#D701|ATB#Value") as IAttribute;
                       // Only the exact, case-sensitive string "Yes" enables the optional device.
                       // A missing attribute or any other text answers false.
                       if (optionalDeviceAttr != null && optionalDeviceAttr.AsString() == "Yes")
                       {
                           optionalDeviceEnable = true;
                       }
                       responseMessage = new GetInfoRsp(panelId) { Value = optionalDeviceEnable };
                       break;
                    default:
                        responseMessage = base.TreatCurrentRequest(request);
                        break;
                }
            }
            else
            {
                responseMessage = base.TreatCurrentRequest(request);
            }

            return responseMessage;
        }

        /// <summary>
        /// Order matters here. First it caches the unit, then the description attributes that
        /// ProcessDescription needs. After that come the characteristics, the reference parameters
        /// and the YD setup. Each early return gives an object whose Description and
        /// Characteristics were never assigned.
        /// </summary>
        private  MyAvatarInformation GetMyAvatarInformation()
        {
            MyAvatarInformation myAvatarInformation = new MyAvatarInformation();
            var solutionBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(SYSTEM_AVATAR_PARAMETER_BRICK_PATH);
            if (solutionBrick != null)
            {
                this.motorRatingUnitAttribute = solutionBrick.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D415|ATB#Value") as IAttribute;
                if (this.motorRatingUnitAttribute != null)
                {
                     // An exact match on "kW" gives false; "hp", any other text, or a different
                     // casing gives true. The handler below compares case-insensitively instead.
                     motorRating = this.motorRatingUnitAttribute.AsString() == "kW" ? false : true;
                    this.motorRatingUnitAttribute.ValueChanged += MotorRatingUnitAttribute_ValueChanged;
                }
            }

            string slotId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
            var dataSourceId = this.GetPropertyValue("DATA_SOURCE_ID") as string;
            if (string.IsNullOrEmpty(slotId) || string.IsNullOrEmpty(dataSourceId))
            {
                return myAvatarInformation;
            }

            // PARAMETER_BRICK_PATH is a format string with the slot id as its single argument. The
            // same key pattern finds every device's brick in this class.
            string blockKey = string.Format(PARAMETER_BRICK_PATH, slotId);
            ParametersManagerBrick parameterBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKey);
            if (parameterBlock == null)
            {
                return myAvatarInformation;
            }

            IModel deviceModel = parameterBlock.GetModel(this.DeviceParameters);
            if (deviceModel == null)
            {
                return myAvatarInformation;
            }

            // These are created only after every guard has passed, so callers can tell a failed
            // lookup by the null sections.
            myAvatarInformation.Description = new Description();
            myAvatarInformation.Characteristics = new Characteristics();

            IGroup descriptionGroup = deviceModel.GetGroup(dataSourceId).GetSubgroup("MyAvatar.Description");
            // The ratings, protection scheme and both voltage units are cached from the
            // data-source subgroup "MyAvatar.Description". ReferenceHelper lookups and
            // default-value updates read these fields later.
            powerRatingKwAttr = descriptionGroup?.GetParameter("D524")?.GetAttribute("Value");
            powerRatingHpAttr = descriptionGroup?.GetParameter("D525")?.GetAttribute("Value");
            scProtectionAttr = descriptionGroup?.GetParameter("D425")?.GetAttribute("Value");
            voltageRatingKwAttr = descriptionGroup?.GetParameter("D414")?.GetAttribute("Value");
            voltageRatingHPAttr = descriptionGroup?.GetParameter("D645")?.GetAttribute("Value");
            // scProtectionAttr is cached just above this call on purpose. ProcessDescription
            // reaches GetParameterControlInfo, which reads scProtectionAttr to decide whether D526
            // becomes read-only.
            ProcessDescription(descriptionGroup, myAvatarInformation.Description);
            if (voltageRatingKwAttr != null)
            {
                voltageRatingKwAttr.ValueChanged += MotorRatingChanged;
            }

            if (voltageRatingHPAttr != null)
            {
                voltageRatingHPAttr.ValueChanged += MotorRatingChanged;
            }


            if (powerRatingKwAttr != null)
            {
                powerRatingKwAttr.ValueChanged += PowerRatingAttr_ValueChanged;
            }

            if (powerRatingHpAttr != null)
            {
                powerRatingHpAttr.ValueChanged += PowerRatingAttr_ValueChanged;
            }

            if (scProtectionAttr != null)
            {
                scProtectionAttr.ValueChanged += ScProtectionAttr_ValueChanged;
            }

            // The supply type drives the possible voltage and power lists, the reference lookups
            // and the YD reference check.
            powerSupplyTypeAttr = descriptionGroup?.GetParameter("D164")?.GetAttribute("Value");
            var avatarModuleConfig = deviceModel.GetConfiguration(AvatarModules);
            // Both flags come from the AvatarModules configuration, the same one passed to
            // ProcessCharacteristics below. Their values are cached and kept current by the
            // handlers.
            vimEnabledAttribute = avatarModuleConfig?.GetAttribute("vimEnabled");
            simEnabledAttribute = avatarModuleConfig?.GetAttribute("simEnabled");
            if (vimEnabledAttribute != null)
            {
                vimEnabledAttribute.ValueChanged += Atb_energyMonitoring_ValueChanged;
                vimEnabled = vimEnabledAttribute.AsBoolean();

            }

            if (simEnabledAttribute != null)
            {
                simEnabledAttribute.ValueChanged += SimEnabledAttribute_ValueChanged;
                simEnabled = simEnabledAttribute.AsBoolean();
            }


            // The drive slot builds modules from sub-configurations of its own model. Every other
            // slot builds one module per device from that device's own brick.
            if ("DEV#Drive".Equals(slotId))
            {
                var avatarModuleGroup = deviceModel.GetGroup(AvatarModules);
                ProcessCharacteristics(avatarModuleConfig, avatarModuleGroup, myAvatarInformation.Characteristics);
            }
            else
            {
                ProcessCharacteristics(avatarModuleConfig,myAvatarInformation.Characteristics);
            }

            // Without a matching avatar in the topology, no reference parameters are gathered and
            // no YD switches are configured.
            if (this.AvatarInfo != null)
            {
                // A fresh dictionary on each build drops keys from devices that no longer belong
                // to the avatar.
                referenceParameters = new Dictionary<string, IParameter>();
                var ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;

                if (!"DEV#Drive".Equals(ownerId))
                {
                    Enable_Or_Disable_EnergyMonitoring_OnPowerSupplyTypeChange(slotId);
                }

                // For each device whose brick has D11 in its DeviceModule group, the key is PMId +
                // "|" + Path. Dictionary.Add throws ArgumentException if two devices give the same
                // key.
                foreach (var device in this.AvatarInfo.Devices)
                {
                    var blockKeyForDevice = string.Format(PARAMETER_BRICK_PATH, device.SlotId);
                    ParametersManagerBrick deviceBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKeyForDevice);
                    if (deviceBlock != null)
                    {
                        IParameter refParameter = deviceBlock.GetModel(this.DeviceParameters)?.GetGroup(DeviceModule)?.GetParameter("D11");
                        if (refParameter != null)
                        {
                            referenceParameters.Add(refParameter.PMId + "|" + refParameter.Path, refParameter);
                        }
                    }
                }


                // Clearing first keeps ydSwitches from growing when the information is built more
                // than once.
                if ("L009".Equals(this.AvatarInfo.ID) || "L010".Equals(this.AvatarInfo.ID))
                {
                    this.ydSwitches.Clear();
                    ConfigureD7AttrForYDAvatar();
                }
            }

            return myAvatarInformation;
        }

        /// <summary>
        /// Keeps simEnabled current and sends UPDATE_SIM with the new boolean. A null attribute is
        /// ignored.
        /// </summary>
        private void SimEnabledAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                this.simEnabled = attribute.AsBoolean();
                this.NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(this.panelId, "UPDATE_SIM", new object[] { this.simEnabled }) }, false);
            }
        }

        /// <summary>
        /// The unit compare is case-insensitive here, so "KW" also counts as kW. Energy monitoring
        /// and the default voltage are then re-evaluated for the avatar's slot before the HMI gets
        /// the raw unit string.
        /// </summary>
        private void MotorRatingUnitAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            if ( string.Equals(attribute.AsString(), "kW", StringComparison.InvariantCultureIgnoreCase))
            {
                    this.motorRating = false;
            }
            else
            {
                    this.motorRating = true;
            }

            // If AvatarInfo is null, the slot id is null. Both helpers return at once on an empty
            // slot id, and only the notification goes out.
            Enable_Or_Disable_EnergyMonitoring_OnPowerSupplyTypeChange(this.AvatarInfo?.SlotId);
            UpdateDefaultValueOfVoltage(this.AvatarInfo?.SlotId);

            this.NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(this.panelId, "MOTOR_RATING_UNIT", new object[] { attribute.AsString() }) }, false);
        }

        /// <summary>
        /// Drive-slot overload. It builds one DeviceModule per sub-configuration of the
        /// AvatarModules configuration, and its parameters come from the group's subgroup with the
        /// same id.
        /// </summary>
        private void ProcessCharacteristics(IConfiguration charactersticsConfig, IGroup charactersticsGroup, Characteristics characteristics)
        {
            List<DeviceModule> deviceModulesinfos = new List<DeviceModule>();

            var avatarPositionValue = charactersticsConfig?.GetAttribute(AvatarPosition)?.AsString();
            int avatarPosition = int.TryParse(avatarPositionValue, out avatarPosition) ? avatarPosition : 0;

            var deviceCountValue = charactersticsConfig?.GetAttribute(DeviceCount)?.AsString();
            int deviceCount = int.TryParse(deviceCountValue, out deviceCount) ? deviceCount : 0;

            var subConfigurations = charactersticsConfig?.GetSubConfigurations() ?? Enumerable.Empty<IConfiguration>();
            int moduleIndex = 0;
            foreach (var deviceConfig in subConfigurations)
            {
                // Incremented before use, so names run DeviceModule1, DeviceModule2, and so on, in
                // sub-configuration order.
                moduleIndex++;
                var deviceModulePosition = string.Empty;
                var deviceModuleImagePath = string.Empty;
                IAttribute devicePositionAttribute = deviceConfig.GetAttribute(DevicePosition);
                if (devicePositionAttribute != null)
                {
                    deviceModulePosition = devicePositionAttribute.AsString();
                    // The Contains check keeps one subscription per attribute when the
                    // characteristics are rebuilt. The position text is still read on every pass.
                    if (this.devicePositionAttributes != null && !this.devicePositionAttributes.Contains(devicePositionAttribute))
                    {
                        this.devicePositionAttributes.Add(devicePositionAttribute);
                        devicePositionAttribute.ValueChanged += OnDevicePositionValueChanged;
                    }
                }

                // The image path is built in the same branch that registers the attribute. It is
                // filled only when the attribute is not yet in deviceImageAttributes, and
                // otherwise stays empty.
                IExtendedAttribute deviceImageAttribute = deviceConfig.GetAttribute(ImageFilePath);
                if (deviceImageAttribute != null &&
                   this.deviceImageAttributes != null &&
                   !this.deviceImageAttributes.Contains(deviceImageAttribute))
                {
                    deviceModuleImagePath = kernel.FilesManager.BitmapsFolderAbsolutePath + deviceImageAttribute.AsString();
                    this.deviceImageAttributes.Add(deviceImageAttribute);
                    deviceImageAttribute.ValueChanged += OnDeviceImageValueChanged;
                }

                var deviceModulePositionNumeric = 0;
                // Gives null when there is no group or no subgroup for this configuration id.
                // GetParameterControlInfo then returns an empty list.
                var groupParameters = charactersticsGroup?.GetSubgroup(deviceConfig.Id)?.GetParameters();

                DeviceModule deviceModule = new DeviceModule()
                {
                    ModuleImagePath = deviceModuleImagePath,
                    ModulePosition = int.TryParse(deviceModulePosition, out deviceModulePositionNumeric) ? deviceModulePositionNumeric : 0,
                    PmID = charactersticsGroup.PMId,
                    ParameterControlInfos = this.GetParameterControlInfo(groupParameters),
                    ModuleName = DeviceModule + moduleIndex
                };
                deviceModulesinfos.Add(deviceModule);
            }

            characteristics.DeviceModuleInfo = new List<DeviceModule>(deviceModulesinfos);
        }

        /// <summary>
        /// Non-drive overload. It walks AvatarInfo.Devices and reads each device's DeviceModule
        /// configuration and group from that device's brick. It needs a topology and at least one
        /// device; otherwise DeviceModuleInfo gets an empty list.
        /// </summary>
        private void ProcessCharacteristics(IConfiguration avatarCharactersticsConfig, Characteristics characteristics)
        {
            List<DeviceModule> deviceModulesinfos = new List<DeviceModule>();

            var avatarPositionValue = avatarCharactersticsConfig?.GetAttribute(AvatarPosition)?.AsString();
            int avatarPosition = int.TryParse(avatarPositionValue, out avatarPosition) ? avatarPosition : 0;

            var deviceCountValue = avatarCharactersticsConfig?.GetAttribute(DeviceCount)?.AsString();
            int deviceCount = int.TryParse(deviceCountValue, out deviceCount) ? deviceCount : 0;

            string ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
            if (this.AvatarTopology != null && this.AvatarInfo != null && this.AvatarInfo.Devices.Count > 0)
            {
                int moduleIndex =  0;
                foreach (var device in this.AvatarInfo.Devices)
                {
                    // The index advances even when a device's brick or model is missing, so names
                    // can skip. If the first device has no brick, the first module built is
                    // DeviceModule2.
                    moduleIndex++;
                    var blockKeyForDevice = string.Format(PARAMETER_BRICK_PATH, device.SlotId);
                    ParametersManagerBrick deviceBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKeyForDevice);
                    if (deviceBlock != null)
                    {
                        var deviceConfigs = deviceBlock.GetModel(this.DeviceParameters);
                        if (deviceConfigs != null)
                        {
                            var deviceModulePosition = string.Empty;
                            var deviceModuleImagePath = string.Empty;

                            IConfiguration deviceModuleConfig = deviceConfigs.GetConfiguration(DeviceModule);
                            IAttribute devicePositionAttribute = deviceModuleConfig?.GetAttribute(DevicePosition);
                            if (devicePositionAttribute != null)
                            {
                                deviceModulePosition = devicePositionAttribute.AsString();
                                if (this.devicePositionAttributes != null && !this.devicePositionAttributes.Contains(devicePositionAttribute))
                                {
                                    this.devicePositionAttributes.Add(devicePositionAttribute);
                                    devicePositionAttribute.ValueChanged += OnDevicePositionValueChanged;
                                }
                            }

                            IExtendedAttribute deviceImageAttribute = deviceModuleConfig?.GetAttribute(ImageFilePath);
                            if (this.deviceImageAttributes != null &&
                               deviceImageAttribute != null &&
                               !this.deviceImageAttributes.Contains(deviceImageAttribute))
                            {
                                deviceModuleImagePath = kernel.FilesManager.BitmapsFolderAbsolutePath + deviceImageAttribute.AsString();
                                this.deviceImageAttributes.Add(deviceImageAttribute);
                                deviceImageAttribute.ValueChanged += OnDeviceImageValueChanged;
                            }

                            var deviceModulePositionNumeric = 0;

                            IGroup deviceModuleGroup = deviceConfigs.GetGroup(DeviceModule);
                            var groupParameters = deviceModuleGroup?.GetParameters();

                            // D422 comes from the avatar's AvatarModules configuration, not from
                            // the device's. It is added only to modules of devices whose Id is
                            // "Switch" or "SafeSwitch".
                            IParameter beltProtectionParam = avatarCharactersticsConfig?.GetParameter("D422");
                            if(beltProtectionParam != null && groupParameters != null)
                            {
                                if("Switch".Equals(device.Id) || "SafeSwitch".Equals(device.Id))
                                {
                                    // Inserted at position 2, so it shows as the third control of
                                    // that module. This happens before GetParameterControlInfo
                                    // builds the list.
                                    groupParameters.Insert(2, beltProtectionParam);
                                }
                            }
                                
                            DeviceModule deviceModule = new DeviceModule()
                            {
                                ModuleImagePath = deviceModuleImagePath,
                                ModulePosition = int.TryParse(deviceModulePosition, out deviceModulePositionNumeric) ? deviceModulePositionNumeric : 0,
                                PmID = deviceModuleGroup.PMId,
                                ParameterControlInfos = this.GetParameterControlInfo(groupParameters),
                                ModuleName = DeviceModule + moduleIndex,
                                IsOptionalDevice = device.IsOptionalDevice,
                                IsPvDevice = device.IsPvDevice,
                                SlotId = device.SlotId
                            };
                            
                            deviceModulesinfos.Add(deviceModule);
                        }
                    }

                }
            }

            // A new list is assigned, so the caller's Characteristics does not share the local
            // list.
            characteristics.DeviceModuleInfo = new List<DeviceModule>(deviceModulesinfos);
        }


        /// <summary>
        /// Forwards a position change as UPDATE_POSITION, carrying the attribute's PMId and its new
        /// text, so the HMI can find the module by PMId.
        /// </summary>
        private void OnDevicePositionValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                this.NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(this.panelId, "UPDATE_POSITION", new object[] { attribute.PMId, attribute.AsString() }) }, true);
            }
        }

        private void OnDeviceImageValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                // Built the same way as in ProcessCharacteristics: the bitmaps folder path joined
                // directly to the attribute value, with no separator added.
                var path = kernel.FilesManager.BitmapsFolderAbsolutePath + attribute.AsString();
                this.NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(this.panelId, "UPDATE_DEVICE_IMAGE", new object[] { attribute.PMId, path }) }, true);
            }
        }

        /// <summary>
        /// Fills the description from the group's DataSourceType attribute, which defaults to
        /// "Parameter" when absent. "Parameter" with at least one parameter gives control infos;
        /// "Panel" gives a PanelId. Any other type, or a null group, leaves both unset.
        /// </summary>
        private void ProcessDescription(IGroup group, Description description)
        {
            if (group != null)
            {
                IExtendedAttribute Atr_dataSourceType = group.GetAttribute(DataSourceType);
                description.Type = Parameter;
                if (Atr_dataSourceType != null)
                {
                    description.Type = Atr_dataSourceType.AsString();
                }

                if (description.Type.Equals(Parameter) && group.GetParameters().Count > 0)
                {
                    IList<IParameter> parameters = group.GetParameters();
                    description.ParameterControlInfos = this.GetParameterControlInfo(parameters);
                }
                else if (description.Type.Equals(Panel))
                {
                    description.PanelId = group.GetAttribute(PanelId).AsString();
                }
            }
        }

        /// <summary>
        /// Builds one ParameterControlInfo per parameter, in list order, with FullPath set to PMId
        /// + "|" + Path. A null list gives an empty result.
        /// </summary>
        public override IList<ParameterControlInfo> GetParameterControlInfo(IList<IParameter> groupParameters)
        {
            List<ParameterControlInfo> information = new List<ParameterControlInfo>();
            if (groupParameters != null)
            {
                foreach (var param in groupParameters)
                {
                    // D526 also gets special handling: its Value attribute is cached as
                    // currentRatingAttrb. Its ReadOnly property is set to true only when the same
                    // list holds D425 and the protection scheme is known and not "No".
                    if (param.Id == "D526")
                    {
                        currentRatingAttrb = param.GetAttribute("Value");
                        var bAttr =
                            (currentRatingAttrb as IExtendedAttribute)?.GetProperty("ReadOnly");

                        if (groupParameters.Any(groupParameter => groupParameter.Id == "D425"))
                        {
                            // Example: a scheme of "Coordination Type 1" compares false, so D526
                            // becomes read-only. If scProtectionAttr is null, the comparison
                            // yields null, which is not false, so D526 stays editable.
                            if (this.scProtectionAttr?.AsString().Equals("No") == false)
                            {
                                bAttr?.ChangeFrom(this, true, true);
                            }
                            else
                            {
                                bAttr?.ChangeFrom(this, false, true);
                            }
                        }
                        else
                        {
                            bAttr?.ChangeFrom(this, false, true);
                        }
                        if (currentRatingAttrb != null)
                        {
                            currentRatingAttrb.ValueChanged += this.Atb_currentRating_ValueChanged;
                        }
                    }

                    // MaxValue stays empty when the parameter has no such attribute.
                    string maxValue = string.Empty;
                   IExtendedAttribute valueAttr = param.GetAttribute("Value");
                    if(param.HasAttribute("MaxValue"))
                    {
                        maxValue = param.GetAttributeValue("MaxValue");
                    }
                    ParameterControlInfo controlInfo = new ParameterControlInfo()
                    {
                        Id = param.Id,
                        ValueControlType = GetValueControlType(valueAttr.DataType),
                        ParameterCode = param.Id,
                        FullPath = param.PMId + "|" + param.Path,
                        MaxValue = maxValue,
                    };
                    information.Add(controlInfo);
                }
            }
            return information;
        }

        /// <summary>
        /// Subscribed to vimEnabledAttribute. It updates isEnergyMonEnabled, which ExecuteAction
        /// checks, and sends UPDATE_CHARCTERISTIC with the boolean.
        /// </summary>
        private void Atb_energyMonitoring_ValueChanged(object sender, IAttribute attribute)
        {
            if (attribute != null)
            {
                this.isEnergyMonEnabled = attribute.AsBoolean();
                this.NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(this.panelId, "UPDATE_CHARCTERISTIC", new object[] { this.isEnergyMonEnabled }) }, false);
            }
        }
        #endregion
        #region Action


        /// <summary>
        /// Before delegating to the base, a ValidateImport global action rebuilds and republishes
        /// the characteristics, but only while isEnergyMonEnabled is true.
        /// </summary>
        public override PerformActionRspExt ExecuteAction(string actionId, object arguments)
        {
            if(actionId == "ExecuteGlobalAction")
            {
                // For this action id, arguments must be a boxed Actions.GlobalActions. Any other
                // type makes the unboxing cast throw InvalidCastException.
                if(((Actions.GlobalActions)arguments) == Actions.GlobalActions.ValidateImport)
                {
                    if(this.isEnergyMonEnabled == true)
                    {
                        UpdateCharacteristics();
                    }
                }
            }
              return base.ExecuteAction(actionId, arguments);
        }

        /// <summary>
        /// Rebuilds the non-drive characteristics for the owner slot and pushes them as
        /// UPDATE_CHARCTERISTIC. It returns without any notification when CLIENT_OWNER_ID or
        /// DATA_SOURCE_ID is empty.
        /// </summary>
        private void UpdateCharacteristics()
        {
            Characteristics myAvatarInformationTemp = new Characteristics();
            Characteristics myAvatarInformation = new Characteristics();


            string ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
            var dataSourceId = this.GetPropertyValue("DATA_SOURCE_ID") as string;
            if (string.IsNullOrEmpty(ownerId) || string.IsNullOrEmpty(dataSourceId))
            {
                return;
            }
            var blockKey = string.Format(PARAMETER_BRICK_PATH, ownerId);
            var parameterBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKey);
            if (parameterBlock != null)
            {
                // Clearing the tracking lists makes ProcessCharacteristics treat every position
                // and image attribute as new, so module image paths are filled again on this
                // rebuild.
                this.devicePositionAttributes.Clear();
                this.deviceImageAttributes.Clear();
                IModel deviceModel = parameterBlock.GetModel(this.DeviceParameters);
                if (deviceModel != null)
                {
                    deviceModel.GetGroup(AvatarModules);
                    IConfiguration avatarConfig1 = deviceModel.GetConfiguration(AvatarModules);
                    // Always uses the device-based overload, whatever the owner slot is.
                    ProcessCharacteristics(avatarConfig1, myAvatarInformation);
                }
                if (isEnergyMonEnabled)
                {
                    string slotID = "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel";
                    var blockKeyT = slotID;
                    var parameterBlockT = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKeyT);
                    if (parameterBlockT != null)
                    {
                       IModel deviceModelT = parameterBlockT.GetModel(this.DeviceParameters);
                       if (deviceModelT != null)
                       {
                          deviceModelT.GetGroup(AvatarModules);

                          IConfiguration avatarConfig = deviceModelT.GetConfiguration(AvatarModules);
                       }
                    }
                    if (myAvatarInformationTemp.DeviceModuleInfo != null &&
                         myAvatarInformation.DeviceModuleInfo != null && myAvatarInformationTemp.DeviceModuleInfo.Count > 0 &&
                         myAvatarInformation.DeviceModuleInfo.Count > 0)
                    {
                        myAvatarInformation.DeviceModuleInfo.Add(myAvatarInformationTemp.DeviceModuleInfo[0]);
                    }
                }
            }
            // Sent even when the owner's brick is missing. In that case the Characteristics object
            // was never passed to ProcessCharacteristics.
            this.NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(this.panelId, "UPDATE_CHARCTERISTIC", new object[] { myAvatarInformation }) }, false);
            
        }
        #endregion

        /// <summary>
        /// Starts from the base list and replaces it for a few parameter ids of the edited
        /// attribute's parent. For D414 and D645 the choice depends on the cached supply type. D425
        /// and D524 depend on the unit, D525 on the unit plus supply type and voltage. Cases with
        /// no match keep the base list.
        /// </summary>
        protected override Collection<string> GetPossibleValuesOfEditionAttribute(IAttribute editAttribute)
        {
            var possibleValues = base.GetPossibleValuesOfEditionAttribute(editAttribute);
            IParameter attributeParameter = editAttribute?.Parent as IParameter;
            if (attributeParameter != null && "D414".Equals(attributeParameter.Id))
            {
                // An exact, case-sensitive "Single Phase" narrows D414 to "230". Anything else,
                // including a missing supply attribute, gives the five-entry list.
                if ("Single Phase".Equals(this.powerSupplyTypeAttr?.AsString()))
                {
                    possibleValues = new Collection<string>()
                    {
                        "230"
                    };
                }
                else
                {
                    possibleValues = new Collection<string>()
                    {
                        "230",
                        "380-415",
                        "440",
                        "500",
                        "690"
                    };
                }
            }
            else if (attributeParameter != null && "D645".Equals(attributeParameter.Id))
            {
                // Same pattern in hp units: single phase gives "120" and "240"; any other supply
                // type gives four values.
                if ("Single Phase".Equals(this.powerSupplyTypeAttr?.AsString()))
                {
                    possibleValues = new Collection<string>()
                    {
                        "120",
                        "240"
                    };
                }
                else
                {
                    possibleValues = new Collection<string>()
                    {
                        "208",
                        "240",
                        "480",
                        "600"
                    };
                }
            }
            else if (attributeParameter != null && "D425".Equals(attributeParameter.Id))
            {
                Collection<string> shortCircuitScheme;
                // A case-insensitive "kW" gives three scheme codes. Any other unit, or no unit
                // attribute, gives "No" and "Yes".
                if (string.Equals(this.motorRatingUnitAttribute?.AsString(), "kW", StringComparison.InvariantCultureIgnoreCase))
                {
                    shortCircuitScheme = new Collection<string>()
                    {
                        "No",
                        "Coordination Type 1",
                        "Coordination Type 2",

                    };
                }
                else
                {
                    shortCircuitScheme = new Collection<string>()
                    {
                        "No",
                        "Yes",

                    };
                }

                // Codes are translated to displayed values through the enumerable attribute, and
                // duplicates are skipped. When the attribute is not enumerable, the base list
                // returns unchanged.
                if (editAttribute is IEnumerableAttribute enumerableAttribute)
                {
                    possibleValues.Clear();
                    foreach (var item in shortCircuitScheme)
                    {
                        var itemDisplayVal = enumerableAttribute.GetDisplayedValueFromCode(item);
                        if (!possibleValues.Contains(itemDisplayVal))
                            possibleValues.Add(itemDisplayVal);
                    }
                        
                }
            }
            else if (attributeParameter != null && "D524".Equals(attributeParameter.Id))
            {
                // Power lists are offered only when the unit is kW. They are chosen by the supply
                // type and by the D414 value read from the owner's brick.
                if (string.Equals(this.motorRatingUnitAttribute?.AsString(), "kW", StringComparison.InvariantCultureIgnoreCase))
                {
                    var ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    var blockKey = string.Format(PARAMETER_BRICK_PATH, ownerId);
                    var parameterBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKey);
                    if (parameterBlock != null)
                    {
                        IGroup avatarPowerRatingGroup = parameterBlock.GetModel(DeviceParameters).GetGroup("MyAvatar.Description") ;
                        var avatarVoltageRatingValue = (avatarPowerRatingGroup?.GetParameter("D414")?.GetAttribute("Value"));

                        // Unlike the D414 case, this supply-type test ignores case.
                        if ("Single Phase".Equals(this.powerSupplyTypeAttr?.AsString(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (avatarVoltageRatingValue != null)
                            {
                                var avatarVoltageRatingValStr = avatarVoltageRatingValue.AsString();
                                // For single phase, only a voltage of "230" has a list. Other
                                // voltages keep the base list.
                                switch (avatarVoltageRatingValStr)
                                {
                                    case "230":
                                        possibleValues = new Collection<string>()
                                        {
                                            "0.12",
                                            "0.18",
                                            "0.25",
                                            "0.37",
                                            "0.75",
                                            "1.10",
                                            "1.50",
                                            "2.20",
                                            "3.70",
                                            "4.00",
                                            "5.50",
                                            "7.50",
                                        };
                                        break;
                                  
                                }
                            }
                        }
                        else
                        {
                            if (avatarVoltageRatingValue != null)
                            {
                                var avatarVoltageRatingValStr = avatarVoltageRatingValue.AsString();
                                switch (avatarVoltageRatingValStr)
                                {
                                    case "230":
                                        possibleValues = new Collection<string>()
                                        {
                                            "0.06",
                                            "0.09",
                                            "0.12",
                                            "0.18",
                                            "0.25",
                                            "0.37",
                                            "0.55",
                                            "0.75",
                                            "1.10",
                                            "1.50",
                                            "2.20",
                                            "3.00",
                                            "4.00",
                                            "5.50",
                                            "7.50",
                                            "9.00",
                                            "11.00",
                                            "15.00",
                                            "18.50",
                                        };
                                        // When the current kW power reads exactly "22.00", a value
                                        // outside this list, the attribute is rewritten with the
                                        // integer 20.
                                        if (powerRatingKwAttr.AsString().Equals("22.00"))
                                        {
                                            powerRatingKwAttr?.ChangeFrom(this, 20, true);
                                        }
                                        break;

                                    // "380-415" and "440" share one list, running from "0.06" to
                                    // "37.00".
                                    case "380-415":
                                    case "440":
                                        possibleValues = new Collection<string>()
                                        {
                                            "0.06",
                                            "0.09",
                                            "0.12",
                                            "0.18",
                                            "0.25",
                                            "0.37",
                                            "0.55",
                                            "0.75",
                                            "1.10",
                                            "1.50",
                                            "2.20",
                                            "3.00",
                                            "4.00",
                                            "5.50",
                                            "7.50",
                                            "9.00",
                                            "11.00",
                                            "15.00",
                                            "18.50",
                                            "22.00",
                                            "30.00",
                                            "37.00",
                                        };
                                        break;
                                    // At "500" with Coordination Type 2 on avatar L009 or L010,
                                    // the inner break ends the switch early. The shorter list,
                                    // which has no "2.20" or "3.00", stays in place; every other
                                    // case falls through to the general list.
                                    case "500":
                                        var shortCircuitAttr = avatarPowerRatingGroup?.GetParameter("D425")?.GetAttribute("Value");
                                        if (AvatarInfo != null && shortCircuitAttr != null && shortCircuitAttr.AsString().Equals("Coordination Type 2"))
                                        {
                                            if ("L009".Equals(AvatarInfo.ID) || "L010".Equals(AvatarInfo.ID))
                                            {
                                                possibleValues = new Collection<string>()
                                                {
                                                    "0.37",
                                                    "0.55",
                                                    "0.75",
                                                    "1.10",
                                                    "1.50",
                                                    "4.00",
                                                    "5.50",
                                                    "7.50",
                                                    "9.00",
                                                    "11.00",
                                                    "15.00",
                                                    "18.50",
                                                    "22.00",
                                                    "30.00",
                                                    "37.00",
                                                };
                                                break;
                                            }
                                        }
                                            // The general list for "500". It is reached when the
                                            // scheme is not Coordination Type 2, the avatar is not
                                            // L009 or L010, or AvatarInfo is null.
                                            possibleValues = new Collection<string>()
                                            {
                                                "0.37",
                                                "0.55",
                                                "0.75",
                                                "1.10",
                                                "1.50",
                                                "2.20",
                                                "3.00",
                                                "4.00",
                                                "5.50",
                                                "7.50",
                                                "9.00",
                                                "11.00",
                                                "15.00",
                                                "18.50",
                                                "22.00",
                                                "30.00",
                                                "37.00",
                                            };
                                        break;
                                    // Reuses the shortCircuitAttr variable declared in the "500"
                                    // case. The special "690" list differs by omitting "3.00" and
                                    // "4.00".
                                    case "690":
                                        shortCircuitAttr = avatarPowerRatingGroup?.GetParameter("D425")?.GetAttribute("Value");
                                        if (AvatarInfo != null && shortCircuitAttr != null && shortCircuitAttr.AsString().Equals("Coordination Type 2"))
                                        {
                                            if ("L009".Equals(AvatarInfo.ID) || "L010".Equals(AvatarInfo.ID))
                                            {
                                                possibleValues = new Collection<string>()
                                                {
                                                    "0.37",
                                                    "0.55",
                                                    "0.75",
                                                    "1.10",
                                                    "1.50",
                                                    "2.20",
                                                    "5.50",
                                                    "7.50",
                                                    "9.00",
                                                    "11.00",
                                                    "15.00",
                                                    "18.50",
                                                    "22.00",
                                                    "30.00",
                                                    "37.00",
                                                };
                                                break;
                                            }
                                        }
                                            possibleValues = new Collection<string>()
                                            {
                                                "0.37",
                                                "0.55",
                                                "0.75",
                                                "1.10",
                                                "1.50",
                                                "2.20",
                                                "3.00",
                                                "4.00",
                                                "5.50",
                                                "7.50",
                                                "9.00",
                                                "11.00",
                                                "15.00",
                                                "18.50",
                                                "22.00",
                                                "30.00",
                                                "37.00",
                                            };
                                        break;
                                }
                            }
                        }
                    }
                   
                }
            }
            else if (attributeParameter != null && "D525".Equals(attributeParameter.Id))
            {
                // Matches "hp" in any case. Any other unit keeps the base list for D525.
                if (string.Equals(this.motorRatingUnitAttribute?.AsString(), "hp", StringComparison.InvariantCultureIgnoreCase))
                {
                    var ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    var blockKey = string.Format(PARAMETER_BRICK_PATH, ownerId);
                    var parameterBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKey);
                    {
                        if (parameterBlock != null)
                        {
                            var avatarPowerRatingVal = 
                                parameterBlock.GetModel(DeviceParameters)
                                    .GetGroup("MyAvatar.Description")
                                    ?.GetParameter("D645")
                                    ?.GetAttribute("Value");
                            if ("Single Phase".Equals(this.powerSupplyTypeAttr?.AsString(), StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Switches on the hp voltage, D645, read from the owner's brick. A
                                // null attribute matches no case and keeps the base list.
                                switch (avatarPowerRatingVal?.AsString())
                                {
                                    case "120":
                                        possibleValues = new Collection<string>()
                                        {
                                            "0.13",
                                            "0.17",
                                            "0.25",
                                            "0.33",
                                            "0.50",
                                            "0.75",
                                            "1.00",
                                            "1.50",
                                            "2.00",
                                            "3.00",
                                            "5.00",
                                        };
                                        break;
                                    case "240":
                                        possibleValues = new Collection<string>()
                                        {
                                            "0.17",
                                            "0.33",
                                            "0.50",
                                            "1.00",
                                            "1.50",
                                            "2.00",
                                            "3.00",
                                            "5.00",
                                            "7.50",
                                            "10.00",
                                        };
                                        break;
                                }
                            }
                            else
                            {
                                switch (avatarPowerRatingVal?.AsString())
                                {
                                    // Three-phase hp lists grow with voltage: "208" and "240" end
                                    // at "20.00", "480" at "40.00", and "600" at "50.00".
                                    case "208":
                                    case "240":
                                        possibleValues = new Collection<string>()
                                        {
                                            "0.50",
                                            "0.75",
                                            "1.00",
                                            "1.50",
                                            "2.00",
                                            "3.00",
                                            "5.00",
                                            "7.50",
                                            "10.00",
                                            "15.00",
                                            "20.00",
                                        };
                                        break;
                                    case "480":
                                        possibleValues = new Collection<string>()
                                        {
                                            "0.50",
                                            "0.75",
                                            "1.00",
                                            "1.50",
                                            "2.00",
                                            "3.00",
                                            "5.00",
                                            "7.50",
                                            "10.00",
                                            "15.00",
                                            "20.00",
                                            "25.00",
                                            "30.00",
                                            "40.00",
                                        };
                                        break;
                                    case "600":
                                        possibleValues = new Collection<string>()
                                        {
                                            "0.50",
                                            "0.75",
                                            "1.00",
                                            "1.50",
                                            "2.00",
                                            "3.00",
                                            "5.00",
                                            "7.50",
                                            "10.00",
                                            "15.00",
                                            "20.00",
                                            "25.00",
                                            "30.00",
                                            "40.00",
                                            "50.00",
                                        };
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            return possibleValues;
        }

        /// <summary>
        /// Writes the edited value through the base first and always returns the base's result; the
        /// follow-up writes below do not change it. A written reference parameter is copied to the
        /// other reference controls and updates accessories. Supply-type and voltage writes re-run
        /// the dependent checks.
        /// </summary>
        public override object WriteEditModeValue(ParameterControlInfo controlInfo, bool forceWrite, bool isWritable)
        {
            var val = base.WriteEditModeValue(controlInfo, forceWrite, isWritable);
            if (controlInfo != null && this.referenceParameters != null && this.referenceParameters.ContainsKey(controlInfo.FullPath))
            {
                foreach (var refParameter in this.referenceParameters)
                {
                    // Every other reference parameter is updated through its matching control in
                    // SketchviewControlsInfo, then written back with the same force and writable
                    // flags.
                    if (refParameter.Key != controlInfo.FullPath)
                    {
                        if (this.AvatarInfo != null && "L015".Equals(this.AvatarInfo.ID))
                        {
                            foreach (var controlInfoItem in this.SketchviewControlsInfo)
                            {
                                if (controlInfoItem.Value.FullPath == refParameter.Key)
                                {
                                    // For avatar L015, the new value is converted to the target's
                                    // family. GetReference returns null when the two strings share
                                    // no known family, and the string cast keeps that null.
                                    var updatedVal = GetReference(controlInfoItem.Value.Value, controlInfo.Value);
                                    controlInfoItem.Value.Value = (string)updatedVal;
                                    base.WriteEditModeValue(controlInfoItem.Value, forceWrite, isWritable);
                                }
                            }
                        }
                        else
                        {
                            foreach (var controlInfoItem in this.SketchviewControlsInfo)
                            {
                                if (controlInfoItem.Value.FullPath == refParameter.Key)
                                {
                                    controlInfoItem.Value.Value = controlInfo.Value;
                                    // A target whose FullPath contains the slot id of a recorded
                                    // YD switch gets the value passed through
                                    // CheckUpdatedReferenceForYDAvatars instead of the plain copy.
                                    if(this.ydSwitches.Any(x => controlInfoItem.Value.FullPath.Contains(x.SlotId)))
                                    {
                                        controlInfoItem.Value.Value = CheckUpdatedReferenceForYDAvatars(controlInfo.Value?.ToString());
                                    }
                                    base.WriteEditModeValue(controlInfoItem.Value, forceWrite, isWritable);
                                }
                            }
                        }
                    }
                }

                // Sits inside the reference-parameter branch, so accessory updates happen only
                // when the written control is one of the collected D11 parameters.
                if (controlInfo != null && "D11".Equals(controlInfo.ParameterCode))
                {
                    foreach (var avatar in this.AvatarTopology?.Avatars)
                    {
                        if (this.avatarInfo.SlotId == avatar.SlotId)
                        {
                            foreach (var device in avatar.Devices)
                            {
                                var deviceModel = this.GetDeviceModel(device.ParentSlotId);
                                if (deviceModel != null)
                                {
                                    string refValue = string.Empty;
                                    // Uses RawValue rather than Value as the reference string for
                                    // the dialog check and for the accessory values.
                                    refValue = controlInfo.RawValue.ToString();
                                    ShowDialogIfOversizingRequired(refValue);
                                    var accessoryParameters = deviceModel.GetConfiguration("Accessories")?.GetParameters();
                                    if (accessoryParameters != null)
                                    {
                                        for (int i = 0; i < accessoryParameters.Count; i++)
                                        {
                                            this.UpdateAttributeValue(accessoryParameters[i].GetAttribute("Value"), refValue);
                                        }
                                    }

                                    var accessoryWidthParameters = deviceModel.GetConfiguration("AccessoryWidth")?.GetParameters();
                                    if (accessoryWidthParameters != null)
                                    {
                                        for (int i = 0; i < accessoryWidthParameters.Count; i++)
                                        {
                                            this.UpdateWidthAttributeValue(accessoryWidthParameters[i], refValue);
                                        }
                                    }

                                    // Stops after the first device of the avatar whose parent slot
                                    // has a model. Later devices of that avatar are not processed.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            if (controlInfo != null)
            {
                // D164 passes every D414 control to UpdateOnValueChange, then resets the voltage
                // defaults. D164, D414 and D645 all re-run the energy-monitoring check, and only
                // D164 also updates the protection sections.
                if ("D164".Equals(controlInfo.ParameterCode) || "D414".Equals(controlInfo.ParameterCode) || "D645".Equals(controlInfo.ParameterCode))
                {
                    var ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    if ("D164".Equals(controlInfo.ParameterCode))
                    {
                        foreach (var collectionItem in this.SketchviewControlsInfo)
                        {
                            if (collectionItem.Value.ParameterCode == "D414")  
                            {
                                this.UpdateOnValueChange(collectionItem.Value);
                            }

                        }

                        this.UpdateDefaultValueOfVoltage(ownerId);                       
                    }

                    this.Enable_Or_Disable_EnergyMonitoring_OnPowerSupplyTypeChange(ownerId);                                       
                    if ("D164".Equals(controlInfo.ParameterCode))
                    {
                        this.Enable_Or_Disable_ElectricalProtectionSections(ownerId);
                    }
                }
            }

            return val;
        }

        /// <summary>
        /// Adjusts a reference only for avatars L009 and L010 when it is exactly "TPRST065". It
        /// first becomes "TPRST038". It returns to "TPRST065" only under three phase, a voltage of
        /// "500", "690" or "600", and a required reference ending in "025" or "038".
        /// </summary>
        private string CheckUpdatedReferenceForYDAvatars(string reference)
        {
            if(string.IsNullOrEmpty(reference)) return reference;
            if(!(avatarInfo.ID == "L009" || avatarInfo.ID == "L010") || !"TPRST065".Equals(reference))
            {
                return reference;
            }

            // From here on, every early return yields "TPRST038", because the original value is
            // already replaced.
            reference = "TPRST038";

            if (!"Three Phase".Equals(this.powerSupplyTypeAttr?.AsString(), StringComparison.InvariantCultureIgnoreCase))
            {
                return reference;
            }

            string requiredReference = string.Empty;
            var voltage = string.Empty;
            var avatarPower = string.Empty;
            // Voltage and power are taken in the unit the cached unit attribute names. Anything
            // other than a case-insensitive "kW" uses the hp attributes.
            if (string.Equals(this.motorRatingUnitAttribute?.AsString(), "kW", StringComparison.InvariantCultureIgnoreCase))
            {
                voltage = this.voltageRatingKwAttr?.AsString();
                avatarPower = this.powerRatingKwAttr?.AsString();
            }
            else
            {
                voltage = this.voltageRatingHPAttr?.AsString();
                avatarPower = this.powerRatingHpAttr?.AsString();
            }

            var shortCircuitScheme = this.scProtectionAttr?.AsString();

            // With no protection scheme, the required reference comes from the D526 current value
            // in the owner's brick. If that brick is absent, requiredReference stays empty and the
            // method returns "TPRST038".
            if ("No".Equals(shortCircuitScheme))
            {
                if (this.kernel.ElementsProvider != null && this.kernel.ElementsProvider.ContainsElement(string.Format(PARAMETER_BRICK_PATH, this.GetPropertyValue("CLIENT_OWNER_ID"))))
                {
                    var blockParamter =
                        this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(
                            string.Format(PARAMETER_BRICK_PATH,
                                this.GetPropertyValue("CLIENT_OWNER_ID")));
                    var scActingCurrentAtr =
                        blockParamter?.GetModel(DeviceParameters)?.GetGroup("MyAvatar.Description")
                            ?.GetParameter("D526")?.GetAttribute("Value")?.AsString();

                   
                    if (string.IsNullOrEmpty(scActingCurrentAtr))
                    {
                        return reference;
                    }

                    requiredReference = ReferenceHelper.GetReference(scActingCurrentAtr);
                    

                }
                
            }
            else
            {
                this.ReferenceHelper.GetReferenceandCurrent(shortCircuitScheme, this.powerSupplyTypeAttr?.AsString(),
                    voltage, avatarPower, this.motorRatingUnitAttribute?.AsString(), out requiredReference);
            }

            if (string.IsNullOrEmpty(requiredReference) || (!requiredReference.EndsWith("025") && !requiredReference.EndsWith("038")))
            {
                return reference;
            }

            // Example: three phase, kW, voltage "500", required reference ending "038" gives
            // "TPRST065". The same case at "380-415" gives "TPRST038".
            if ("500".Equals(voltage) || "690".Equals(voltage) || "600".Equals(voltage))
            {
                reference = "TPRST065";
                return reference;
            }          

            return reference;
        }

        

        /// <summary>
        /// Keeps the OVC_Reference attribute in the avatar's own model in step with the reference
        /// just applied. The attribute is cleared first, and set back to the reference only for an
        /// oversize case. That case needs three phase, references ending "025" or "038", and a
        /// voltage of "500", "690" or "600"; an information box follows.
        /// </summary>
        private void ShowDialogIfOversizingRequired(string reference)
        {
            if (string.IsNullOrEmpty(reference))
            {
                return;
            }

            string dirveDeviceKey1 = string.Format(PARAMETER_BRICK_PATH, this.avatarInfo.SlotId);
            IModel driveDeviceModel = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(dirveDeviceKey1)?.GetModel(this.DeviceParameters);
            IAttribute autoMotoRefAttr = driveDeviceModel?.GetChild("CFG#AvatarModules|ATB#OVC_Reference") as IAttribute;
            // When the stored override already equals the new reference, nothing is cleared or
            // shown, so repeating the same reference does not show the message again.
            if (reference.Equals(autoMotoRefAttr?.AsString()))
            {
                return;
            }

            if (autoMotoRefAttr != null)
            {
                // Cleared before the checks, so any reference outside the oversize case leaves the
                // override empty.
                autoMotoRefAttr.ChangeFrom(this, "");
            }

            if (!"Three Phase".Equals(this.powerSupplyTypeAttr?.AsString(), StringComparison.InvariantCultureIgnoreCase))
             {
                 return;
             }
 
             if (!reference.EndsWith("025") && !reference.EndsWith("038"))
             {
                 return;
             }
 
             string productCode = string.Empty;
             string voltage = string.Empty;
             // The default reference is computed from the current ratings, not from the reference
             // passed in. Both must end in "025" or "038" before the override is stored.
             this.GetDefaultReference(out productCode, out voltage);
             if (string.IsNullOrEmpty(productCode) || (!productCode.EndsWith("025") && !productCode.EndsWith("038")))
             {
                 return;
             }
             
             if ("500".Equals(voltage) || "690".Equals(voltage) || "600".Equals(voltage))
             {
                 if (autoMotoRefAttr != null)
                 {
                     autoMotoRefAttr.ChangeFrom(this, reference);
                 }
 
                 this.DisplayInformationMessageBox(Resources.Information, new List<string>() { Resources.Reference_Override_Message });
                 return;
             }

        }

        /// <summary>
        /// Computes the reference the current settings call for and the voltage used for it. With
        /// scheme "No" or null, the code comes from ReferenceHelper.GetReference of the D526
        /// current. Otherwise it comes from ReferenceHelper.GetReferenceandCurrent with scheme,
        /// supply type, voltage, power and unit.
        /// </summary>
        private void GetDefaultReference(out string productCode, out string voltage)
        {
            productCode = string.Empty;
            voltage = string.Empty;
            string avatarPower = string.Empty;
            if (string.Equals(this.motorRatingUnitAttribute?.AsString(), "kW", StringComparison.InvariantCultureIgnoreCase))
            {
                voltage = this.voltageRatingKwAttr?.AsString();
                avatarPower = this.powerRatingKwAttr?.AsString();
            }
            else
            {
                voltage = this.voltageRatingHPAttr?.AsString();
                avatarPower = this.powerRatingHpAttr?.AsString();
            }

            string shortCircuitScheme = this.scProtectionAttr?.AsString();
            if ("No".Equals(shortCircuitScheme) || shortCircuitScheme == null)
            {
                if (this.kernel.ElementsProvider != null && this.kernel.ElementsProvider.ContainsElement(string.Format(PARAMETER_BRICK_PATH, this.GetPropertyValue("CLIENT_OWNER_ID"))))
                {
                    var blockParamter =
                        this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(
                            string.Format(PARAMETER_BRICK_PATH,
                                this.GetPropertyValue("CLIENT_OWNER_ID")));
                    // The rating-based power is replaced by the D526 current value. An empty value
                    // returns with productCode still empty. If the owner's brick is not
                    // registered, the rating-based power is kept and passed to GetReference.
                    avatarPower =
                        blockParamter?.GetModel(DeviceParameters)?.GetGroup("MyAvatar.Description")
                            ?.GetParameter("D526")?.GetAttribute("Value")?.AsString();

                    if (string.IsNullOrEmpty(avatarPower))
                    {
                        return;
                    }
                }

                productCode = ReferenceHelper.GetReference(avatarPower);
                return;
            }
   
            this.ReferenceHelper.GetReferenceandCurrent(shortCircuitScheme, this.powerSupplyTypeAttr?.AsString(), voltage, avatarPower, this.motorRatingUnitAttribute?.AsString(), out productCode);
        }

        /// <summary>
        /// A reference ending "065" or "080" copies the parameter's MaxValue object into its Value.
        /// Any other non-empty reference writes "0", and an empty reference changes nothing.
        /// </summary>
        private void UpdateWidthAttributeValue(IParameter accessorryWidthParameter, string reference)
        {
            if (!string.IsNullOrEmpty(reference))
            {
                if (accessorryWidthParameter != null)
                {
                    IAttribute accessoryAttribute = accessorryWidthParameter.GetAttribute("Value");
                    if (reference.EndsWith("065") || reference.EndsWith("080"))
                    {
                        IAttribute maxValueAttr = accessorryWidthParameter.GetAttribute("MaxValue");
                        if (accessoryAttribute != null && maxValueAttr != null)
                        {
                            accessoryAttribute.ChangeFrom(this, maxValueAttr.AsObject());
                        }
                    }
                    else
                    {
                        accessoryAttribute.ChangeFrom(this,"0");
                    }
                }
            }
        }

        /// <summary>
        /// Same suffix rule as the width update, but with flags. For example, "TPRST065" writes
        /// "1", and "TPRST038" writes "0".
        /// </summary>
        private void UpdateAttributeValue(IAttribute accessorryAttr, string reference)
        {
            if (!string.IsNullOrEmpty(reference))
            {
                if (accessorryAttr != null)
                {
                    if (reference.EndsWith("065") || reference.EndsWith("080"))
                    {
                        accessorryAttr.ChangeFrom(this,"1");
                    }
                    else
                    {
                        accessorryAttr.ChangeFrom(this,"0");
                    }
                }
            }
        }

        /// <summary>
        /// Gives null when no brick is registered under the slot's key, or when it has no
        /// DeviceParameters model.
        /// </summary>
        private IModel GetDeviceModel(string slotId)
        {
            var blockKeyForDevice = string.Format(PARAMETER_BRICK_PATH, slotId);
            ParametersManagerBrick deviceBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKeyForDevice);
            return deviceBlock?.GetModel(this.DeviceParameters);
        }

        /// <summary>
        /// Keeps the new reference when both strings contain the same family text, "TPRST" or
        /// "TPRSS". When they differ, the new string is rewritten into the current family; for
        /// example, current "TPRSS038" and new "TPRST065" give "TPRSS065". Non-strings, or strings
        /// with neither family, give null.
        /// </summary>
        private object GetReference(object currentValueObj, object modifiedValueObj)
        {
            object value = null;
            string currentValueStr = currentValueObj as string;
            string newValueStr = modifiedValueObj as string;

            if (currentValueStr != null && newValueStr != null
                && currentValueStr.Contains("TPRST") && newValueStr.Contains("TPRST"))
            {
                value = modifiedValueObj;
            }
            else if (currentValueStr != null && newValueStr != null
                     && currentValueStr.Contains("TPRSS") && newValueStr.Contains("TPRSS"))
            {
                value = modifiedValueObj;
            }
            else if ((currentValueStr != null && newValueStr != null
                      && currentValueStr.Contains("TPRST") && newValueStr.Contains("TPRSS")))
            {
                    value = newValueStr.Replace("TPRSS", "TPRST");
            }
            else if ((currentValueStr != null && newValueStr != null
                      && currentValueStr.Contains("TPRSS") && newValueStr.Contains("TPRST")))
            {
                    value = newValueStr.Replace("TPRST", "TPRSS");
            }

            return value;
        }

        /// <summary>
        /// Marks the two switch devices of a YD avatar: positions 1 and 2 for L009 when it has more
        /// than two devices, positions 2 and 3 for L010 when it has more than three. Their D11 is
        /// made read-only and each is recorded in ydSwitches.
        /// </summary>
        private void ConfigureD7AttrForYDAvatar()
        {
            if(this.AvatarInfo != null && "L009".Equals(this.AvatarInfo.ID))
            {
                var deviceCount = this.AvatarInfo.Devices.Count;
                if(deviceCount > 2)
                {
                    this.DisableYDSwitchesD11Attr(this.AvatarInfo.Devices[1]?.SlotId);
                    this.DisableYDSwitchesD11Attr(this.AvatarInfo.Devices[2]?.SlotId);
                    this.ydSwitches.Add(this.AvatarInfo.Devices[1]);
                    this.ydSwitches.Add(this.AvatarInfo.Devices[2]);
                }
            }
            else if(this.AvatarInfo != null && "L010".Equals(this.AvatarInfo.ID))
            {
                var deviceCount = this.AvatarInfo.Devices.Count;
                if (deviceCount > 3)
                {
                    this.DisableYDSwitchesD11Attr(this.AvatarInfo.Devices[2]?.SlotId);
                    this.DisableYDSwitchesD11Attr(this.AvatarInfo.Devices[3]?.SlotId);
                    this.ydSwitches.Add(this.AvatarInfo.Devices[2]);
                    this.ydSwitches.Add(this.AvatarInfo.Devices[3]);
                }
            }
        }

        /// <summary>
        /// Sets the ReadOnly property of D11 in the device's INFORMATION configuration to true. A
        /// missing slot id, brick or property leaves it unchanged.
        /// </summary>
        private void DisableYDSwitchesD11Attr(string slotId)
        {
            if(string.IsNullOrEmpty(slotId)) return;
            var blockKeyForDevice = string.Format(PARAMETER_BRICK_PATH, slotId);
            ParametersManagerBrick deviceBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKeyForDevice);
            if (deviceBlock != null)
            {
                IExtendedAttribute refReadOnlyAttribute =
                    (deviceBlock.GetElement("MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value") as IAttribute) as IExtendedAttribute;
                IAttribute refValueReadOnly = refReadOnlyAttribute?.GetProperty("ReadOnly");
                if (refValueReadOnly == null)
                    return;
                refValueReadOnly.ChangeFrom(this,true, true);
            }
        }

        /// <summary>
        /// Decides whether the avatar's D162 may be edited by comparing its D164 supply type with
        /// the island's, and then its voltage with the island voltage in the current unit. Whenever
        /// it locks D162, it also writes 0 into it. Any missing avatar or island attribute returns
        /// without change.
        /// </summary>
        private void Enable_Or_Disable_EnergyMonitoring_OnPowerSupplyTypeChange(string avatarSlotId)
        {

            if (string.IsNullOrEmpty(avatarSlotId))
                return;

            var avatarParameterKey = string.Format(PARAMETER_BRICK_PATH,avatarSlotId);
            var avatarParameterBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(avatarParameterKey);
            if (avatarParameterBlock == null)
                 return;

            var avatarPowerSupplyTypeAttr = avatarParameterBlock.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D164|ATB#Value") as IAttribute;
            var avatarEnergyMonAttr = avatarParameterBlock.GetElement("MDL#DeviceParameters|CFG#ENERGYMANAGEMENT|PRM#D162|ATB#Value") as IAttribute;
            var avatarEnergyMonRefAttr =
                    (avatarEnergyMonAttr as IExtendedAttribute)?.GetProperty("ReadOnly");

            var avatarVoltageAttrKw = avatarParameterBlock.GetElement(ISLAND_MAIN_VOLTAGE_ATTR_KW_PATH) as IAttribute;
            var avatarVoltageAttrHp = avatarParameterBlock.GetElement(ISLAND_MAIN_VOLTAGE_ATTR_HP_PATH) as IAttribute;

            if (avatarEnergyMonAttr == null || avatarEnergyMonRefAttr == null || avatarPowerSupplyTypeAttr == null ||
                avatarVoltageAttrKw == null || avatarVoltageAttrHp == null
                || islandPowerSupplyTypeAttr == null || islandMainVoltageHPAttr == null ||
                islandMainVoltageKWAttr == null)
            {
                return;
            }

            // Island three phase with avatar single phase unlocks D162 and leaves its value alone,
            // without any voltage comparison.
            if ("Three Phase".Equals(islandPowerSupplyTypeAttr.AsString()) && "Single Phase".Equals(avatarPowerSupplyTypeAttr.AsString()))
            {
                avatarEnergyMonRefAttr.ChangeFrom(this, false, true);
                return;
            }

            if ("Single Phase".Equals(islandPowerSupplyTypeAttr.AsString()) && "Single Phase".Equals(avatarPowerSupplyTypeAttr.AsString()) ||
                "Three Phase".Equals(islandPowerSupplyTypeAttr.AsString()) && "Three Phase".Equals(avatarPowerSupplyTypeAttr.AsString()))
            {                
                // With matching supply types, the kW voltages are compared when motorRating is
                // false, and the hp ones otherwise. For example, both three phase in kW, with
                // avatar "440" and island "380-415", gives read-only with value 0.
                if (!this.motorRating)
                {
                    if (avatarVoltageAttrKw.AsString() == islandMainVoltageKWAttr.AsString())
                    {
                        avatarEnergyMonRefAttr.ChangeFrom(this, false, true);
                        return;
                    }
                    avatarEnergyMonRefAttr.ChangeFrom(this, true, true);
                    avatarEnergyMonAttr.ChangeFrom(this, 0);
                    return;
                 }
           

                if (avatarVoltageAttrHp.AsString() == islandMainVoltageHPAttr.AsString())
                {
                    avatarEnergyMonRefAttr.ChangeFrom(this, false, true);
                    return;
                }
                avatarEnergyMonRefAttr.ChangeFrom(this, true, true);
                avatarEnergyMonAttr.ChangeFrom(this, 0);
                return;
                
            }
            // Reached for island single phase with avatar three phase, or any supply text other
            // than the two phase strings. These always lock and zero D162.
            avatarEnergyMonRefAttr.ChangeFrom(this, true, true);
            avatarEnergyMonAttr.ChangeFrom(this, 0);           
        }

        /// <summary>
        /// Sets the avatar's earth, phase-loss, unbalance and reverse-rotation protection values
        /// from its id and supply type. Then it copies the supply type into every parameter of the
        /// PhaseSectionShowHide group. That copy runs even when some protection attributes are
        /// missing.
        /// </summary>
        private void Enable_Or_Disable_ElectricalProtectionSections(string avatarSlotId)
        {

            if (string.IsNullOrEmpty(avatarSlotId))
                return;

            var avatarParameterKey = string.Format(PARAMETER_BRICK_PATH, avatarSlotId);
            var avatarParameterBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(avatarParameterKey);
            if (avatarParameterBlock == null)
                return;

            var avatarPowerSupplyTypeAttr = avatarParameterBlock.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D164|ATB#Value") as IAttribute;
            if (avatarPowerSupplyTypeAttr == null)
                return;

            var phaseLossEnableEarthAttr = avatarParameterBlock.GetElement("MDL#DeviceParameters|CFG#EPRIGROUND|PRM#D203|ATB#Value") as IAttribute;
            var phaseLossEnableEarthLevelAttr = avatarParameterBlock.GetElement("MDL#DeviceParameters|CFG#EPRIGROUND|PRM#D207|ATB#Value") as IAttribute;
            var phaseUnbalanceHwfaultEnableAttr = avatarParameterBlock.GetElement("MDL#DeviceParameters|CFG#EPRIPHLOSS|PRM#D215|ATB#Value") as IAttribute;
            var phaseLossEnablePowerLossAttr = avatarParameterBlock.GetElement("MDL#DeviceParameters|CFG#EPRIPHUNB|PRM#D209|ATB#Value") as IAttribute;
            var phaseLossEnablePowerLossLevelAttr = avatarParameterBlock.GetElement("MDL#DeviceParameters|CFG#EPRIPHUNB|PRM#D213|ATB#Value") as IAttribute;               
            var phaseLossEnableReverseRotationAttr = avatarParameterBlock.GetElement("MDL#DeviceParameters|CFG#EPRPHASEREV|PRM#D477|ATB#Value") as IAttribute;

            if(avatarPowerSupplyTypeAttr != null && phaseLossEnableEarthAttr != null && phaseLossEnableEarthLevelAttr != null &&
               phaseUnbalanceHwfaultEnableAttr != null && phaseLossEnablePowerLossAttr != null && phaseLossEnablePowerLossLevelAttr != null &&
               phaseLossEnableReverseRotationAttr != null &&
               this.AvatarTopology != null && this.AvatarTopology.Avatars != null && this.AvatarTopology.Avatars.Count > 0)
            {
                // This local shadows the avatarInfo field. It is looked up from the topology by
                // the slot passed in, not by CLIENT_OWNER_ID.
                var avatarInfo = this.AvatarTopology.Avatars.FirstOrDefault(x => x.SlotId == avatarSlotId);
                if (avatarInfo != null)
                {
                    #region IF condition

                    if(avatarInfo.ID == "D001" || avatarInfo.ID == "D002" || avatarInfo.ID == "D001" ||
                       avatarInfo.ID == "L017" || avatarInfo.ID == "L018" || avatarInfo.ID == "L019")
                    {
                        // Three-phase table: D001 and D002 set all six to 1, and L017 sets all to
                        // 0. L018 sets only earth and its level to 1. L019 sets all but reverse
                        // rotation to 1.
                        if("Three Phase".Equals(avatarPowerSupplyTypeAttr.AsString()))
                        {
                            switch (avatarInfo.ID)
                            {
                                case "D001" :
                                case "D002" :
                                    phaseLossEnableEarthAttr.ChangeFrom(this, 1, true);
                                    phaseLossEnableEarthLevelAttr.ChangeFrom(this, 1, true);
                                    phaseUnbalanceHwfaultEnableAttr.ChangeFrom(this, 1, true);
                                    phaseLossEnablePowerLossAttr.ChangeFrom(this, 1, true);
                                    phaseLossEnablePowerLossLevelAttr.ChangeFrom(this, 1, true);
                                    phaseLossEnableReverseRotationAttr.ChangeFrom(this, 1, true);
                                    break;
                                case "L017" :
                                    phaseLossEnableEarthAttr.ChangeFrom(this, 0, true);
                                    phaseLossEnableEarthLevelAttr.ChangeFrom(this, 0, true);
                                    phaseUnbalanceHwfaultEnableAttr.ChangeFrom(this, 0, true);
                                    phaseLossEnablePowerLossAttr.ChangeFrom(this, 0, true);
                                    phaseLossEnablePowerLossLevelAttr.ChangeFrom(this, 0, true);
                                    phaseLossEnableReverseRotationAttr.ChangeFrom(this, 0, true);
                                    break;
                                case "L018" :
                                    phaseLossEnableEarthAttr.ChangeFrom(this, 1, true);
                                    phaseLossEnableEarthLevelAttr.ChangeFrom(this, 1, true);
                                    phaseUnbalanceHwfaultEnableAttr.ChangeFrom(this, 0, true);
                                    phaseLossEnablePowerLossAttr.ChangeFrom(this, 0, true);
                                    phaseLossEnablePowerLossLevelAttr.ChangeFrom(this, 0, true);
                                    phaseLossEnableReverseRotationAttr.ChangeFrom(this, 0, true);
                                    break;
                                case "L019" :
                                    phaseLossEnableEarthAttr.ChangeFrom(this, 1, true);
                                    phaseLossEnableEarthLevelAttr.ChangeFrom(this, 1, true);
                                    phaseUnbalanceHwfaultEnableAttr.ChangeFrom(this, 1, true);
                                    phaseLossEnablePowerLossAttr.ChangeFrom(this, 1, true);
                                    phaseLossEnablePowerLossLevelAttr.ChangeFrom(this, 1, true);
                                    phaseLossEnableReverseRotationAttr.ChangeFrom(this, 0, true);
                                    break;
                            }
                        }
                        else if("Single Phase".Equals(avatarPowerSupplyTypeAttr.AsString()))
                        {
                            // Single phase for these listed ids: earth and its level 1, the other
                            // four 0, matching the L018 three-phase row.
                            phaseLossEnableEarthAttr.ChangeFrom(this, 1, true);
                            phaseLossEnableEarthLevelAttr.ChangeFrom(this, 1, true);
                            phaseUnbalanceHwfaultEnableAttr.ChangeFrom(this, 0, true);
                            phaseLossEnablePowerLossAttr.ChangeFrom(this, 0, true);
                            phaseLossEnablePowerLossLevelAttr.ChangeFrom(this, 0, true);
                            phaseLossEnableReverseRotationAttr.ChangeFrom(this, 0, true);
                        }
                    }
                    #endregion
                    else if("Single Phase".Equals(avatarPowerSupplyTypeAttr.AsString()))
                    {
                        // Other avatars under single phase get the supply attribute's own object
                        // copied into four of the six attributes. Earth and its level are left
                        // untouched, and three-phase avatars outside the list get no change here.
                        phaseUnbalanceHwfaultEnableAttr.ChangeFrom(this, avatarPowerSupplyTypeAttr.AsObject());
                        phaseLossEnablePowerLossAttr.ChangeFrom(this, avatarPowerSupplyTypeAttr.AsObject());
                        phaseLossEnablePowerLossLevelAttr.ChangeFrom(this, avatarPowerSupplyTypeAttr.AsObject());
                        phaseLossEnableReverseRotationAttr.ChangeFrom(this, avatarPowerSupplyTypeAttr.AsObject());
                    }
                }
            }
            
            // Enable and disable grouped phase loss detection sections
            var model = avatarParameterBlock.GetModel(this.DeviceParameters);
            if(model != null)
            {
                IGroup phaseSectionShowHide = model.GetGroup("PhaseSectionShowHide");
                if(phaseSectionShowHide == null) return;

                var phaseShowHideParameters = phaseSectionShowHide.GetParameters();
                if(phaseShowHideParameters == null) return;

                // Each parameter's Value receives the supply type object, so the grouped sections
                // follow D164 directly.
                phaseShowHideParameters.ToList().ForEach(parameter => {                    
                    var attribute = parameter?.GetAttribute("Value");
                    attribute?.ChangeFrom(this, avatarPowerSupplyTypeAttr.AsObject(), true);
                 });
            }


        }

        /// <summary>
        /// Any island supply type or voltage change re-evaluates energy monitoring for each avatar
        /// in the topology except the "DEV#Drive" slot.
        /// </summary>
        private void PowerSupplyType_Or_Voltage_ValueChanged(object sender, IAttribute attribute)
        {

            if(attribute != null && this.AvatarTopology != null && this.AvatarTopology.Avatars != null 
             && this.AvatarTopology.Avatars.Count > 0)
             {
                foreach (var avatarInfo in this.AvatarTopology.Avatars)
                {
                    if (!"DEV#Drive".Equals(avatarInfo.SlotId))
                    {
                        this.Enable_Or_Disable_EnergyMonitoring_OnPowerSupplyTypeChange(avatarInfo.SlotId);
                    }
                }
            }

        }

        /// <summary>
        /// A scheme of "No" makes the D526 current editable again. Any other scheme resets the
        /// power rating to its default and locks D526. It then writes the helper's maximum current,
        /// times 100, into D526 and updates the device references.
        /// </summary>
        private void ScProtectionAttr_ValueChanged(object sender, IAttribute attribute)
        {
            var bAttr =
                (currentRatingAttrb as IExtendedAttribute)?.GetProperty("ReadOnly");

            if (this.scProtectionAttr.AsString() == "No")
            {
                if (bAttr != null)
                {
                    bAttr.ChangeFrom(this, false, true);
                }
            }
            else
            {
                var ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                this.UpdatePowerRating(ownerId);
                string requiredReference = string.Empty;
                var voltage = string.Empty;
                var avatarPower = string.Empty;
                if (string.Equals(this.motorRatingUnitAttribute?.AsString(), "kW", StringComparison.InvariantCultureIgnoreCase))
                {
                    voltage = this.voltageRatingKwAttr?.AsString();
                    avatarPower = this.powerRatingKwAttr?.AsString();
                }
                else
                {
                    voltage = this.voltageRatingHPAttr?.AsString();
                    avatarPower = this.powerRatingHpAttr?.AsString();
                }

                if (bAttr != null)
                {
                    bAttr.ChangeFrom(this, true, true);
                }

                string maximumCurrent = this.ReferenceHelper.GetReferenceandCurrent(scProtectionAttr.AsString(), powerSupplyTypeAttr?.AsString(), voltage, avatarPower,
                    this.motorRatingUnitAttribute?.AsString(), out requiredReference);
                if (!string.IsNullOrEmpty(maximumCurrent) && !string.IsNullOrEmpty(requiredReference))
                {
                    double dVal = 0;
                    // Parsed with en-US rules and written back in invariant culture. For example,
                    // "3.2" becomes 320 and is written as "320". An unparsable text leaves dVal at
                    // 0, so "0" is written.
                    if (double.TryParse(maximumCurrent, NumberStyles.Any, new CultureInfo("en-US"), out dVal))
                    {
                        if (!double.IsNaN(dVal))
                        {
                            dVal = dVal * 100.0;
                        }
                    }
                    this.currentRatingAttrb.ChangeFrom(this, dVal.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                true);
                    this.UpdateReference(requiredReference);
                }
            }
        }

        /// <summary>
        /// A change of either voltage unit resets the power rating to the default for the new
        /// voltage.
        /// </summary>
        private void MotorRatingChanged(object sender, IAttribute attribute)
        {
            var ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
            this.UpdatePowerRating(ownerId);
        }

        /// <summary>
        /// Uses the changed attribute's new text as the power, with the voltage taken in the
        /// current unit. It then writes the same scaled current and reference as the protection
        /// handler.
        /// </summary>
        private void PowerRatingAttr_ValueChanged(object sender, IAttribute attribute)
        {
            string requiredReference = string.Empty;
            string avatarVoltage = string.Empty;
            if (string.Equals(this.motorRatingUnitAttribute?.AsString(), "kW", StringComparison.InvariantCultureIgnoreCase))
            {
                avatarVoltage = this.voltageRatingKwAttr?.AsString();
            }
            else
            {
                avatarVoltage = this.voltageRatingHPAttr?.AsString();
            }
            string shortCircuitScheme = this.scProtectionAttr?.AsString();
            string maximumCurrent = this.ReferenceHelper.GetReferenceandCurrent(shortCircuitScheme, this.powerSupplyTypeAttr?.AsString(),
                avatarVoltage, attribute.AsString(), this.motorRatingUnitAttribute?.AsString(), out requiredReference);
 
            if (!string.IsNullOrEmpty(maximumCurrent) && !string.IsNullOrEmpty(requiredReference))
            {
                double dVal = 0;
                if (double.TryParse(maximumCurrent, NumberStyles.Any, new CultureInfo("en-US"), out dVal))
                {
                    if (!Double.IsNaN(dVal))
                    {
                        dVal = dVal * 100.0;
                    }
                }
                this.currentRatingAttrb.ChangeFrom(this, dVal.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    true);

                this.UpdateReference(requiredReference);
            }
        }

        /// <summary>
        /// Applies a product code to each non-drive device's D11, choosing the form by the
        /// attribute's data type id. The oversize dialog check runs once, with the first converted
        /// value. All cached current, topology and avatar data must be present.
        /// </summary>
        private void UpdateReference(string productCode)
        {
            if (this.AvatarTopology != null && this.currentRatingAttrb != null && this.AvatarInfo != null )
            {
                string refValue = string.Empty;
                bool showDialogNeeded = true; 
                foreach (var device in this.AvatarInfo.Devices)
                {
                    if (!"DEV#Drive".Equals(device.SlotId))
                    {
                        var blockKeyForDevice = string.Format(PARAMETER_BRICK_PATH, device.SlotId);
                        ParametersManagerBrick deviceBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKeyForDevice);
                        if (deviceBlock != null)
                        {
                            IAttribute autoMotorAttributeForDevice = deviceBlock.GetModel(this.DeviceParameters).GetGroup("DeviceModule").GetParameter("D11")?.GetAttribute("Value");
                            if ("EDT_SREFERENCE".Equals(autoMotorAttributeForDevice.DataType.Id) || "EDT_SSREFERENCE".Equals(autoMotorAttributeForDevice.DataType.Id) || "EDT_PREFERENCE".Equals(autoMotorAttributeForDevice.DataType.Id))
                            {
                                if ("EDT_SREFERENCE".Equals(autoMotorAttributeForDevice.DataType.Id))
                                {
                                    // Example: "TPRSx038" becomes "TPRST038" for EDT_SREFERENCE.
                                    // YD switch devices then pass it through
                                    // CheckUpdatedReferenceForYDAvatars.
                                    refValue = productCode.Replace("x", "T");
                                    if (ydSwitches.Any(x => x.SlotId.Equals(device.SlotId)))
                                    {
                                        refValue = CheckUpdatedReferenceForYDAvatars(refValue);
                                    }
                                    autoMotorAttributeForDevice.ChangeFromString(this, refValue, true);
                                }
                                if ("EDT_SSREFERENCE".Equals(autoMotorAttributeForDevice.DataType.Id))
                                {
                                    refValue = productCode.Replace("x", "S");
                                    autoMotorAttributeForDevice.ChangeFromString(this, refValue, true);
                                }

                                if ("EDT_PREFERENCE".Equals(autoMotorAttributeForDevice.DataType.Id))
                                {
                                    // "TPRSx025" maps to "TPRPM038", and "TPRSx065" to "TPRPM080".
                                    // Any other code replaces "Sx" with "PM", so "TPRSx038"
                                    // becomes "TPRPM038".
                                    refValue = "TPRPM009";
                                    if (productCode.Equals("TPRSx025"))
                                    {
                                        refValue = "TPRPM038";
                                    }
                                    else if(productCode.Equals("TPRSx065"))
                                    {
                                        refValue = "TPRPM080";
                                    }
                                    else
                                    {
                                        refValue = productCode.Replace("Sx", "PM");
                                    }

                                    autoMotorAttributeForDevice.ChangeFromString(this, refValue, true);
                                }
                                // Only the first device with a recognised data type triggers
                                // ShowDialogIfOversizingRequired, so a multi-device avatar shows
                                // at most one message per update.
                                if (showDialogNeeded)
                                {
                                    showDialogNeeded = false;
                                    ShowDialogIfOversizingRequired(refValue);
                                }

                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Builds the derating multiplier from the island mounting direction and ambient
        /// temperature, then recomputes the D526 current and the references. Unlike the other
        /// current writes, this one passes false as the last ChangeFrom argument.
        /// </summary>
        private void DeratingChanged(object sender, IAttribute attribute)
        {
            double derateMultiplayer = 1;
            var mountingDirection = this.mountingDirectionAttr?.AsString();
            var ambientTemperature = this.ambientTempAttr?.AsString();

            // Table: neither condition gives 1, "Vertical" alone gives 1.2, and ambient "Yes"
            // alone gives 1.22. Both together give 1.46, because the third line overrides the
            // first two.
            derateMultiplayer = mountingDirection == "Vertical" ? 1.2 : 1;
            derateMultiplayer = ambientTemperature == "Yes" ? 1.22 : derateMultiplayer;
            derateMultiplayer = mountingDirection == "Vertical" && ambientTemperature == "Yes" ? 1.46 : derateMultiplayer;

            // The helper is the shared instance from the ReferenceHelper property, so later
            // reference and current lookups from any user of it see this multiplier.
            this.ReferenceHelper.DeratingMultiplier = derateMultiplayer;

            string requiredReference = string.Empty;
            string avatarPower = string.Empty;
            string avatarOperatingVoltage = string.Empty;
            if (string.Equals(this.motorRatingUnitAttribute?.AsString(), "kW", StringComparison.InvariantCultureIgnoreCase))
            {
                avatarOperatingVoltage = this.voltageRatingKwAttr?.AsString();
                avatarPower = this.powerRatingKwAttr?.AsString();
            }
            else
            {
                avatarOperatingVoltage = this.voltageRatingHPAttr?.AsString();
                avatarPower = this.powerRatingHpAttr?.AsString();
            }
            var shortCircuitStandard = this.scProtectionAttr?.AsString();
            string maximumCurrent = this.ReferenceHelper.GetReferenceandCurrent(shortCircuitStandard, this.powerSupplyTypeAttr?.AsString(), avatarOperatingVoltage,
                avatarPower, this.motorRatingUnitAttribute?.AsString(), out requiredReference);
  
            if (!string.IsNullOrEmpty(maximumCurrent) && !string.IsNullOrEmpty(requiredReference))
            {
                double dVal = 0;
                if (double.TryParse(maximumCurrent, NumberStyles.Any, new CultureInfo("en-US"), out dVal))
                {
                    if (!double.IsNaN(dVal))
                    {
                        dVal = dVal * 100.0;
                    }
                }
                this.currentRatingAttrb.ChangeFrom(this, dVal.ToString(System.Globalization.CultureInfo.InvariantCulture), false);
                this.UpdateReference(requiredReference);
            }
        }

        /// <summary>
        /// A manual current edit sets the references only while no protection scheme is in force,
        /// that is, when scProtectionAttr is absent or reads "No".
        /// </summary>
        private void Atb_currentRating_ValueChanged(object sender, IAttribute attribute)
        {
            if (this.scProtectionAttr == null || this.scProtectionAttr.AsString() == "No")
            {
                var reference = ReferenceHelper.GetReference(attribute.AsString());
                this.UpdateReference(reference);
            }
        }

        /// <summary>
        /// Writes the helper's default power for the current supply type, voltage and unit into
        /// D524 for kW, or into D525 otherwise. The attribute is written with 0 first and then with
        /// the default.
        /// </summary>
        private void UpdatePowerRating(string ownerId)
        {
            
            string blockKey = string.Format(PARAMETER_BRICK_PATH, ownerId);
            ParametersManagerBrick parameterBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(blockKey);
            if (parameterBlock != null)
            {
                IGroup avatarDescriptionGroup = parameterBlock.GetModel(this.DeviceParameters).GetGroup("MyAvatar.Description");
                int defaultValue;
                if (string.Equals(this.motorRatingUnitAttribute?.AsString(), "kW", StringComparison.InvariantCultureIgnoreCase))
                {
                    defaultValue = ReferenceHelper.GeDefaultPowerRatingValue(this.powerSupplyTypeAttr.AsString(),
                        this.voltageRatingKwAttr?.AsString(), this.motorRatingUnitAttribute?.AsString());
                    var pr = avatarDescriptionGroup?.GetParameter("D524")?.GetAttribute("Value");
                    pr?.ChangeFrom(this, 0, true);
                    pr?.ChangeFrom(this, defaultValue, true);
                }
                else
                {
                    defaultValue = ReferenceHelper.GeDefaultPowerRatingValue(this.powerSupplyTypeAttr.AsString(),
                        this.voltageRatingHPAttr?.AsString(), this.motorRatingUnitAttribute?.AsString());
                    var hpr = avatarDescriptionGroup?.GetParameter("D525")?.GetAttribute("Value");
                    hpr?.ChangeFrom(this, 0, true);
                    hpr?.ChangeFrom(this, defaultValue, true);
                }
            }
        }

        /// <summary>
        /// Reads D164 from the given slot's brick but writes the voltage attributes cached by this
        /// presenter. Single phase writes 0 into both. Any other value writes 1 into the kW voltage
        /// and 5 into the hp voltage.
        /// </summary>
        private void UpdateDefaultValueOfVoltage(string avatarSlotId)
        {
            if (string.IsNullOrEmpty(avatarSlotId))
                return;

            var avatarParameterKey = string.Format(PARAMETER_BRICK_PATH, avatarSlotId);
            var avatarParameterBlock = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(avatarParameterKey);
            if(avatarParameterBlock == null)
            {
                return;
            }
            var powerSupply = avatarParameterBlock.GetModel(this.DeviceParameters).GetGroup("MyAvatar.Description")?.GetParameter("D164")?.GetAttribute("Value");
            if ("Single Phase".Equals(powerSupply?.AsString()))
            {
                this.voltageRatingKwAttr?.ChangeFrom(this, 0);
                this.voltageRatingHPAttr?.ChangeFrom(this, 0);
            }
            else
            {
                    this.voltageRatingKwAttr?.ChangeFrom(this, 1);
                    this.voltageRatingHPAttr?.ChangeFrom(this, 5);
            }
                
        }
        #region properties
        /// <summary>
        /// Resolves the avatar lazily, matching the topology's avatars by CLIENT_OWNER_ID. A null
        /// result is not cached, so the lookup repeats on each read until a match is found.
        /// </summary>
        protected AvatarInfo AvatarInfo
        {
            get
            {
                if (this.avatarInfo == null)
                {
                    var ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                    this.avatarInfo = this.AvatarTopology?.Avatars?.FirstOrDefault(a => a.SlotId == ownerId);
                }

                return this.avatarInfo;
            }
        }

        /// <summary>
        /// The first presenter to ask registers a new helper under "ReferenceHelper" in the
        /// ElementsProvider. Later presenters fetch that same instance, so its DeratingMultiplier
        /// is shared.
        /// </summary>
        protected ReferenceHelper ReferenceHelper
        {
            get
            {
                if (referenceHelper == null)
                {
                    if (!this.kernel.ElementsProvider.ContainsElement("ReferenceHelper"))
                    {
                        referenceHelper = new ReferenceHelper();
                        this.kernel.ElementsProvider.RegisterElement("ReferenceHelper", referenceHelper);
                    }
                    else
                    {
                        referenceHelper = kernel.ElementsProvider.GetElement<ReferenceHelper>("ReferenceHelper");
                    }
                }

                return referenceHelper;
            }
        }
        #endregion
    }
}
