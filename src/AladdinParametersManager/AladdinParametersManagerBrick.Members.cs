/*
 * Initialization for a parameters manager brick: it resolves the system device and its extra-data
 * parameter port, looks up the attributes it needs and subscribes handlers to their changes. For
 * the "DEV#Drive" owner it also reads an XML control-parameter string from extra data and writes
 * the Ethernet values from it into the device model. InitializeMembers sorts the owner into drive,
 * device or avatar and loads the matching parameter lists, subscriptions and status tracking. It
 * then binds unit, mounting-direction and ambient-temperature attributes from the drive's device
 * model; the last two drive the shared derating multiplier. systExtraPMPort, set in
 * InitializeSystemMembers, is read later by SetControlParametersToModel and
 * SystemAvatarStatusManagement, so they see null until it has run.
 */
using System.Collections.Generic;
using ArchitectureLayer.Architecture;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev.Architecture;
using DtmCommonShared.Common;
using DtmCommonShared.Model;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Attributes.Enum;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace AladdinParametersManager
{
   public partial class AladdinParametersManagerBrick : ParametersManagerBrick
   {
      /// <summary>
      /// Resolves system-level ports and extra-data attributes into fields, then does extra wiring
      /// only when the owner is the drive itself. The operation label is set to "Initializing
      /// parameters" while this runs and is cleared at the end on every path.
      /// </summary>
      private void InitializeSystemMembers()
         {     
            // Without a kernel nothing is resolved here, and every later block finds null fields
            // and skips its work.
            if(kernel != null)
            {
               // System device
               systemDevice = kernel.ElementsProvider.GetElement<DeviceBrick>(SystemBrickPath) as ISystemDevice;
               if (systemDevice != null)
               {
                  // The system device is looked up as a DeviceBrick but kept as ISystemDevice, so
                  // it has to be cast back to reach both parameter manager ports.
                  IDeviceBrick deviceBrick = systemDevice as IDeviceBrick;
                  if (deviceBrick != null)
                  {
                     systExtraPMPort = deviceBrick.ExtraDataParametersManager;
                     systemPMPort = deviceBrick.ParametersManager;
                  }
               }
               // The functions manager is needed later for the refresh-config-status attribute,
               // and only in the drive branch.
               functionManager = kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(FunctionManagerBrickID);
            }
            // Every attribute below comes from the system extra-data port, so none of them is set
            // when that port could not be resolved.
            if (systExtraPMPort != null)
            {
               // The `as` cast leaves dataSetState null if the attribute exists but is not a
               // UInt16EnumAttribute.
               dataSetState = systExtraPMPort.GetAttribute(DataSetStateAttributePath) as UInt16EnumAttribute;
               synchronizationAtt = systExtraPMPort.GetAttribute(SynchronizationStatusAttributPath);
               if (synchronizationAtt != null)
               {
                  // Removing the handler before adding it keeps a single subscription when this
                  // method runs more than once on the same attribute.
                  synchronizationAtt.ValueChanged -= SynchronizationAtt_ValueChanged;
                  synchronizationAtt.ValueChanged += SynchronizationAtt_ValueChanged;
               }               
               editingMode = systExtraPMPort.GetAttribute(EDIT_MODE_PATH);
               allowModificationAttribute = systExtraPMPort.GetAttribute(ALLOW_MODIFICATION_PATH);
               currentOperationLabelAttribute = systExtraPMPort.GetAttribute(CurrentoperationLabel) as StringAttribute;
               if (currentOperationLabelAttribute != null)
               {
                  // The label is set before the remaining lookups and the drive branch run, so it
                  // reads "Initializing parameters" for that whole span.
                  currentOperationLabelAttribute.ChangeFrom(this, "Initializing parameters");
               }
               rollingAttrib = systExtraPMPort.GetAttribute(RollingModeattr) as BooleanAttribute;
               connexionAttribute = systExtraPMPort.GetAttribute(AttributeConnexionPath);
               currentUCAttribute = systExtraPMPort.GetAttribute(CurrentUcPath);
               synchronizationAtt = systExtraPMPort.GetAttribute(SynchronizationStatusAttributPath);
               dtmSyncAttribute = systExtraPMPort.GetAttribute(DtmSyncAttbValuePath);
               dtmStateAttribute = systExtraPMPort.GetAttribute(DTM_STATE_ATTR_PATH);

               islandConfiguredAttr = systExtraPMPort.GetAttribute(ISLAND_CONFIGURED_ATTR_PATH);
               avatarConfiguredAttr = systExtraPMPort.GetAttribute(AVATAR_CONFIGURED_ATTR_PATH);
               contextFileExistsAttr = systExtraPMPort.GetAttribute(CONTEXT_FILE_EXISTS_ATTR_PATH);
            }
               
            // Only the brick owned by exactly "DEV#Drive" registers these handlers and applies the
            // control parameters; device and avatar bricks skip the whole block.
            if (elementOwner != null && "DEV#Drive".Equals(elementOwner.Id))
            { 
               // System device topology
               if (systemDevice != null)
               {
                  // Topology events from the system device reach OnTopologyApplied only through
                  // this subscription.
                  systemDevice.TopologyApplied += OnTopologyApplied;
               }                                
               if (allowModificationAttribute != null)
               {
                  allowModificationAttribute.ValueChanged += AllowModification_ValueChanged;
               }
               if (dtmSyncAttribute != null)
               {
                  dtmSyncAttribute.ValueChanged += DtmSyncAttribute_ValueChanged;
               }
               // The refresh-status attribute lives in the functions manager's own parameters
               // manager, not in the system extra-data port.
               if (functionManager != null && functionManager.parametersManager != null)
               {
                  refreshConfigStatusAtb = functionManager.parametersManager.GetAttribute(RefreshConfiStatusAtbPath);
                  if (refreshConfigStatusAtb != null)
                  {
                     refreshConfigStatusAtb.ValueChanged += RefreshConfigStatusAtb_ValueChanged;
                  }
               }
               // The context-file attribute is wired to DtmSyncAttribute_ValueChanged here and to
               // OnIslandAvatarConfiguredChanged below, so one change runs both handlers in that
               // order.
               if (contextFileExistsAttr != null)
               {
                  contextFileExistsAttr.ValueChanged += DtmSyncAttribute_ValueChanged;
               }
               if (dtmStateAttribute != null)
               {
                  dtmStateAttribute.ValueChanged += DtmStateAttribute_ValueChanged;
               }

               // Island-configured, avatar-configured and context-file changes all go to the same
               // handler, which can then combine the three states.
               if (islandConfiguredAttr != null)
               {
                  islandConfiguredAttr.ValueChanged += OnIslandAvatarConfiguredChanged;
               }
               if (avatarConfiguredAttr != null)
               {
                  avatarConfiguredAttr.ValueChanged += OnIslandAvatarConfiguredChanged;
               }
               if (contextFileExistsAttr != null)
               {
                  contextFileExistsAttr.ValueChanged += OnIslandAvatarConfiguredChanged;
               }
               if (currentOperationLabelAttribute != null)
               {
                  // The label is cleared before the menu state update and the control-parameter
                  // load, so those run with an empty label.
                  currentOperationLabelAttribute.ChangeFrom(this, string.Empty);
               }
               // set the value based on the state of systemavator
               UpdateDeviceMenuState();

               // The width, weight and heat attributes are read from the brick's own device model;
               // a missing parameter leaves its field null through the `?.` operator.
               IModel model = GetModel(DevicePMModelId);
               if (model != null)
               {
                  IConfiguration cConfiguration = model.GetConfiguration("CONFIGURATION");
                  IConfiguration cInformation = model.GetConfiguration("INFORMATION");
                  if (cConfiguration != null)
                  {
                     // Only the maximum-width attribute is subscribed, with the same
                     // available-space handler that avatar accessory widths use; the width
                     // attribute is only stored.
                     islandMaxWidth = cConfiguration.GetParameter("D417")?.GetAttribute("Value");
                     islandWidthAttr = cConfiguration.GetParameter("D416")?.GetAttribute("Value");
                     if (islandMaxWidth != null)
                        islandMaxWidth.ValueChanged += OnDeviceDataChangeUpdateAvailableSpace;
                  }

                  if (cInformation != null)
                  {
                     islandWeightAttr = cInformation.GetParameter("D697")?.GetAttribute("Value");
                     islandHeatAttr = cInformation.GetParameter("D696")?.GetAttribute("Value");
                  }
               }

               // Set the control parameters from control parameter file to ethernet Brick
               try
               {
                  // Any exception from applying control parameters, such as an XmlException from
                  // malformed XML, is caught here and initialization goes on.
                  SetControlParametersToModel();
               }
               catch (Exception)
               {
                  
               }
            }

            // Runs for every owner, so non-drive bricks also end with an empty label.
            if (currentOperationLabelAttribute != null)
            {
               currentOperationLabelAttribute.ChangeFrom(this, string.Empty);
            }
      }

      /// <summary>
      /// Reads the control-parameter XML string from extra data, parses it into id/value pairs and
      /// pushes them into the Ethernet configuration; an absent attribute or empty string changes
      /// nothing.
      /// </summary>
      private void SetControlParametersToModel()
      {
         if (systExtraPMPort != null)
         {
            // The attribute is located by its full path in the Environment model rather than
            // through a field.
            IAttribute controlParametersAttribute = systExtraPMPort.GetElement("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ControlParameters") as IAttribute;
            if (controlParametersAttribute != null && !string.IsNullOrEmpty(controlParametersAttribute.AsString()))
            {
               string controlParameters = controlParametersAttribute.AsString();

               // Malformed XML makes ReadControlParameters throw, so UpdateParameterModel is not
               // reached.
               Dictionary<string, string> ethernetPrameters = ReadControlParameters(controlParameters);
               UpdateParameterModel(ethernetPrameters);
            }
         }
      }

      /// <summary>
      /// Updates the values in parameter model using the given Ethernet parameters.
      /// </summary>
      private bool UpdateParameterModel(Dictionary<string, string> ethernetParameters)
      {         
         // An empty or null dictionary skips every update; the method returns true on every path,
         // and its caller here ignores the result.
         if (ethernetParameters != null && ethernetParameters.Count > 0)
         {
            string ipAddress;
            ethernetParameters.TryGetValue("IPAddress", out ipAddress);
            string gatewayAddress;
            ethernetParameters.TryGetValue("GatewayAddress", out gatewayAddress);
            string subnetMask;
            ethernetParameters.TryGetValue("Subnet", out subnetMask);
            string dhcpEnabled;
            ethernetParameters.TryGetValue("DHCPEnabled", out dhcpEnabled);
            string deviceName;
            ethernetParameters.TryGetValue("DeviceName", out deviceName);
            string addressModeString;
            // Only the AddressMode lookup result is kept, because its presence decides which
            // branch sets the address mode; a missing key leaves the other strings null.
            var successExt = ethernetParameters.TryGetValue("AddressMode", out addressModeString);
            string etherNetMode;
            ethernetParameters.TryGetValue("EtherNetMode", out etherNetMode);
            // Both configurations come from the same device model, and the writes run only when
            // both exist.
            IConfiguration ethernetConfig = GetModel(DevicePMModelId).GetConfiguration("COMM.ETHERNET");
            IConfiguration cConfiguration = GetModel(DevicePMModelId).GetConfiguration("CONFIGURATION");
            if (ethernetConfig != null && cConfiguration != null)
            {
               // GetParameter results are used without a null check, so every one of these
               // parameters must exist in the configuration.
               IExtendedAttribute deviceNameAttr = ethernetConfig.GetParameter("D664").GetAttribute("Value");
               IExtendedAttribute addressMode = ethernetConfig.GetParameter("D662").GetAttribute("Value");
               IExtendedAttribute ipAttr = ethernetConfig.GetParameter("D235").GetAttribute("Value");
               IExtendedAttribute subnetAttr = ethernetConfig.GetParameter("D236").GetAttribute("Value");
               IExtendedAttribute gatewayAttr = ethernetConfig.GetParameter("D503").GetAttribute("Value");
               IExtendedAttribute eipMbtcpAttr = cConfiguration.GetParameter("D529").GetAttribute("Value");

               // An explicit AddressMode wins over DHCPEnabled; DHCPEnabled is read only when
               // AddressMode is absent.
               if (successExt)
               {
                  // The value defaults to "DHCP", so any AddressMode other than exactly "BOOTP" or
                  // "FIXED", including a null value, is written as DHCP; "FIXED" becomes "Fixed
                  // Address".
                  string addressModeStrValue = "DHCP";
                  switch (addressModeString)
                  {
                     case ("BOOTP"):
                        addressModeStrValue = "BOOTP";
                        break;
                     case ("FIXED"):
                        addressModeStrValue = "Fixed Address";
                        break;
                  }
                  addressMode.ChangeFromString(this, addressModeStrValue);
               }
               else
               {
                  bool dhcpEn;
                  // bool.TryParse accepts "true" in any case, so "True" selects DHCP, while a
                  // missing, unparsable or "false" value falls through to "Fixed Address".
                  if (bool.TryParse(dhcpEnabled, out dhcpEn) && dhcpEn != false)
                  {
                     addressMode.ChangeFromString(this, "DHCP");
                  }
                  else
                  {
                     addressMode.ChangeFromString(this, "Fixed Address");
                  }
               }

               // update ethernet configuration
               if (ipAttr != null)
               {
                  // The dotted address strings are converted to unsigned integers by
                  // IpStringToUint before they are written.
                  ipAttr.ChangeFrom(this, ipAddress.IpStringToUint());
               }
               if (ipAttr != null)
               {
                  gatewayAttr.ChangeFrom(this, gatewayAddress.IpStringToUint());
               }
               if (ipAttr != null)
               {
                  subnetAttr.ChangeFrom(this, subnetMask.IpStringToUint());
               }

               // The device name is written as given, including a null when the key was absent.
               if (deviceNameAttr != null)
               {
                  deviceNameAttr.ChangeFrom(this, deviceName);
               }

               if (eipMbtcpAttr != null)
               {
                  // Only an exact, case-sensitive "EtherNetIP" selects "EIP"; any other or missing
                  // mode is written as "MBTCP".
                  string eipMbtcpAsString = "EtherNetIP".Equals(etherNetMode) ? "EIP" : "MBTCP";
                  eipMbtcpAttr.ChangeFromString(this, eipMbtcpAsString);
               }
            }         
         }
         return true;
      }

      /// <summary>
      /// Reads the control parameters XML into a dictionary of parameter ids and values.
      /// </summary>
      private Dictionary<string, string> ReadControlParameters(string controlParameters)
      {
         // Callers always get a dictionary back, empty when the input is empty or no usable
         // entries are found.
         Dictionary<string, string> ethernetConfigurationParameters = new Dictionary<string, string>();
         if (!string.IsNullOrEmpty(controlParameters))
         {
            XmlDocument doc = new XmlDocument();
            // With no resolver, the document does not fetch external resources such as DTDs or
            // entities while loading.
            doc.XmlResolver = null;
            doc.LoadXml(controlParameters);

            // Only the first ParameterGroup element in the document is read; any later groups are
            // ignored.
            XmlNodeList parameterGroupList = doc.GetElementsByTagName("ParameterGroup");
            if (parameterGroupList.Count > 0)
            {
               // The element names of the children are not checked; any child node carrying "id"
               // and "value" attributes becomes an entry.
               XmlNodeList parameterValueList = parameterGroupList[0].ChildNodes;
               if (parameterValueList.Count > 0)
               {
                  for (int i = 0; i < parameterValueList.Count; i++)
                  {
                     string id = null;
                     string value = null;
                     XmlNode parameterValueNode = parameterValueList[i];
                     // Text and comment nodes have no attribute collection, so they are skipped
                     // here.
                     if (parameterValueNode.Attributes != null)
                     {
                        foreach (XmlAttribute paramValueNodeAttribute in parameterValueNode.Attributes)
                        {
                           if (paramValueNodeAttribute.Name == "id")
                           {
                              id = paramValueNodeAttribute.Value;
                           }
                           else if (paramValueNodeAttribute.Name == "value")
                           {
                              value = paramValueNodeAttribute.Value;
                           }
                        }
                     }

                     // The first occurrence of an id wins: for two children both with
                     // id="DeviceName", the second value is dropped, and a node missing either
                     // attribute adds nothing.
                     if ((id != null) && !(ethernetConfigurationParameters.ContainsKey(id)) && value != null)
                     {
                        ethernetConfigurationParameters.Add(id, value);
                     }
                  }
               }
            }
         }

         return ethernetConfigurationParameters;
      }

      /// <summary>
      /// Fills the brick's parameter lists from its device model, runs the setup for its owner
      /// kind, then binds unit and mounting attributes from the drive's device model and applies
      /// the unit customization.
      /// </summary>
      private void InitializeMembers()
      {
         // The list is created only once and then appended to, so each call adds the model's
         // required parameters again after the earlier ones.
         if (requiredParameters == null)
         {
            requiredParameters = new List<IParameter>();
         }

         // The out values from the owner id, above all type, pick the branch below and are kept in
         // fields for the other handlers.
         GetSlotInformation(elementOwner?.Id, out isSystemAvatar, out avatarId, out type, out parentSlotId, out isOptionalDevice, out isPvDevice);

         IModel cModel = GetModel(DevicePMModelId);
         if (cModel != null)
         {
            IGroup requiredParametersGroup = cModel.GetGroup("RequiredParameters");
            if (requiredParametersGroup != null)
            {
               requiredParameters.AddRange(requiredParametersGroup.GetParameters());
            }

            if (deviceAccessoryWidthAttributes == null)
            {
               deviceAccessoryWidthAttributes = new List<IAttribute>();
            }
            if (deviceWidthAttributes == null)
            {
               deviceWidthAttributes = new List<IAttribute>();
            }
            if (deviceWeightAttributes == null)
            {
               deviceWeightAttributes = new List<IAttribute>();
            }
            if (deviceHeatAttributes == null)
            {
               deviceHeatAttributes = new List<IAttribute>();
            }

            if (deviceEnergyConsumptionAttributes == null)
            {
               deviceEnergyConsumptionAttributes = new List<IAttribute>();
            }
            // The exact "DEV#Drive" owner is checked first, so it is handled as the system avatar
            // whatever type was reported.
            if (elementOwner?.Id != null && elementOwner.Id.Equals("DEV#Drive"))
            {
               LoadDeviceRelatedParameters();
               SystemAvatarStatusManagement();
            }
            else if ("Device".Equals(type))
            {
               // Device bricks load device parameters like the drive, but then manage IrFla
               // dependencies and per-device status instead of system-avatar status.
               LoadDeviceRelatedParameters();
               IrFLaDependencyManagement();
               DeviceStatusManagement();
            }
            else if ("Avatar".Equals(type))
            {
               // Avatars register accessory widths, energy monitoring and status, then set IrFla
               // parameters for the case where the device model was loaded first.
               LoadAvatarRelatedParameters();
               EnergyMonitoringDependencyManagement();
               AvatarStatusManagement();
               SetIrFlaParametersIfDeviceLoadsFirst(elementOwner?.Id);
               // Only the avatar with id "D005" gets the analog IO management.
               if ("D005".Equals(avatarId))
               {
                   ManageAnalogIOAvatar();
               }
               ManagePvInputAndSwitch();
               ManagePredictiveAlarmMessages(); 
            }
            // add unit parameters to list.
            IGroup lengthGrp = cModel.GetGroup("Unit.Length");
            IGroup temperatureGrp = cModel.GetGroup("Unit.Temperature");
            IGroup weightGrp = cModel.GetGroup("Unit.Weight");
            if (lengthGrp != null)
            {
               // Each unit list is replaced with a new one when its group exists; when a group is
               // missing, the earlier list, or null, stays.
               unitLengthParameters = new List<IParameter>();
               unitLengthParameters.AddRange(lengthGrp.GetParameters());
            }
            if (temperatureGrp != null)
            {
               unitTemperatureParameters = new List<IParameter>();
               unitTemperatureParameters.AddRange(temperatureGrp.GetParameters());
            }
            if (weightGrp != null)
            {
               unitWeightParameters = new List<IParameter>();
               unitWeightParameters.AddRange(weightGrp.GetParameters());
            }

            // Runs whenever the model exists, for every owner kind, using the owner id and type
            // found above.
            UpdateAvatarInfoDefaultNameCollections(cModel, elementOwner?.Id, type);
         }

         // If it is island model need to get unit data also from the device model.       
         ParametersManagerBrick pmBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel");
         // The unit and mounting attributes always come from the drive's device model, so an
         // island or avatar brick follows the drive's settings.
         if (pmBrick != null)
         {
            unitLengthAttr = pmBrick.GetElement("MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitLength|ATB#Value") as IAttribute;
            unitMotorRatingAttr = pmBrick.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D415|ATB#Value") as IAttribute;
            unitTemperatureAttr = pmBrick.GetElement("MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitTemperature|ATB#Value") as IAttribute;
            unitWeightAttr = pmBrick.GetElement("MDL#DeviceParameters|CFG#UnitCustomization|PRM#UnitWeight|ATB#Value") as IAttribute;
            mountingDirectionAttr = pmBrick.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D523|ATB#Value") as IAttribute;
            ambientTempAttr = pmBrick.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D661|ATB#Value") as IAttribute;

            // Added once though each model file loaded comes here (an avatar's two), so that Releasing drops them.
            if (unitLengthAttr != null)
            {
               unitLengthAttr.ValueChanged -= UnitLengthAttribute_ValueChanged;
               unitLengthAttr.ValueChanged += UnitLengthAttribute_ValueChanged;
            }
            if (unitMotorRatingAttr != null)
            {
               unitMotorRatingAttr.ValueChanged -= UnitMotorRatingAttribute_ValueChanged;
               unitMotorRatingAttr.ValueChanged += UnitMotorRatingAttribute_ValueChanged;
            }
            if (unitTemperatureAttr != null)
            {
               unitTemperatureAttr.ValueChanged -= UnitTemperatureAttribute_ValueChanged;
               unitTemperatureAttr.ValueChanged += UnitTemperatureAttribute_ValueChanged;
            }
            if (unitWeightAttr != null)
            {
               unitWeightAttr.ValueChanged -= UnitWeightAttribute_ValueChanged;
               unitWeightAttr.ValueChanged += UnitWeightAttribute_ValueChanged;
            }
            if (mountingDirectionAttr != null)
            {
               mountingDirectionAttr.ValueChanged -= MountingDirectionAttr_ValueChanged;
               mountingDirectionAttr.ValueChanged += MountingDirectionAttr_ValueChanged;
            }
            if (ambientTempAttr != null)
            {
               ambientTempAttr.ValueChanged -= AmbientTempAttr_ValueChanged;
               ambientTempAttr.ValueChanged += AmbientTempAttr_ValueChanged;
            }
            // Only the slot-0 brick looks up the VIM module; each `?.` step leaves
            // vimDeviceLocation null if any link in the chain is missing.
            if (elementOwner != null && "DEV#Drive$DEV#Slot0".Equals(elementOwner.Id))
            {
               ParametersManagerBrick vimBrick = kernel?.ElementsProvider?.GetElement<ParametersManagerBrick>(VimModulePath);
               IDtmCommonParametersManagerPort vimPm = vimBrick?.parameterManagerPort as IDtmCommonParametersManagerPort;              
               vimDeviceLocation = vimPm?.GetModel(DevicePMModelId)?.GetConfiguration("DeviceModule")?.GetAttribute("DevicePosition");
            }
         }

         // Load unit data if there any
         UpdateUnitCustomization();
      }

      /// <summary>
      /// A change in ambient temperature recomputes the derating multiplier, just as a change in
      /// mounting direction does.
      /// </summary>
      private void AmbientTempAttr_ValueChanged(object sender, IAttribute attribute)
      {
         UpdateCurrentRating();
      }

      /// <summary>
      /// Updates the current derating multiplier from the mounting direction and the ambient temperature setting.
      /// </summary>
      private void UpdateCurrentRating()
      {
         // The multiplier starts at 1 and keeps that value unless both attributes have non-empty
         // values.
         double deratingMultiplier = 1d;
         string mountingDirection = mountingDirectionAttr?.AsString();
         string highAmbientTemperature = ambientTempAttr?.AsString();
         // Both strings are compared exactly and case-sensitively against "Vertical" and "Yes".
         if (!string.IsNullOrEmpty(mountingDirection) && !string.IsNullOrEmpty(highAmbientTemperature))
         {
            bool isVertical = mountingDirection.Equals("Vertical");
            bool isHighTemperature = highAmbientTemperature.Equals("Yes");
            // Vertical with "Yes" gives 1.46, vertical alone gives 1.2, "Yes" alone gives 1.22,
            // and any other combination stays at 1.
            if (isVertical && isHighTemperature)
            {
               deratingMultiplier = 1.46;
            }
            else if (isVertical)
            {
               deratingMultiplier = 1.2;
            }
            else if (isHighTemperature)
            {
               deratingMultiplier = 1.22;
            }
         }
         // The result is written to ReferenceHelper rather than to this brick, so it is shared
         // with every reader of that property.
         ReferenceHelper.DeratingMultiplier = deratingMultiplier;
      }

      private void MountingDirectionAttr_ValueChanged(object sender, IAttribute attribute)
      {
         UpdateCurrentRating();
      }

      /// <summary>
      /// Gathers the Value attribute of each AccessoryWidth parameter and subscribes it to the
      /// available-space handler.
      /// </summary>
      private void LoadAvatarRelatedParameters()
      {
         IModel cModel = GetModel(DevicePMModelId);
         if (cModel != null)
         {
            IConfiguration accessoryWidthConfig = cModel.GetConfiguration("AccessoryWidth");
            if (accessoryWidthConfig != null)
            {
               foreach (IParameter parameter in accessoryWidthConfig.GetParameters())
               {
                  IAttribute widthAttr = parameter.GetAttribute("Value");
                  // The Contains check stops a repeat call from adding the same attribute twice or
                  // subscribing it twice.
                  if (widthAttr != null && deviceAccessoryWidthAttributes != null && !deviceAccessoryWidthAttributes.Contains(widthAttr))
                  {
                     deviceAccessoryWidthAttributes.Add(widthAttr);
                     widthAttr.ValueChanged += OnDeviceDataChangeUpdateAvailableSpace;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Subscribes to the owner's energy-monitoring enable attribute and records which owner that
      /// attribute belongs to.
      /// </summary>
      private void EnergyMonitoringDependencyManagement()
      {
         string ownerId = elementOwner?.Id;
         if (!string.IsNullOrEmpty(ownerId))
         {
            // PARAMETER_BRICK_PATH is filled with the owner id to find that owner's parameters
            // manager brick.
            string parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, ownerId);
            ParametersManagerBrick parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);
            IParameter energyMonParameter = parameterBrick?.GetElement("MDL#DeviceParameters|CFG#ENERGYMANAGEMENT|PRM#D162") as IParameter;
            IAttribute energyMonEnabledAttr = energyMonParameter?.GetAttribute("Value");
            if (energyMonEnabledAttr != null)
            {
               // The subscription is added on each call without removing an earlier one.
               energyMonEnabledAttr.ValueChanged += EnergyMonEnabled_ValueChanged;
               // When the attribute is already mapped, the latest owner id replaces the stored
               // one.
               if (!EnergyMonAttributeMap.ContainsKey(energyMonEnabledAttr))
               {
                  EnergyMonAttributeMap.Add(energyMonEnabledAttr, ownerId);
               }
               else
               {
                  EnergyMonAttributeMap[energyMonEnabledAttr] = ownerId;
               }
            }
         }
      }

      /// <summary>
      /// Looks up the owner of the changed attribute and sets the selectable flag on that owner's
      /// extra-data node to match the enable state.
      /// </summary>
      private void EnergyMonEnabled_ValueChanged(object sender, IAttribute attribute)
      {
         string ownerId = string.Empty;
         // If the attribute is not in the map, TryGetValue sets ownerId to null, and string.Format
         // then inserts an empty string into the path.
         EnergyMonAttributeMap.TryGetValue(attribute, out ownerId);
         string extraDataPath = string.Format(PARAMETER_EXTRADATA_PATH, ownerId);
         ParametersManagerBrick extraDataBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(extraDataPath);
         IAttribute nodeIdAttr = extraDataBrick?.GetElement(NodeIdAttrPath) as IAttribute;
         if (nodeIdAttr != null)
         {
            IAttribute selectableAttr = extraDataBrick.GetElement(string.Format(SelectableAttrPath, nodeIdAttr.AsString())) as IAttribute;
            // The boxed value must be a ushort, or the unboxing cast throws; 1 gives true and any
            // other value, such as 0 or 2, gives false.
            bool energyMonEnabled = (ushort)attribute.AsObject() == 1;
            selectableAttr?.ChangeFrom(this, energyMonEnabled);
         }
      }

      /// <summary>
      /// Collects the avatar-node and STATUS attributes that make up the system avatar's status,
      /// subscribes to the STATUS ones and computes the status once.
      /// </summary>
      private void SystemAvatarStatusManagement()
      {
         string extraDataPath = string.Format(PARAMETER_EXTRADATA_PATH, elementOwner.Id);
         ParametersManagerBrick extraDataBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(extraDataPath);
         // The fault attribute is read from the system extra-data port, not from this owner's
         // extra-data brick.
         deviceInFaultAttribute = systExtraPMPort?.GetElement(DEVICE_STATE_IN_FAULT_ATTR_PATH) as IAttribute;

         // Diagnostics avatar status
         IAttribute avatarNodeIdAttr = extraDataBrick?.GetElement("MDL#ExtraDataPM|CFG#Diagnostics.Links|PRM#AvatarLink1|ATB#avatarNodeId") as IAttribute;
         string avatarNodeId = avatarNodeIdAttr?.AsString();
         // An empty node id skips the lookup; a node id such as "N1" builds the path
         // "MDL#ExtraDataPM|GRP#N1|ATB#AvatarStatus".
         if (!string.IsNullOrEmpty(avatarNodeId))
         {
            IAttribute avatarStatusAttr = extraDataBrick?.GetElement("MDL#ExtraDataPM|GRP#" + avatarNodeId + "|ATB#AvatarStatus") as IAttribute;
            if (avatarStatusAttr != null && !avatarNodeStatusAttributes.Contains(avatarStatusAttr))
            {
               avatarNodeStatusAttributes.Add(avatarStatusAttr);
            }
         }

         // Energy monitor avatar status
         avatarNodeIdAttr = extraDataBrick?.GetElement("MDL#ExtraDataPM|CFG#EnergyMonitor.Links|PRM#AvatarLink1|ATB#avatarNodeId") as IAttribute;
         avatarNodeId = avatarNodeIdAttr?.AsString();
         if (!string.IsNullOrEmpty(avatarNodeId))
         {
            IAttribute avatarStatusAttr = extraDataBrick?.GetElement("MDL#ExtraDataPM|GRP#" + avatarNodeId + "|ATB#AvatarStatus") as IAttribute;
            // When the energy-monitor link names the same node as the diagnostics link, the same
            // attribute is found and the Contains check keeps a single entry.
            if (avatarStatusAttr != null && !avatarNodeStatusAttributes.Contains(avatarStatusAttr))
            {
               avatarNodeStatusAttributes.Add(avatarStatusAttr);
            }
         }

         deviceStatusAttribute = GetElement("MDL#DeviceParameters|CFG#AvatarModules.DeviceModule1|ATB#DeviceStatus") as IAttribute;
         d530Attribute = GetElement("MDL#DeviceParameters|CFG#STATUS|PRM#D530|ATB#Value") as IAttribute;
         d825Attribute = GetElement("MDL#DeviceParameters|CFG#STATUS|PRM#D825|ATB#Value") as IAttribute;
         d827Attribute = GetElement("MDL#DeviceParameters|CFG#STATUS|PRM#D827|ATB#Value") as IAttribute;
         d828Attribute = GetElement("MDL#DeviceParameters|CFG#STATUS|PRM#D828|ATB#Value") as IAttribute;
         d826Attribute = GetElement("MDL#DeviceParameters|CFG#STATUS|PRM#D826|ATB#Value") as IAttribute;
         d83Attribute = GetElement("MDL#DeviceParameters|CFG#STATUS|PRM#D83|ATB#Value") as IAttribute;

         // These STATUS attributes are added to the list and each is subscribed to the shared
         // update handler.
         if (d530Attribute != null)
         {
            systemAvatarStatusAttributes.Add(d530Attribute);
            d530Attribute.ValueChanged += OnSystemAvatarStatusUpdate;
         }
         if (d825Attribute != null)
         {
            systemAvatarStatusAttributes.Add(d825Attribute);
            d825Attribute.ValueChanged += OnSystemAvatarStatusUpdate;
         }
         if (d827Attribute != null)
         {
            systemAvatarStatusAttributes.Add(d827Attribute);
            d827Attribute.ValueChanged += OnSystemAvatarStatusUpdate;
         }
         if (d826Attribute != null)
         {
            systemAvatarStatusAttributes.Add(d826Attribute);
            d826Attribute.ValueChanged += OnSystemAvatarStatusUpdate;
         }
         if (d83Attribute != null)
         {
            systemAvatarStatusAttributes.Add(d83Attribute);
            d83Attribute.ValueChanged += OnSystemAvatarStatusUpdate;
         }

         // A direct call with null sender and attribute computes the status from the current
         // values without waiting for a change event.
         OnSystemAvatarStatusUpdate(null, null);
      }
   }
}
