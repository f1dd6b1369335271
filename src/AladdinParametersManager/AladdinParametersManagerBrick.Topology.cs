/*
 * Keeps an in-memory avatar topology (avatars, their devices, I/O devices, VIM-linked avatars,
 * unparented children and safety groups) in step with the parameter models of the slot bricks, in
 * both directions. UpdateAvatarTopologyObjectFromModel reads one slot's device model and appends
 * an AvatarInfo or AvatarDevice to the shared AvatarTopology. UpdateModelFromAvatarTopologyObject
 * clears that topology when it no longer matches the slot bricks, rebuilds it by calling the
 * former on every brick in slot order, and writes positions, SIM, group and power-supply values
 * back into the models. Devices whose parent avatar has not been added yet wait in
 * UnparentedChildDevice until that avatar is processed. GetSlotInformation and GetIsVimPresent
 * read slot and VIM data from the system ports, and UpdateAvailableSpace asks the system device to
 * recompute its space.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using SystemDevice = RENLAVO.SysDev.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Architecture;
using ParametersManager.Services;
using DtmCommonShared;
using ParametersManager.Valorizations.Parameters;
using DtmCommonShared.ReferenceFiltering;

namespace AladdinParametersManager
{
    public partial class AladdinParametersManagerBrick : ParametersManagerBrick
    {
        #region Private Methods        
        /// <summary>
        /// Reads the device model of the parameters brick found at PARAMETER_BRICK_PATH for this
        /// owner's id and appends one entry to AvatarTopology. Nothing happens if the topology, the
        /// brick or the model is missing. Type "Avatar" builds an AvatarInfo; type "Device" builds
        /// an AvatarDevice, except for slot "DEV#Drive$DEV#Slot0" and avatarId "SIM". Every call
        /// appends, so calling it twice for one slot adds that slot twice; the rebuild in
        /// UpdateModelFromAvatarTopologyObject runs it only on an emptied topology.
        /// </summary>
        private void UpdateAvatarTopologyObjectFromModel()
        {
            if (AvatarTopology != null)
            {
                // The owner id, such as "DEV#Drive" or one ending in "SlotN", becomes the avatar's
                // SlotId and is what devices hold in ParentSlotId.
                string slotId = elementOwner.Id;
                string path = string.Format(PARAMETER_BRICK_PATH, slotId);
                ParametersManagerBrick paramBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path);

                if (paramBrick != null)
                {
                    IModel avatarModel = paramBrick.GetModel(DevicePMModelId);

                    if (avatarModel != null)
                    {
                        if ("Avatar".Equals(this.type))
                        {
                            // Both flags stay false when the model has no ENERGYMANAGEMENT
                            // configuration or no vimEnabled attribute, which keeps the avatar out
                            // of VimLinkedAvatars and leaves VimEnabled unset.
                            bool vimEnabled = false;
                            bool energyManagementEnabled = false;

                            AvatarInfo avatar = new AvatarInfo();
                            avatar.ID = this.avatarId;

                            IConfiguration energyMgmtConfig = avatarModel.GetConfiguration("ENERGYMANAGEMENT");
                            if (energyMgmtConfig != null)
                            {
                                IParameter energyMgmtAppliedParam = energyMgmtConfig.GetParameter("D162");
                                // Energy management counts as on only when D162's Value reads
                                // exactly "Yes"; any other text, or a missing parameter, leaves it
                                // off.
                                if (energyMgmtAppliedParam != null && energyMgmtAppliedParam.GetAttribute("Value").AsString() == "Yes")
                                {
                                    energyManagementEnabled = true;
                                }
                            }

                            // AvatarModules and its AvatarPosition attribute are used without null
                            // checks, so an avatar model must have both; the parse below throws on
                            // text that is not a value from 0 to 65535.
                            IConfiguration moduleConfig = avatarModel.GetConfiguration("AvatarModules");
                            IExtendedAttribute avatarPositionAtt = moduleConfig.GetAttribute("AvatarPosition");

                            IExtendedAttribute vimEnabledAtt = moduleConfig.GetAttribute("vimEnabled");
                            if (vimEnabledAtt != null)
                            {
                                vimEnabled = vimEnabledAtt.AsBoolean();
                            }

                            // This position decides below whether the avatar is inserted at an
                            // index or appended.
                            avatar.Position = UInt16.Parse(avatarPositionAtt.AsString());

                            // Each of the optional SIM attributes is copied only when present; a
                            // missing one leaves the AvatarInfo value as constructed.
                            IExtendedAttribute isSimEnabledAtt = moduleConfig.GetAttribute("simEnabled");
                            if (isSimEnabledAtt != null)
                            {
                                avatar.SimEnabled = isSimEnabledAtt.AsBoolean();
                            }

                            IExtendedAttribute isSimLinkedAtt = moduleConfig.GetAttribute("simLinked");
                            if (isSimLinkedAtt != null)
                            {
                                avatar.SimLinked = isSimLinkedAtt.AsBoolean();
                            }

                            IExtendedAttribute linkedSimAtt = moduleConfig.GetAttribute("linkedSimID");
                            if (linkedSimAtt != null)
                            {
                                avatar.SIMID = linkedSimAtt.AsString();
                            }

                            IExtendedAttribute simPositionAtt = moduleConfig.GetAttribute("simPosition");
                            if (simPositionAtt != null)
                            {
                                // int.Parse throws if simPosition is present but not an integer.
                                avatar.SimLocation = int.Parse(simPositionAtt.AsString());
                            }

                            // A groupId above 0 registers the avatar in its safety group; 0 or a
                            // negative value means no group. The group is updated here, before
                            // SlotId is set below.
                            IExtendedAttribute safetGroupIdAtt = moduleConfig.GetAttribute("groupId");
                            if (safetGroupIdAtt != null)
                            {
                                avatar.GroupId = int.Parse(safetGroupIdAtt.AsString());
                                if (avatar.GroupId > 0)
                                {
                                    UpdateSafetToplogy(avatar, avatar.GroupId);
                                }
                            }

                            avatar.SlotId = slotId;

                            // Only energy-management avatars go into VimLinkedAvatars, and
                            // VimEnabled is set only when both flags are true.
                            if (energyManagementEnabled)
                            {
                                if (vimEnabled)
                                {
                                    avatar.VimEnabled = true;
                                }

                                AvatarTopology.VimLinkedAvatars.Add(avatar);
                            }

                            // Moves every device that was parked before this avatar existed: each
                            // UnparentedChildDevice whose ParentSlotId equals this slot is found,
                            // added to avatar.Devices and removed, one at a time, until none
                            // matches. With no matches the loop body never runs.
                            while (avatarTopology.UnparentedChildDevice.Any(x => x.ParentSlotId == slotId))
                            {
                                AvatarDevice avatarDevice = avatarTopology.UnparentedChildDevice.Find(x => x.ParentSlotId == slotId);
                                avatar.Devices.Add(avatarDevice);
                                avatarTopology.UnparentedChildDevice.Remove(avatarDevice);
                            }

                            // A position below the current count inserts at that index and shifts
                            // later avatars up. For example, with three avatars and Position 1 the
                            // new one takes index 1 and the old indexes 1 and 2 become 2 and 3.
                            // Otherwise the avatar is appended.
                            if (avatar.Position < AvatarTopology.Avatars.Count)
                            {
                                // On the insert path the avatar is dropped for slot
                                // "DEV#Drive$DEV#Slot0". It is also dropped when its first device
                                // is an MfdioDevice or its ID is "DeviceAnalogIO", a check made
                                // only if it already has devices.
                                if (slotId != "DEV#Drive$DEV#Slot0")
                                {
                                    bool isAddDeviceInTopology = true;
                                    if (avatar.Devices.Count > 0)
                                    {
                                        if (avatar.Devices[0].Type == DeviceType.MfdioDevice || avatar.ID == "DeviceAnalogIO")
                                        {
                                            isAddDeviceInTopology = false;
                                        }
                                    }
                                    if (isAddDeviceInTopology)
                                    {
                                        AvatarTopology.Avatars.Insert(avatar.Position, avatar);
                                    }
                                }
                            }
                            else
                            {
                                // When the drive slot is the first avatar, it gets a power device
                                // at position 1 whose SlotId and ParentSlotId are both
                                // "DEV#Drive". That device is added to the avatar and to
                                // AvatarTopology.Devices; the set comparison in
                                // UpdateModelFromAvatarTopologyObject leaves it out by that
                                // SlotId.
                                if (("DEV#Drive".Equals(slotId)) && (AvatarTopology.Avatars.Count == 0))
                                {
                                    AvatarDevice driveSlot0Device = new AvatarDevice();
                                    driveSlot0Device.Position = 1;
                                    driveSlot0Device.Type = DeviceType.PowerDevice;
                                    driveSlot0Device.SlotId = "DEV#Drive";
                                    driveSlot0Device.ParentSlotId = "DEV#Drive";
                                    avatar.Devices.Add(driveSlot0Device);
                                    AvatarTopology.Devices.Add(driveSlot0Device);
                                }
                                AvatarTopology.Avatars.Add(avatar);
                            }
                        }

                        else if ("Device".Equals(this.type) && !"DEV#Drive$DEV#Slot0".Equals(slotId) && !"SIM".Equals(avatarId))
                        {
                            // The parent is looked up among avatars already added, so it is null
                            // when the parent slot comes later in the processing order or has no
                            // avatar.
                            IConfiguration deviceModuleConfig = avatarModel.GetConfiguration("DeviceModule");
                            AvatarInfo parentAvatar = AvatarTopology.Avatars.Find(x => x.SlotId == parentSlotId);

                            // A device with no parent yet is parked with Id set to its slot id,
                            // not its avatarId, and is moved into its avatar once that avatar is
                            // processed.
                            if (parentAvatar == null && deviceModuleConfig != null)
                            {
                                // Both parses throw: ushort.Parse when DevicePosition is missing
                                // or not a value from 0 to 65535, and Enum.Parse when DeviceType's
                                // text is not a DeviceType member name (case-sensitive).
                                ushort unparentedPos = ushort.Parse(deviceModuleConfig.GetAttribute("DevicePosition").AsString());
                                IExtendedAttribute unparentedTypeAttr = deviceModuleConfig.GetAttribute("DeviceType");
                                object unparentedType = Enum.Parse(typeof(DeviceType), unparentedTypeAttr.AsString());
                                avatarTopology.UnparentedChildDevice.Add(new AvatarDevice()
                                {
                                    Id = slotId,
                                    ParentSlotId = parentSlotId,
                                    Position = unparentedPos,
                                    SlotId = slotId,
                                    Type = (DeviceType)unparentedType,
                                    IsOptionalDevice = isOptionalDevice,
                                    IsPvDevice = isPvDevice
                                });
                            }

                            bool? contextFileExistsValue = systExtraPMPort?.GetAttribute(CONTEXT_FILE_EXISTS_ATTR_PATH)?.AsBoolean();
                            // A missing port or attribute counts as true, so the branch further
                            // down runs only when the attribute explicitly reads false.
                            bool contextFileExists = contextFileExistsValue ?? true;

                            // With a parent, the device joins that avatar's list; an IoDevice is
                            // also recorded in IoDevices, and both last-position counters move up
                            // by one.
                            if (deviceModuleConfig != null && parentAvatar != null)
                            {
                                UInt16 position = UInt16.Parse(deviceModuleConfig.GetAttribute("DevicePosition").AsString());
                                IExtendedAttribute typeAttr = deviceModuleConfig.GetAttribute("DeviceType");

                                object deviceType = Enum.Parse(typeof(DeviceType), typeAttr.AsString());

                                AvatarDevice avatarDevice = new AvatarDevice()
                                {
                                    Position = position,
                                    SlotId = slotId,
                                    Id = avatarId,
                                    ParentSlotId = parentSlotId,
                                    Type = (DeviceType)deviceType,
                                    IsOptionalDevice = isOptionalDevice,
                                    IsPvDevice = isPvDevice
                                };

                                parentAvatar.Devices.Add(avatarDevice);

                                if (avatarDevice.Type == DeviceType.IoDevice)
                                {
                                    // Increment IO device postion and power device possition.
                                    avatarTopology.IoDevices.Add(avatarDevice);
                                    avatarTopology.LastIODevicePostion++;
                                    AvatarTopology.LastPowerDevicePostion++;
                                }
                            }
                            //if CONTEXT_FILE_EXISTS is false than no config file is in Drive
                            else if (deviceModuleConfig != null && !contextFileExists)
                            {
                                // With no parent and the context-file attribute false, the device
                                // also goes into AvatarTopology.Devices. It was already added to
                                // UnparentedChildDevice above, so it appears in both lists.
                                ushort pos = ushort.Parse(deviceModuleConfig.GetAttribute("DevicePosition").AsString());
                                IExtendedAttribute typeAttr = deviceModuleConfig.GetAttribute("DeviceType");
                                object deviceType = Enum.Parse(typeof(DeviceType), typeAttr.AsString());
                                AvatarDevice avatarDevice = new AvatarDevice()
                                {
                                    Position = pos,
                                    SlotId = slotId,
                                    Id = avatarId,
                                    ParentSlotId = parentSlotId,
                                    Type = (DeviceType)deviceType,
                                    IsOptionalDevice = isOptionalDevice,
                                    IsPvDevice = isPvDevice
                                };

                                AvatarTopology.Devices.Add(avatarDevice);

                                if (avatarDevice.Type == DeviceType.IoDevice)
                                {
                                    // Increment IO device postion and power device possition.
                                    AvatarTopology.IoDevices.Add(avatarDevice);
                                    AvatarTopology.LastIODevicePostion++;
                                    AvatarTopology.LastPowerDevicePostion++;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the avatar to the safety group whose GroupID equals groupId, creating the group
        /// when the list is empty or has no such group; both creation branches build it the same
        /// way. In an existing group the modules are re-sorted with AvatarInfo's default
        /// comparison, the first becomes LinkedAvatarInfo, and SimPosition takes this avatar's
        /// SimLocation. SimPMId keeps the SIMID of the avatar that created the group.
        /// </summary>
        private void UpdateSafetToplogy(AvatarInfo avatarInfo, int groupId)
        {
            if (AvatarTopology.SafetyTopology.SafeGroupList.Count > 0)
            {
                SafetyGroup safetyGroup = AvatarTopology.SafetyTopology.SafeGroupList.Find(safeGrp => safeGrp.GroupID == groupId);

                if (safetyGroup != null)
                {
                    safetyGroup.SafetyModules.Add(avatarInfo);
                    safetyGroup.SafetyModules.Sort();
                    safetyGroup.LinkedAvatarInfo = safetyGroup.SafetyModules[0];
                    safetyGroup.SimPosition = avatarInfo.SimLocation;
                } 
                else 
                {
                    SafetyGroup safetGrp = new SafetyGroup();
                    safetGrp.GroupID = groupId;
                    safetGrp.SimPMId = avatarInfo.SIMID;
                    safetGrp.LinkedAvatarInfo = avatarInfo;
                    safetGrp.SafetyModules.Add(avatarInfo);
                    safetGrp.SimPosition = avatarInfo.SimLocation;
                    AvatarTopology.SafetyTopology.SafeGroupList.Add(safetGrp);
                }
            }
            else
            {
                SafetyGroup safetGrp = new SafetyGroup();
                safetGrp.GroupID = groupId;
                safetGrp.SimPMId = avatarInfo.SIMID;
                safetGrp.LinkedAvatarInfo = avatarInfo;
                safetGrp.SafetyModules.Add(avatarInfo);
                safetGrp.SimPosition = avatarInfo.SimLocation;
                AvatarTopology.SafetyTopology.SafeGroupList.Add(safetGrp);
            }
        }


        /// <summary>
        /// Runs in four stages. It drops the topology when it no longer matches the slot bricks,
        /// then rebuilds an empty topology from the models and renumbers it. It then copies
        /// power-supply values from the first avatar into the newest avatar flagged NewAvatar.
        /// Finally it writes each NeedUpdate avatar's data back to its model and its devices'
        /// models. The order matters: the rebuild relies on the clearing, and the later stages read
        /// positions the rebuild has just written.
        /// </summary>
        private void UpdateModelFromAvatarTopologyObject()
        {
            // A topology edited in the topology dialog (function 2) changes the slots and not the avatar topology, as the avatars
            // tab and an upload do before they apply theirs: its avatars and devices are then those of the models again.
            List<AladdinParametersManagerBrick> slots = this.kernel.ElementsProvider.GetElements<AladdinParametersManagerBrick>().Where(
                x => "Avatar".Equals(x.type) || ("Device".Equals(x.type) && !"DEV#Drive$DEV#Slot0".Equals(x.elementOwner.Id) && !"SIM".Equals(x.avatarId))).ToList();
            // The set from the bricks holds owner id plus avatarId for avatars and the owner id
            // alone for devices. The topology set holds SlotId plus ID for each avatar and the
            // SlotId of every device in avatars, Devices and UnparentedChildDevice, except
            // "DEV#Drive". Order and duplicates are ignored, so adding, removing or retyping any
            // slot makes the sets differ and clears the whole topology.
            if (AvatarTopology != null && !new HashSet<string>(slots.Select(x => x.elementOwner.Id + ("Avatar".Equals(x.type) ? x.avatarId : string.Empty))).SetEquals(
                AvatarTopology.Avatars.Select(x => x.SlotId + x.ID).Concat(AvatarTopology.Avatars.SelectMany(x => x.Devices).Concat(AvatarTopology.Devices)
                .Concat(AvatarTopology.UnparentedChildDevice).Where(x => !"DEV#Drive".Equals(x.SlotId)).Select(x => x.SlotId))))
            {
                AvatarTopology.Avatars.Clear();
                AvatarTopology.Devices.Clear();
                AvatarTopology.IoDevices.Clear();
                AvatarTopology.VimLinkedAvatars.Clear();
                AvatarTopology.UnparentedChildDevice.Clear();
                AvatarTopology.SafetyTopology.SafeGroupList.Clear();
                // Both position counters restart at 1 so the rebuild can count them up again from
                // the devices it adds.
                AvatarTopology.LastIODevicePostion = AvatarTopology.LastPowerDevicePostion = 1;
            }

            // An empty topology, just cleared or never filled, is rebuilt by running every brick
            // through UpdateAvatarTopologyObjectFromModel.
            if (AvatarTopology != null && AvatarTopology.Avatars.Count == 0)
            {
                // A topology just applied: each device module adds its part from its model (as when the DTM's data is
                // loaded), the avatars numbered in the order of their slots.
                ushort avatarPosition = 0;
                // Sorts by the integer after the last "Slot" in the owner id, so "…Slot10" comes
                // after "…Slot2". Ids without "Slot", such as "DEV#Drive", get -1 and come first.
                // int.Parse throws if that suffix is not an integer. OrderBy is stable, so equal
                // keys keep the provider's order.
                foreach (AladdinParametersManagerBrick deviceParameters in this.kernel.ElementsProvider.GetElements<AladdinParametersManagerBrick>().OrderBy(
                    x => x.elementOwner.Id.Contains("Slot") ? int.Parse(x.elementOwner.Id.Substring(x.elementOwner.Id.LastIndexOf("Slot", StringComparison.Ordinal) + 4)) : -1))
                {
                    // Each avatar brick gets the next position, 0, 1, 2 and so on, before its own
                    // update reads AvatarPosition back. Each position then equals the number of
                    // avatars already added, so the avatar is appended rather than inserted,
                    // keeping slot order.
                    if ("Avatar".Equals(deviceParameters.type))
                    {
                        (deviceParameters.GetElement("MDL#DeviceParameters|CFG#AvatarModules|ATB#AvatarPosition") as IAttribute)?.ChangeFrom(this, avatarPosition++, true);
                        // An avatar without a name gets its kind and number, as 003 MyAvatarPresenter names those it adds.
                        IAttribute avatarName = deviceParameters.GetElement("MDL#DeviceParameters|CFG#IDENTIFICATION|PRM#D67|ATB#Value") as IAttribute;
                        // The counter has already moved on, so the name uses avatarPosition - 1.
                        // Format "00" pads to at least two digits: position 3 gives avatarId
                        // followed by "03", and position 12 gives "12".
                        if (avatarName != null && string.IsNullOrEmpty(avatarName.AsString()))
                        {
                            avatarName.ChangeFrom(this, deviceParameters.avatarId + (avatarPosition - 1).ToString("00"), true);
                        }
                    }
                    // Called for every brick, including the ones the method itself skips, such as
                    // the slot0 drive and SIM devices.
                    deviceParameters.UpdateAvatarTopologyObjectFromModel();
                }
                // Its devices take their positions as 003 MyAvatarPresenter.UpdateDevice hands them out: the drive 1, the I/O devices
                // from 2, the VIM after them when an avatar has its energy management on, then the power devices.
                ushort ioDevicePosition = 2;
                // Power positions follow the drive (1), the I/O devices and the VIM slot when one
                // exists. With 3 IoDevices and a VIM-linked avatar the counter starts at 5, the
                // VIM gets 3 + 2 = 5 and the first power device gets 6. Without the VIM it starts
                // at 4 and the first power device gets 5. A VIM position of 0 is what
                // GetIsVimPresent reads as absent.
                ushort powerDevicePosition = (ushort)(AvatarTopology.IoDevices.Count + (AvatarTopology.VimLinkedAvatars.Count > 0 ? 2 : 1));
                (this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(VimModulePath)?.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition") as IAttribute)
                    ?.ChangeFrom(this, AvatarTopology.VimLinkedAvatars.Count > 0 ? AvatarTopology.IoDevices.Count + 2 : 0, true);
                // Only devices inside avatars other than the drive avatar are renumbered, in
                // avatar order and then device order. Entries in AvatarTopology.Devices and
                // UnparentedChildDevice keep their positions.
                foreach (AvatarDevice device in AvatarTopology.Avatars.Where(x => x.SlotId != "DEV#Drive").SelectMany(x => x.Devices))
                {
                    // IO devices take 2, 3, …; every other type takes the next power position
                    // through the pre-increment. Each new value is also written to the device
                    // brick's DevicePosition.
                    device.Position = device.Type == DeviceType.IO ? ioDevicePosition++ : ++powerDevicePosition;
                    (this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(string.Format(PARAMETER_BRICK_PATH, device.SlotId))
                        ?.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition") as IAttribute)?.ChangeFrom(this, device.Position, true);
                }
                // The unit-id mapping is refreshed once all positions are final.
                AvatarTopology.UpdateUnitIdMapping();
            }

            // Requires at least two avatars so that Avatars[0], used as the enclosure, differs
            // from the newest one. The newest is the avatar with the highest Position; on a tie it
            // is the last in list order.
            if (avatarTopology != null && avatarTopology.NeedUpdate && avatarTopology.Avatars.Count > 1)
            {
                AvatarInfo newAvatar = avatarTopology.Avatars.OrderBy(x => x.Position).LastOrDefault();

                if (newAvatar != null && newAvatar.NewAvatar)
                {
                    // The flag is cleared before the bricks are checked, so if either brick is
                    // missing the copy is not tried again on a later call.
                    newAvatar.NewAvatar = false;
                    AvatarInfo enclosureAvatar = avatarTopology.Avatars[0];

                    string path = string.Format(PARAMETER_BRICK_PATH, newAvatar.SlotId);
                    ParametersManagerBrick newAvatarParamBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path);

                    string enclosureAvatarPath = string.Format(PARAMETER_BRICK_PATH, enclosureAvatar.SlotId);
                    ParametersManagerBrick enclosureAvatarParamBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(enclosureAvatarPath);

                    if (newAvatarParamBrick != null && enclosureAvatarParamBrick != null)
                    {
                        /*Read Power supply parameter from enclosure device, as we used not to configure these parameters and
                         *newly added devices are not having these parameter in their config file*/
                        string powerRating = string.Empty;
                        string powerSupplyVoltageRange = string.Empty;
                        string powerSupplyType = string.Empty;

                        IModel enclosureDevModel = enclosureAvatarParamBrick.GetModel(DevicePMModelId);
                        if (enclosureDevModel != null)
                        {
                            IConfiguration enclosureConfigModel = enclosureDevModel.GetConfiguration("CONFIGURATION");
                            if (enclosureConfigModel != null)
                            {
                                powerRating = enclosureConfigModel.GetParameter("D414")?.GetAttributeValue("Value");
                                powerSupplyVoltageRange = enclosureConfigModel.GetParameter("D645")?.GetAttributeValue("Value");
                                powerSupplyType = enclosureConfigModel.GetParameter("D762")?.GetAttributeValue("Value");
                            }
                        }
                        // The new avatar's D164 takes the enclosure's D762 value; the protection
                        // defaults are then applied from that value.
                        IConfiguration newAvatarConfigModel = newAvatarParamBrick.GetModel(DevicePMModelId)?.GetConfiguration("CONFIGURATION");
                        if (newAvatarConfigModel != null)
                        {
                            IExtendedAttribute powerSupplyTypeAttr = newAvatarConfigModel.GetParameter("D164")?.GetAttribute("Value");
                            if (powerSupplyTypeAttr != null)
                            {
                                powerSupplyTypeAttr.ChangeFromString(this, powerSupplyType);
                                SetDefaulValuesForElectricalProtectionParameters(powerSupplyTypeAttr, newAvatarParamBrick.GetModel(DevicePMModelId), newAvatar.SlotId);
                            }

                            IExtendedAttribute powerRatingAttr = newAvatarConfigModel.GetParameter("D414")?.GetAttribute("Value");
                            IExtendedAttribute powerSupplyVoltageRangeAttr = newAvatarConfigModel.GetParameter("D645")?.GetAttribute("Value");
                            IExtendedAttribute outputPowerForClippingDeratingAttr = newAvatarConfigModel.GetParameter("D524")?.GetAttribute("Value");
                            // D414 and D645 are written only when the new avatar has both
                            // parameters.
                            if (powerRatingAttr != null && powerSupplyVoltageRangeAttr != null)
                            {
                                powerRatingAttr.ChangeFromString(this, powerRating);
                                powerSupplyVoltageRangeAttr.ChangeFromString(this, powerSupplyVoltageRange);
                            }
                            // Only for "Three Phase" with range "380-415" is D524 set, to the
                            // reference default for those values in kW.
                            if (outputPowerForClippingDeratingAttr != null && "Three Phase".Equals(powerSupplyType) && "380-415".Equals(powerSupplyVoltageRange))
                            {
                                int defaultPowerRating = ReferenceHelper.GeDefaultPowerRatingValue("Three Phase", "380-415", "kW");
                                outputPowerForClippingDeratingAttr.ChangeFrom(this, defaultPowerRating);
                            }
                        }
                    }
                }
            }

            // Writes each flagged avatar's topology values into its model and into the models of
            // its devices.
            if(AvatarTopology != null && AvatarTopology.NeedUpdate)
            {
                foreach (AvatarInfo avatarInfo in AvatarTopology.Avatars)
                {
                    if (avatarInfo.NeedUpdate)
                    {
                        string path = string.Format(PARAMETER_BRICK_PATH, avatarInfo.SlotId);
                        ParametersManagerBrick avatarParamBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(path);
                        if (avatarParamBrick != null)
                        {
                            IModel avatarModel = avatarParamBrick.GetModel(DevicePMModelId);
                            if (avatarModel != null)
                            {
                                // For an avatar with ID "S001" whose D11 reads "NONE", D11 takes
                                // the Reference of the avatar's first device, if it has one.
                                if ("S001".Equals(avatarInfo.ID))
                                {
                                    IExtendedAttribute driveDeviceRef = avatarModel.GetConfiguration("INFORMATION")?.GetParameter("D11")?.GetAttribute("Value");
                                    if (driveDeviceRef != null && "NONE".Equals(driveDeviceRef.AsString()) &&
                                        avatarInfo.Devices.Count > 0)
                                    {
                                        driveDeviceRef.ChangeFromString(this, avatarInfo.Devices[0].Reference);
                                    }
                                }

                                // AvatarModules and AvatarPosition are used without null checks
                                // here as well; each optional SIM and group attribute is written
                                // only when present.
                                IConfiguration moduleConfig = avatarModel.GetConfiguration("AvatarModules");

                                moduleConfig.GetAttribute("AvatarPosition").ChangeFrom(this, avatarInfo.Position, true);

                                IExtendedAttribute simEnabled = moduleConfig.GetAttribute("simEnabled");
                                if (simEnabled != null)
                                {
                                    simEnabled.ChangeFrom(this, avatarInfo.SimEnabled);
                                }

                                IExtendedAttribute simLinked = moduleConfig.GetAttribute("simLinked");
                                if (simLinked != null)
                                {
                                    simLinked.ChangeFrom(this, avatarInfo.SimLinked);
                                }

                                IExtendedAttribute linkedSimId = moduleConfig.GetAttribute("linkedSimID");
                                if (linkedSimId != null)
                                {
                                    linkedSimId.ChangeFrom(this, avatarInfo.SIMID);
                                }

                                IExtendedAttribute simPosition = moduleConfig.GetAttribute("simPosition");
                                if (simPosition != null)
                                {
                                    simPosition.ChangeFrom(this, avatarInfo.SimLocation);
                                }

                                IExtendedAttribute sarfetyGroupId = moduleConfig.GetAttribute("groupId");
                                if (sarfetyGroupId != null)
                                {
                                    sarfetyGroupId.ChangeFrom(this, avatarInfo.GroupId);
                                }

                                // Devices with an empty SlotId have no brick and are skipped. The
                                // drive's own device has SlotId "DEV#Drive", so it is looked up
                                // like the others.
                                for (int i = 0; i < avatarInfo.Devices.Count; i++)
                                {
                                    if (!string.IsNullOrEmpty(avatarInfo.Devices[i].SlotId))
                                    {
                                        string devPath = string.Format(PARAMETER_BRICK_PATH, avatarInfo.Devices[i].SlotId);
                                        ParametersManagerBrick devParamBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(devPath);
                                        if (devParamBrick != null)
                                        {
                                            IAttribute position = devParamBrick.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition") as IAttribute;

                                            if (position != null)
                                            {
                                                position.ChangeFrom(this, avatarInfo.Devices[i].Position, true);
                                            }

                                            IAttribute type = devParamBrick.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DeviceType") as IAttribute;
                                            if (type != null)
                                            {
                                                type.ChangeFrom(this, avatarInfo.Devices[i].Type);
                                            }
                                        }
                                    }
                                }

                                // The flag is cleared only when both the brick and the model were
                                // found, so an avatar missing either is tried again on the next
                                // call.
                                avatarInfo.NeedUpdate = false;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// for SpatialAvailability calculation need to inform system device abt slot change, in order to get SpatialAvailability calculate
        /// </summary>
        private void UpdateAvailableSpace()
        {
            // Runs only when at least one avatar exists. It is skipped when systemDevice is not a
            // SystemDeviceBrick or has no "ParametersManagerServices" synchronous service.
            if (AvatarTopology != null && AvatarTopology.Avatars.Count > 0) 
            {
                SystemDevice.SystemDeviceBrick sysDevice = systemDevice as SystemDevice.SystemDeviceBrick;
                if (sysDevice != null && sysDevice.SynchronousServiceExists("ParametersManagerServices"))
                {
                    object[] serviceParme = new object[2];
                    serviceParme[0] = PMServicesType.PortsInterface;
                    serviceParme[1] = "UpdateAvailableSpace";
                    sysDevice.ExecuteSynchronousDeviceService("ParametersManagerServices", serviceParme);
                }
            }
        }

        /// <summary>
        /// Every out value starts as empty or false, and a null or empty id leaves them so.
        /// "DEV#Drive" reads the drive's ID and Type from the system topology and is marked as a
        /// system avatar. Any other id reads ID, Type, Parent, IsOptionalDevice and IsPvDevice of
        /// SlotN, where N is the integer after the last "Slot".
        /// </summary>
        private void GetSlotInformation(string clientOwnerId, out bool is_System_Avatar, out string avatar_Id, out string avatar_Type, out string parent_SlotId, out bool isOptional_Device, out bool isPv_Device)
        {
            avatar_Id = string.Empty;
            avatar_Type = string.Empty;
            is_System_Avatar = false;
            parent_SlotId = string.Empty;
            isOptional_Device = false;
            isPv_Device = false;

            if (!string.IsNullOrEmpty(clientOwnerId) && "DEV#Drive".Equals(clientOwnerId))
            {
                IAttribute drive_id = systemPMPort.GetElement("MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_ID") as IAttribute;
                IAttribute drive_type = systemPMPort.GetElement("MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|PRM#Drive_Identification|ATB#Drive_Type") as IAttribute;
                // AsString through ?. gives null, not empty, when an attribute is missing.
                avatar_Id = drive_id?.AsString();
                avatar_Type = drive_type?.AsString();
                is_System_Avatar = true;
            }
            else if (!string.IsNullOrEmpty(clientOwnerId))
            {
                int slotIndex;

                int position = clientOwnerId.LastIndexOf("Slot", StringComparison.Ordinal);
                // For example, "DEV#Drive$DEV#Slot3" gives 3, so the Slot3_* attributes are read.
                // If the text after "Slot" is not an integer, TryParse leaves slotIndex at 0 and
                // Slot0's attributes are read.
                int.TryParse(clientOwnerId.Substring(position + 4, clientOwnerId.Length - position - 4), out slotIndex);

                string slotId_ATB = string.Format("MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_ID", slotIndex);
                string slotType_ATB = string.Format("MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_Type", slotIndex);
                string parentSlotId_ATB = string.Format("MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_Parent", slotIndex);
                string isOptDev_ATB = string.Format("MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_IsOptionalDevice", slotIndex);
                string isPvDev_ATB = string.Format("MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_IsPvDevice", slotIndex);

                IAttribute slot_id = systemPMPort.GetElement(slotId_ATB) as IAttribute;
                IAttribute slot_type = systemPMPort.GetElement(slotType_ATB) as IAttribute;
                IAttribute parentSlotId = systemPMPort.GetElement(parentSlotId_ATB) as IAttribute;
                IAttribute isOptionalDevice = systemPMPort.GetElement(isOptDev_ATB) as IAttribute;
                IAttribute isPvDevice = systemPMPort.GetElement(isPvDev_ATB) as IAttribute;

                avatar_Id = slot_id?.AsString();
                avatar_Type = slot_type?.AsString();
                parent_SlotId = parentSlotId?.AsString();

                // Both flags stay false when their attributes are missing.
                if (isOptionalDevice != null)
                    isOptional_Device = isOptionalDevice.AsBoolean();

                if (isPvDevice != null)
                    isPv_Device = isPvDevice.AsBoolean();
            }
        }

        /// <summary>
        /// Looks up the VIM module's DevicePosition attribute and caches it in vimDeviceLocation;
        /// while the lookup finds nothing, it is tried again on each call.
        /// </summary>
        private bool GetIsVimPresent()
        {
            if (vimDeviceLocation == null)
            {
                if (this.kernel != null && this.kernel.ElementsProvider != null
                 && this.kernel.ElementsProvider.ContainsElement(VimModulePath))
                {
                    ParametersManagerBrick vimParamBrick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(VimModulePath);
                    IDtmCommonParametersManagerPort vimParamPort = vimParamBrick?.parameterManagerPort as IDtmCommonParametersManagerPort;
                    vimDeviceLocation = vimParamPort?.GetModel(DevicePMModelId)?.GetConfiguration("DeviceModule")?.GetAttribute("DevicePosition");
                }
            }
           
            // The VIM counts as present when the attribute exists and does not read "0", the value
            // UpdateModelFromAvatarTopologyObject writes when no avatar is VIM-linked.
            bool isVimPresent = (vimDeviceLocation == null) ? false : (vimDeviceLocation.AsString().Equals("0") ? false: true);
            bool? contextFileExists = systExtraPMPort?.GetAttribute(CONTEXT_FILE_EXISTS_ATTR_PATH)?.AsBoolean();
            // A context-file attribute that reads false forces the answer to false; a missing
            // attribute changes nothing.
            if (contextFileExists.HasValue && !contextFileExists.Value)
                isVimPresent = false;

            return isVimPresent;
        }

        /// <summary>
        /// Applies to the avatar whose SlotId matches, and only if its ID is D001, D002, L017, L018
        /// or L019. It runs after D164 has been changed, so the supply type read here is the new
        /// value. Any other supply type text leaves all six parameters as they were.
        /// </summary>
        private void SetDefaulValuesForElectricalProtectionParameters(IAttribute powerSupplyTypeAttr, IModel model, string slotId)
        {
            //this method will apply default value for Electrical Protection parameters
            if (AvatarTopology != null && AvatarTopology.Avatars != null && AvatarTopology.Avatars.Count > 0)
            {
                AvatarInfo avatar = AvatarTopology.Avatars.FirstOrDefault(x => x.SlotId == slotId);
                if (avatar != null)
                {
                    if (avatar.ID == "D001" || avatar.ID == "D002" || avatar.ID == "L017" || avatar.ID == "L018" || avatar.ID == "L019")
                    {
                        // The configurations and parameters are dereferenced directly, so a model
                        // lacking EPRIGROUND, EPRIPHLOSS, EPRIPHUNB or EPRPHASEREV throws. Only
                        // the final Value attributes are null-checked below.
                        IExtendedAttribute ePriParamsPhaseMisMtchTrip = model.GetConfiguration("EPRIGROUND").GetParameter("D203").GetAttribute("Value");
                        IExtendedAttribute ePriParamsPhaseMisMtchTripOfst = model.GetConfiguration("EPRIGROUND").GetParameter("D207").GetAttribute("Value");
                        IAttribute ePriParamsPhaseLossTripTime = model.GetConfiguration("EPRIPHLOSS").GetParameter("D215").GetAttribute("Value");
                        IAttribute ePriParamsPhaseUnbTripLvl = model.GetConfiguration("EPRIPHUNB").GetParameter("D209").GetAttribute("Value");
                        IAttribute ePriParamsPhaseUnbTripTime = model.GetConfiguration("EPRIPHUNB").GetParameter("D213").GetAttribute("Value");
                        IAttribute ePriParamsPhaseRevDetect = model.GetConfiguration("EPRPHASEREV").GetParameter("D477").GetAttribute("Value");
                        if (ePriParamsPhaseMisMtchTrip != null && ePriParamsPhaseMisMtchTripOfst != null && ePriParamsPhaseLossTripTime != null && ePriParamsPhaseUnbTripLvl != null && ePriParamsPhaseUnbTripTime != null && ePriParamsPhaseRevDetect != null)
                        {
                            if ("Three Phase".Equals(powerSupplyTypeAttr.AsString()))
                            {
                                // On a three-phase supply, D001 and D002 set all six to 1 and L017
                                // sets all to 0. L018 sets D203 and D207 to 1 and the rest to 0.
                                // L019 sets all to 1 except D477, which gets 0.
                                switch (avatar.ID)
                                {
                                    case "D001":
                                    case "D002":
                                        ePriParamsPhaseMisMtchTrip.ChangeFrom(this, 1);
                                        ePriParamsPhaseMisMtchTripOfst.ChangeFrom(this, 1);
                                        ePriParamsPhaseLossTripTime.ChangeFrom(this, 1);
                                        ePriParamsPhaseUnbTripLvl.ChangeFrom(this, 1);
                                        ePriParamsPhaseUnbTripTime.ChangeFrom(this, 1);
                                        ePriParamsPhaseRevDetect.ChangeFrom(this, 1);
                                        break;
                                    case "L017":
                                        ePriParamsPhaseMisMtchTrip.ChangeFrom(this, 0);
                                        ePriParamsPhaseMisMtchTripOfst.ChangeFrom(this, 0);
                                        ePriParamsPhaseLossTripTime.ChangeFrom(this, 0);
                                        ePriParamsPhaseUnbTripLvl.ChangeFrom(this, 0);
                                        ePriParamsPhaseUnbTripTime.ChangeFrom(this, 0);
                                        ePriParamsPhaseRevDetect.ChangeFrom(this, 0);
                                        break;
                                    case "L018":
                                        ePriParamsPhaseMisMtchTrip.ChangeFrom(this, 1);
                                        ePriParamsPhaseMisMtchTripOfst.ChangeFrom(this, 1);
                                        ePriParamsPhaseLossTripTime.ChangeFrom(this, 0);
                                        ePriParamsPhaseUnbTripLvl.ChangeFrom(this, 0);
                                        ePriParamsPhaseUnbTripTime.ChangeFrom(this, 0);
                                        ePriParamsPhaseRevDetect.ChangeFrom(this, 0);
                                        break;
                                    case "L019":
                                        ePriParamsPhaseMisMtchTrip.ChangeFrom(this, 1);
                                        ePriParamsPhaseMisMtchTripOfst.ChangeFrom(this, 1);
                                        ePriParamsPhaseLossTripTime.ChangeFrom(this, 1);
                                        ePriParamsPhaseUnbTripLvl.ChangeFrom(this, 1);
                                        ePriParamsPhaseUnbTripTime.ChangeFrom(this, 1);
                                        ePriParamsPhaseRevDetect.ChangeFrom(this, 0);
                                        break;
                                }
                            }
                            else if ("Single Phase".Equals(powerSupplyTypeAttr.AsString()))
                            {
                                // On a single-phase supply every listed ID gets the same values as
                                // L018 on three phase: D203 and D207 set to 1 and the other four
                                // to 0.
                                ePriParamsPhaseMisMtchTrip.ChangeFrom(this, 1);
                                ePriParamsPhaseMisMtchTripOfst.ChangeFrom(this, 1);
                                ePriParamsPhaseLossTripTime.ChangeFrom(this, 0);
                                ePriParamsPhaseUnbTripLvl.ChangeFrom(this, 0);
                                ePriParamsPhaseUnbTripTime.ChangeFrom(this, 0);
                                ePriParamsPhaseRevDetect.ChangeFrom(this, 0);
                            }
                        }
                    }
                }
            }
        }
        #endregion

    }
}
