/*
 * Presents the avatars placed in the numbered slots of a drive and carries out the user's add,
 * remove, reorder and save-as-custom actions on them. The in-memory AvatarTopology is the working
 * copy: it holds the avatars with their child devices, the shared IO device list, the VIM-linked
 * avatars and the safety groups. Each action claims or clears Slot{n} entries in the topology
 * parameters, edits AvatarTopology, renumbers positions through UpdateDevice, writes flagged
 * avatars back to their parameter models through UpdateModelFromAvatarTopologyObject, applies the
 * topology and ends with UpdateContextFile. ValueChanged handlers on per-avatar attributes rebuild
 * optional-device, PV input, PV switch, VIM and safety-group state when the user edits those
 * values. Two flags are shared across methods: isPositionUpdated lets UpdateDevicePosition seed
 * the position counters only once, and isReordering makes the safety-group handler ignore group
 * numbers the presenter writes itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using AladdinDtmKernelPresenters.Properties;
using ArchitectureLayer.Architecture.ElementsProvider;
using AladdinParametersManager;
using RENLAVO.FM;
using RENLAVO.SysDev.Architecture;
using DtmCommonPresenter;
using DtmCommonShared;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using UIMessagesLibrary.UISpecificMessages;
using ParametersManager.Services;

namespace AladdinDtmKernelPresenters.MyAvatar
{
  /// <summary>
  /// Builds on AvatarListViewPresenter, whose members (AvatarTopology, kernel, panelId,
  /// SystemDevice, systExtraPMPort, isEditingAttr and the message-box helpers) are used throughout.
  /// The handlers below read and rewrite the one AvatarTopology held by that base class, so any
  /// change made in one handler is seen by the others.
  /// </summary>
  public class MyAvatarPresenter : AvatarListViewPresenter
  {
    #region Private Constants

    #region Path for attributes

    /// <summary>
    /// Element paths handed to GetElement or GetAttribute on a parameter manager. Each
    /// pipe-separated segment names one level of the lookup, and a path ending in an ATB# segment
    /// resolves to an attribute.
    /// </summary>
    private const string ISLAND_AVAILABLE_SPACE_PATH = "MDL#DeviceParameters|CFG#INFORMATION|PRM#D698|ATB#Value";
    private const string ISLAND_AVAILABLE_SPACE_STATE_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D_AvailableSpaceState|ATB#Value";
    private const string ProcessParameterModifiedAttributePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ProcessParameterModified";
    private const string NodeIdAttrPath = "MDL#ExtraDataPM|CFG#MyAvatar|CFG#MyAvatar.Links|PRM#AvatarLink1|ATB#avatarNodeId";
    /// <summary>
    /// The {0} placeholder is filled with the string value of the avatarNodeId attribute in
    /// GetDefaultAvatarName, which selects the group whose title attribute is read.
    /// </summary>
    private const string TitleAttrPath = "MDL#ExtraDataPM|GRP#MyAvatar|GRP#{0}|ATB#title";
    private const string ISLAND_POWER_SUPPLY_TYPE_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D762|ATB#Value";
    private const string ISLAND_MAIN_VOLTAGE_ATTR_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D414|ATB#Value";
    /// <summary>
    /// Unlike its neighbours, this path stops at the parameter level. UpdateScProtectionRange casts
    /// the result to IParameter and then fetches its "Value" attribute itself.
    /// </summary>
    private const string SC_PROTECTION_PARAMETER_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D425";
    private const string MOTOR_RATING_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D415|ATB#Value";
    private const string DTM_UPDATE_VIM_SIM_OPTIONALDEVICE = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#CanUpdateVIMSIMOptionalDevice";
    /// <summary>
    /// All three {0} placeholders receive the same index in GetEmptySlot. For index 3 the path ends
    /// in "CFG#Slot3_Temp|PRM#Slot3_Identification|ATB#Slot3_ID".
    /// </summary>
    private const string SLOT_ID_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_ID";
    /// <summary>
    /// Same path as SLOT_ID_PATH but without the attribute segment. GetSlotId uses it to return the
    /// whole slot parameter, so callers can then fetch Slot{n}_ID, _Type, _Parent,
    /// _IsOptionalDevice and _IsPvDevice from it.
    /// </summary>
    private const string SLOT_PARAMETER_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification";
    private const string IS_ESME_MODBUS_TCP_LIMIT_CROSSED = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsEsmeModbusTcpLimitCrossed";

    #endregion
    #endregion

    #region Private Field Members

    /// <summary>
    /// Each of these attribute fields holds the attribute most recently looked up for one avatar's
    /// parameter model. A later lookup for another slot overwrites the field, so ReleasePresenter
    /// detaches handlers only from the attributes the fields hold at that moment.
    /// </summary>
    private IAttribute atb_EngeyMonEnabled;
    /// <summary>
    /// Reassigned by RegisterSafeGroupInfo, ReorderSafetyTopology and the safety-group code paths.
    /// UpdateSafeGroupOrder also checks it for null before writing group numbers.
    /// </summary>
    private IAttribute atb_safetygroup;
    private IAttribute islandAvailableSpaceState;
    private IAttribute islandAvailableSpace;
    private IAttribute processParameterModeAttr;
    private IAttribute atb_MotorTempSensor;
    private IAttribute atb_PVInputNumber;
    private IAttribute atb_PVSwitchNumber;
    private IAttribute atb_LocalControlEnabled;
    private IAttribute updateVimSimOptionalDevicesAttribute;
    private IAttribute islandPowerSupplyTypeAttr;
    private IAttribute islandMainVoltageAttr;
    private IAttribute isEsmeModbusTcpLimitCrossed;
    /// <summary>
    /// Set to true only around ChangeFrom calls that write a group number into a module's
    /// safety-group attribute. Atb_safetygroup_ValueChanged returns at once while it is true, so
    /// those writes do not re-run the group-move logic.
    /// </summary>
    private bool isReordering = false;
    /// <summary>
    /// Becomes true after the first UpdateDevicePosition call and is never reset here. The position
    /// counters are therefore seeded from the topology only once per presenter instance.
    /// </summary>
    private bool isPositionUpdated = false;
    /// <summary>
    /// Backing field for the AvatarInformation property, filled on first access from the kernel's
    /// element registry.
    /// </summary>
    private AvatarInformation avatarInformation;

    #endregion

    #region Public Overrides

    /// <summary>
    /// RootConfigName is set before base initialization. LoadPanelConfigurations later builds the
    /// link-settings key from it as "MyAvatar.Links".
    /// </summary>
    public override bool InitializePresenter(string id)
    {
      RootConfigName = "MyAvatar.";
      bool isInitialized = base.InitializePresenter(id);
      // The island-level attributes are resolved once here. CanAddAvatar and UpdateVIM null-check
      // them, so a missing port only disables those checks.
      if (AladdinParameterManagerPort != null && aladdinParameterManagerPort != null)
      {
        islandAvailableSpace = aladdinParameterManagerPort.GetElement(ISLAND_AVAILABLE_SPACE_PATH) as IAttribute;
        islandAvailableSpaceState = aladdinParameterManagerPort.GetElement(ISLAND_AVAILABLE_SPACE_STATE_PATH) as IAttribute;
        islandPowerSupplyTypeAttr = aladdinParameterManagerPort.GetElement(ISLAND_POWER_SUPPLY_TYPE_PATH) as IAttribute;
        islandMainVoltageAttr = aladdinParameterManagerPort.GetElement(ISLAND_MAIN_VOLTAGE_ATTR_PATH) as IAttribute;
      }
      // When this applicative-state flag turns true,
      // UpdateVimSimOptionalDevicesAttribute_ValueChanged re-runs the hook-up pass below.
      updateVimSimOptionalDevicesAttribute = systExtraPMPort.GetAttribute(DTM_UPDATE_VIM_SIM_OPTIONALDEVICE);
      if (updateVimSimOptionalDevicesAttribute != null)
      {
        updateVimSimOptionalDevicesAttribute.ValueChanged += UpdateVimSimOptionalDevicesAttribute_ValueChanged;
      }
      // First pass over the topology: hooks VIM and optional-device handlers and registers
      // safety-group handlers for the avatars already present.
      Update_VIM_SIM_OptionalDevices();

      return isInitialized;
    }

    /// <summary>
    /// Detaches every handler this presenter attached, guarding each attribute field against null,
    /// before letting the base class release.
    /// </summary>
    public override bool ReleasePresenter()
    {
      if (atb_EngeyMonEnabled != null)
      {
        atb_EngeyMonEnabled.ValueChanged -= Atb_EngeyMonEnabled_ValueChanged;
      }
      if (atb_safetygroup != null)
      {
        atb_safetygroup.ValueChanged -= Atb_safetygroup_ValueChanged;
      }
      if (atb_MotorTempSensor != null)
      {
        atb_MotorTempSensor.ValueChanged -= Atb_MotorTempSensor_ValueChanged;
      }
      if (atb_PVInputNumber != null)
      {
        atb_PVInputNumber.ValueChanged -= Atb_PVInputNumber_ValueChanged;
      }
      if (atb_PVSwitchNumber != null)
      {
        atb_PVSwitchNumber.ValueChanged -= Atb_PvSwitchNumberValueChanged;
      }
      if (atb_LocalControlEnabled != null)
      {
        // atb_LocalControlEnabled was subscribed with the PV switch handler in
        // UpdateOptionalDevice, so the same handler is the one removed here.
        atb_LocalControlEnabled.ValueChanged -= Atb_PvSwitchNumberValueChanged;
      }
      if (updateVimSimOptionalDevicesAttribute != null)
      {
        updateVimSimOptionalDevicesAttribute.ValueChanged -= UpdateVimSimOptionalDevicesAttribute_ValueChanged;
      }

      return base.ReleasePresenter();
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Re-hooks per-avatar handlers for the whole topology. UpdateOptionalDevice detaches the
    /// previous avatar's optional-device handlers before attaching new ones, so after this loop
    /// those handlers stay attached only for the last avatar; ActiveAvatarNode requests later
    /// re-point them.
    /// </summary>
    private void Update_VIM_SIM_OptionalDevices()
    {
      if (AvatarTopology != null)
      {
        foreach (AvatarInfo avtr in AvatarTopology.Avatars)
        {
          UpdateVIM(avtr.SlotId);
          UpdateOptionalDevice(avtr.SlotId);
        }
        // For every module of every safety group, writes its group ID into the model and
        // subscribes the safety-group handler (registerGroup is true). It also marks the module
        // SIM-enabled when its SimEnabled flag is set.
        if (AvatarTopology.SafetyTopology.SafeGroupList.Count > 0)
        {
          foreach (SafetyGroup group in AvatarTopology.SafetyTopology.SafeGroupList)
          {
            foreach (AvatarInfo module in @group.SafetyModules)
            {
              RegisterSafeGroupInfo(module.SlotId, module.SimEnabled, module.GroupId, true);
            }
          }
        }
      }
    }

    /// <summary>
    /// Called to handle the DTM Services requests.
    /// </summary>
    /// <param name="request">The request that need to me handled.</param>
    /// <returns>Return with the DTM service result.</returns>
    public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
    {
      // Dispatches PerformActionRqst messages by ActionId, and each matched action returns its own
      // response. Unmatched requests, and the ActiveAvatarNode SetInfoRqst after its local
      // handling, fall through to the base implementation.
      switch (request)
      {
        case PerformActionRqst _ when "AddAvatarDialog".Equals((request as PerformActionRqst).ActionId):
          return AddAvatar();
        case PerformActionRqst _ when "AddAvatar".Equals((request as PerformActionRqst).ActionId):
          return AddAvatar((request as PerformActionRqst).Arguments as Avatar);
        case PerformActionRqst _ when "CanAddAvatar".Equals((request as PerformActionRqst).ActionId):
          return CanAddAvatar();
        case PerformActionRqst _ when "CanSaveAvatar".Equals((request as PerformActionRqst).ActionId):
          string argument = (request as PerformActionRqst).Arguments as string;
          return CanSaveAvatar(argument);
        case PerformActionRqst _ when "RemoveAvatar".Equals((request as PerformActionRqst).ActionId):
          return RemoveAvatar((request as PerformActionRqst).Arguments);
        case PerformActionRqst _ when "ReorderAvatar".Equals((request as PerformActionRqst).ActionId):
          return Reorder((request as PerformActionRqst).Arguments);
        case PerformActionRqst _ when "SaveCustomAvatar".Equals((request as PerformActionRqst).ActionId):
          // Saving needs more than one avatar in the topology and a string array whose element 0
          // is the avatar's slot ID and element 1 the name handed to
          // CustomAvatarHelper.SaveAvatar.
          if (AvatarTopology.Avatars.Count > 1 && (request as PerformActionRqst).Arguments != null)
          {
            var values = (request as PerformActionRqst).Arguments as string[];
            if (values != null)
            {
              var avatarInfo = AvatarTopology.Avatars.Find(avtr => avtr.SlotId == values[0]);
              if (avatarInfo != null)
              {
                var isSaveCompleted = CustomAvatarHelper.SaveAvatar(avatarInfo, values[1], kernel);
                return new PerformActionRspExt(panelId)
                {
                  ActionId = "SaveCustomAvatarResult",
                  Result = isSaveCompleted,
                };
              }
            }
          }
          // Any failed check (too few avatars, wrong argument type, unknown slot) reports Result
          // false under the same action ID, so the caller always gets an answer.
          return new PerformActionRspExt(panelId)
          {
            ActionId = "SaveCustomAvatarResult",
            Result = false,
          };
        // Re-points the optional-device, PV input, PV switch and local-control handlers to the
        // selected avatar's model. The break then lets the base class process the same request.
        case SetInfoRqst _ when "ActiveAvatarNode".Equals((request as SetInfoRqst).InfoId) && !string.IsNullOrEmpty((request as SetInfoRqst).Value as string):
          UpdateOptionalDevice((request as SetInfoRqst).Value as string);
          break;
      }

      return base.TreatCurrentRequest(request);
    }

    /// <summary>
    /// Method used to reorder the avatar
    /// </summary>
    /// <param name="arguments">Arguments containing the AvatarListViewLinkSetting of the target and source source </param>
    /// <returns></returns>
    private UiResponseMessage Reorder(object arguments)
    {
      try
      {
        // Seeds LastIODevicePostion and LastPowerDevicePostion from the current topology the first
        // time any editing action runs.
        if (!isPositionUpdated)
        {
          UpdateDevicePosition();
        }
        if (arguments is object[] orderInfo && orderInfo.Length == 2)
        {
          var target = orderInfo[0] as AvatarListViewLinkSetting;
          var source = orderInfo[1] as AvatarListViewLinkSetting;
          // GetSlotId parses the number after the last "Slot" in each ClientOwnerId. Those numbers
          // rebuild the "DEV#Drive$DEV#Slot{n}" IDs used to find the avatars.
          GetSlotId(target.ClientOwnerId, out var targetSlotIndex);
          GetSlotId(source.ClientOwnerId, out var sourceSlotIndex);
          var targetSlot = string.Format("DEV#Drive$DEV#Slot{0}", targetSlotIndex);
          var sourceSlot = string.Format("DEV#Drive$DEV#Slot{0}", sourceSlotIndex);
          if (AvatarTopology != null)
          {
            // Sort the list on the basis of position
            SortAvatarTopologyList();
            AvatarTopology.NeedUpdate = true;
            var targetAvatarInfo = AvatarTopology.Avatars.Find(x => x.SlotId == targetSlot);
            var sourceAvatarInfo = AvatarTopology.Avatars.Find(x => x.SlotId == sourceSlot);
            var targetSlotToRemove = AvatarTopology.Avatars.FindIndex(x => x.SlotId == targetSlot);
            var sourceSlottoRemove = AvatarTopology.Avatars.FindIndex(x => x.SlotId == sourceSlot);
            // Captured before any change, this value becomes the source's new position in both
            // branches.
            var newTargetPosition = targetAvatarInfo.Position;

            // If the source avatar is moved UP
            if (sourceAvatarInfo.Position > newTargetPosition)
            {
              sourceAvatarInfo.NeedUpdate = true;
              targetAvatarInfo.NeedUpdate = true;

              // Update the position of source device with target position value
              sourceAvatarInfo.Position = newTargetPosition;
              // Update the position of target device source position + 1
              targetAvatarInfo.Position = ++newTargetPosition;

              // Because the source sits after the target in the sorted list, removing it first
              // does not shift the target's index, so the insert lands at the target's old place.
              AvatarTopology.Avatars.RemoveAt(sourceSlottoRemove);
              // Insert the source object at the target device place
              AvatarTopology.Avatars.Insert(targetSlotToRemove, sourceAvatarInfo);
              // The source's first device takes the position the target's first device held, so
              // device renumbering starts where the target's block used to start.
              if (sourceAvatarInfo.Devices.Count >= 1 && targetAvatarInfo.Devices.Count >= 1)
              {
                sourceAvatarInfo.Devices[0].Position = targetAvatarInfo.Devices[0].Position;
              }
              //Update the position of all the Devices connceted with source and target avatars
              var position = sourceAvatarInfo.Devices.Count >= 1 ? sourceAvatarInfo.Devices[0].Position : targetAvatarInfo.Devices.Count >= 1 ? targetAvatarInfo.Devices[0].Position : (ushort)0;
              for (int i = 0; i < sourceAvatarInfo.Devices.Count; i++)
              {
                sourceAvatarInfo.Devices[i].Position = position;
                position++;
              }
              for (int i = 0; i < targetAvatarInfo.Devices.Count; i++)
              {
                targetAvatarInfo.Devices[i].Position = position;
                position++;
              }
              // Every avatar at or after the new target position (other than the target) is pushed
              // one place further down. Its devices continue the running counter. In the A, B, C
              // example, B goes from 2 to 3.
              for (ushort i = 0; i < AvatarTopology.Avatars.Count; i++)
              {
                if (AvatarTopology.Avatars[i].Position >= newTargetPosition && AvatarTopology.Avatars[i].SlotId != targetAvatarInfo.SlotId)
                {
                  AvatarTopology.Avatars[i].Position = ++newTargetPosition;
                  AvatarTopology.Avatars[i].NeedUpdate = true;
                  for (int j = 0; j < AvatarTopology.Avatars[i].Devices.Count; j++)
                  {
                    AvatarTopology.Avatars[i].Devices[j].Position = position;
                    position++;
                  }
                }
              }
            }
            // If the source avatar is not moving UP then its moving DOWN
            else
            {
              sourceAvatarInfo.NeedUpdate = true;
              targetAvatarInfo.NeedUpdate = true;

              // Update the position of all avatar devices with position - source avatar device count
              ushort lastModulePos = 0;
              // Avatars strictly between the source's old position and the target's position
              // (target included) each move up one place. Their devices shift back by the number
              // of devices the source owns.
              for (ushort i = 0; i < AvatarTopology.Avatars.Count; i++)
              {
                if (AvatarTopology.Avatars[i].Position > sourceAvatarInfo.Position && AvatarTopology.Avatars[i].Position <= targetAvatarInfo.Position)
                {
                  AvatarTopology.Avatars[i].NeedUpdate = true;
                  AvatarTopology.Avatars[i].Position = --AvatarTopology.Avatars[i].Position;


                  for (int j = 0; j < AvatarTopology.Avatars[i].Devices.Count; j++)
                  {
                    // This condition is false only for a device flagged both optional and PV. Such
                    // devices keep their position and do not update lastModulePos.
                    if (!AvatarTopology.Avatars[i].Devices[j].IsOptionalDevice || !AvatarTopology.Avatars[i].Devices[j].IsPvDevice)
                    {
                      // The subtraction is cast back to ushort. Example: a device at 7 with a
                      // three-device source moves to 4.
                      AvatarTopology.Avatars[i].Devices[j].Position = (ushort)(AvatarTopology.Avatars[i].Devices[j].Position - sourceAvatarInfo.Devices.Count);
                      lastModulePos = AvatarTopology.Avatars[i].Devices[j].Position;
                    }
                  }
                }
              }
              // Update the position of source device with target position value
              sourceAvatarInfo.Position = newTargetPosition;

              // The source's devices are numbered after the last device shifted above. If no
              // avatar was shifted, lastModulePos is still 0 and they become 1, 2 and so on.
              for (int i = 0; i < sourceAvatarInfo.Devices.Count; i++)
              {
                sourceAvatarInfo.Devices[i].Position = ++lastModulePos;
              }
            }
            // UpdateDevice renumbers all device positions from the new order. It runs again after
            // ReorderSafetyTopology because the SimLinked flags that step changes decide where SIM
            // modules are placed.
            SortAvatarTopologyList();
            UpdateDevice();
            ReorderSafetyTopology(sourceAvatarInfo, targetAvatarInfo);
            UpdateDevice();
            // Re-evaluates configuration warnings for the reordered topology through
            // IslandInformationHelper.
            IslandInformationHelper.CheckWarningForIncorrectConfiguration(AvatarTopology, kernel);
          }
        }
      }
      catch (Exception e)
      {
        // Exceptions, such as a null avatar from an unmatched slot, are only traced. The
        // persistence steps below still run.
        Trace.WriteLine(e.StackTrace);
      }

      // Writes the avatars flagged NeedUpdate back to their models. It then re-derives the VIM
      // enabled/linked flags and marks the process parameters as modified.
      UpdateModelFromAvatarTopologyObject(string.Empty);
      UpdateVIMTopology(false, null);
      UpdateContextFile();
      NotifyToFDTSaveRequest(true);
      return new PerformActionRspExt(panelId)
      {
        ActionId = "ReorderAvatar",
        Result = true,
        Success = true,
      };
    }

    /// <summary>
    /// Re-homes the source avatar's safety-module membership after a reorder. It then renumbers all
    /// groups from 1 and rewrites each module's SIM flags and group attribute. Nothing changes
    /// membership unless the source belongs to a group, but the renumbering runs in every case.
    /// </summary>
    private void ReorderSafetyTopology(AvatarInfo sourceAvatarInfo, AvatarInfo targetAvatarInfo)
    {
      var srcAvatarGroupPresent = false;
      var targetAvatarGroupPresent = false;
      // Find if source avatar has Safety Module
      var safetySourceGroup = AvatarTopology.SafetyTopology.SafeGroupList.FirstOrDefault(x => x.SafetyModules.Contains(sourceAvatarInfo));
      if (safetySourceGroup != null)
      {
        srcAvatarGroupPresent = true;
      }

      // check if target avatar has SIM
      var safetyTargetGroup = AvatarTopology.SafetyTopology.SafeGroupList.FirstOrDefault(x => x.SafetyModules.Contains(targetAvatarInfo));
      if (safetyTargetGroup != null)
      {
        targetAvatarGroupPresent = true;
      }

      if (srcAvatarGroupPresent)
      {
        var prevSafePos = (ushort)0;
        // If safety group found then remove the source avatar from safety group and then place it at its appropriate place based on source position
        if (safetySourceGroup != null && targetAvatarGroupPresent)
        {
          var sourceParamStr = $"ALADDIN#{sourceAvatarInfo.SlotId}#DeviceModule.CD.ParameterModel";
          var parentParamProvider = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(sourceParamStr);
          safetySourceGroup.SafetyModules.Remove(sourceAvatarInfo);

          var simEnabledParam = parentParamProvider.GetElement("MDL#DeviceParameters|CFG#AvatarModules|ATB#simEnabled") as IAttribute;
          if (simEnabledParam != null && simEnabledParam.AsBoolean())
          {
            simEnabledParam.ChangeFrom(this, false, true);
          }
        }
        // prevSafePos is the position of the source's last device, skipping one trailing optional
        // or PV device. With devices at 5, 6 and an optional at 7, it is 6.
        if (sourceAvatarInfo.Devices.Count > 1)
        {
          if (sourceAvatarInfo.Devices[sourceAvatarInfo.Devices.Count - 1].IsOptionalDevice ||
              sourceAvatarInfo.Devices[sourceAvatarInfo.Devices.Count - 1].IsPvDevice)
          {
            prevSafePos = sourceAvatarInfo.Devices[sourceAvatarInfo.Devices.Count - 2].Position;
          }
          else
          {
            prevSafePos = sourceAvatarInfo.Devices[sourceAvatarInfo.Devices.Count - 1].Position;
          }
        }
        else
        {
          // With exactly one device that device is used. With no devices the index is -1, the
          // indexer throws, and Reorder's catch receives the exception.
          prevSafePos = sourceAvatarInfo.Devices[sourceAvatarInfo.Devices.Count - 1].Position;
        }
        bool placeInSafeGroup = false;
        bool safetyModNotFoundInOrig = true;
        foreach (SafetyGroup group in AvatarTopology.SafetyTopology.SafeGroupList)
        {
          // Groups other than the source's own group are candidates. When source and target share
          // a group ID, every group is a candidate.
          if (sourceAvatarInfo.GroupId != group.GroupID || sourceAvatarInfo.GroupId == targetAvatarInfo.GroupId)
          {
            bool confirmPosition = false;
            var simDeviceLocation = 2;
            var safetyPos = 0;
            if (group.SafetyModules.Count > 0)
            {
              // safetyPos is the position of the last module's last device in this group, skipping
              // a trailing optional or PV device, computed the same way as prevSafePos.
              var lastModuleInCurrentSafetyGroup = group.SafetyModules[group.SafetyModules.Count - 1];
              if (lastModuleInCurrentSafetyGroup != null && lastModuleInCurrentSafetyGroup.Devices.Count > 0)
              {
                if (lastModuleInCurrentSafetyGroup.Devices.Count > 1)
                {
                  if (lastModuleInCurrentSafetyGroup.Devices[lastModuleInCurrentSafetyGroup.Devices.Count - 1].IsOptionalDevice ||
                      lastModuleInCurrentSafetyGroup.Devices[lastModuleInCurrentSafetyGroup.Devices.Count - 1].IsPvDevice)
                  {
                    safetyPos = lastModuleInCurrentSafetyGroup.Devices[lastModuleInCurrentSafetyGroup.Devices.Count - 2].Position;
                  }
                  else
                  {
                    safetyPos = lastModuleInCurrentSafetyGroup.Devices[lastModuleInCurrentSafetyGroup.Devices.Count - 1].Position;
                  }
                }
                else
                {
                  safetyPos = lastModuleInCurrentSafetyGroup.Devices[lastModuleInCurrentSafetyGroup.Devices.Count - 1].Position;
                }
                // Example: the source ends at 7 and this group's last module ends at 5. Then
                // confirmPosition is true and the group's SimPosition is compared instead; with
                // SimPosition 9 the source joins this group.
                if (prevSafePos > safetyPos)
                {
                  confirmPosition = true;
                }
              }
            }

            if (confirmPosition)
            {
              simDeviceLocation = group.SimPosition;
            }
            else
            {
              simDeviceLocation = safetyPos;
            }
            // The first candidate group whose SIM (or last module) position is at or after the
            // source's end takes the source; the loop then stops.
            if (simDeviceLocation >= prevSafePos)
            {
              var sourceSIMGroup = AvatarTopology.SafetyTopology.SafeGroupList.Find(safegrp => safegrp.GroupID == sourceAvatarInfo.GroupId);
              if (sourceSIMGroup != null && sourceSIMGroup.SafetyModules.Contains(sourceAvatarInfo))
              {
                sourceSIMGroup.SafetyModules.Remove(sourceAvatarInfo);
              }
              // Add in target group
              group.SafetyModules.Add(sourceAvatarInfo);
              sourceAvatarInfo.SimLocation = group.SimPosition;
              sourceAvatarInfo.SIMID = group.SimPMId;
              sourceAvatarInfo.GroupId = group.GroupID;
              var groupParamStr = $"ALADDIN#{sourceAvatarInfo.SlotId}#DeviceModule.CD.ParameterModel";
              var parentParamProvider = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(groupParamStr);
              if (parentParamProvider != null)
              {
                atb_safetygroup = parentParamProvider.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D527|ATB#Value") as IAttribute;
                // isReordering brackets the write so the group attribute's own ValueChanged
                // handler ignores this programmatic change.
                isReordering = true;
                atb_safetygroup?.ChangeFrom(this, group.GroupID, true);
                isReordering = false;
              }

              placeInSafeGroup = true;
              safetyModNotFoundInOrig = false;
              break;
            }
          }
        }
        // safetyModNotFoundInOrig is only cleared together with placeInSafeGroup, so this fallback
        // runs exactly when no candidate group accepted the source. The source then joins the last
        // group in the list.
        if (!placeInSafeGroup && safetyModNotFoundInOrig)
        {
          var originalSourceLuModuleSIMGroup = AvatarTopology.SafetyTopology.SafeGroupList.Find(safegrp => safegrp.GroupID == sourceAvatarInfo.GroupId);
          if (originalSourceLuModuleSIMGroup != null && originalSourceLuModuleSIMGroup.SafetyModules.Contains(sourceAvatarInfo))
          {
            originalSourceLuModuleSIMGroup.SafetyModules.Remove(sourceAvatarInfo);
          }
          AvatarTopology.SafetyTopology.SafeGroupList[AvatarTopology.SafetyTopology.SafeGroupList.Count - 1].SafetyModules.Add(sourceAvatarInfo);
        }
        // A source group left empty is dropped before renumbering so that group IDs stay
        // consecutive.
        if (safetySourceGroup != null && safetySourceGroup.SafetyModules.Count == 0)
        {
          AvatarTopology.SafetyTopology.SafeGroupList.Remove(safetySourceGroup);
        }
      }
      // Group IDs are reassigned 1, 2, 3 in list order. Each module's GroupId, SimLocation and
      // model attribute follow its group.
      var safeGroupId = 1;
      foreach (SafetyGroup group in AvatarTopology.SafetyTopology.SafeGroupList)
      {
        // Sort uses AvatarInfo's own ordering, and the first module after sorting becomes the
        // group's SIM-enabled module.
        group.SafetyModules.Sort();
        group.GroupID = safeGroupId;
        for (int i = 0; i <= group.SafetyModules.Count - 1; i++)
        {
          group.SafetyModules[i].GroupId = group.GroupID;
          group.SafetyModules[i].SimLocation = group.SimPosition;
          // Flag rule for a group of three: the first module is SimEnabled and not SimLinked, the
          // middle one has both flags off, and the last is SimLinked and not SimEnabled. A single
          // module is both SimEnabled and SimLinked.
          if (i == 0)
          {
            group.SafetyModules[i].SimEnabled = true;
            group.SafetyModules[i].SIMID = group.SimPMId;
            if (group.SafetyModules.Count > 1)
            {
              group.SafetyModules[i].SimLinked = false;
            }
            else
            {
              group.SafetyModules[i].SimLinked = true;
            }
          }
          else if (i == group.SafetyModules.Count - 1)
          {
            group.SafetyModules[i].SimLinked = true;
            group.SafetyModules[i].SIMID = group.SimPMId;
            group.SafetyModules[i].SimEnabled = false;
          }
          else
          {
            group.SafetyModules[i].SimEnabled = false;
            group.SafetyModules[i].SimLinked = false;
          }
          var moduleParamStr = $"ALADDIN#{group.SafetyModules[i].SlotId}#DeviceModule.CD.ParameterModel";
          var parentParamProvider = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(moduleParamStr);
          if (parentParamProvider != null)
          {
            atb_safetygroup = parentParamProvider.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D527|ATB#Value") as IAttribute;
            isReordering = true;
            atb_safetygroup?.ChangeFrom(this, group.GroupID, true);
            isReordering = false;
          }
        }
        safeGroupId = safeGroupId + 1;
      }

      // Emptying the source group also frees its SIM slot. Clearing Slot{n}_ID lets GetEmptySlot
      // hand that slot out again. The topology is then applied and the context file updated.
      if (safetySourceGroup != null && safetySourceGroup.SafetyModules.Count == 0)
      {
        var emptySlotParam = GetSlotId(safetySourceGroup.SimPMId, out var slotIdIndex);
        if (emptySlotParam != null)
        {
          var emptySlotId = emptySlotParam.GetAttribute(string.Format("Slot{0}_ID", slotIdIndex));
          if (emptySlotId != null)
          {
            emptySlotId.ChangeFrom(this, string.Empty, true);
          }
        }
        AvatarTopology.SafetyTopology.SafeGroupList.Remove(safetySourceGroup);
        SystemDevice.ApplyTopology(false);
        UpdateContextFile();
      }
    }

    /// <summary>
    /// Answers whether the custom-avatar save may proceed. Result is an object array holding that
    /// flag and a suggested name, which stays empty when saving is refused or no slot ID is given.
    /// </summary>
    private PerformActionRspExt CanSaveAvatar(string slotId)
    {
      var rsp = new PerformActionRspExt(panelId);
      var isModelOpenApviable = true;
      // Any required parameter with a non-zero Warning blocks the save and shows the
      // input-required message.
      var isParamMovedToInv = CheckWarningOnParameters();
      if (isParamMovedToInv)
      {
        // Resources.Culture is set lazily from the UI culture so the localized title and message
        // are read in the user's language.
        if (Resources.Culture == null)
        {
          Resources.Culture = kernel.ServicesManager.GetUICulture();
        }
        DisplayErrorMessageBox(Resources.Save_Custom_Avatar_Text, new List<string> { Resources.Message_InputRequiredMyAvatarTab });
        isModelOpenApviable = false;
      }
      // While an edit is pending (isEditingAttr true), the base class's apply action runs first,
      // and its result decides whether saving may proceed.
      if (!isParamMovedToInv && isEditingAttr != null && isEditingAttr.AsBoolean())
      {
        isModelOpenApviable = ExecuteApplyActionBeforeAddingAvatar();
      }
      var avatarName = string.Empty;
      if (isModelOpenApviable && !string.IsNullOrEmpty(slotId))
      {
        var avatarInfo = AvatarTopology.Avatars.Find(x => x.SlotId.Equals(slotId));
        if (avatarInfo != null)
        {
          avatarName = GetSuggestedCustomAvatarName(avatarInfo);
        }
      }
      rsp.Result = new object[] { isModelOpenApviable, avatarName };
      return rsp;
    }

    /// <summary>
    /// Tries up to 20 candidate names numbered from the current custom-avatar count. Example: with
    /// 3 saved custom avatars and short name X it tries "CustomX03", "CustomX04" and so on,
    /// returning the first one no saved CustomAvatarID matches.
    /// </summary>
    private string GetSuggestedCustomAvatarName(AvatarInfo avatarInfo)
    {
      var customAvatarList = CustomAvatarHelper.GetCustomAvatarsList();
      var customAvatarName = "";
      if (customAvatarList != null)
      {
        for (int i = 0; i < 20; i++)
        {
          var index = customAvatarList.Count;
          customAvatarName = "Custom" + GetDefaultAvatarName(avatarInfo.SlotId, avatarInfo.ID, (index + i).ToString());
          var matchingAvatar = customAvatarList.Find(x => x.CustomAvatarID.Equals(customAvatarName));
          if (matchingAvatar == null)
          {
            return customAvatarName;
          }
        }
      }
      // When all 20 candidates are taken, a random number is appended to the last one tried. When
      // the list is null, the name is only that random number, since customAvatarName is still
      // empty.
      return customAvatarName + new Random().Next();
    }

    /// <summary>
    /// Validates if new island can be created on the basis of available space.
    /// </summary>
    /// <returns>True if space is available.</returns>
    private PerformActionRspExt CanAddAvatar()
    {
      var rsp = new PerformActionRspExt(panelId);
      var isModelOpenApproved = true;
      // The value is unboxed as ushort, so "<= 0" matches only zero. The check is skipped when
      // either island attribute could not be resolved.
      if (islandAvailableSpace != null && islandAvailableSpaceState != null && ((ushort)islandAvailableSpace.AsObject() <= 0 || "NOK".Equals(islandAvailableSpaceState.AsString())))
      {
        if (Resources.Culture == null)
        {
          Resources.Culture = kernel.ServicesManager.GetUICulture();
        }
        DisplayErrorMessageBox(Resources.Message_Title_Add_Avatar, new List<string> { Resources.Message_AvailableSpace_Warning });
        isModelOpenApproved = false;
        rsp.Result = false;
      }
      // The warning and pending-edit checks run only when the space check passed, so at most one
      // error box is shown.
      if (isModelOpenApproved)
      {
        var isParamMovedToInv = CheckWarningOnParameters();
        if (isParamMovedToInv)
        {
          if (Resources.Culture == null)
          {
            Resources.Culture = kernel.ServicesManager.GetUICulture();
          }
          DisplayErrorMessageBox(Resources.Message_Title_Add_Avatar, new List<string> { Resources.Message_InputRequiredMyAvatarTab });
          isModelOpenApproved = false;
        }
        if (!isParamMovedToInv && isEditingAttr != null && isEditingAttr.AsBoolean())
        {
          isModelOpenApproved = ExecuteApplyActionBeforeAddingAvatar();
        }
        rsp.Result = isModelOpenApproved;
      }
      return rsp;
    }

    /// <summary>
    /// Show the dialog box to get avatar from user.
    /// </summary>
    /// <returns>The selected avatar.</returns>
    private UiResponseMessage AddAvatar()
    {
      UiResponseMessage rsp = null;
      var res = ((DeviceBrick)SystemDevice).functionManager.DisplayComplexDialogBox("AddAvatarDialog");
      if (res?.Length == 1)
      {
        var selectedAvatar = res[0] as Avatar;
        rsp = new PerformActionRspExt(panelId) { Result = selectedAvatar };
      }
      return rsp;
    }

    /// <summary>
    /// Adds new avatar and registers it in AvatarList page
    /// </summary>
    /// <param name="selectedAvatar">Avatar selected by the user.</param>
    private PerformActionRsp AddAvatar(Avatar selectedAvatar)
    {
      PerformActionRsp rsp = null;
      if (selectedAvatar != null && !string.IsNullOrEmpty(selectedAvatar.id))
      {
        if (!isPositionUpdated)
        {
          UpdateDevicePosition();
        }
        var isSimAvatar = false;
        var isHighPower = false;
        var safetyGroupId = 1;
        rsp = new PerformActionRsp(panelId) { Success = true };
        // GetEmptySlot returns the slot parameter and its index. Writing a non-empty Slot{n}_ID
        // below marks the slot as taken, so each later call returns a new slot.
        var emptySlotParam = GetEmptySlot(out var slotId);
        if (emptySlotParam != null)
        {
          var slotIdParam = emptySlotParam.GetAttribute(string.Format("Slot{0}_ID", slotId));
          var slotTypeParam = emptySlotParam.GetAttribute(string.Format("Slot{0}_Type", slotId));
          if (slotIdParam is object && slotTypeParam != null)
          {
            slotIdParam.ChangeFrom(this, selectedAvatar.id, true);
            slotTypeParam.ChangeFrom(this, "Avatar", true);
            if (!string.IsNullOrEmpty(selectedAvatar.avatarType) && selectedAvatar.avatarType == "SIM")
            {
              isSimAvatar = true;
            }

            if (AvatarTopology != null)
            {
              // Fill the object, being sent to model and later on whole PARAM manager is filled on the basis of its values
              SortAvatarTopologyList();
              // The new avatar goes after the highest position in the sorted list. This indexing
              // expects at least one avatar to be in the topology already.
              ushort lastDevicePosition = AvatarTopology.Avatars[AvatarTopology.Avatars.Count - 1].Position;
              AvatarTopology.NeedUpdate = true;
              var avatarInfo = new AvatarInfo
              {
                ID = selectedAvatar.id,
                NeedUpdate = true,
                NewAvatar = true,
              };
              lastDevicePosition++;
              avatarInfo.Position = lastDevicePosition;
              string tempSlotId = $"DEV#Drive$DEV#Slot{slotId}";
              avatarInfo.SlotId = tempSlotId;
              foreach (Devices device in selectedAvatar.Devices)
              {
                int rackId = 0;
                // When no slot is free, rackId comes back as 0 and the device's SlotId is built
                // with Slot0.
                IParameter emptySlotParam1 = GetEmptySlot(out rackId);

                if (emptySlotParam1 is object)
                {
                  IExtendedAttribute slotIdParam1 = emptySlotParam1.GetAttribute(string.Format("Slot{0}_ID", rackId));
                  IExtendedAttribute slotTypeParam1 = emptySlotParam1.GetAttribute(string.Format("Slot{0}_Type", rackId));
                  IExtendedAttribute slotParentParam1 = emptySlotParam1.GetAttribute(string.Format("Slot{0}_Parent", rackId));
                  if (slotIdParam1 is object && slotTypeParam1 != null && slotParentParam1 is object)
                  {
                    slotIdParam1.ChangeFrom(this, device.id, true);
                    slotTypeParam1.ChangeFrom(this, "Device", true);
                    slotParentParam1.ChangeFrom(this, tempSlotId, true);
                  }
                }
                var avatarDevice = new AvatarDevice()
                {
                  Id = device.id,
                  Type = device.type,
                  SlotId = $"DEV#Drive$DEV#Slot{rackId}",
                  ParentSlotId = tempSlotId
                };

                // IO devices take the next IO position and advance both counters, because every
                // power position follows the IO block. Other devices take the next power position
                // only.
                if (avatarDevice.Type == DeviceType.IO)
                {
                  avatarDevice.Position = (ushort)(AvatarTopology.LastIODevicePostion + 1);
                  AvatarTopology.IoDevices.Add(avatarDevice);
                  AvatarTopology.LastIODevicePostion++;
                  AvatarTopology.LastPowerDevicePostion++;
                  // UpdateDevice renumbers every device whenever an IO device joins, since the IO
                  // block has grown.
                  UpdateDevice();
                }
                else
                {
                  AvatarTopology.LastPowerDevicePostion++;
                  avatarDevice.Position = AvatarTopology.LastPowerDevicePostion;
                }
                avatarInfo.Devices.Add(avatarDevice);
              }

              // SIM avatars join the last existing safety group. When there is none, a new group
              // is created together with a fresh slot for its SIM device.
              if (isSimAvatar)
              {
                if (AvatarTopology.SafetyTopology.SafeGroupList.Count > 0)
                {
                  var lastSimTopDeviceOperationId = AvatarTopology.SafetyTopology.SafeGroupList.Count;
                  var safetyModuleList = AvatarTopology.SafetyTopology.SafeGroupList[lastSimTopDeviceOperationId - 1];
                  safetyModuleList.SafetyModules.Add(avatarInfo);
                  avatarInfo.GroupId = safetyModuleList.GroupID;
                  safetyGroupId = safetyModuleList.GroupID;
                  avatarInfo.NeedUpdate = true;

                  // After sorting, the group's first module gets SimEnabled. isHighPower records
                  // whether the new avatar became that first module, and this value later decides
                  // whether simEnabled is written to its model.
                  safetyModuleList.SafetyModules.Sort();
                  for (int i = 0; i <= safetyModuleList.SafetyModules.Count - 1; i++)
                  {
                    if (i == 0)
                    {
                      safetyModuleList.SafetyModules[i].SimEnabled = true;
                      if (avatarInfo == safetyModuleList.SafetyModules[i])
                      {
                        isHighPower = true;
                      }
                      safetyModuleList.SafetyModules[i].SimEnabled = true;
                      safetyModuleList.SafetyModules[i].SIMID = safetyModuleList.SimPMId;
                      if (safetyModuleList.SafetyModules.Count > 1)
                      {
                        safetyModuleList.SafetyModules[i].SimLinked = false;
                      }
                      else
                      {
                        safetyModuleList.SafetyModules[i].SimLinked = true;
                      }
                    }
                    else if (i == safetyModuleList.SafetyModules.Count - 1)
                    {
                      safetyModuleList.SafetyModules[i].SimLinked = true;
                      safetyModuleList.SafetyModules[i].SIMID = safetyModuleList.SimPMId;
                    }
                    else
                    {
                      safetyModuleList.SafetyModules[i].SimEnabled = false;
                      safetyModuleList.SafetyModules[i].SimLinked = false;
                    }
                  }
                }
                else
                {
                  // This branch creates the group: one more free slot is filled with the ID "SIM"
                  // and type "Device". The new avatar becomes the group's only module, both
                  // SimEnabled and SimLinked, with SIMID pointing at that slot.
                  var emptySlotParam1 = GetEmptySlot(out var rackId);
                  if (emptySlotParam1 is object)
                  {
                    var slotIdParam1 = emptySlotParam1.GetAttribute(string.Format("Slot{0}_ID", rackId));
                    var slotTypeParam1 = emptySlotParam1.GetAttribute(string.Format("Slot{0}_Type", rackId));
                    slotIdParam1.ChangeFrom(this, "SIM", true);
                    slotTypeParam1.ChangeFrom(this, "Device", true);
                    var slotIndex = $"DEV#Drive$DEV#Slot{rackId}";
                    avatarInfo.SimEnabled = true;
                    isHighPower = true;
                    avatarInfo.SimLinked = true;
                    avatarInfo.SIMID = slotIndex;
                    var groupCount = AvatarTopology.SafetyTopology.SafeGroupList.Count;
                    // The new group ID is the current group count plus 1. Example: with no groups
                    // the first one gets ID 1.
                    var simGroup = new SafetyGroup
                    {
                      GroupID = groupCount + 1,
                    };
                    simGroup.SafetyModules.Add(avatarInfo);
                    simGroup.SimPMId = slotIndex;
                    simGroup.LinkedAvatarInfo = avatarInfo;
                    avatarInfo.GroupId = simGroup.GroupID;
                    safetyGroupId = simGroup.GroupID;
                    AvatarTopology.SafetyTopology.SafeGroupList.Add(simGroup);
                    avatarInfo.NeedUpdate = true;
                  }
                }
              }

              // The avatar is appended last, which matches the position computed above.
              AvatarTopology.Avatars.Add(avatarInfo);
              if (selectedAvatar.IsCustomAvatar)
              {
                // A custom avatar reuses stored data. Its slot is set to the new slot and its
                // optional/PV flags are copied onto the new devices before its parameter files and
                // names are applied.
                var avatarInfoEx = CustomAvatarHelper.GetCustomAvatarData(selectedAvatar.CustomAvatarLocation);
                if (avatarInfoEx != null)
                {
                  avatarInfoEx.SlotId = AvatarTopology.Avatars[AvatarTopology.Avatars.Count - 1].SlotId;
                  UpdateFlagsForPVandOptionDevices(avatarInfoEx, avatarInfo);
                  UpdateCustomerAvatarData(avatarInfoEx);
                }
              }
            }
          }
          // These steps run whenever a slot was found, even if the slot attributes were missing
          // and nothing was added to the topology.
          SystemDevice.ApplyTopology(false);
          UpdateDevice();
          UpdateModelFromAvatarTopologyObject(string.Empty);
          // Hooks the VIM and optional-device handlers to the new slot. This also re-points the
          // optional-device fields to the new avatar.
          UpdateVIM($"DEV#Drive$DEV#Slot{slotId}");
          UpdateOptionalDevice($"DEV#Drive$DEV#Slot{slotId}");
          if (isSimAvatar)
          {
            // Writes the group ID and, when isHighPower is true, simEnabled into the new avatar's
            // model, and subscribes the safety-group handler.
            RegisterSafeGroupInfo($"DEV#Drive$DEV#Slot{slotId}", isHighPower, safetyGroupId, true);
          }
          if (!selectedAvatar.IsCustomAvatar)
          {
            // Only standard (non-custom) avatars get the short-circuit protection value set from
            // the motor rating unit.
            UpdateScProtectionRange($"DEV#Drive$DEV#Slot{slotId}");
          }
          UpdateContextFile();
          IslandInformationHelper.CheckWarningForIncorrectConfiguration(AvatarTopology, kernel);

          ShowWarningIfModbusTcpLimitCrossed();
        }
        else
        {
          // With no free slot, only the message is shown, and the response created above is still
          // returned with Success true.
          DisplayErrorMessageBox("Add Avatar", new List<string> { "No slots available." });
        }
      }
      return rsp;
    }

    /// <summary>
    /// A missing limit attribute counts as not crossed, so no message is shown.
    /// </summary>
    private void ShowWarningIfModbusTcpLimitCrossed()
    {
      bool showWarning = IsEsmeModbusTcpLimitCrossed?.AsBoolean() ?? false;
      if (showWarning)
      {
        DisplayInformationMessageBox(Resources.Title_ESME_Modbus_TCP_Limit_Crossed, new List<string> { Resources.Message_ESME_Modbus_TCP_Limit_Crossed });
      }
    }

    /// <summary>
    /// Copies the optional and PV flags from stored custom-avatar data onto the new devices. This
    /// happens only when both lists have the same length, and only at indices whose device IDs
    /// match.
    /// </summary>
    private void UpdateFlagsForPVandOptionDevices(AvatarInfoEx avatarInfoEx, AvatarInfo avatarInfo)
    {
      if (avatarInfoEx != null && avatarInfo!=null && avatarInfoEx.Devices.Count == avatarInfo.Devices.Count)
      {
        for (int i = 0; i < avatarInfoEx.Devices.Count; i++)
        {
          if (avatarInfoEx.Devices[i].Id == avatarInfo.Devices[i].Id)
          {
            avatarInfo.Devices[i].IsOptionalDevice = avatarInfoEx.Devices[i].IsOptionalDevice;
            avatarInfo.Devices[i].IsPvDevice = avatarInfoEx.Devices[i].IsPvDevice;
          }
        }
      }
    }

    /// <summary>
    /// Applies stored custom-avatar data to the newly added avatar. It writes the position, loads
    /// the stored AvatarParameters and AvatarSettings contents into the model, names the avatar,
    /// updates device and port info, and rebuilds VIM topology when enabled.
    /// </summary>
    private void UpdateCustomerAvatarData(AvatarInfoEx avatarInfoEx)
    {
      if (avatarInfoEx != null)
      {
        // The position is that of the last avatar in the list, which is the one AddAvatar has just
        // appended.
        avatarInfoEx.Position = AvatarTopology.Avatars[AvatarTopology.Avatars.Count - 1].Position;
        var systemDevice = this.systemDevice as SystemDeviceBrick;
        systemDevice?.ApplyTopology(false);
        var tempParamManagerStr = $"ALADDIN#{avatarInfoEx.SlotId}#DeviceModule.CD.ParameterModel";
        var model = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(tempParamManagerStr)?.GetModel("DeviceParameters");
        if (model != null)
        {
          // Re-points the optional-device handlers to the model of slot "DEV#Drive".
          UpdateOptionalDevice("DEV#Drive");
          (model?.GetChild("CFG#AvatarModules|ATB#AvatarPosition") as IAttribute)?.ChangeFrom(this, avatarInfoEx.Position, true);
          var paramStr = CreateAvatarHelper.GetFileVersion("AvatarParameters", avatarInfoEx.ID);
          model.SetFileContent("AvatarParameters", paramStr, avatarInfoEx.ParametersXml);
          paramStr = CreateAvatarHelper.GetFileVersion("AvatarSettings", avatarInfoEx.ID);
          model.SetFileContent("AvatarSettings", paramStr, avatarInfoEx.SettingFileData, "AvatarSettings");
          // The name is built from the avatar's position as a count and then made unique against
          // existing avatar names.
          var avatarName = model.GetConfiguration("IDENTIFICATION")?.GetParameter("D67")?.GetAttribute("Value");
          if (avatarName != null)
          {
            string avatarModelAvatarName = GetAvatarNameWithProperCount(GetDefaultAvatarName(avatarInfoEx.SlotId, avatarInfoEx.ID, avatarInfoEx.Position.ToString()), avatarInfoEx.Position);
            avatarName.ChangeFrom(this, avatarModelAvatarName, true);
          }
          CreateAvatarHelper.UpdateDeviceInfo(kernel, this, avatarInfoEx, avatarInfoEx);
          var isHighPower = Utilities.IsApplicationAvatar(avatarInfoEx.ID);
          var isStandardLoad = Utilities.IsStandardLoadAvatar(avatarInfoEx.ID);
          // Port information is updated only for avatars that Utilities classes as application or
          // standard-load avatars.
          if (isHighPower || isStandardLoad)
          {
            CreateAvatarHelper.UpdatePortInformation(systemDevice, this, avatarInfoEx, model, avatarInfoEx);
          }
          var vimOn = model.GetChild("CFG#ENERGYMANAGEMENT|PRM#D162|ATB#Value") as IAttribute;
          // VIM topology is rebuilt only when the model's D162 value reads "Yes".
          if (vimOn != null && vimOn.AsString() == "Yes")
          {
            CreateAvatarHelper.UpdateVIMTopology(AvatarTopology, this, model, avatarInfoEx);
          }
        }
      }
    }

    /// <summary>
    /// Writes 2 into the slot's D425 value when the island's motor rating attribute reads "kW"
    /// (case-insensitive), and 3 otherwise, including when that attribute is missing.
    /// </summary>
    private void UpdateScProtectionRange(string slotId)
    {
      var motorRating = aladdinParameterManagerPort.GetAttribute(MOTOR_RATING_PATH);
      string paramStr = $"ALADDIN#{slotId}#DeviceModule.CD.ParameterModel";
      var scProtectionParam = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(paramStr)?.GetElement(SC_PROTECTION_PARAMETER_PATH) as IParameter;
      var scProtectionAtr = scProtectionParam?.GetAttribute("Value");
      if (scProtectionAtr != null)
      {
        if (String.Equals(motorRating?.AsString(), "kW", StringComparison.InvariantCultureIgnoreCase))
        {
          scProtectionAtr.ChangeFrom(this, 2, true);
        }
        else
        {
          scProtectionAtr.ChangeFrom(this, 3, true);
        }
      }
    }

    /// <summary>
    /// Writes the group ID into the slot model's D527 value. simEnabled is written only when true,
    /// so this method never clears it. With registerGroup set, it subscribes the safety-group
    /// handler to that attribute.
    /// </summary>
    private void RegisterSafeGroupInfo(string slotId, bool simEnabled, int groupId, bool registerGroup = false)
    {
      string paramStr = $"ALADDIN#{slotId}#DeviceModule.CD.ParameterModel";
      var ParamManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(paramStr);
      if (ParamManager != null)
      {
        atb_safetygroup = ParamManager.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D527|ATB#Value") as IAttribute;
        atb_safetygroup?.ChangeFrom(this, groupId, true);
        if (simEnabled)
        {
          var safetyEnabledParam = ParamManager.GetElement("MDL#DeviceParameters|CFG#AvatarModules|ATB#simEnabled") as IAttribute;
          if (safetyEnabledParam != null)
          {
            safetyEnabledParam.ChangeFrom(this, simEnabled, true);
          }
        }
        if (registerGroup)
        {
          atb_safetygroup = ParamManager.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D527|ATB#Value") as IAttribute;
          if (atb_safetygroup != null)
          {
            atb_safetygroup.ValueChanged += Atb_safetygroup_ValueChanged;
          }
        }
      }
    }

    /// <summary>
    /// Reacts to a user edit of a module's group number (D527). If the number names an existing
    /// group, the module moves into it. Otherwise the module leaves its group and gets a new group
    /// with a freshly claimed SIM slot. Example: with groups 1 and 2, entering 2 moves the module
    /// into group 2, while entering 3 creates group 3.
    /// </summary>
    private void Atb_safetygroup_ValueChanged(object sender, IAttribute attribute)
    {
      if (!isReordering)
      {
        SortAvatarTopologyList();
        SortSafetyTopologyList();
        if (!isReordering)
        {
          try
          {
            // int.Parse throws on a non-numeric value. The empty catch then swallows the
            // exception, and only the finally block runs.
            var selectedGroup = int.Parse(attribute.AsString());
            SafetyGroup emptySafeGroup = null;
            var safetySourceGroup = AvatarTopology.SafetyTopology.SafeGroupList.Find(safegroup => safegroup.GroupID == selectedGroup);
            if (safetySourceGroup is object)
            {
              AvatarInfo avatarInfo = null;
              foreach (SafetyGroup superGroup in AvatarTopology.SafetyTopology.SafeGroupList)
              {
                // The module is found by rebuilding each module's parameter-model ID from its
                // SlotId and comparing it with the attribute's PMId.
                avatarInfo = superGroup.SafetyModules.Find(avtr => $"ALADDIN#{avtr.SlotId}#DeviceModule.CD.ParameterModel" == attribute.PMId);
                if (avatarInfo is object)
                {
                  break;
                }
              }
              if (avatarInfo is object)
              {
                var selGroup = AvatarTopology.SafetyTopology.SafeGroupList.Find(sfgGrp => sfgGrp.GroupID == avatarInfo.GroupId);
                if (selGroup != null)
                {
                  // The module leaves its current group, and that group's remaining modules get
                  // their SIM flags recomputed with the first/middle/last rule.
                  selGroup.SafetyModules.Remove(avatarInfo);
                }
                selGroup.SafetyModules.Sort();
                for (var j = 0; j < selGroup.SafetyModules.Count; j++)
                {
                  selGroup.SafetyModules[j].SimLocation = selGroup.SimPosition;
                  selGroup.SafetyModules[j].GroupId = selGroup.GroupID;
                  if (j == 0)
                  {
                    selGroup.SafetyModules[j].SimEnabled = true;
                    selGroup.SafetyModules[j].SIMID = selGroup.SimPMId;
                    selGroup.SafetyModules[j].NeedUpdate = true;
                    if (selGroup.SafetyModules.Count > 1)
                    {
                      selGroup.SafetyModules[j].SimLinked = false;
                    }
                    else
                    {
                      selGroup.SafetyModules[j].SimLinked = true;
                    }
                  }
                  else if (j == selGroup.SafetyModules.Count - 1)
                  {
                    selGroup.SafetyModules[j].SimEnabled = false;
                    selGroup.SafetyModules[j].SimLinked = true;
                    selGroup.SafetyModules[j].SIMID = selGroup.SimPMId;
                    selGroup.SafetyModules[j].NeedUpdate = true;
                  }
                  else
                  {
                    selGroup.SafetyModules[j].SimEnabled = false;
                    selGroup.SafetyModules[j].SimLinked = false;
                    selGroup.SafetyModules[j].SIMID = selGroup.SimPMId;
                    selGroup.SafetyModules[j].NeedUpdate = true;
                  }
                }
                // A group the move leaves empty is remembered so its SIM slot can be freed and the
                // groups renumbered once the move is done.
                if (selGroup.SafetyModules.Count < 1)
                {
                  emptySafeGroup = selGroup;
                }
                // The module joins the selected group, which is re-sorted, and all of its modules
                // get their flags recomputed, so the newcomer may become the SIM-enabled first
                // module.
                safetySourceGroup.SafetyModules.Add(avatarInfo);
                safetySourceGroup.SafetyModules.Sort();
                for (var j = 0; j < safetySourceGroup.SafetyModules.Count; j++)
                {
                  safetySourceGroup.SafetyModules[j].SimLocation = safetySourceGroup.SimPosition;
                  safetySourceGroup.SafetyModules[j].GroupId = safetySourceGroup.GroupID;
                  if (j == 0)
                  {
                    safetySourceGroup.SafetyModules[j].SimEnabled = true;
                    safetySourceGroup.SafetyModules[j].SIMID = safetySourceGroup.SimPMId;
                    safetySourceGroup.SafetyModules[j].NeedUpdate = true;
                    if (safetySourceGroup.SafetyModules.Count > 1)
                    {
                      safetySourceGroup.SafetyModules[j].SimLinked = false;
                    }
                    else
                    {
                      safetySourceGroup.SafetyModules[j].SimLinked = true;
                    }
                  }
                  else if (j == safetySourceGroup.SafetyModules.Count - 1)
                  {
                    safetySourceGroup.SafetyModules[j].SimEnabled = false;
                    safetySourceGroup.SafetyModules[j].SimLinked = true;
                    safetySourceGroup.SafetyModules[j].SIMID = safetySourceGroup.SimPMId;
                    safetySourceGroup.SafetyModules[j].NeedUpdate = true;
                  }
                  else
                  {
                    safetySourceGroup.SafetyModules[j].SimEnabled = false;
                    safetySourceGroup.SafetyModules[j].SimLinked = false;
                    safetySourceGroup.SafetyModules[j].SIMID = safetySourceGroup.SimPMId;
                    safetySourceGroup.SafetyModules[j].NeedUpdate = true;
                  }
                }
                if (emptySafeGroup != null)
                {
                  var emptySlotParam = GetSlotId(emptySafeGroup.SimPMId, out var slotIdIndex);
                  if (emptySlotParam != null)
                  {
                    var emptySlotId = emptySlotParam.GetAttribute(string.Format("Slot{0}_ID", slotIdIndex));
                    if (emptySlotId != null)
                    {
                      emptySlotId.ChangeFrom(this, string.Empty, true);
                    }
                  }
                  // Removes the empty group and renumbers the rest from 1. Their D527 values are
                  // rewritten with isReordering set, so this handler does not fire again for them.
                  UpdateSafeGroupOrder(emptySafeGroup);
                  SystemDevice.ApplyTopology(false);
                }
                AvatarTopology.NeedUpdate = true;
                UpdateDevice();
                UpdateModelFromAvatarTopologyObject(string.Empty);
              }
            }
            else
            {
              // No group carries the typed number: the module leaves whichever group holds it, and
              // that group's flags are recomputed.
              AvatarInfo avatarInfo = null;
              foreach (SafetyGroup superGroup in AvatarTopology.SafetyTopology.SafeGroupList)
              {
                avatarInfo = superGroup.SafetyModules.Find(avtr => $"ALADDIN#{avtr.SlotId}#DeviceModule.CD.ParameterModel" == attribute.PMId);
                if (avatarInfo is object)
                {
                  if (avatarInfo.SimEnabled)
                  {
                    avatarInfo.SimEnabled = false;
                  }
                  superGroup.SafetyModules.Remove(avatarInfo);
                  superGroup.SafetyModules.Sort();
                  for (var j = 0; j < superGroup.SafetyModules.Count; j++)
                  {
                    superGroup.SafetyModules[j].SimLocation = superGroup.SimPosition;
                    if (j == 0)
                    {
                      superGroup.SafetyModules[j].SimEnabled = true;
                      superGroup.SafetyModules[j].SIMID = superGroup.SimPMId;
                      if (superGroup.SafetyModules.Count > 1)
                      {
                        superGroup.SafetyModules[j].SimLinked = false;
                      }
                      else
                      {
                        superGroup.SafetyModules[j].SimLinked = true;
                      }
                    }
                    else if (j == superGroup.SafetyModules.Count - 1)
                    {
                      superGroup.SafetyModules[j].SimEnabled = false;
                      superGroup.SafetyModules[j].SimLinked = true;
                      superGroup.SafetyModules[j].SIMID = superGroup.SimPMId;
                    }
                    else
                    {
                      superGroup.SafetyModules[j].SimEnabled = false;
                      superGroup.SafetyModules[j].SimLinked = false;
                      superGroup.SafetyModules[j].SIMID = superGroup.SimPMId;
                    }
                    superGroup.SafetyModules[j].NeedUpdate = true;
                  }
                  break;
                }
              }
              if (avatarInfo is object)
              {

                // The new group's ID is the current group count plus 1, whatever number the user
                // typed.
                var simGroup = new SafetyGroup
                {
                  GroupID = AvatarTopology.SafetyTopology.SafeGroupList.Count + 1,
                };
                simGroup.SafetyModules.Add(avatarInfo);
                avatarInfo.GroupId = simGroup.GroupID;

                // Get the slot which is empty and assign SIM as parent
                var emptySlotParam = GetEmptySlot(out var rackId);
                if (emptySlotParam != null)
                {
                  var slotIdParam = emptySlotParam.GetAttribute(string.Format("Slot{0}_ID", rackId));
                  var slotTypeParam = emptySlotParam.GetAttribute(string.Format("Slot{0}_Type", rackId));
                  if (slotIdParam != null && slotTypeParam != null)
                  {
                    slotIdParam.ChangeFrom(this, "SIM", true);
                    slotTypeParam.ChangeFrom(this, "Device", true);
                  }
                  var slotIndex = $"DEV#Drive$DEV#Slot{rackId}";
                  simGroup.SimPMId = slotIndex;
                  avatarInfo.SIMID = slotIndex;
                  avatarInfo.SimEnabled = true;
                  simGroup.LinkedAvatarInfo = avatarInfo;
                  AvatarTopology.SafetyTopology.SafeGroupList.Add(simGroup);
                  SystemDevice.ApplyTopology(false);
                  RegisterSafeGroupInfo(avatarInfo.SlotId, avatarInfo.SimEnabled, simGroup.GroupID);

                }
                avatarInfo.NeedUpdate = true;
                AvatarTopology.NeedUpdate = true;
                UpdateDevice();
                UpdateModelFromAvatarTopologyObject(string.Empty);
              }
            }
          }
          catch (Exception)
          {
          }
          finally
          {
            // The finally block marks the context as modified even when parsing or lookup failed.
            UpdateContextFile();
          }
        }
      }
    }

    /// <summary>
    /// Decides whether the avatar's D162 value may be edited by comparing the island supply type
    /// with the avatar's D164 phase setting and voltage. When it is locked, the value is also reset
    /// to 0. The handler is then (re)attached.
    /// </summary>
    private void UpdateVIM(string slotId)
    {
      string paramStr = $"ALADDIN#{slotId}#DeviceModule.CD.ParameterModel";
      var paramManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(paramStr);
      if (paramManager != null)
      {
        atb_EngeyMonEnabled = paramManager.GetElement("MDL#DeviceParameters|CFG#ENERGYMANAGEMENT|PRM#D162|ATB#Value") as IAttribute;
        var vimLinkedParamReadOnly = (atb_EngeyMonEnabled as IExtendedAttribute)?.GetProperty("ReadOnly");
        if (atb_EngeyMonEnabled != null && vimLinkedParamReadOnly != null)
        {
          var numSuppPhases = paramManager.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D164|ATB#Value") as IAttribute;
          // The same D414 path is read on the avatar's own model here, and compared below with the
          // island-level attribute resolved in InitializePresenter.
          var vimPhase = paramManager.GetElement(ISLAND_MAIN_VOLTAGE_ATTR_PATH) as IAttribute;
          if (numSuppPhases != null && vimPhase != null && islandPowerSupplyTypeAttr != null && islandMainVoltageAttr != null)
          {
            // An island on "Three Phase" with an avatar on "Single Phase" leaves the value
            // editable whatever the voltages are.
            if ("Three Phase".Equals(islandPowerSupplyTypeAttr.AsString()) && "Single Phase".Equals(numSuppPhases.AsString()))
            {
              vimLinkedParamReadOnly.ChangeFrom(this, false, true);
            }
            else if ("Single Phase".Equals(islandPowerSupplyTypeAttr.AsString()) && "Single Phase".Equals(numSuppPhases.AsString()) || "Three Phase".Equals(islandPowerSupplyTypeAttr.AsString()) && "Three Phase".Equals(numSuppPhases.AsString()))
            {
              if (vimPhase.AsString() == islandMainVoltageAttr.AsString())
              {
                vimLinkedParamReadOnly.ChangeFrom(this, false, true);
              }
              else
              {
                vimLinkedParamReadOnly.ChangeFrom(this, true, true);
                atb_EngeyMonEnabled.ChangeFrom(this, 0);
              }
            }
            else
            {
              // Any other combination, such as an island on "Single Phase" with an avatar on
              // "Three Phase", locks the value and resets it to 0.
              vimLinkedParamReadOnly.ChangeFrom(this, true, true);
              atb_EngeyMonEnabled.ChangeFrom(this, 0);
            }
            // Detaching before attaching keeps this handler attached at most once to the
            // attribute, however often UpdateVIM runs for the same slot.
            atb_EngeyMonEnabled.ValueChanged -= Atb_EngeyMonEnabled_ValueChanged;
            atb_EngeyMonEnabled.ValueChanged += Atb_EngeyMonEnabled_ValueChanged;
          }
        }
      }
    }

    /// <summary>
    /// Moves the optional-device (D701), PV input (D1072), PV switch (D1083) and local-control
    /// (D1194) handlers to the given slot's model. Each old subscription is detached before its
    /// field is overwritten.
    /// </summary>
    private void UpdateOptionalDevice(string slotId)
    {
      string paramStr = $"ALADDIN#{slotId}#DeviceModule.CD.ParameterModel";
      var paramManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(paramStr);
      if (paramManager != null)
      {
        if (atb_MotorTempSensor != null)
        {
          atb_MotorTempSensor.ValueChanged -= Atb_MotorTempSensor_ValueChanged;
        }
        atb_MotorTempSensor = paramManager.GetElement("MDL#DeviceParameters|CFG#INFORMATION|PRM#D701|ATB#Value") as IAttribute;
        if (atb_MotorTempSensor != null)
        {
          atb_MotorTempSensor.ValueChanged += Atb_MotorTempSensor_ValueChanged;
        }
        if (atb_PVInputNumber != null)
        {
          atb_PVInputNumber.ValueChanged -= Atb_PVInputNumber_ValueChanged;
        }
        atb_PVInputNumber = paramManager.GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1072|ATB#Value") as IAttribute;
        if (atb_PVInputNumber != null)
        {
          atb_PVInputNumber.ValueChanged += Atb_PVInputNumber_ValueChanged;
        }
        if (atb_PVSwitchNumber != null)
        {
          atb_PVSwitchNumber.ValueChanged -= Atb_PvSwitchNumberValueChanged;
        }
        atb_PVSwitchNumber = paramManager.GetElement("MDL#DeviceParameters|CFG#DIMANAGEMENT|PRM#D1083|ATB#Value") as IAttribute;
        if (atb_PVSwitchNumber != null)
        {
          atb_PVSwitchNumber.ValueChanged += Atb_PvSwitchNumberValueChanged;
        }
        if (atb_LocalControlEnabled != null)
        {
          atb_LocalControlEnabled.ValueChanged -= Atb_PvSwitchNumberValueChanged;
        }
        // Local control is hooked to the PV switch handler, because the number of DigitalIO
        // devices that handler needs depends on the local-control value.
        atb_LocalControlEnabled = paramManager.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D1194|ATB#Value") as IAttribute;
        if (atb_LocalControlEnabled != null)
        {
          atb_LocalControlEnabled.ValueChanged += Atb_PvSwitchNumberValueChanged;
        }
      }
    }

    /// <summary>
    /// Adds or removes an optional AnalogIO device when the D701 value turns "Yes" or "No". For the
    /// avatar IDs listed below, the required number of AnalogIO devices also depends on the PV
    /// input count, so the change happens only when the counts disagree.
    /// </summary>
    private void Atb_MotorTempSensor_ValueChanged(object sender, IAttribute attribute)
    {
      SortAvatarTopologyList();
      if (!isPositionUpdated)
      {
        UpdateDevicePosition();
      }
      var isAnalogIOValid = false;
      var isAddAnalogIONeeded = false;
      var isDeleteAnalogIONeeded = false;
      var avatarLastDeviceSlotId = string.Empty;
      var isOptionalDeviceEnabled = String.Equals("Yes", attribute.AsString());
      // Splitting on the two fixed pieces leaves only the slot ID. Example:
      // "ALADDIN#DEV#Drive$DEV#Slot4#DeviceModule.CD.ParameterModel" gives "DEV#Drive$DEV#Slot4".
      string[] avatarSlots = attribute.PMId.Split(new string[] { "ALADDIN#", "#DeviceModule.CD.ParameterModel" }, StringSplitOptions.RemoveEmptyEntries);
      var avatarInfo = AvatarTopology.Avatars.Find(avtr => avtr.SlotId == avatarSlots[0]);
      var avatarIdStr = $"ALADDIN#{avatarSlots[0]}#DeviceModule.CD.ParameterModel";
      var paramManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(avatarIdStr);
      if (paramManager != null)
      {
        atb_PVInputNumber = paramManager.GetElement("MDL#DeviceParameters|CFG#AIMANAGEMENT|PRM#D1072|ATB#Value") as IAttribute;
      }
      var pvInputSwitch = 0;
      var pvInputNumber = 0;
      var remainingInputCount = 0;
      var pvInputWithoutOptionLatterPart = 0;
      var digitalNodeRequired = 0;
      // For these avatar IDs, the AnalogIO devices that are optional or PV must number half the PV
      // input count plus one extra when the option is "Yes" or the count is odd. Example: 3 PV
      // inputs with "Yes" gives 3/2 + 1 = 2.
      if (avatarInfo.ID.Equals("A001")
           || avatarInfo.ID.Equals("A002")
           || avatarInfo.ID.Equals("A005")
           || avatarInfo.ID.Equals("A006")
           || avatarInfo.ID.Equals("A007")
           || avatarInfo.ID.Equals("A008")
           || avatarInfo.ID.Equals("L003")
           || avatarInfo.ID.Equals("L006")
           || avatarInfo.ID.Equals("L009")
           || avatarInfo.ID.Equals("L010")
           || avatarInfo.ID.Equals("L011")
           || avatarInfo.ID.Equals("L014"))
      {
        isAnalogIOValid = true;
        if (atb_PVInputNumber != null)
        {
          int.TryParse(atb_PVInputNumber.AsString(), out pvInputNumber);
          // remainingInputCount counts only the AnalogIO devices flagged optional or PV; plain
          // AnalogIO devices are excluded.
          digitalNodeRequired = avatarInfo.Devices.Count(x => !x.IsOptionalDevice && !x.IsPvDevice && x.Id.Contains("AnalogIO"));
          var avatarTotalIONode = avatarInfo.Devices.Count(x => x.Id.Contains("AnalogIO"));
          remainingInputCount = avatarTotalIONode - digitalNodeRequired;
          pvInputWithoutOptionLatterPart = pvInputNumber / 2;
          pvInputSwitch = pvInputNumber % 2;
          var optionalOffset = 0;
          if (isOptionalDeviceEnabled || pvInputSwitch == 1)
          {
            optionalOffset = 1;
          }
          if (remainingInputCount < pvInputWithoutOptionLatterPart + optionalOffset)
          {
            isAddAnalogIONeeded = true;
          }
          else if (remainingInputCount > pvInputWithoutOptionLatterPart + optionalOffset)
          {
            isDeleteAnalogIONeeded = true;
          }
          else if (remainingInputCount == pvInputWithoutOptionLatterPart + optionalOffset)
          {
            // When one of the AnalogIO is false due to change in AvatarInfo.xml or PV count reduced from empty text
            var pvDevice = avatarInfo.Devices.FindLast(x => x.IsPvDevice && x.Id.Contains("AnalogIO"));
            if (pvDevice != null)
            {
              if (isOptionalDeviceEnabled)
              {
                pvDevice.IsOptionalDevice = true;
              }
              else
              {
                pvDevice = avatarInfo.Devices.FindLast(x => x.IsOptionalDevice && x.Id.Contains("AnalogIO"));
                pvDevice.IsOptionalDevice = false;
              }
            }

            UpdateOptionalDeviceToFirstLocation(avatarInfo);

            UpdateContextFile();

            return;
          }
        }
      }

      if (String.Equals("Yes", attribute.AsString()))
      {
        // An avatar not in the list gets an optional AnalogIO only if it has no AnalogIO device
        // yet. A listed avatar gets one only when the count check asked for an addition.
        if (!isAnalogIOValid && avatarInfo.Devices.Find(device => device.Id.Contains("AnalogIO")) != null)
        {
          return;
        }
        if (isAnalogIOValid && !isAddAnalogIONeeded)
        {
          return;
        }
        var emptySlotParam = GetEmptySlot(out var rackId);
        if (emptySlotParam != null)
        {
          var slotId = emptySlotParam.GetAttribute(string.Format("Slot{0}_ID", rackId));
          var slotType = emptySlotParam.GetAttribute(string.Format("Slot{0}_Type", rackId));
          var slotParent = emptySlotParam.GetAttribute(string.Format("Slot{0}_Parent", rackId));
          var isOptionalDeviceAttr = emptySlotParam.GetAttribute(string.Format("Slot{0}_IsOptionalDevice", rackId));
          if (slotId is object && slotType != null && slotParent != null && isOptionalDeviceAttr != null)
          {
            slotId.ChangeFrom(this, "AnalogIO", true);
            slotType.ChangeFrom(this, "Device", true);
            slotParent.ChangeFrom(this, avatarSlots[0], true);
            isOptionalDeviceAttr.ChangeFrom(this, true, true);
          }
          avatarLastDeviceSlotId = $"DEV#Drive$DEV#Slot{rackId}";
          // This position is provisional: UpdateDevice renumbers all devices a few lines later.
          ushort lastDevicePostion = (ushort)(AvatarTopology.LastIODevicePostion + 1);
          var deviceAvatar = new AvatarDevice()
          {
            Id = "AnalogIO",
            Position = lastDevicePostion,
            Type = DeviceType.IO,
            SlotId = avatarLastDeviceSlotId,
            ParentSlotId = avatarSlots[0],
            IsOptionalDevice = true
          };
          // When the PV count is odd, the new node also serves the unpaired PV input, so it
          // carries both flags.
          if (isAnalogIOValid && pvInputSwitch == 1)
          {
            deviceAvatar.IsPvDevice = true;
          }
          avatarInfo.Devices.Add(deviceAvatar);
          // Moves an optional AnalogIO in front of the avatar's other AnalogIO devices.
          UpdateOptionalDeviceToFirstLocation(avatarInfo);
          AvatarTopology.IoDevices.Add(deviceAvatar);

          SystemDevice.ApplyTopology(false);
          avatarInfo.NeedUpdate = true;
        }
        UpdateDevice();
        AvatarTopology.NeedUpdate = true;
        UpdateModelFromAvatarTopologyObject(string.Empty);
        UpdateContextFile();
      }
      else if (String.Equals("No", attribute.AsString()))
      {
        // A listed avatar removes a device only when the count check asked for a removal. The
        // optional AnalogIO goes first, and the last PV AnalogIO is used when there is none.
        if (isAnalogIOValid && !isDeleteAnalogIONeeded)
        {
          return;
        }
        var avatarDeviceToRemove = avatarInfo.Devices.Find(dev => dev.IsOptionalDevice && dev.Id.Contains("AnalogIO"));
        if (isAnalogIOValid && isDeleteAnalogIONeeded && avatarDeviceToRemove == null)
        {
          avatarDeviceToRemove = avatarInfo.Devices.FindLast(dev => dev.IsPvDevice && dev.Id.Contains("AnalogIO"));
        }
        if (avatarDeviceToRemove != null)
        {
          avatarLastDeviceSlotId = avatarDeviceToRemove.SlotId;
          avatarInfo.Devices.Remove(avatarDeviceToRemove);
          avatarInfo.NeedUpdate = true;
          var slotParam = GetSlotId(avatarDeviceToRemove.SlotId, out var slotId);
          var slotIdaAttr = slotParam.GetAttribute(string.Format("Slot{0}_ID", slotId));
          var slotType = slotParam.GetAttribute(string.Format("Slot{0}_Type", slotId));
          var slotParent = slotParam.GetAttribute(string.Format("Slot{0}_Parent", slotId));
          var slotIsOptionalDevice = slotParam.GetAttribute(string.Format("Slot{0}_IsOptionalDevice", slotId));
          if (slotIdaAttr is object && slotType != null && slotParent != null && slotIsOptionalDevice != null)
          {
            slotIdaAttr.ChangeFrom(this, string.Empty, true);
            slotType.ChangeFrom(this, string.Empty, true);
            slotParent.ChangeFrom(this, string.Empty, true);
            slotIsOptionalDevice.ChangeFrom(this, false, true);
          }
          // Only listed avatars also have their slot's PV flag cleared.
          if (isAnalogIOValid)
          {
            var slotIsPVDevice = slotParam.GetAttribute(string.Format("Slot{0}_IsPvDevice", slotId));
            if (slotIsPVDevice is object)
            {
              slotIsPVDevice.ChangeFrom(this, false, true);
            }
          }
          AvatarTopology.IoDevices.Remove(avatarDeviceToRemove);
          SystemDevice.ApplyTopology(false);
          UpdateDevice();
          AvatarTopology.NeedUpdate = true;
          UpdateModelFromAvatarTopologyObject(string.Empty);
          UpdateContextFile();
        }
      }
      // Tells the avatar's info panel whether the value is "Yes" and which slot was added or
      // removed (empty when none). The early returns above skip this event.
      NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(GetPanelId(avatarInfo.ID), "UPDATE_OPTIONAL_DEVICE", new object[] { String.Equals("Yes", attribute.AsString()), avatarLastDeviceSlotId }) }, false);
    }

    /// <summary>
    /// Ensures the first AnalogIO in the device list is an optional one. If it is not, it swaps
    /// places with the first later AnalogIO flagged optional. Example: [Motor, AnalogIO(PV),
    /// AnalogIO(optional)] becomes [Motor, AnalogIO(optional), AnalogIO(PV)]. Lists with fewer than
    /// two devices are left as they are.
    /// </summary>
    private void UpdateOptionalDeviceToFirstLocation(AvatarInfo avatarInfo)
    {
      var avatarDevice = avatarInfo.Devices;
      if (avatarDevice == null || avatarDevice.Count < 2)
      {
        return;
      }
      AvatarDevice optional = null;
      var optionalPosition = -1;
      for (int i = 0; i < avatarDevice.Count; i++)
      {
        var device = avatarDevice[i];
        if (device?.Id.Contains("AnalogIO") == false)
        {
          continue;
        }
        if (optional == null)
        {
          optional = device;
          optionalPosition = i;
          if (optional.IsOptionalDevice)
          {
            break;
          }
          continue;
        }
        if (device.IsOptionalDevice && optionalPosition != -1)
        {
          avatarDevice[i] = optional;
          avatarDevice[optionalPosition] = device;
          break;
        }
      }
    }

    /// <summary>
    /// "Yes" adds the avatar to VimLinkedAvatars. Any other value removes it through
    /// UpdateVIMTopology(true, ...). Either way the VIM flags, device positions and models are then
    /// rebuilt.
    /// </summary>
    private void Atb_EngeyMonEnabled_ValueChanged(object sender, IAttribute attribute)
    {
      SortAvatarTopologyList();
      var toRemove = false;
      string[] avatarSlots = attribute.PMId.Split(new string[] { "ALADDIN#", "#DeviceModule.CD.ParameterModel" }, StringSplitOptions.RemoveEmptyEntries);
      var avatarInfo = AvatarTopology.Avatars.Find(avtr => avtr.SlotId == avatarSlots[0]);
      if (String.Equals("Yes", attribute.AsString()))
      {
        AvatarTopology.VimLinkedAvatars.Add(avatarInfo);
      }
      else
      {
        toRemove = true;
      }
      UpdateVIMTopology(toRemove, avatarInfo);
      UpdateDevice();
      AvatarTopology.NeedUpdate = true;
      UpdateModelFromAvatarTopologyObject(string.Empty);
      SystemDevice.ApplyTopology(false);
      UpdateContextFile();
    }

    /// <summary>
    /// Only a change to true triggers the pass. Resetting the flag to false does nothing.
    /// </summary>
    private void UpdateVimSimOptionalDevicesAttribute_ValueChanged(object sender, IAttribute attribute)
    {
      if (attribute != null && attribute.AsBoolean())
      {
        Update_VIM_SIM_OptionalDevices();
      }
    }

    /// <summary>
    /// Recomputes the VIM flags for every linked avatar. When removing, the given avatar first has
    /// vimEnabled and vimLinked cleared and leaves the list. Then, after sorting, the first
    /// remaining avatar is vimEnabled and all remaining ones are vimLinked. Example: linked avatars
    /// at 2, 5 and 7: only 2 is enabled, and all three are linked.
    /// </summary>
    private void UpdateVIMTopology(bool toRemove, AvatarInfo avatar)
    {
      if (toRemove && avatar != null)
      {
        IAttribute avatarLinkedPath = null;
        IAttribute avatarEnabled = null;
        var deviceParamSource = $"ALADDIN#{avatar.SlotId}#DeviceModule.CD.ParameterModel";
        var deviceParam = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(deviceParamSource);
        if (deviceParam != null)
        {
          avatarEnabled = deviceParam.GetElement("MDL#DeviceParameters|CFG#AvatarModules|ATB#vimEnabled") as IAttribute;
          avatarLinkedPath = deviceParam.GetElement("MDL#DeviceParameters|CFG#AvatarModules|ATB#vimLinked") as IAttribute;
        }
        avatar.VimEnabled = false;
        if (avatarEnabled != null)
        {
          avatarEnabled.ChangeFrom(this, false, true);
        }
        AvatarTopology.VimLinkedAvatars.Remove(avatar);

        if (avatarLinkedPath != null)
        {
          avatarLinkedPath.ChangeFrom(this, false, true);
        }
      }

      // Sort the list on the basis of position
      AvatarTopology.VimLinkedAvatars.Sort();
      for (int i = 0; i < AvatarTopology.VimLinkedAvatars.Count; i++)
      {
        IAttribute avatarLinkedPath = null;
        IAttribute avatarEnabled = null;
        var deviceParamSource = $"ALADDIN#{AvatarTopology.VimLinkedAvatars[i].SlotId}#DeviceModule.CD.ParameterModel";
        var deviceParam = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(deviceParamSource);
        if (deviceParam != null)
        {
          avatarEnabled = deviceParam.GetElement("MDL#DeviceParameters|CFG#AvatarModules|ATB#vimEnabled") as IAttribute;
          avatarLinkedPath = deviceParam.GetElement("MDL#DeviceParameters|CFG#AvatarModules|ATB#vimLinked") as IAttribute;
        }
        if (i == 0)
        {
          AvatarTopology.VimLinkedAvatars[i].VimEnabled = true;
          if (avatarEnabled != null)
          {
            avatarEnabled.ChangeFrom(this, true, true);
          }
        }
        else
        {
          AvatarTopology.VimLinkedAvatars[i].VimEnabled = false;
          if (avatarEnabled != null)
          {
            avatarEnabled.ChangeFrom(this, false, true);
          }
        }
        if (avatarLinkedPath != null)
        {
          avatarLinkedPath.ChangeFrom(this, true, true);
        }
      }
    }

    /// <summary>
    /// Seeds the IO and power position counters from the existing topology by adding each IO device
    /// not yet in IoDevices. The counters grow from their current values and are not reset. Callers
    /// guard it with isPositionUpdated so it runs once.
    /// </summary>
    private void UpdateDevicePosition()
    {
      // Update the DLUA module IO Node count
      if (AvatarTopology.VimLinkedAvatars.Count > 0)
      {
        // With VIM-linked avatars present, one extra power position is counted, and the slot-0
        // module's DevicePosition is set to the IO count plus 2. That count is taken before the
        // loop below adds any devices.
        AvatarTopology.LastPowerDevicePostion++;
        int luaPosition = AvatarTopology.IoDevices.Count + 2;
        var luaResourceId = "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel";
        var dluaparamManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(luaResourceId);
        if (dluaparamManager != null)
        {
          var dlualastPosition = dluaparamManager.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition") as IAttribute;
          dlualastPosition?.ChangeFrom(this, luaPosition, true);

        }
      }
      foreach (AvatarInfo avatar in AvatarTopology.Avatars)
      {
        foreach (AvatarDevice deviceId in avatar.Devices)
        {
          if (deviceId.Type == DeviceType.IO)
          {
            if (!AvatarTopology.IoDevices.Contains(deviceId))
            {
              AvatarTopology.IoDevices.Add(deviceId);
              AvatarTopology.LastIODevicePostion++;
              AvatarTopology.LastPowerDevicePostion++;
            }
          }
          else
          {
            // Non-IO devices belonging to the "DEV#Drive" avatar are not counted.
            if (avatar.SlotId != "DEV#Drive")
            {
              AvatarTopology.LastPowerDevicePostion++;
            }
          }
        }
      }
      isPositionUpdated = true;
    }

    /// <summary>
    /// Renumbers all device positions from scratch in avatar list order. IO devices get 2, 3, 4 and
    /// so on, and power devices follow the IO block. Example: 3 IO devices and no VIM gives IO
    /// positions 2 to 4 with the first power device at 5. With VIM-linked avatars the slot-0 module
    /// takes 5 and power devices start at 6.
    /// </summary>
    private void UpdateDevice()
    {
      ushort ioDevicePostion = 2;
      ushort powerDevicePosition = (ushort)(AvatarTopology.IoDevices.Count + 1);

      // Update the DLUA module IO Node count in MyDrive
      if (AvatarTopology.VimLinkedAvatars.Count > 0)
      {
        int dluaLastPostion = AvatarTopology.IoDevices.Count + 2;
        var dluaResourceId = "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel";
        var dluaparamManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(dluaResourceId);
        if (dluaparamManager != null)
        {
          var dlualastPosition = dluaparamManager.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition") as IAttribute;
          if (dlualastPosition != null)
          {
            dlualastPosition.ChangeFrom(this, dluaLastPostion, true);

            //Update the Device name
            var deviceNameParam = dluaparamManager.GetModel("DeviceParameters")?.GetConfiguration("INFORMATION")?.GetParameter("D498")?.GetAttribute("Value");
            // An empty D498 device name on the slot-0 module is filled with a default "Device"
            // name numbered one past the known device names.
            if (deviceNameParam != null && string.IsNullOrEmpty(deviceNameParam.AsString()) && AvatarInformation != null && AvatarInformation.DeviceNameAttributes != null && AvatarInformation.DeviceNameAttributes.Count > 0)
            {
              var avatarNameCount = AvatarInformation.DeviceNameAttributes.Count + 1;
              var updatedDeviceName = GetDeviceNameWithProperCount(GetDefaultDeviceName(avatarNameCount.ToString()), avatarNameCount);
              deviceNameParam.ChangeFrom(this, updatedDeviceName, true);
            }
          }
        }
        powerDevicePosition = (ushort)(powerDevicePosition + 1);
      }

      // Update the DLUA module IO Node count in MyDrive
      if (AvatarTopology.VimLinkedAvatars.Count == 0)
      {
        var dluaResourceId = "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel";
        var dluaparamManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(dluaResourceId);
        if (dluaparamManager != null)
        {
          var dlualastPosition = dluaparamManager.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition") as IAttribute;
          if (dlualastPosition != null)
          {
            dlualastPosition.ChangeFrom(this, "0", true);

            var deviceNameParam = dluaparamManager.GetModel("DeviceParameters")?.GetConfiguration("INFORMATION")?.GetParameter("D498")?.GetAttribute("Value");
            if (deviceNameParam != null && !string.IsNullOrEmpty(deviceNameParam.AsString()))
            {
              deviceNameParam.ChangeFrom(this, string.Empty, true);
            }
          }
        }
      }

      foreach (AvatarInfo avatar in AvatarTopology.Avatars)
      {
        // The "DEV#Drive" avatar's devices are skipped and keep their positions.
        if (avatar.SlotId != "DEV#Drive")
        {
          foreach (AvatarDevice deviceId in avatar.Devices)
          {
            if (deviceId.Type == DeviceType.IO)
            {
              deviceId.Position = ioDevicePostion++;
              avatar.NeedUpdate = true;
              // Optional and PV IO devices get their DevicePosition written at once. The other
              // positions reach the models through UpdateModelFromAvatarTopologyObject.
              if ((deviceId.IsOptionalDevice || deviceId.IsPvDevice) && !string.IsNullOrEmpty(deviceId.SlotId))
              {
                string slotStr = $"ALADDIN#{deviceId.SlotId}#DeviceModule.CD.ParameterModel";
                var ioDeviceParamManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(slotStr);
                if (ioDeviceParamManager != null)
                {
                  var avatarPosition = ioDeviceParamManager.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition") as IAttribute;
                  avatarPosition?.ChangeFrom(this, deviceId.Position, true);
                }
              }
            }
            else
            {
              // this is for backplane
              powerDevicePosition++;
              deviceId.Position = powerDevicePosition;
              avatar.NeedUpdate = true;
            }

            var devParamManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>($"ALADDIN#{deviceId.SlotId}#DeviceModule.CD.ParameterModel");
            if (devParamManager != null)
            {
              var deviceNameParam = devParamManager.GetModel("DeviceParameters")?.GetConfiguration("INFORMATION")?.GetParameter("D498")?.GetAttribute("Value");
              if (deviceNameParam != null && string.IsNullOrEmpty(deviceNameParam.AsString()))
              {
                var avatarNameCount = AvatarInformation.DeviceNameAttributes.Count + 1;
                var updatedDeviceName = GetDeviceNameWithProperCount(GetDefaultDeviceName(avatarNameCount.ToString()), avatarNameCount);
                deviceNameParam.ChangeFrom(this, updatedDeviceName, true);
              }
            }
          }
          // A SIM-linked avatar's SIM device takes the next power position after that avatar's own
          // devices. The safety group's SimPosition and each module's SimLocation are set to
          // match.
          if (avatar.SimLinked)
          {
            if (!string.IsNullOrEmpty(avatar.SIMID))
            {
              string slotStr = $"ALADDIN#{avatar.SIMID}#DeviceModule.CD.ParameterModel";
              var ioSimIDParamManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(slotStr);
              if (ioSimIDParamManager != null)
              {
                var avatarPosition = ioSimIDParamManager.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition") as IAttribute;
                if (avatarPosition != null)
                {
                  powerDevicePosition++;
                  avatarPosition.ChangeFrom(this, powerDevicePosition, true);
                  var tempSimGroup = AvatarTopology.SafetyTopology.SafeGroupList.Find(group => group.GroupID == avatar.GroupId);
                  if (tempSimGroup != null)
                  {
                    tempSimGroup.SimPosition = powerDevicePosition;
                    foreach (AvatarInfo simModule in tempSimGroup.SafetyModules)
                    {
                      simModule.SimLocation = powerDevicePosition;
                    }
                    var deviceNameParam = ioSimIDParamManager.GetModel("DeviceParameters")?.GetConfiguration("INFORMATION")?.GetParameter("D498")?.GetAttribute("Value");
                    if (deviceNameParam != null && string.IsNullOrEmpty(deviceNameParam.AsString()) && AvatarInformation != null && AvatarInformation.DeviceNameAttributes != null && AvatarInformation.DeviceNameAttributes.Count > 0)
                    {
                      var avatarNameCount = AvatarInformation.DeviceNameAttributes.Count + 1;
                      var updatedDeviceName = GetDeviceNameWithProperCount(GetDefaultDeviceName(avatarNameCount.ToString()), avatarNameCount);
                      deviceNameParam.ChangeFrom(this, updatedDeviceName, true);
                    }
                  }
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// For application and standard-load avatars, fills empty PV input names D1067 onwards up to
    /// the D1072 count and clears the remaining ones up to D1071. Example: count 2 sets D1067
    /// "PvInput1" and D1068 "PvInput2" if empty and clears D1069 to D1071. A non-numeric count
    /// parses as 0, so all five are cleared.
    /// </summary>
    private void UpdatePVInputNames()
    {
      foreach (AvatarInfo avatar in AvatarTopology.Avatars)
      {
        var isHighPower = Utilities.IsApplicationAvatar(avatar.ID);
        var isStandardLoad = Utilities.IsStandardLoadAvatar(avatar.ID);
        if (isHighPower || isStandardLoad)
        {
          string slotStr = $"ALADDIN#{avatar.SlotId}#DeviceModule.CD.ParameterModel";
          var avatarModule = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(slotStr);
          if (avatarModule != null)
          {
            var pvInputNumberParam = avatarModule.GetModel("DeviceParameters")?.GetConfiguration("AIMANAGEMENT")?.GetParameter("D1072")?.GetAttribute("Value");
            if (pvInputNumberParam != null)
            {
              var pvInputCount = 0;
              int.TryParse(pvInputNumberParam.AsString(), out pvInputCount);
              for (int i = 1; i <= pvInputCount; i++)
              {
                var pvNameParam = avatarModule.GetModel("DeviceParameters")?.GetConfiguration("AIMANAGEMENT")?.GetParameter($"D{1066 + i}")?.GetAttribute("Value");
                if (pvNameParam != null && string.IsNullOrEmpty(pvNameParam.AsString()))
                {
                  var updatedPVName = GetDefaultPVName(i.ToString(), "PvInput");
                  pvNameParam.ChangeFrom(this, updatedPVName, true);
                }
              }
              for (int i = pvInputCount + 1; i <= 5; i++)
              {
                var pvNameParam = avatarModule.GetModel("DeviceParameters")?.GetConfiguration("AIMANAGEMENT")?.GetParameter($"D{1066 + i}")?.GetAttribute("Value");
                if (pvNameParam != null)
                {
                  pvNameParam.ChangeFrom(this, string.Empty, true);
                }
              }

            }
          }
        }
      }
    }

    /// <summary>
    /// Same scheme as UpdatePVInputNames for PV switches: the D1083 count decides which of D1078 to
    /// D1082 get default "PvSwitch" names and which are cleared. The model's presence is checked
    /// first.
    /// </summary>
    private void UpdatePVSwitchNames()
    {
      foreach (AvatarInfo avatar in AvatarTopology.Avatars)
      {
        var isHighPower = Utilities.IsApplicationAvatar(avatar.ID);
        var isStandardLoad = Utilities.IsStandardLoadAvatar(avatar.ID);
        if ((isHighPower || isStandardLoad) && kernel.ElementsProvider != null && kernel.ElementsProvider.ContainsElement($"ALADDIN#{avatar.SlotId}#DeviceModule.CD.ParameterModel"))
        {
          string slotStr = $"ALADDIN#{avatar.SlotId}#DeviceModule.CD.ParameterModel";
          var avatarModule = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(slotStr);
          if (avatarModule != null)
          {
            var pvSwitchNumberParam = avatarModule.GetModel("DeviceParameters")?.GetConfiguration("DIMANAGEMENT")?.GetParameter("D1083")?.GetAttribute("Value");
            if (pvSwitchNumberParam != null)
            {
              var pvSwitchCount = 0;
              int.TryParse(pvSwitchNumberParam.AsString(), out pvSwitchCount);
              for (int i = 1; i <= pvSwitchCount; i++)
              {
                var pvNameParam = avatarModule.GetModel("DeviceParameters")?.GetConfiguration("DIMANAGEMENT")?.GetParameter($"D{1077 + i}")?.GetAttribute("Value");
                if (pvNameParam != null && string.IsNullOrEmpty(pvNameParam.AsString()))
                {
                  var updatedPVName = GetDefaultPVName(i.ToString(), "PvSwitch");
                  pvNameParam.ChangeFrom(this, updatedPVName, true);
                }
              }

              for (int i = pvSwitchCount + 1; i <= 5; i++)
              {
                var pvNameParam = avatarModule.GetModel("DeviceParameters")?.GetConfiguration("DIMANAGEMENT")?.GetParameter($"D{1077 + i}")?.GetAttribute("Value");
                if (pvNameParam != null)
                {
                  pvNameParam.ChangeFrom(this, string.Empty, true);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Appends the number to the prefix and keeps the result within 20 characters by cutting the
    /// prefix. Example: suffix "12" allows an 18-character prefix.
    /// </summary>
    private string GetDefaultPVName(string suffixPvNumber, string formattedDeviceName)
    {
      var diff = 20 - suffixPvNumber.Length;
      return (formattedDeviceName.Length > diff ? formattedDeviceName.Substring(0, diff) : formattedDeviceName) + suffixPvNumber;
    }

    /// <summary>
    /// Asks the user to confirm, then frees the avatar's slot and its devices' slots and renumbers
    /// the avatars after it. It also removes the avatar from its safety group and the VIM list.
    /// Example: avatars at 1, 2, 3; removing 2 moves the third to position 2. Result is true only
    /// when the slot attributes were found.
    /// </summary>
    private UiResponseMessage RemoveAvatar(object arguments)
    {
      SortAvatarTopologyList();
      if (!isPositionUpdated)
      {
        UpdateDevicePosition();
      }
      PerformActionRspExt rsp = new PerformActionRspExt(panelId);
      rsp.ActionId = "RemoveAvatar";
      if (Resources.Culture == null)
      {
        Resources.Culture = kernel.ServicesManager.GetUICulture();
      }
      MsgBt decision = DisplayInformationMessageBox(Resources.Title_RemoveAvatar, new List<string> { Resources.Message_RemoveAvatar }, MsgStyle.STYLE_YESNO, MsgBt.MSG_NO);
      if (decision == MsgBt.MSG_YES)
      {
        try
        {
          if (arguments is AvatarListViewLinkSetting link)
          {
            // The avatar's slot number is parsed from the link's ClientOwnerId, and its ID, type,
            // parent and optional flag are cleared.
            var parameter = GetSlotId(link.ClientOwnerId, out var slotIndex);
            if (parameter != null)
            {
              var slotIdaAttr = parameter.GetAttribute(string.Format("Slot{0}_ID", slotIndex));
              var slotType = parameter.GetAttribute(string.Format("Slot{0}_Type", slotIndex));
              var slotParent = parameter.GetAttribute(string.Format("Slot{0}_Parent", slotIndex));
              var slotIsOptionalDevice = parameter.GetAttribute(string.Format("Slot{0}_IsOptionalDevice", slotIndex));
              if (slotIdaAttr is object && slotType != null && slotParent != null && slotIsOptionalDevice != null)
              {
                slotIdaAttr.ChangeFrom(this, string.Empty, true);
                slotType.ChangeFrom(this, string.Empty, true);
                slotParent.ChangeFrom(this, string.Empty, true);
                slotIsOptionalDevice.ChangeFrom(this, false, true);
                if (AvatarTopology != null)
                {
                  var simMod = false;
                  ushort simModLastDevicePos = 1;
                  ushort powerDevicePosition = 2;
                  AvatarTopology.NeedUpdate = true;
                  var slot = $"DEV#Drive$DEV#Slot{slotIndex}";
                  var addIOBackplane = false;
                  var avatarToRemove = AvatarTopology.Avatars.Find(avtr => avtr.SlotId == slot);
                  if (avatarToRemove != null)
                  {
                    foreach (var deviceToRemove in avatarToRemove.Devices)
                    {
                      var parameterToRemove = GetSlotId(deviceToRemove.SlotId, out var slotIndexToRemove);
                      var slotIdaAttrToRemove = parameterToRemove.GetAttribute(string.Format("Slot{0}_ID", slotIndexToRemove));
                      var slotTypeToRemove = parameterToRemove.GetAttribute(string.Format("Slot{0}_Type", slotIndexToRemove));
                      var slotParentToRemove = parameterToRemove.GetAttribute(string.Format("Slot{0}_Parent", slotIndexToRemove));
                      var slotIsOptionalDeviceToRemove = parameterToRemove.GetAttribute(string.Format("Slot{0}_IsOptionalDevice", slotIndexToRemove));
                      if (slotIdaAttrToRemove is object && slotTypeToRemove != null && slotParentToRemove != null && slotIsOptionalDeviceToRemove != null)
                      {
                        slotIdaAttrToRemove.ChangeFrom(this, string.Empty, true);
                        slotTypeToRemove.ChangeFrom(this, string.Empty, true);
                        slotParentToRemove.ChangeFrom(this, string.Empty, true);
                        slotIsOptionalDeviceToRemove.ChangeFrom(this, false, true);
                      }
                    }
                    if (avatarToRemove.Devices.Find(devToRemove => devToRemove.Type == DeviceType.IO) != null)
                    {
                      addIOBackplane = true;
                    }

                    // A device whose ID is "OptionalDevice" has its slot ID cleared a second time
                    // through its own lookup.
                    var optionalDeviceToRemove = avatarToRemove.Devices.Find(dev => dev.Id == "OptionalDevice");
                    if (optionalDeviceToRemove != null)
                    {
                      var optionalDeviceToRemoveParam = GetSlotId(optionalDeviceToRemove.SlotId, out var optionalSlotIndex);
                      var optionalSlotIdaAttr = optionalDeviceToRemoveParam.GetAttribute(string.Format("Slot{0}_ID", optionalSlotIndex));
                      if (optionalSlotIdaAttr is object)
                      {
                        optionalSlotIdaAttr.ChangeFrom(this, string.Empty, true);
                      }
                    }
                  }

                  AvatarInfo avatarToRemoveTemp = null;
                  // Walks the sorted avatars. Once the removed one is met, each later avatar
                  // (except "DEV#Drive") takes the next position starting from the removed
                  // avatar's old position.
                  foreach (var avatar in AvatarTopology.Avatars)
                  {
                    if (avatar.SlotId == slot)
                    {
                      simMod = true;
                      avatarToRemoveTemp = avatar;
                      simModLastDevicePos = avatar.Position;
                      foreach (AvatarDevice deviceId in avatar.Devices)
                      {
                        if (deviceId.Type == DeviceType.IO)
                        {
                          if (AvatarTopology.IoDevices.Contains(deviceId))
                          {
                            AvatarTopology.IoDevices.Remove(deviceId);
                          }
                          // Both counters drop for each removed IO device, because the power block
                          // sits after the IO block. powerDevicePosition follows the power
                          // counter.
                          AvatarTopology.LastIODevicePostion--;
                          AvatarTopology.LastPowerDevicePostion--;
                          powerDevicePosition = AvatarTopology.LastPowerDevicePostion;
                        }
                        else
                        {
                          AvatarTopology.LastPowerDevicePostion--;
                        }
                      }
                      // When the removed avatar had no IO devices, later power devices restart at
                      // the removed avatar's first device position.
                      if (!addIOBackplane)
                      {
                        powerDevicePosition = avatar.Devices[0].Position;
                      }
                    }
                    else if (simMod)
                    {
                      if (avatar.SlotId != "DEV#Drive")
                      {
                        avatar.Position = simModLastDevicePos++;
                        foreach (AvatarDevice deviceId in avatar.Devices)
                        {
                          if (deviceId.Type == DeviceType.IO)
                          {
                            // Every later IO device gets the same counter value here.
                            // UpdateDevice, called below, assigns the final distinct positions.
                            deviceId.Position = AvatarTopology.LastIODevicePostion;
                          }
                          else
                          {
                            deviceId.Position = powerDevicePosition++;
                          }
                        }
                        avatar.NeedUpdate = true;
                      }
                    }
                  }
                  if (avatarToRemoveTemp != null)
                  {
                    AvatarTopology.Avatars.Remove(avatarToRemoveTemp);
                    // The avatar is removed from the avatar list before the safety and VIM lists
                    // are updated, and UpdateDevice then renumbers the remaining devices.
                    UpdateSIMTopology(true, avatarToRemoveTemp);
                    if (AvatarTopology.VimLinkedAvatars.Contains(avatarToRemoveTemp))
                    {
                      UpdateVIMTopology(true, avatarToRemoveTemp);
                    }
                    UpdateDevice();
                  }
                }
                AvatarTopology.NeedUpdate = true;
                UpdateModelFromAvatarTopologyObject(string.Empty);
                SystemDevice.ApplyTopology(false);
                UpdateContextFile();
                IslandInformationHelper.CheckWarningForIncorrectConfiguration(AvatarTopology, kernel);
                rsp.Result = true;
              }
            }
          }
        }
        catch (Exception e)
        {
          // Exceptions are only traced. rsp keeps whatever Result it had, and the method still
          // returns it.
          Trace.WriteLine(e.StackTrace);
        }
      }
      else if (decision == MsgBt.MSG_NO)
      {
        // Declining the prompt reports both Result and Success as false.
        rsp.Result = false;
        rsp.Success = false;
      }
      return rsp;
    }

    /// <summary>
    /// Removes the avatar from every safety group that holds it and recomputes the remaining
    /// modules' flags. If a group is left empty, its SIM slot is freed and the group removed
    /// through UpdateSafeGroupOrder.
    /// </summary>
    private void UpdateSIMTopology(bool toRemove, AvatarInfo toRemoveAvatarInfo)
    {
      SortSafetyTopologyList();
      SafetyGroup toRemoveGroup = null;
      foreach (SafetyGroup superGroup in AvatarTopology.SafetyTopology.SafeGroupList)
      {
        if (superGroup.SafetyModules.Contains(toRemoveAvatarInfo))
        {
          if (toRemoveAvatarInfo.SimEnabled)
          {
            toRemoveAvatarInfo.SimEnabled = false;
          }
          superGroup.SafetyModules.Remove(toRemoveAvatarInfo);
          superGroup.SafetyModules.Sort();
          for (var j = 0; j < superGroup.SafetyModules.Count; j++)
          {
            if (j == 0)
            {
              superGroup.SafetyModules[j].SimEnabled = true;
              superGroup.SafetyModules[j].SIMID = superGroup.SimPMId;
              superGroup.SafetyModules[j].NeedUpdate = true;
              if (superGroup.SafetyModules.Count > 1)
              {
                superGroup.SafetyModules[j].SimLinked = false;
              }
              else
              {
                superGroup.SafetyModules[j].SimLinked = true;
              }
            }
            else if (j == superGroup.SafetyModules.Count - 1)
            {
              superGroup.SafetyModules[j].SimEnabled = false;
              superGroup.SafetyModules[j].SIMID = superGroup.SimPMId;
              superGroup.SafetyModules[j].NeedUpdate = true;
              superGroup.SafetyModules[j].SimLinked = true;
            }
            else
            {
              superGroup.SafetyModules[j].SimEnabled = false;
              superGroup.SafetyModules[j].SIMID = superGroup.SimPMId;
              superGroup.SafetyModules[j].NeedUpdate = true;
            }
          }
          // The SIM slot to free is found through the removed avatar's SIMID. Only the last group
          // emptied in this loop is passed on for removal.
          if (superGroup.SafetyModules.Count == 0)
          {
            toRemoveGroup = superGroup;
            var emptySlot = GetSlotId(toRemoveAvatarInfo.SIMID, out var simSlotId);
            if (emptySlot != null)
            {
              var emptySlotId = emptySlot.GetAttribute(string.Format("Slot{0}_ID", simSlotId));
              if (emptySlotId != null)
              {
                emptySlotId.ChangeFrom(this, string.Empty, true);
              }
            }
          }
        }
      }
      UpdateSafeGroupOrder(toRemoveGroup);
    }

    /// <summary>
    /// Removes the given group, if present, and renumbers the rest 1, 2, 3 in list order. It
    /// rewrites each module's GroupId and D527 value with isReordering set. A null or unknown group
    /// leaves everything unchanged.
    /// </summary>
    private void UpdateSafeGroupOrder(SafetyGroup groupToRemove)
    {
      if (groupToRemove != null && AvatarTopology.SafetyTopology.SafeGroupList.Contains(groupToRemove))
      {
        AvatarTopology.SafetyTopology.SafeGroupList.Remove(groupToRemove);
        var groupId = 1;
        for (var i = 0; i < AvatarTopology.SafetyTopology.SafeGroupList.Count; i++)
        {
          AvatarTopology.SafetyTopology.SafeGroupList[i].GroupID = groupId;
          for (var j = 0; j < AvatarTopology.SafetyTopology.SafeGroupList[i].SafetyModules.Count; j++)
          {
            AvatarTopology.SafetyTopology.SafeGroupList[i].SafetyModules[j].GroupId = AvatarTopology.SafetyTopology.SafeGroupList[i].GroupID;
            string paramStr = $"ALADDIN#{AvatarTopology.SafetyTopology.SafeGroupList[i].SafetyModules[j].SlotId}#DeviceModule.CD.ParameterModel";
            var safetyParamMan = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(paramStr);
            if (safetyParamMan != null)
            {
              isReordering = true;
              var safetyGroupParam = safetyParamMan.GetElement("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D527|ATB#Value") as IAttribute;
              // The write also requires the atb_safetygroup field to be non-null, which holds only
              // after some safety-group attribute has been looked up.
              if (atb_safetygroup != null && safetyGroupParam != null)
              {
                safetyGroupParam.ChangeFrom(this, AvatarTopology.SafetyTopology.SafeGroupList[i].GroupID, true);
              }
              isReordering = false;
            }
          }
          groupId = groupId + 1;
        }
      }
    }
    /// <summary>
    /// For each supported module that has a panel configuration, loads its link settings under
    /// RootConfigName + "Links".
    /// </summary>
    protected override void LoadPanelConfigurations()
    {
      foreach (string moduleName in supportedDevicesAndModules)
      {
        if (AvatarListViewPanelConfigurations.ContainsKey(moduleName))
        {
          AvatarListViewPanelConfigurations[moduleName].AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings = GetLinkSettings(RootConfigName + "Links", moduleName);
        }
      }
    }

    /// <summary>
    /// Single-module variant: pushes pending topology changes to the models before loading that
    /// module's link settings.
    /// </summary>
    protected override void LoadPanelConfigurations(string supportedDevicesAndModule)
    {
      if (AvatarListViewPanelConfigurations.ContainsKey(supportedDevicesAndModule))
      {
        UpdateModelFromAvatarTopologyObject(supportedDevicesAndModule);
        AvatarListViewPanelConfigurations[supportedDevicesAndModule].AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings = GetLinkSettings(RootConfigName + "Links", supportedDevicesAndModule);
      }
    }

    /// <summary>
    /// Clears the module's link settings and drops its configuration entry. Unknown modules are
    /// ignored.
    /// </summary>
    protected override void UnloadPanelConfigurations(string supportedDevicesAndModule)
    {
      if (AvatarListViewPanelConfigurations.ContainsKey(supportedDevicesAndModule))
      {
        AvatarListViewPanelConfigurations[supportedDevicesAndModule].AvatarListViewScreenPanelConfiguration.AvatarListViewLinkSettings.Clear();
        AvatarListViewPanelConfigurations.Remove(supportedDevicesAndModule);
      }
    }

    /// <summary>
    /// Gets the Island rack parameter.
    /// </summary>
    /// <param name="slotId">Output empty slot ID.</param>
    /// <returns>Island rack parameter.</returns>
    private IParameter GetEmptySlot(out int slotId)
    {
      IParameter parameter = null;
      slotId = 0;
      for (int index = 1; index < 50; index++)
      {
        string tempString = string.Format(SLOT_ID_PATH, index);
        if (((DeviceBrick)SystemDevice).ParametersManager.GetElement(tempString) is IAttribute attribute && string.IsNullOrEmpty(attribute.AsString()))
        {
          slotId = index;
          parameter = attribute.Parent as IParameter;
          break;
        }
      }
      return parameter;
    }

    /// <summary>
    /// Gets the Island rack parameter.
    /// </summary>
    /// <param name="clientOwnerId">Slot having assigned avatar.</param>
    /// <param name="slotId">Output slot ID.</param>
    /// <returns>Island rack parameter.</returns>
    private IParameter GetSlotId(string clientOwnerId, out int slotId)
    {
      var lastIndex = clientOwnerId.LastIndexOf("Slot", StringComparison.Ordinal);
      int.TryParse(clientOwnerId.Substring(lastIndex + 4, clientOwnerId.Length - lastIndex - 4), out slotId);
      string tempString = string.Format(SLOT_PARAMETER_PATH, slotId);
      return ((DeviceBrick)SystemDevice).ParametersManager.GetElement(tempString) as IParameter;
    }

    /// <summary>
    /// Update the backend configurations for avatars.
    /// </summary>
    /// <param name="slotId">Slot Id for which update is being done.</param>
    private void UpdateModelFromAvatarTopologyObject(string slotId)
    {
      if (AvatarTopology != null && AvatarTopology.NeedUpdate)
      {
        var avatarCount = 0;
        foreach (AvatarInfo avatar in AvatarTopology.Avatars)
        {
          // avatarCount is the avatar's 1-based place in the list and serves as the default name's
          // suffix; the third avatar gets "03".
          avatarCount++;
          if (avatar.NeedUpdate)
          {
            string paramStr = $"ALADDIN#{avatar.SlotId}#DeviceModule.CD.ParameterModel";
            var avatarParam = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(paramStr);
            if (avatarParam != null)
            {
              var deviceParam = avatarParam.GetModel("DeviceParameters");
              if (deviceParam != null)
              {
                var avatarModuleSetting = deviceParam.GetConfiguration("AvatarModules");
                var positionParam = avatarModuleSetting.GetAttribute("AvatarPosition");
                positionParam?.ChangeFrom(this, avatar.Position, true);
                var simId = avatarModuleSetting.GetAttribute("simEnabled");
                simId?.ChangeFrom(this, avatar.SimEnabled, true);
                var simTop = avatarModuleSetting.GetAttribute("simLinked");
                simTop?.ChangeFrom(this, avatar.SimLinked, true);
                var safetyLinked = avatarModuleSetting.GetAttribute("linkedSimID");
                safetyLinked?.ChangeFrom(this, avatar.SIMID, true);
                var safetyGroup = avatarModuleSetting.GetAttribute("groupId");
                safetyGroup?.ChangeFrom(this, avatar.GroupId, true);
                var simPosition = avatarModuleSetting.GetAttribute("simPosition");
                simPosition?.ChangeFrom(this, avatar.SimLocation, true);
                var simEnabled = avatarModuleSetting.GetAttribute("simEnabled");
                simEnabled?.ChangeFrom(this, avatar.SimEnabled, true);
                var avatarNameParam = deviceParam.GetConfiguration("IDENTIFICATION")?.GetParameter("D67")?.GetAttribute("Value");
                if (avatarNameParam != null && string.IsNullOrEmpty(avatarNameParam.AsString()))
                {
                  string avatarModelAvatarName = GetAvatarNameWithProperCount(GetDefaultAvatarName(avatar.SlotId, avatar.ID, avatarCount.ToString()), avatarCount);
                  avatarNameParam.ChangeFrom(this, avatarModelAvatarName, true);
                }
                // NeedUpdate is cleared only when the avatar's model was found. The device writes
                // below run in either case.
                avatar.NeedUpdate = false;
              }
            }

            for (var i = 0; i < avatar.Devices.Count; i++)
            {
              if (!string.IsNullOrEmpty(avatar.Devices[i].SlotId))
              {
                string devParamStr = $"ALADDIN#{avatar.Devices[i].SlotId}#DeviceModule.CD.ParameterModel";
                var deviceParam = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(devParamStr);
                if (deviceParam != null)
                {
                  var devPosition = deviceParam.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition") as IAttribute;
                  devPosition?.ChangeFrom(this, avatar.Devices[i].Position, true);
                  var devType = deviceParam.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DeviceType") as IAttribute;
                  devType?.ChangeFrom(this, avatar.Devices[i].Type, true);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Checks whether any required parameter of the avatars, their devices and their safety modules has a warning.
    /// </summary>
    /// <returns>True if at least one required parameter has a warning.</returns>
    private bool CheckWarningOnParameters()
    {
      var result = false;
      if (AvatarTopology.VimLinkedAvatars.Count > 0)
      {
        string systemAvatarParamId = "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel";
        var systemAvatarParamManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(systemAvatarParamId);
        if (systemAvatarParamManager.parameterManagerPort is IDtmCommonParametersManagerPort managerPort)
        {
          //  Get required parameters of the avatar
          var requiredParameters = managerPort.GetRequiredParameters();
          if (requiredParameters != null)
          {
            foreach (IParameter avtrParam in requiredParameters)
            {
              var parameterWarning = avtrParam.GetAttribute("Warning");
              if (parameterWarning != null)
              {
                // Warning is unboxed as ushort, and any non-zero value counts as a warning.
                ushort paramWarning = (ushort)parameterWarning.AsObject();
                result |= paramWarning != 0;
              }
            }
          }
        }
      }
      foreach (var avatar in AvatarTopology.Avatars)
      {
        string systemAvatarParamId = $"{kernel.DomainId}#{avatar.SlotId}#DeviceModule.CD.ParameterModel";
        var systemAvatarParamManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(systemAvatarParamId);
        var avatarParameterManagerPort = systemAvatarParamManager.parameterManagerPort as IDtmCommonParametersManagerPort;

        //  Get required parameters of the avatar
        var requiredParameters = avatarParameterManagerPort?.GetRequiredParameters();
        if (requiredParameters != null)
        {
          foreach (IParameter avtrParam in requiredParameters)
          {
            var parameterWarning = avtrParam.GetAttribute("Warning");
            if (parameterWarning != null)
            {
              ushort paramWarning = (ushort)parameterWarning.AsObject();
              result |= paramWarning != 0;
            }
          }
        }

        // check all the connected DEVICES
        foreach (var device in avatar.Devices)
        {
          systemAvatarParamId = $"{kernel.DomainId}#{device.SlotId}#DeviceModule.CD.ParameterModel";
          systemAvatarParamManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(systemAvatarParamId);

          //  Get required parameters of the avatar
          requiredParameters = (systemAvatarParamManager.parameterManagerPort as IDtmCommonParametersManagerPort)?.GetRequiredParameters();
          if (requiredParameters != null)
          {
            foreach (IParameter avtrParam in requiredParameters)
            {
              var parameterWarning = avtrParam.GetAttribute("Warning");
              if (parameterWarning != null)
              {
                ushort paramWarning = (ushort)parameterWarning.AsObject();
                result |= paramWarning != 0;
              }
            }
          }
        }

        // check if SIM is present
        if (avatar.SimEnabled && !string.IsNullOrEmpty(avatar.SIMID))
        {
          systemAvatarParamId = $"{kernel.DomainId}#{avatar.SIMID}#DeviceModule.CD.ParameterModel";
          var avtrParamManager = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(systemAvatarParamId).parameterManagerPort as IDtmCommonParametersManagerPort;

          //  Get required parameters of the avatar
          var requiredParameters1 = avtrParamManager?.GetRequiredParameters();
          if (requiredParameters1 != null)
          {
            foreach (IParameter avtrParam in requiredParameters1)
            {
              var parameterWarning = avtrParam.GetAttribute("Warning");
              if (parameterWarning != null)
              {
                ushort paramWarning = (ushort)parameterWarning.AsObject();
                result |= paramWarning != 0;
              }
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Resolves the process-parameter-modified attribute lazily and caches it, retrying the lookup
    /// on each access while it is still null.
    /// </summary>
    private IAttribute ProcessParameterModAttr
    {
      get
      {
        if (processParameterModeAttr == null && systExtraPMPort != null)
        {
          processParameterModeAttr = systExtraPMPort.GetAttribute(ProcessParameterModifiedAttributePath);
        }
        return processParameterModeAttr;
      }
    }

    /// <summary>
    /// Replaces Avatars with a new list ordered by Position. OrderBy is stable, so equal positions
    /// keep their order. A reference to the old list taken before this call no longer reflects
    /// later changes.
    /// </summary>
    private void SortAvatarTopologyList()
    {
      AvatarTopology.Avatars = AvatarTopology.Avatars.OrderBy(x => x.Position).ToList();
    }

    /// <summary>
    /// Same replacement for the safety groups, ordered by SimPosition.
    /// </summary>
    private void SortSafetyTopologyList()
    {
      AvatarTopology.SafetyTopology.SafeGroupList = AvatarTopology.SafetyTopology.SafeGroupList.OrderBy(x => x.SimPosition).ToList();
    }

    /// <summary>
    /// Marks the process parameters as modified, then asks the parameter-manager service to update
    /// the context file when that synchronous service is available.
    /// </summary>
    private void UpdateContextFile()
    {
      ProcessParameterModAttr?.ChangeFrom(this, "true", true);
      var tempSystemDevice = systemDevice as SystemDeviceBrick;
      if (tempSystemDevice != null && tempSystemDevice.SynchronousServiceExists("ParametersManagerServices"))
      {
        object[] rqstArguments = new object[] {
        PMServicesType.Dtm,
        "UpdateContextFile"
      };
        tempSystemDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", rqstArguments);
      }
    }

    /// <summary>
    /// Builds a default avatar name from a short name plus a two-digit suffix. The short name is
    /// taken from the resource "&lt;ID&gt;_ShortName", else the title in the avatar's extra-data
    /// model, else "Av" + ID, and it is cut to 18 characters. Example: ID "X1" with neither source
    /// and suffix "5" gives "AvX105".
    /// </summary>
    private string GetDefaultAvatarName(string slotId, string avatarID, string suffixAvatarNumber)
    {
      const int AvatarNameMaxLength = 18;

      //Handle single digit
      var initial = "0";

      if (suffixAvatarNumber.Length < 2)
      {
        suffixAvatarNumber = initial + suffixAvatarNumber;
      }

      var diff = AvatarNameMaxLength;

      var avatarNameProperty = Resources.ResourceManager.GetString(avatarID + "_ShortName");
      if (String.IsNullOrEmpty(avatarNameProperty))
      {
        var paramStr = $"ALADDIN#{slotId}#DeviceModule.CD.ExtraData.ParameterModel";
        if (kernel.ElementsProvider.ContainsElement(paramStr))
        {
          var avatarParam = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(paramStr);
          var avatarNodeIdParam = avatarParam?.GetElement(NodeIdAttrPath) as IAttribute;
          if (avatarNodeIdParam is object)
          {
            var avatarTitleParam = avatarParam?.GetElement(string.Format(TitleAttrPath, avatarNodeIdParam.AsString())) as IAttribute;
            avatarNameProperty = avatarTitleParam?.AsString();
          }
        }
      }
      if (string.IsNullOrEmpty(avatarNameProperty))
      {
        avatarNameProperty = "Av" + avatarID;
      }
      return (avatarNameProperty.Length > diff ? avatarNameProperty.Substring(0, diff) : avatarNameProperty) + suffixAvatarNumber;
    }

    /// <summary>
    /// When the name is already used, every occurrence of the count's digits is removed, the count
    /// is raised by one and appended, and the check repeats. Example: "AvX105" with count 5 becomes
    /// "AvX106". Removing all occurrences also drops matching digits inside the base name.
    /// </summary>
    private string GetAvatarNameWithProperCount(string avatarName, int avatarCount)
    {
      var avatarNameString = string.Empty;
      if (AvatarInformation != null && AvatarInformation.AvatarNameAttributes.Count > 0 && AvatarInformation.AvatarNameAttributes.Any(x => x.Value.AsString() == avatarName))
      {
        avatarName = avatarName.Replace((avatarCount).ToString(), string.Empty);
        avatarCount++;
        var diff = 20 - avatarCount.ToString().Length;
        avatarNameString = avatarName.Length > diff ? avatarName.Substring(0, diff) : avatarName;
        avatarNameString = GetAvatarNameWithProperCount(avatarName + avatarCount.ToString(), avatarCount);
      }
      else
      {
        avatarNameString = avatarName;
      }
      return avatarNameString;
    }

    /// <summary>
    /// Prefixes "Device" with the number, cut so that the total stays within 10 characters.
    /// Example: "3" gives "Device3", and "12345" gives "Devic12345".
    /// </summary>
    private string GetDefaultDeviceName(string suffixDeviceNumber)
    {
      const int DeviceNameMaxLength = 10;

      var diff = DeviceNameMaxLength - suffixDeviceNumber.Length;

      var defaultDeviceNamePrefix = "Device";

      return (defaultDeviceNamePrefix.Length > diff ? defaultDeviceNamePrefix.Substring(0, diff) : defaultDeviceNamePrefix) + suffixDeviceNumber;
    }

    /// <summary>
    /// Same uniqueness loop as GetAvatarNameWithProperCount, checked against the known device
    /// names.
    /// </summary>
    private string GetDeviceNameWithProperCount(string deviceName, int deviceCount)
    {
      var deviceNameString = string.Empty;
      if (AvatarInformation != null && AvatarInformation.DeviceNameAttributes.Count > 0 && AvatarInformation.DeviceNameAttributes.Any(x => x.Value.AsString() == deviceName))
      {
        deviceName = deviceName.Replace((deviceCount).ToString(), string.Empty);
        deviceCount++;
        var diff = 10 - deviceCount.ToString().Length;
        deviceNameString = deviceName.Length > diff ? deviceName.Substring(0, diff) : deviceName;
        deviceNameString = GetDeviceNameWithProperCount(deviceName + deviceCount.ToString(), deviceCount);
      }
      else
      {
        deviceNameString = deviceName;
      }
      return deviceNameString;
    }

    /// <summary>
    /// Shared registry of avatar and device name attributes. It is created and registered under
    /// "AvatarInformation" when the kernel has none, otherwise fetched, and cached either way.
    /// </summary>
    private AvatarInformation AvatarInformation
    {
      get
      {
        if (avatarInformation == null)
        {
          if (!kernel.ElementsProvider.ContainsElement("AvatarInformation"))
          {
            avatarInformation = new AvatarInformation();
            kernel.ElementsProvider.RegisterElement("AvatarInformation", avatarInformation);
          }
          else
          {
            avatarInformation = kernel.ElementsProvider.GetElement<AvatarInformation>("AvatarInformation");
          }
        }
        return avatarInformation;
      }
    }

    /// <summary>
    /// Called when the value of the PV input number atb is changed
    /// </summary>
    /// <param name="sender">The source of event.</param>
    /// <param name="attribute">The attribute whose value is being changed.</param>
    private void Atb_PVInputNumber_ValueChanged(object sender, IAttribute attribute)
    {
      var isIncrease = false;
      var isDecrease = false;
      string[] avatarSlots = attribute.PMId.Split(new string[] { "ALADDIN#", "#DeviceModule.CD.ParameterModel" }, StringSplitOptions.RemoveEmptyEntries);
      var avatarInfo = AvatarTopology.Avatars.Find(avtr => avtr.SlotId == avatarSlots[0]);
      int.TryParse(attribute.AsString(), out int desiredPVInputCount);
      // The option state is read from the atb_MotorTempSensor field, which holds the D701
      // attribute of the avatar that UpdateOptionalDevice last hooked.
      bool isOptionalDevice = "Yes".Equals(atb_MotorTempSensor?.AsString());
      int currentAnalogCount = avatarInfo.Devices.Count(x => !x.IsOptionalDevice && !x.IsPvDevice && x.Id.Contains("AnalogIO"));
      int avatarTotalInputCount = avatarInfo.Devices.Count(x => x.Id.Contains("AnalogIO")) - currentAnalogCount;
      int optionalOffset = 0;
      int desiredPVInputInPairs = desiredPVInputCount / 2;
      int pvInputSwitch = desiredPVInputCount % 2;
      int increaseCount = 0;
      int decreaseCount = 0;

      // | is the non-short-circuit boolean OR, so the result is the same as with ||.
      if (pvInputSwitch == 1 | isOptionalDevice)
      {
        optionalOffset = 1;
      }

      if (avatarTotalInputCount < desiredPVInputInPairs + optionalOffset)
      {
        increaseCount = (desiredPVInputInPairs + optionalOffset) - avatarTotalInputCount;
        isIncrease = true;
      }
      else if (avatarTotalInputCount > desiredPVInputInPairs + optionalOffset)
      {
        decreaseCount = avatarTotalInputCount - (desiredPVInputInPairs + optionalOffset);
        isDecrease = true;
      }
      else if (avatarTotalInputCount == (desiredPVInputInPairs + optionalOffset))
      {
        // When one of the AnalogIO is false due to change in AvatarInfo.xml or PV count reduced from empty text
        var analogIONode = avatarInfo.Devices.FindLast(x => x.IsOptionalDevice && x.Id.Contains("AnalogIO"));
        if (analogIONode != null)
        {
          analogIONode.IsPvDevice = true;
        }

        UpdatePVInputNames();

        UpdateContextFile();

        return;
      }

      SortAvatarTopologyList();
      if (!isPositionUpdated)
      {
        UpdateDevicePosition();
      }
      if (isDecrease)
      {
        List<string> slotIds = new List<string>();
        for (int currentCount = 0; currentCount < decreaseCount; currentCount++)
        {
          AvatarDevice analogIODevice = null;
          // With the option on, PV nodes that are also optional are kept, so the optional node
          // survives a decrease.
          if (isOptionalDevice)
          {
            analogIODevice = avatarInfo.Devices.FindLast(x => x.IsPvDevice && !x.IsOptionalDevice && x.Id.Contains("AnalogIO"));
          }
          else
          {
            analogIODevice = avatarInfo.Devices.FindLast(x => x.IsPvDevice && x.Id.Contains("AnalogIO"));
          }

          if (analogIODevice != null)
          {
            string slotToRemove = analogIODevice.SlotId;
            slotIds.Add(slotToRemove);
            avatarInfo.Devices.Remove(analogIODevice);
            avatarInfo.NeedUpdate = true;
            var emptySlotParam = GetSlotId(analogIODevice.SlotId, out var removeSlotId);
            var slotIdaAttr = emptySlotParam?.GetAttribute(string.Format("Slot{0}_ID", removeSlotId));
            var slotType = emptySlotParam?.GetAttribute(string.Format("Slot{0}_Type", removeSlotId));
            var slotParent = emptySlotParam?.GetAttribute(string.Format("Slot{0}_Parent", removeSlotId));
            var slotIsPVDevice = emptySlotParam?.GetAttribute(string.Format("Slot{0}_IsPvDevice", removeSlotId));
            if (slotIdaAttr is object && slotType != null && slotParent != null && slotIsPVDevice != null)
            {
              slotIdaAttr.ChangeFrom(this, string.Empty, true);
              slotType.ChangeFrom(this, string.Empty, true);
              slotParent.ChangeFrom(this, string.Empty, true);
              slotIsPVDevice.ChangeFrom(this, false, true);
            }

            AvatarTopology.IoDevices.Remove(analogIODevice);
          }
        }
        SystemDevice.ApplyTopology(false);
        UpdateDevice();
        AvatarTopology.NeedUpdate = true;
        UpdateModelFromAvatarTopologyObject(string.Empty);
        NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(GetPanelId(avatarInfo.ID), "UPDATE_OPTIONAL_DEVICE", new object[] { isIncrease, slotIds }) }, false);

        // Dropping to zero inputs with the option on leaves the optional node, which loses its PV
        // flag.
        if (desiredPVInputCount == 0 && isOptionalDevice)
        {
          var analogIONode = avatarInfo.Devices.FindLast(x => x.IsPvDevice && x.IsOptionalDevice && x.Id.Contains("AnalogIO"));
          if (analogIONode != null)
          {
            analogIONode.IsPvDevice = false;
          }
        }
      }
      else if (isIncrease)
      {
        List<string> slotIds = new List<string>();

        for (int currentCount = 0; currentCount < increaseCount; currentCount++)
        {
          // Each loop pass claims the next free slot for a PV AnalogIO parented to the avatar. The
          // slot IDs are collected for the panel event.
          var emptySlotParam = GetEmptySlot(out var slotId);
          if (emptySlotParam is object)
          {
            var slotIdAttr = emptySlotParam.GetAttribute(string.Format("Slot{0}_ID", slotId));
            var slotTypeAttr = emptySlotParam.GetAttribute(string.Format("Slot{0}_Type", slotId));
            var slotParentAttr = emptySlotParam.GetAttribute(string.Format("Slot{0}_Parent", slotId));
            var isPVDevice = emptySlotParam.GetAttribute(string.Format("Slot{0}_IsPvDevice", slotId));
            if (slotIdAttr is object && slotTypeAttr != null && slotParentAttr != null && isPVDevice != null)
            {
              slotIdAttr.ChangeFrom(this, "AnalogIO", true);
              slotTypeAttr.ChangeFrom(this, "Device", true);
              slotParentAttr.ChangeFrom(this, avatarSlots[0], true);
              isPVDevice.ChangeFrom(this, true, true);
            }
            var slotIdForOptional = $"DEV#Drive$DEV#Slot{slotId}";
            slotIds.Add(slotIdForOptional);

            ushort ioDevicePosition = (ushort)(AvatarTopology.LastIODevicePostion + 1);
            var deviceAvatar = new AvatarDevice()
            {
              Id = "AnalogIO",
              Position = ioDevicePosition,
              Type = DeviceType.IO,
              SlotId = slotIdForOptional,
              ParentSlotId = avatarSlots[0],
              IsPvDevice = true,
            };
            avatarInfo.Devices.Add(deviceAvatar);

            AvatarTopology.IoDevices.Add(deviceAvatar);
          }
        }
        SystemDevice.ApplyTopology(false);
        avatarInfo.NeedUpdate = true;
        UpdateDevice();
        AvatarTopology.NeedUpdate = true;
        UpdateModelFromAvatarTopologyObject(string.Empty);
        NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(GetPanelId(avatarInfo.ID), "UPDATE_OPTIONAL_DEVICE", new object[] { isIncrease, slotIds }) }, false);
      }

      UpdatePVInputNames();
      UpdateContextFile();
    }

    /// <summary>
    /// Called when the value of the PV switch atb is changed
    /// </summary>
    /// <param name="sender">The source of event.</param>
    /// <param name="notUsed">The attribute whose value is being changed.</param>
    private void Atb_PvSwitchNumberValueChanged(object sender, IAttribute notUsed)
    {
      string[] avatarSlots = atb_PVSwitchNumber?.PMId.Split(new string[] { "ALADDIN#", "#DeviceModule.CD.ParameterModel" }, StringSplitOptions.RemoveEmptyEntries);

      if (avatarSlots == null || avatarSlots.Length == 0)
      {
        return;
      }

      AvatarInfo avatarInfo = AvatarTopology.Avatars.Find(avtr => avtr.SlotId == avatarSlots[0]);
      if (avatarInfo is null)
      {
        return;
      }

      var pvSwitchNumber = 0;
      int.TryParse(atb_PVSwitchNumber.AsString(), out pvSwitchNumber);
      // For these IDs, at least 2 switches (at least 3 for A005 and A006) need a second DigitalIO.
      // At most one device is added or removed per change.
      if (((avatarInfo.ID.Equals("A001") || avatarInfo.ID.Equals("A002")
        || avatarInfo.ID.Equals("A007") || avatarInfo.ID.Equals("A008")) && pvSwitchNumber >= 2)
       || ((avatarInfo.ID.Equals("A005") || avatarInfo.ID.Equals("A006")) && pvSwitchNumber >= 3))
      {
        if (avatarInfo.Devices?.Where(x => x.Id == "DigitalIO")?.Count() < 2)
        {
          AddPvSwitch(atb_PVSwitchNumber);
        }
      }
      else if (((avatarInfo.ID.Equals("A001") || avatarInfo.ID.Equals("A002")
        || avatarInfo.ID.Equals("A007") || avatarInfo.ID.Equals("A008")) && pvSwitchNumber <= 1)
       || ((avatarInfo.ID.Equals("A005") || avatarInfo.ID.Equals("A006")) && pvSwitchNumber <= 2))
      {
        if (avatarInfo.Devices?.Where(x => x.Id == "DigitalIO")?.Count() >= 2)
        {
          RemovePvSwitch(atb_PVSwitchNumber, avatarInfo.ID);
        }
      }
      else
      {
        bool isLocalControlMode = false;
        if (atb_LocalControlEnabled != null)
        {
          isLocalControlMode = "Yes".Equals(atb_LocalControlEnabled.AsString());
        }
        var increaseDigitalIO = GetDigitalIONeededCount(avatarInfo.ID, pvSwitchNumber, isLocalControlMode);
        var digitalIOCount = avatarInfo.Devices?.Where(x => x.Id == "DigitalIO")?.Count();
        // -1 means the ID or switch count is not in the table, and then nothing changes. The loop
        // count and direction are fixed before any device is added or removed.
        if (increaseDigitalIO != -1 && digitalIOCount != null && digitalIOCount != increaseDigitalIO)
        {
          for (int i = 0; i < Math.Abs((int)digitalIOCount - increaseDigitalIO); i++)
          {
            if (digitalIOCount < increaseDigitalIO)
            {
              AddPvSwitch(atb_PVSwitchNumber);
            }
            else
            {
              RemovePvSwitch(atb_PVSwitchNumber, avatarInfo.ID);
            }
          }
        }
      }
      UpdatePVSwitchNames();
      UpdateContextFile();
    }

    /// <summary>
    /// Table of the DigitalIO devices needed per avatar ID, switch count (0 to 5) and local-control
    /// mode. Example: L006 with 5 switches needs 3 with local control and 2 without. Other IDs or
    /// counts return -1.
    /// </summary>
    private int GetDigitalIONeededCount(string avatarID, int pvSwitchNo, bool localControlMode)
    {
      var digitalIONeeded = -1;  // -1 indicates something is wrong since digital IO count will never be negative
      switch (avatarID)
      {
        case "L003":
        case "L009":
          {
            switch (pvSwitchNo)
            {
              case 0:
                digitalIONeeded = localControlMode ? 1 : 0;
                break;
              case 1:
                digitalIONeeded = 1;
                break;
              case 2:
              case 3:
              case 4:
                digitalIONeeded = localControlMode ? 2 : 1;
                break;
              case 5:
                digitalIONeeded = 2;
                break;
              default:
                break;
            }
            break;
          }
        case "L006":
        case "L010":
        case "L011":
          {
            switch (pvSwitchNo)
            {
              case 0:
                digitalIONeeded = localControlMode ? 1 : 0;
                break;
              case 1:
              case 2:
              case 3:
              case 4:
                digitalIONeeded = localControlMode ? 2 : 1;
                break;
              case 5:
                digitalIONeeded = localControlMode ? 3 : 2;
                break;
              default:
                break;
            }
            break;
          }
        case "L014":
          {
            switch (pvSwitchNo)
            {
              case 0:
                digitalIONeeded = localControlMode ? 2 : 0;
                break;
              case 1:
              case 2:
                digitalIONeeded = localControlMode ? 2 : 1;
                break;
              case 3:
              case 4:
                digitalIONeeded = localControlMode ? 3 : 1;
                break;
              case 5:
                digitalIONeeded = localControlMode ? 3 : 2;
                break;
              default:
                break;
            }
            break;
          }
      }
      return digitalIONeeded;
    }

    /// <summary>
    /// Add PV switch node when the count of PV inputs is increased.
    /// </summary>
    /// <param name="attribute">The attribute through which the change of PV switch count is happened.</param>
    private void AddPvSwitch(IAttribute attribute)
    {
      // Find Avatar
      string[] avatarSlots = attribute.PMId.Split(new string[] { "ALADDIN#", "#DeviceModule.CD.ParameterModel" }, StringSplitOptions.RemoveEmptyEntries);
      AvatarInfo avatarInfo = AvatarTopology.Avatars.Find(avtr => avtr.SlotId == avatarSlots[0]);
      SortAvatarTopologyList();
      if (!isPositionUpdated)
      {
        UpdateDevicePosition();
      }
      string tempSlotId = string.Empty;
      var emptySlotParam = GetEmptySlot(out var rackId);
      if (emptySlotParam is object)
      {
        var slotIdAttr = emptySlotParam.GetAttribute(string.Format("Slot{0}_ID", rackId));
        var slotTypeAttr = emptySlotParam.GetAttribute(string.Format("Slot{0}_Type", rackId));
        var slotParentAttr = emptySlotParam.GetAttribute(string.Format("Slot{0}_Parent", rackId));
        var isPVDevice = emptySlotParam.GetAttribute(string.Format("Slot{0}_IsPvDevice", rackId));
        if (slotIdAttr is object && slotTypeAttr != null && slotParentAttr != null && isPVDevice != null)
        {
          slotIdAttr.ChangeFrom(this, "DigitalIO", true);
          slotTypeAttr.ChangeFrom(this, "Device", true);
          slotParentAttr.ChangeFrom(this, avatarSlots[0], true);
          isPVDevice.ChangeFrom(this, true, true);
        }
        tempSlotId = $"DEV#Drive$DEV#Slot{rackId}";
        // Provisional position: UpdateDevice below renumbers it within the IO block.
        ushort newAvatarPosition = (ushort)(AvatarTopology.LastIODevicePostion + 1);
        var deviceAvatar = new AvatarDevice()
        {
          Id = "DigitalIO",
          Position = newAvatarPosition,
          Type = DeviceType.IO,
          SlotId = tempSlotId,
          ParentSlotId = avatarSlots[0],
          IsPvDevice = true
        };

        avatarInfo.Devices.Add(deviceAvatar);
        AvatarTopology.IoDevices.Add(deviceAvatar);

        SystemDevice.ApplyTopology(false);
        avatarInfo.NeedUpdate = true;
      }
      UpdateDevice();
      AvatarTopology.NeedUpdate = true;
      UpdateModelFromAvatarTopologyObject(string.Empty);
      NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(GetPanelId(avatarInfo.ID), "UPDATE_OPTIONAL_DEVICE", new object[] { true, tempSlotId }) }, false);
    }

    /// <summary>
    /// Remove PV switch node when the count of PV inputs is decreased.
    /// </summary>
    /// <param name="attribute">The attribute through which the change of PV switch count is happened.</param>
    /// <param name="avatarID">The ID of avatar from which the device is being removed.</param>
    private void RemovePvSwitch(IAttribute attribute, string avatarID)
    {
      string[] avatarSlots = attribute.PMId.Split(new string[] { "ALADDIN#", "#DeviceModule.CD.ParameterModel" }, StringSplitOptions.RemoveEmptyEntries);
      AvatarInfo avatarInfo = AvatarTopology.Avatars.Find(avtr => avtr.SlotId == avatarSlots[0]);
      AvatarDevice analogIODevice;
      if (Utilities.IsApplicationAvatar(avatarID))
      {
        analogIODevice = avatarInfo.Devices.FindLast(x => x.Id == "DigitalIO" && x.IsPvDevice);
      }
      else
      {
        analogIODevice = avatarInfo.Devices.FindLast(x => x.Id == "DigitalIO");
      }
      if (analogIODevice is object)
      {
        avatarInfo.Devices.Remove(analogIODevice);
        avatarInfo.NeedUpdate = true;
        var emptySlotParam = GetSlotId(analogIODevice.SlotId, out var removeSlotId);
        var slotIdAttr = emptySlotParam?.GetAttribute(string.Format("Slot{0}_ID", removeSlotId));
        var slotType = emptySlotParam?.GetAttribute(string.Format("Slot{0}_Type", removeSlotId));
        var slotParent = emptySlotParam?.GetAttribute(string.Format("Slot{0}_Parent", removeSlotId));
        var slotIsPVDevice = emptySlotParam?.GetAttribute(string.Format("Slot{0}_IsPvDevice", removeSlotId));
        if (slotIdAttr is object && slotType != null && slotParent != null && slotIsPVDevice != null)
        {
          slotIdAttr.ChangeFrom(this, string.Empty, true);
          slotType.ChangeFrom(this, string.Empty, true);
          slotParent.ChangeFrom(this, string.Empty, true);
          slotIsPVDevice.ChangeFrom(this, false, true);
        }

        AvatarTopology.IoDevices.Remove(analogIODevice);

        SystemDevice.ApplyTopology(false);
        UpdateDevice();
        AvatarTopology.NeedUpdate = true;
        UpdateModelFromAvatarTopologyObject(string.Empty);
        NotifyHMIEventOccured(new UiEventMessage[] { new HMIEventMessage(GetPanelId(avatarInfo.ID), "UPDATE_OPTIONAL_DEVICE", new object[] { false, analogIODevice.SlotId }) }, false);
      }
    }

    /// <summary>
    /// Avatars with ID "A001" send their device events to a separate info panel.
    /// </summary>
    private string GetPanelId(string avatarId)
    {
      return "A001".Equals(avatarId) ? "PumpAvatarInfoViewPanel" : "AvatarInfoViewPanel";
    }

    /// <summary>
    /// Resolves the limit flag lazily from the system device's extra-data model and caches it,
    /// retrying the lookup while it is still null.
    /// </summary>
    private IAttribute IsEsmeModbusTcpLimitCrossed
    {
      get
      {
        if (isEsmeModbusTcpLimitCrossed == null)
        {
          var acquisitionSystemMonitoringPath = "ALADDIN#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel";
          var parametersManagerBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(acquisitionSystemMonitoringPath);
          var systemPMPort = parametersManagerBrick.parameterManagerPort;
          isEsmeModbusTcpLimitCrossed = systemPMPort?.GetAttribute(IS_ESME_MODBUS_TCP_LIMIT_CROSSED);
        }

        return isEsmeModbusTcpLimitCrossed;
      }
    }

    #endregion
  }
}
