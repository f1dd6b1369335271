/*
 * Rebuilds the drive's slot topology from a list of context-file avatars and pushes avatar data
 * into per-slot device parameter models. UpdateFromContextFile first clears the cached
 * AvatarTopology and the slot parameters it last used. It then numbers slots in order: the "S001"
 * master at slot 0, and each other avatar followed by its own devices. Slots left over after the
 * last one used are blanked. UpdateTopologyParameters should run afterwards, because it finds each
 * avatar's parameter brick through the SlotId recorded during that rebuild. All methods share the
 * lazily fetched AvatarTopology and the system device brick's ParametersManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using AladdinSystemServices.Common;
using RENLAVO.SysDev.Architecture;
using DtmCommonShared;
using DtmCommonShared.Common;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;

namespace AladdinDriveFunctionServices
{
	/// <summary>
	/// Class TopologyHelper.
	/// </summary>
	public class TopologyHelper
	{
		/// <summary>
		/// The slot identifier path
		/// </summary>
		private const string SLOT_ID_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_ID";

		/// <summary>
		/// The slot type path
		/// </summary>
		private const string SLOT_TYPE_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_Type";

		/// <summary>
		/// The slot parent path
		/// </summary>
		private const string SLOT_PARENT_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_Parent";

		/// <summary>
		/// The slot optionaldevice path
		/// </summary>
		private const string SLOT_OPTIONALDEVICE_PATH = "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification|ATB#Slot{0}_IsOptionalDevice";

		/// <summary>
		/// The parameter brick path
		/// </summary>
		private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

        /// <summary>
        /// Attribute path inside an avatar's DeviceParameters model; its value must read "Yes"
        /// before the avatar is linked into the VIM topology.
        /// </summary>
        private const string ENERGYMONPAH = "CFG#ENERGYMANAGEMENT|PRM#D162|ATB#Value";
        private const string SAFEGROUPPATH = "CFG#CONFIGURATION|PRM#D527|ATB#Value";
        /// <summary>
        /// The avatar topology
        /// </summary>
        private AvatarTopology avatarTopology;

		/// <summary>
		/// The system device brick
		/// </summary>
		private readonly IDeviceBrick systemDeviceBrick;

        /// <summary>
        /// The ContextFileHelper
        /// </summary>
        private ContextFileHelper contextFileHelper;
        /// <summary>
        /// Gets the avatar topology.
        /// </summary>
        private AvatarTopology AvatarTopology
		{
			// Returns null while the kernel is missing or has no "AvatarTopology" element; once
			// fetched, the instance is cached and no further lookup is made.
			get
			{
				if (avatarTopology == null && systemDeviceBrick.Kernel != null &&
                    systemDeviceBrick.Kernel.ElementsProvider.ContainsElement("AvatarTopology"))
				{
					avatarTopology = systemDeviceBrick.Kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
				}

				return avatarTopology;
			}
		}
        /// <summary>
        /// Initializes a new instance of the <see cref="TopologyHelper"/> class.
        /// </summary>
        /// <param name="systemDevice">The system device.</param>
        public TopologyHelper(IDeviceBrick systemDevice)
        {
            // Kernel is read straight away when the helper is built, so systemDevice must not be
            // null.
            systemDeviceBrick = systemDevice;
            contextFileHelper = new ContextFileHelper(systemDevice.Kernel);
        }

        /// <summary>
        /// Updates from context file.
        /// </summary>
        /// <param name="avatarsFromContextFile">The avatars from context file.</param>
        /// <returns>True if the context file update is successful else false.</returns>
        public bool UpdateFromContextFile(List<AvatarInfoEx> avatarsFromContextFile)
		{
			// Drive slot index
			int slotIndex = 0;

			// Runs before any new slot is written, because clearing blanks the slots recorded in
			// the previous topology and needs those lists intact.
			ClearAvatarTopology();

			foreach (var avatarInfo in avatarsFromContextFile)
            {
                // The "S001" avatar does not advance slotIndex; only its MASTER device is placed,
                // at slot 0 with no parent.
                if ("S001".Equals(avatarInfo.ID))
                {
                    // Drive Master
                    var avatarDevice = avatarInfo.Devices.FirstOrDefault(dev => dev.Type == DeviceType.MASTER);
                    if (avatarDevice != null)
                    {
                        GetDevice(string.Empty, 0, avatarDevice);
                    }
                }
                else
                {
                    // Each non-master avatar takes the next slot itself, and its devices take the
                    // slots after it. For example, avatars S001, A with two devices and B with one
                    // give A slot 1, its devices 2 and 3, B slot 4 and its device 5.
                    slotIndex++;
                    string slotIdPath = string.Format(SLOT_ID_PATH, slotIndex);
                    string slotTypePath = string.Format(SLOT_TYPE_PATH, slotIndex);
                    string slotParentPath = string.Format(SLOT_PARENT_PATH, slotIndex);

                    // Any of these lookups can return null; the slot attributes are then left
                    // untouched, but the avatar is still added to the topology below.
                    IAttribute slotId = systemDeviceBrick.ParametersManager.GetElement(slotIdPath) as IAttribute;
                    IAttribute slotType = systemDeviceBrick.ParametersManager.GetElement(slotTypePath) as IAttribute;
                    IAttribute slotParent = systemDeviceBrick.ParametersManager.GetElement(slotParentPath) as IAttribute;

                    string slotDevice = string.Format("DEV#Drive$DEV#Slot{0}", slotIndex);
                    // Records the avatar against its slot device name, which
                    // UpdateTopologyParameters later uses to find the avatar's parameter brick.
                    AvatarInfo avatarInfo1 = new AvatarInfo() { ID = avatarInfo.ID, NeedUpdate = true, Position = avatarInfo.Position, SlotId = slotDevice };
                    AvatarTopology.Avatars.Add(avatarInfo1);
                    if (slotId != null && slotType != null && slotParent != null)
                    {
                        // An avatar slot is marked with type "Avatar" and an empty parent, while
                        // its devices get type "Device" and this avatar's slot as parent.
                        slotId.ChangeFrom(this, avatarInfo.ID, true);
                        slotType.ChangeFrom(this, "Avatar", true);
                        slotParent.ChangeFrom(this, string.Empty, true);
                    }

                    // Avatar
                    foreach (var device in avatarInfo.Devices)
                    {
                        // Every device takes a slot number, including a VIM device that is not
                        // added to the avatar's device list, so slot numbering stays consecutive.
                        slotIndex++;
                        var newDeviceInfo = GetDevice(slotDevice, slotIndex, device);

                        //If VIM then no need to add hardcoded slot 0
                        if (newDeviceInfo != null && device.Type == DeviceType.VIM)
                        {
                            // A VIM device becomes the safety-group SIM for this avatar instead of
                            // one of its devices; UpdateSafeTopology groups it with the previous
                            // avatar when both share a SIM position.
                            avatarInfo1.ParentSlotId = string.Empty;
                            UpdateSafeTopology(newDeviceInfo, avatarInfo1);
                        }
                        else if (newDeviceInfo != null)
                        {
                            avatarInfo1.Devices.Add(newDeviceInfo);

                            // Power and IO devices are also kept in the topology-wide lists, and
                            // their position counters, reset to 1 when the topology is cleared,
                            // advance by one per device.
                            if (newDeviceInfo.Type == DeviceType.POWER)
                            {
                                avatarTopology.Devices.Add(newDeviceInfo);
                                avatarTopology.LastPowerDevicePostion++;
                            }
                            else if (newDeviceInfo.Type == DeviceType.IO)
                            {
                                avatarTopology.IoDevices.Add(newDeviceInfo);
                                avatarTopology.LastIODevicePostion++;
                            }
                        }
                    }
                }
            }

            // slotIndex now holds the last slot used (0 if only the master was present), so every
            // higher slot is blanked.
            ReleaseSlots(slotIndex);

            // Always reports success; lookups that fail only cause the related slot writes to be
            // skipped.
            return true;
        }

        /// <summary>
        /// Updates the topology parameters.
        /// </summary>
        /// <param name="avatarsContext">The avatars context.</param>
        public void UpdateTopologyParameters(List<AvatarInfoEx> avatarsContext)
        {
            // Nothing is done when the topology is not available yet or the list is null.
            if (avatarsContext != null && AvatarTopology != null)
            {
                foreach (var avatarContext in avatarsContext)
                {
                    // An avatar is matched on both Position and ID; context entries with no match
                    // in the rebuilt topology are skipped.
                    var oldAvatarInfo = AvatarTopology.Avatars.Find(a => a.Position == avatarContext.Position && avatarContext.ID == a.ID);

                    if (oldAvatarInfo != null)
                    {
                        // The SlotId stored during UpdateFromContextFile, for example
                        // "DEV#Drive$DEV#Slot4", selects that avatar's parameter brick.
                        string brickPath = string.Format(PARAMETER_BRICK_PATH, oldAvatarInfo.SlotId);
                        ParametersManagerBrick deviceParameterBrick = systemDeviceBrick.Kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath);

                        IModel avatarModel = deviceParameterBrick?.GetModel("DeviceParameters");

                        if (avatarModel != null)
                        {
                            // Only the master avatar's model receives the island parameters file,
                            // written with the fixed version "V1".
                            if ("S001".Equals(oldAvatarInfo.ID))
                            {
                                // Fill Island Parameters Model
                                avatarModel.SetFileContent("IslandParameters",
                                    "V1",
                                    avatarContext.IslandParametersXml);
                            }

                            // Update Position
                            (avatarModel?.GetChild("CFG#AvatarModules|ATB#AvatarPosition") as IAttribute)?.ChangeFrom(this, oldAvatarInfo.Position, true);

                            // Fill Avatar Parameters Model
                            string version = contextFileHelper.GetFileVersion("AvatarParameters", avatarContext.ID);
                            // The version for each avatar file is looked up per avatar ID through
                            // the context file helper rather than fixed.
                            avatarModel.SetFileContent("AvatarParameters", version, avatarContext.ParametersXml);

                            version = contextFileHelper.GetFileVersion("AvatarSettings", avatarContext.ID);
                            avatarModel.SetFileContent("AvatarSettings", version, avatarContext.SettingFileData, "AvatarSettings");

                            // Update Device Information
                            UpdateDeviceInfo(avatarContext, oldAvatarInfo);

                            // Topology Updates
                            bool isAppAvatar = avatarContext.ID.IsApplicationAvatar();
                            bool isStdAvatar = avatarContext.ID.IsStandardLoadAvatar();
                            // Port labels are copied only for avatars whose ID passes the
                            // application or standard-load avatar check.
                            if (isAppAvatar || isStdAvatar) { UpdatePortInformation(avatarContext, avatarModel); }

                            // Update the VIM topology
                            IAttribute energyMon = avatarModel.GetChild(ENERGYMONPAH) as IAttribute;
                            avatarModel.GetChild(SAFEGROUPPATH);
                            // The avatar joins the VIM-linked list only when its energy-monitoring
                            // attribute exists and reads exactly "Yes".
                            if (energyMon != null && energyMon.AsString() == "Yes")
                            {
                                UpdateVIMTopology(avatarModel, oldAvatarInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the port information.
        /// </summary>
        /// <param name="avatarContext">The avatar context.</param>
        /// <param name="avatarModel">The avatar model.</param>
        private void UpdatePortInformation(AvatarInfoEx avatarContext, IModel avatarModel)
        {
            // Copies device port labels into at most five digital-input and five analog-input
            // assignment attributes of the avatar model, in the order the ports appear.
            if (avatarContext != null && avatarModel != null)
            {
                IAttribute aiAssignment1 = avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1067|ATB#Value") as IAttribute;
                IAttribute aiAssignment2 = avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1068|ATB#Value") as IAttribute;
                IAttribute aiAssignment3 = avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1069|ATB#Value") as IAttribute;
                IAttribute aiAssignment4 = avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1070|ATB#Value") as IAttribute;
                IAttribute aiAssignment5 = avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1071|ATB#Value") as IAttribute;

                // Each list keeps five entries even when a lookup returned null, so a missing
                // attribute still uses up its position.
                List<IAttribute> aiAssginments = new List<IAttribute>() { aiAssignment1, aiAssignment2, aiAssignment3, aiAssignment4, aiAssignment5 };

                aiAssignment1 = avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1078|ATB#Value") as IAttribute;
                aiAssignment2 = avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1079|ATB#Value") as IAttribute;
                aiAssignment3 = avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1080|ATB#Value") as IAttribute;
                aiAssignment4 = avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1081|ATB#Value") as IAttribute;
                aiAssignment5 = avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1082|ATB#Value") as IAttribute;

                List<IAttribute> diAssginments = new List<IAttribute>() { aiAssignment1, aiAssignment2, aiAssignment3, aiAssignment4, aiAssignment5 };

                int aiIndex = 0, diIndex = 0;

                // Ports whose AvatarPortName is in this list never take an assignment position.
                List<string> unAssignablePorts = new List<string>() { "BypassCommand", "LocalForwardCommand", "LocalReverseCommand", "MotorOverheatInput", "ManualModeOverride" };
                foreach (var avatarDevice in avatarContext.Devices)
                {
                    foreach (var devicePort in avatarDevice.DevicePort)
                    {
                        if (!unAssignablePorts.Contains(devicePort.AvatarPortName))
                        {
                            // Ports are sorted by the prefix of DevicePortName; other ports are
                            // ignored, and once five of a kind are assigned, further ones are
                            // dropped. For example, three digital ports fill D1078 to D1080 and
                            // leave D1081 and D1082 unchanged.
                            if (devicePort.DevicePortName.StartsWith("DigitalInput") && diIndex < diAssginments.Count)
                            {
                                // The index advances even when the attribute is null, so the next
                                // label goes to the following position instead of filling the gap.
                                diAssginments[diIndex++]?.ChangeFrom(this, devicePort.AvatarPortLabel, true);
                            }
                            else if (devicePort.DevicePortName.StartsWith("AnalogInput") && aiIndex < aiAssginments.Count)
                            {
                                aiAssginments[aiIndex++]?.ChangeFrom(this, devicePort.AvatarPortLabel, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the device details.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="slotId">The slot identifier.</param>
        /// <param name="deviceContext">The device context.</param>
        public void UpdateDeviceDetails(DeviceType deviceType, string slotId, AvatarDevice deviceContext)
        {
            // Get Device Module Parameter Brick
            string brickPath = string.Format(PARAMETER_BRICK_PATH, slotId);
            // If the brick for slotId or its "DeviceParameters" model is missing, the method does
            // nothing.
            ParametersManagerBrick deviceParameterBrick = systemDeviceBrick.Kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath);
            IModel deviceModel = deviceParameterBrick?.GetModel("DeviceParameters");

            if (deviceModel != null)
            {
                string productCodePath = "CFG#INFORMATION|PRM#D498|ATB#Value";
                string positionPath = "CFG#DeviceModule|ATB#DevicePosition";
                string referencePath = "CFG#INFORMATION|PRM#D11|ATB#Value";

                // The drive itself keeps its position under a different configuration path than
                // the slot devices do.
                if ("DEV#Drive".Equals(slotId))
                {
                    positionPath = "CFG#AvatarModules.DeviceModule1|ATB#DevicePosition";
                }

                IAttribute pcAttr = deviceModel.GetChild(productCodePath) as IAttribute;
                IAttribute positionAttr = deviceModel.GetChild(positionPath) as IAttribute;
                IAttribute referenceAttr = deviceModel.GetChild(referencePath) as IAttribute;

                // All three values are written together only when all three attributes exist;
                // otherwise none of them is changed.
                if (pcAttr != null && referenceAttr != null && positionAttr != null)
                {
                    pcAttr.ChangeFrom(this, deviceContext.Tag, true);
                    // The reference is written through ChangeFromString, while the tag and
                    // position go through ChangeFrom.
                    referenceAttr.ChangeFromString(this, deviceContext.Reference, true);
                    positionAttr.ChangeFrom(this, deviceContext.Position, true);
                }
            }
        }

        /// <summary>
        /// Clears the slot.
        /// </summary>
        /// <param name="slotIdPath">The slot identifier path.</param>
        public void ClearSlot(string slotIdPath)
        {
            // Public entry that blanks one slot given any identifier ending in "Slot" plus a
            // number, for example "DEV#Drive$DEV#Slot7" for slot 7.
            int slotId;
            IParameter slotParameter = GetSlotIdParameter(slotIdPath, out slotId);
            if (slotParameter != null)
            {
                UpdateSlotParameter(slotId, slotParameter);
            }
        }

        /// <summary>
        /// Updates the VIM topology.
        /// </summary>
        /// <param name="deviceModel">The device model.</param>
        /// <param name="avatarInfo">The avatar information.</param>
        private void UpdateVIMTopology(IModel deviceModel, AvatarInfo avatarInfo)
        {
            // Adds the avatar to the topology's VIM-linked list and recomputes which list entry is
            // VIM-enabled.
            if ((deviceModel != null) && (avatarInfo != null))
            {
                AvatarTopology.VimLinkedAvatars.Add(avatarInfo);
                // After sorting, the first entry is VIM-enabled and every other entry is not,
                // using whatever order AvatarInfo sorts by.
                AvatarTopology.VimLinkedAvatars.Sort();

                for (int i = 0; i < AvatarTopology.VimLinkedAvatars.Count; i++)
                {
                    // Both attributes come from the model passed in, so only this avatar's model
                    // is written. The other avatars change only in their in-memory VimEnabled
                    // flag.
                    IAttribute vimEnabledAttribute = deviceModel.GetChild("CFG#AvatarModules|ATB#vimEnabled") as IAttribute;
                    IAttribute vimLinkedAttribute = deviceModel.GetChild("CFG#AvatarModules|ATB#vimLinked") as IAttribute;
                    if (i == 0)
                    {
                        AvatarTopology.VimLinkedAvatars[i].VimEnabled = true;
                        // The model's vimEnabled attribute is written only in the iteration that
                        // reaches the same avatar instance that was passed in.
                        if (vimEnabledAttribute != null && ReferenceEquals(AvatarTopology.VimLinkedAvatars[i], avatarInfo))
                        {
                            vimEnabledAttribute.ChangeFrom(this, true, true);
                        }
                    }
                    else
                    {
                        AvatarTopology.VimLinkedAvatars[i].VimEnabled = false;
                        if (vimEnabledAttribute != null && ReferenceEquals(AvatarTopology.VimLinkedAvatars[i], avatarInfo))
                        {
                            vimEnabledAttribute.ChangeFrom(this, false, true);
                        }
                    }
                    // vimLinked is set to true whenever the attribute exists, whatever the
                    // avatar's position in the list.
                    if (vimLinkedAttribute == null) continue;
                    vimLinkedAttribute.ChangeFrom(this, true, true);
                }
            }
        }

        /// <summary>
        /// Updates the device information.
        /// </summary>
        /// <param name="avatarContext">The avatar context.</param>
        /// <param name="avatarInfo">The avatar information.</param>
        private void UpdateDeviceInfo(AvatarInfoEx avatarContext, AvatarInfo avatarInfo)
        {
            // Routes each context device to the parameter brick of the slot it occupies and writes
            // its tag, reference and position there.
            if (avatarContext != null && avatarInfo != null)
            {
                foreach (var deviceContext in avatarContext.Devices)
                {
                    // Devices are matched to the rebuilt topology by Position only; a MASTER or
                    // VIM device does not need a match.
                    var currentModuleDevice = avatarInfo.Devices.Find(d => d.Position == deviceContext.Position);
                    if (deviceContext.Type == DeviceType.MASTER)
                    {
                        // The master device always goes to slot 0, where UpdateFromContextFile
                        // placed it.
                        UpdateDeviceDetails(deviceContext.Type, "DEV#Drive$DEV#Slot0", deviceContext);
                    }
                    else if (deviceContext.Type == DeviceType.VIM)
                    {
                        // A VIM device uses the SIMID that AddSafetyGroup or UpdateSafeGroup gave
                        // this avatar, which is the SIM's slot device name.
                        string simIdentification = avatarInfo.SIMID;
                        UpdateDeviceDetails(deviceContext.Type, simIdentification, deviceContext);
                    }
                    else if (currentModuleDevice != null)
                    {
                        // The stored topology type and slot are used here, and a device with no
                        // position match is skipped.
                        UpdateDeviceDetails(currentModuleDevice.Type, currentModuleDevice.SlotId, deviceContext);
                    }
                }
            }
        }

        /// <summary>
        /// Releases the slots.
        /// </summary>
        /// <param name="slotIndex">Index of the slot.</param>
        private void ReleaseSlots(int slotIndex)
        {
            // Blanking starts one slot after the last used slot. For example, if slot 5 was last
            // used, slots 6 to 49 are cleared.
            slotIndex++;
            for (int i = slotIndex; i < 50; i++)
            {
                string slotIdPath = string.Format(SLOT_ID_PATH, i);
                string slotTypePath = string.Format(SLOT_TYPE_PATH, i);
                string slotParentPath = string.Format(SLOT_PARENT_PATH, i);
                string productCodePath = string.Format(SLOT_OPTIONALDEVICE_PATH, i);

                IAttribute slotId = systemDeviceBrick.ParametersManager.GetElement(slotIdPath) as IAttribute;
                IAttribute slotType = systemDeviceBrick.ParametersManager.GetElement(slotTypePath) as IAttribute;
                IAttribute slotParent = systemDeviceBrick.ParametersManager.GetElement(slotParentPath) as IAttribute;
                IAttribute productCode = systemDeviceBrick.ParametersManager.GetElement(productCodePath) as IAttribute;

                // A slot is cleared only when all four attributes exist, setting ID, type and
                // parent to empty and the optional-device flag to false.
                if (slotId != null && slotType != null && slotParent != null && productCode != null)
                {
                    slotId.ChangeFrom(this, string.Empty, true);
                    slotType.ChangeFrom(this, string.Empty, true);
                    slotParent.ChangeFrom(this, string.Empty, true);
                    productCode.ChangeFrom(this, false, true);
                }
            }
            
        }

        /// <summary>
        /// Clears the avatar topology.
        /// </summary>
        private void ClearAvatarTopology()
        {
            // Must run before the lists below are cut back, since it reads each avatar's, device's
            // and safety group's slot ID from them.
            ClearSlots();

            // Avatars with ID "S001" and devices on "DEV#Drive" survive the reset; everything else
            // is rebuilt from the context file.
            AvatarTopology.Avatars.RemoveAll(av => av.ID != "S001");
            AvatarTopology.Devices.RemoveAll(dev => dev.SlotId != "DEV#Drive");
            AvatarTopology.SafetyTopology.SafeGroupList.Clear();
            AvatarTopology.IoDevices.Clear();
            // Position counters restart at 1 and are incremented once per power or IO device added
            // in UpdateFromContextFile.
            AvatarTopology.LastIODevicePostion = 1;
            AvatarTopology.LastPowerDevicePostion = 1;
            AvatarTopology.VimLinkedAvatars.Clear();

            // The topology is applied with false only when the brick is a concrete
            // SystemDeviceBrick; for other brick types this step is skipped.
            UpdateVIM();

            (systemDeviceBrick as SystemDeviceBrick)?.ApplyTopology(false);
        }

        /// <summary>
        /// Updates the vim.
        /// </summary>
        private void UpdateVIM()
        {
            // Looks up the parameter brick of slot 0 and sets its device position to 0; nothing
            // happens when the brick or attribute is absent.
            string brickPath = string.Format(PARAMETER_BRICK_PATH, "DEV#Drive$DEV#Slot0");
            ParametersManagerBrick deviceParameterBrick = systemDeviceBrick.Kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath);
            
            (deviceParameterBrick?.GetElement("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition") as IAttribute)?.
                ChangeFrom(this, 0, true);
        }

        /// <summary>
        /// Updates the safe topology.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        /// <param name="newAvatarInfo">The new avatar information.</param>
        private void UpdateSafeTopology(AvatarDevice deviceInfo, AvatarInfo newAvatarInfo)
        {
            // Both the topology and this avatar are flagged for update whenever a VIM device is
            // placed.
            AvatarTopology.NeedUpdate = true;
            newAvatarInfo.NeedUpdate = true;

            SafetyGroup currentSafeGroup = AvatarTopology.SafetyTopology.SafeGroupList.LastOrDefault();
            // Only the most recently added group is checked. Consecutive avatars whose VIM devices
            // share a position join one group, but a match with an older group opens a new group
            // anyway.
            if ((currentSafeGroup != null) && (currentSafeGroup.SimPosition == deviceInfo.Position))
            {
                currentSafeGroup.SafetyModules.Add(newAvatarInfo);
                UpdateSafeGroup(currentSafeGroup);
            }
            else
            {
                AddSafetyGroup(deviceInfo, newAvatarInfo);
            }
        }

        /// <summary>
        /// Adds the safety group.
        /// </summary>
        /// <param name="deviceInfo">The device information.</param>
        /// <param name="newAvatarInfo">The new avatar information.</param>
        private void AddSafetyGroup(AvatarDevice deviceInfo, AvatarInfo newAvatarInfo)
        {
            // Group IDs count up from 1 in creation order, because the group list is cleared at
            // the start of each rebuild; the third group created gets ID 3.
            int safeGrpCount = AvatarTopology.SafetyTopology.SafeGroupList.Count + 1;
            SafetyGroup safeGrp = new SafetyGroup { GroupID = safeGrpCount };
            safeGrp.SafetyModules.Add(newAvatarInfo);

            // A single-member group makes its avatar both SIM-enabled and SIM-linked, matching
            // what UpdateSafeGroup assigns to a group of one.
            newAvatarInfo.SimEnabled = true;
            newAvatarInfo.SimLinked = true;
            newAvatarInfo.SimLocation = deviceInfo.Position;
            newAvatarInfo.SIMID = deviceInfo.SlotId;
            newAvatarInfo.GroupId = safeGrp.GroupID;

            safeGrp.SimPosition = deviceInfo.Position;
            safeGrp.LinkedAvatarInfo = newAvatarInfo;
            safeGrp.SimPMId = deviceInfo.SlotId;

            AvatarTopology.SafetyTopology.SafeGroupList.Add(safeGrp);
        }

        /// <summary>
        /// Updates the safe group.
        /// </summary>
        /// <param name="safeGroup">The safe group.</param>
        private void UpdateSafeGroup(SafetyGroup safeGroup)
        {
            // Assigns roles by list position. For three modules, the first gets enabled true and
            // linked false, the middle gets both false, and the last gets enabled false and linked
            // true. A lone module gets both true.
            for (int index = 0; index < safeGroup.SafetyModules.Count; index++)
            {
                if (index == 0)
                {
                    safeGroup.SafetyModules[index].SimEnabled = true;

                    if (safeGroup.SafetyModules.Count > 1)
                    {
                        safeGroup.SafetyModules[index].SimLinked = false;
                    }
                    else
                    {
                        safeGroup.SafetyModules[index].SimLinked = true;
                    }
                }
                else if (index == (safeGroup.SafetyModules.Count - 1))
                {
                    safeGroup.SafetyModules[index].SimLinked = true;
                    safeGroup.SafetyModules[index].SimEnabled = false;
                }
                else
                {
                    safeGroup.SafetyModules[index].SimEnabled = false;
                    safeGroup.SafetyModules[index].SimLinked = false;
                }

                // Every member takes the group's SIM slot and group ID, so each avatar in a group
                // points at the same SIM.
                safeGroup.SafetyModules[index].SIMID = safeGroup.SimPMId;
                safeGroup.SafetyModules[index].GroupId = safeGroup.GroupID;
            }
        }

        /// <summary>
        /// Gets the device.
        /// </summary>
        /// <param name="parentSlotId">The parent slot identifier.</param>
        /// <param name="slotIndex">Index of the slot.</param>
        /// <param name="deviceInfo">The device information.</param>
        /// <returns>AvatarDevice.</returns>
        private AvatarDevice GetDevice(string parentSlotId, int slotIndex, AvatarDevice deviceInfo)
        {
            // A null device gives a null result, which callers skip; any other device gets a copy
            // bound to the slot below.
            if (deviceInfo == null)
            {
                return null;
            }

            string slotIdPath = string.Format(SLOT_ID_PATH, slotIndex);
            string slotTypePath = string.Format(SLOT_TYPE_PATH, slotIndex);
            string slotParentPath = string.Format(SLOT_PARENT_PATH, slotIndex);
            // The optional-device attribute is held as slotProductCodePath, but it stores the
            // device's IsOptionalDevice flag.
            string slotProductCodePath = string.Format(SLOT_OPTIONALDEVICE_PATH, slotIndex);

            IAttribute slotIdAttribute = systemDeviceBrick?.ParametersManager?.GetElement(slotIdPath) as IAttribute;
            IAttribute slotTypeAttribute = systemDeviceBrick?.ParametersManager?.GetElement(slotTypePath) as IAttribute;
            IAttribute slotParentAttribute = systemDeviceBrick?.ParametersManager?.GetElement(slotParentPath) as IAttribute;
            IAttribute slotPCAttribute = systemDeviceBrick?.ParametersManager?.GetElement(slotProductCodePath) as IAttribute;
            string slotDevice = string.Format("DEV#Drive$DEV#Slot{0}", slotIndex);
            // The copy keeps the source's identity, type and ports but takes the new slot name and
            // parent. DevicePort is assigned by reference, so both objects share the same port
            // list.
            var newDeviceInfo = new AvatarDevice
            {
                Id = deviceInfo.Id,
                Position = deviceInfo.Position,
                ParentSlotId = parentSlotId,
                SlotId = slotDevice,
                Type = deviceInfo.Type,
                Reference = deviceInfo.Reference,
                IsOptionalDevice = deviceInfo.IsOptionalDevice,
                IsPvDevice = deviceInfo.IsPvDevice,
                DevicePort = deviceInfo.DevicePort
            };

            // The four slot attributes are written only when all of them exist; the returned
            // device is built either way.
            if (slotIdAttribute != null && slotTypeAttribute != null && slotParentAttribute != null && slotPCAttribute != null)
            {
                slotIdAttribute.ChangeFrom(this, deviceInfo.Id, true);
                slotTypeAttribute.ChangeFrom(this, "Device", true);
                slotPCAttribute.ChangeFrom(this, deviceInfo.IsOptionalDevice, true);
                // With an empty parent, as for the master at slot 0, the slot's parent attribute
                // keeps its previous value.
                if (!string.IsNullOrEmpty(parentSlotId))
                {
                    slotParentAttribute.ChangeFrom(this, parentSlotId, true);
                }
            }

            return newDeviceInfo;
        }

        /// <summary>
        /// Gets the slot identifier.
        /// </summary>
        /// <param name="clientOwnerId">The client owner's identifier.</param>
        /// <param name="slotId">The slot identifier.</param>
        /// <returns>IParameter.</returns>
        private IParameter GetSlotIdParameter(string clientOwnerId, out int slotId)
        {
            // Get Slot Index
            int index = clientOwnerId.LastIndexOf("Slot", StringComparison.Ordinal);
            // Takes the text after the last "Slot" as the index, for example
            // "DEV#Drive$DEV#Slot12" gives 12. If that text is not a number, TryParse sets slotId
            // to 0.
            int.TryParse(clientOwnerId.Substring((index + 4), (clientOwnerId.Length - index - 4)), out slotId);

            string slotIdPath = string.Format("MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification", slotId);

            // Returns the slot's identification parameter; the caller then reads its four
            // attributes by name.
            return systemDeviceBrick.ParametersManager.GetElement(slotIdPath) as IParameter;
        }

        /// <summary>
        /// Updates the slot parameter.
        /// </summary>
        /// <param name="slotId">The slot identifier.</param>
        /// <param name="slotParameter">The slot parameter.</param>
        private void UpdateSlotParameter(int slotId, IParameter slotParameter)
        {
            // Attribute names repeat the slot index, so slotId must be the index parsed from the
            // same identifier as slotParameter.
            var slotIdAttribute = slotParameter.GetAttribute(string.Format("Slot{0}_ID", slotId));
            var slotTypeAttribute = slotParameter.GetAttribute(string.Format("Slot{0}_Type", slotId));
            var slotParentAttribute = slotParameter.GetAttribute(string.Format("Slot{0}_Parent", slotId));
            var productCodeAttribute = slotParameter.GetAttribute(string.Format("Slot{0}_IsOptionalDevice", slotId));
            // Blanking happens only when all four attributes exist: ID, type and parent become
            // empty and the optional-device flag becomes false.
            if (slotIdAttribute != null && slotTypeAttribute != null && slotParentAttribute != null && productCodeAttribute != null)
            {
                slotIdAttribute.ChangeFrom(this, string.Empty, true);
                slotTypeAttribute.ChangeFrom(this, string.Empty, true);
                slotParentAttribute.ChangeFrom(this, string.Empty, true);
                productCodeAttribute.ChangeFrom(this, false, true);
            }
        }

        /// <summary>
        /// Clears the slots.
        /// </summary>
        private void ClearSlots()
        {
            // Blanks the slots that the current topology uses, skipping the "S001" entry so the
            // master's slot 0 is left as it is.
            foreach (AvatarInfo currentAvatar in AvatarTopology.Avatars)
            {
                if (currentAvatar.ID == "S001") continue;
                int slotIndex;
                IParameter slot = GetSlotId(currentAvatar.SlotId, out slotIndex);
                if (slot != null)
                {
                    UpdateSlotParameter(slotIndex, slot);
                }

                foreach (AvatarDevice currentDevice in currentAvatar.Devices)
                {
                    slot = GetSlotId(currentDevice.SlotId, out slotIndex);
                    if (slot != null)
                    {
                        UpdateSlotParameter(slotIndex, slot);
                    }
                }
            }

            // Each safety group's SIM slot is blanked too, because VIM devices are not kept in any
            // avatar's device list.
            foreach (SafetyGroup currentSafeGroup in AvatarTopology.SafetyTopology.SafeGroupList)
            {
                int slotIndex;
                IParameter slot = GetSlotId(currentSafeGroup.SimPMId, out slotIndex);
                if (slot != null)
                {
                    UpdateSlotParameter(slotIndex, slot);
                }
            }
        }

        /// <summary>
        /// Gets the slot identifier.
        /// </summary>
        /// <param name="clientOwnerId">The client owner's identifier.</param>
        /// <param name="slotId">The slot identifier.</param>
        /// <returns>IParameter.</returns>
        private IParameter GetSlotId(string clientOwnerId, out int slotId)
        {
            // Get Slot Index
            int index = clientOwnerId.LastIndexOf("Slot", StringComparison.Ordinal);
            // Parses the number after the last "Slot", for example "DEV#Drive$DEV#Slot5" gives 5.
            // A non-numeric suffix leaves slotId at 0.
            int.TryParse(clientOwnerId.Substring((index + 4), (clientOwnerId.Length - index - 4)), out slotId);

            string slotIdPath = string.Format("MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot{0}_Temp|PRM#Slot{0}_Identification", slotId);

            return systemDeviceBrick.ParametersManager.GetElement(slotIdPath) as IParameter;
        }
    }
}
