/*
 * Copies avatar and device settings from avatar context objects into parameter-model attributes.
 * UpdateDeviceInfo picks a slot id for each context device and hands it to UpdateDeviceDetails,
 * which finds that slot's parameter brick and writes the device's tag, reference and position.
 * UpdatePortInformation fills five AI and five DI label attributes in port order and, through
 * UpdatePVDeviceFlag, marks the owning devices as PV in the system device brick. UpdateVIMTopology
 * keeps a position-sorted list of VIM-linked avatars in which only the first is VIM-enabled, and
 * GetFileVersion picks a version folder name.
 */
using ArchitectureLayer.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Model;
using System.Collections.Generic;
using System.Linq;
using System;
using RENLAVO.SysDev.Architecture;

namespace DtmCommonShared
{
    public class CreateAvatarHelper
    {
        /// <summary>
        /// The {0} placeholder takes a slot id, so "DEV#Drive" gives
        /// "ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel". AvatarTopology.UpdateUnitIdMapping
        /// builds its keys from the same template.
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";
        /// <summary>
        /// Does nothing unless both avatarContext and avatarInfo are non-null. Each context device
        /// is paired with the avatarInfo device at the same Position.
        /// </summary>
        public static void UpdateDeviceInfo(IKernel kernel, object sender, AvatarInfoEx avatarContext, AvatarInfo avatarInfo)
        {
            //Update Device Info
            if (avatarContext != null && avatarInfo != null)
            {
                foreach (AvatarDevice deviceContext in avatarContext.Devices)
                {
                    // Find returns the first device at that position, or null when none exists.
                    // With null, only the VIM and SIM branches can still update the device.
                    AvatarDevice topologyDeviceInfo = avatarInfo.Devices.Find((d => d.Position == deviceContext.Position));
                    // VIM and SIM devices are checked before the topology match, so their slot ids
                    // never come from avatarInfo.Devices. The fixed VIM slot is the same one
                    // UpdateUnitIdMapping maps for VIM-linked avatars.
                    if (deviceContext.Type == DeviceType.VIM)
                    {
                        UpdateDeviceDetails(kernel, sender, deviceContext.Type, "DEV#Drive$DEV#Slot0", deviceContext);
                    }
                    else if (deviceContext.Type == DeviceType.SIM)
                    {
                        string simId = avatarInfo.SIMID;
                        UpdateDeviceDetails(kernel, sender, deviceContext.Type, simId, deviceContext);
                    }
                    else if (topologyDeviceInfo != null)
                    {
                        UpdateDeviceDetails(kernel, sender, topologyDeviceInfo.Type, topologyDeviceInfo.SlotId,deviceContext);
                    }
                }
            }
        }

        /// <summary>
        /// Returns silently when no brick exists at the formatted path or the brick has no
        /// "DeviceParameters" model.
        /// </summary>
        public static void UpdateDeviceDetails(IKernel kernel, object sender, DeviceType deviceType, string slotId, AvatarDevice deviceContext)
        {
            string aladinParameterBrickPath = string.Format(PARAMETER_BRICK_PATH, slotId);
            ParametersManagerBrick parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(aladinParameterBrickPath);
            IModel deviceModel = parameterBrick?.GetModel("DeviceParameters");
            if (deviceModel != null)
            {
                //PowerModule Information
                string devicePMTag = "CFG#INFORMATION|PRM#D498|ATB#Value";
                string devicePMReferenceTag = "CFG#INFORMATION|PRM#D11|ATB#Value";
                string pmDevicePosition = "CFG#DeviceModule|ATB#DevicePosition";

                // Only the drive's own slot stores its position under AvatarModules.DeviceModule1.
                // Every other slot uses DeviceModule.
                if ("DEV#Drive".Equals(slotId))
                {
                    pmDevicePosition = "CFG#AvatarModules.DeviceModule1|ATB#DevicePosition";
                }

                IAttribute deviceTag = deviceModel.GetChild(devicePMTag) as IAttribute;
                IAttribute devicePosition = deviceModel.GetChild(pmDevicePosition) as IAttribute;
                IAttribute deviceReference = deviceModel.GetChild(devicePMReferenceTag) as IAttribute;

                // The three values are written only when all three attributes resolve, so a model
                // missing any of them is left fully unchanged.
                if (deviceTag != null && deviceReference != null && devicePosition != null)
                {
                    deviceTag.ChangeFrom(sender, deviceContext.Tag, true);
                    deviceReference.ChangeFromString(sender, deviceContext.Reference, true);
                    devicePosition.ChangeFrom(sender, deviceContext.Position, true);
                }
            }
        }

        /// <summary>
        /// Needs a non-null avatarContext and avatarModel. A null avatarInfo or systemDeviceBrick
        /// is tolerated, because UpdatePVDeviceFlag then simply writes nothing.
        /// </summary>
        public static void UpdatePortInformation(IDeviceBrick systemDeviceBrick, object sender, AvatarInfoEx avatarContext, IModel avatarModel, AvatarInfo avatarInfo)
        {
            //DIManager Tags
            if (avatarContext != null && avatarModel != null)
            {
                IAttribute diTagHost1 = avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1067|ATB#Value") as IAttribute;
                IAttribute diTagHost2 = avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1068|ATB#Value") as IAttribute;
                IAttribute diTagHost3 = avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1069|ATB#Value") as IAttribute;
                IAttribute diTagHost4 = avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1070|ATB#Value") as IAttribute;
                IAttribute diTagHost5 = avatarModel.GetChild("CFG#AIMANAGEMENT|PRM#D1071|ATB#Value") as IAttribute;

                // An entry is null when its attribute is not found. The write below skips null
                // entries with ?., but the counter still advances, so later ports keep their slot
                // order.
                List<IAttribute> parametersAI = new List<IAttribute>() {diTagHost1, diTagHost2, diTagHost3, diTagHost4, diTagHost5};

                // Reassigning these variables does not change parametersAI, which already holds
                // the AI references.
                diTagHost1 = avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1078|ATB#Value") as IAttribute;
                diTagHost2 = avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1079|ATB#Value") as IAttribute;
                diTagHost3 = avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1080|ATB#Value") as IAttribute;
                diTagHost4 = avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1081|ATB#Value") as IAttribute;
                diTagHost5 = avatarModel.GetChild("CFG#DIMANAGEMENT|PRM#D1082|ATB#Value") as IAttribute;

                List<IAttribute> parametersDI = new List<IAttribute>() {diTagHost1, diTagHost2, diTagHost3, diTagHost4, diTagHost5};
                // Both counters run across all devices, not per device. For example, device A with
                // two DI ports and device B with one fill D1078, D1079 and D1080.
                int aiCount = 0;
                int diCount = 0;

                // Ports named here take no slot and never set the PV flag.
                List<string> dataIgnoreList = new List<string>() { "BypassCommand", "LocalForwardCommand", "LocalReverseCommand", "MotorOverheatInput",
                                                                "ManualModeOverride", "LocalLowSpeedForwardCommand", "LocalHighSpeedForwardCommand", "LocalLowSpeedReverseCommand", "LocalHighSpeedReverseCommand" };

                foreach (AvatarDevice deviceInfo in avatarContext.Devices)
                {
                    //Pre configured DI and AI settings indexing from BoardID 0
                    //It's kept as per the maintained hardcoded logic. 
                    foreach (DevicePort devicePort in deviceInfo.DevicePort)
                    {
                        if (!dataIgnoreList.Contains(devicePort.AvatarPortName))
                        {
                            // Ports are classified by the prefix of DevicePortName. A port with
                            // neither prefix is ignored.
                            if (devicePort.DevicePortName.StartsWith("DigitalInput"))
                            {
                                // The counter is post-incremented. ElementAtOrDefault gives null
                                // past index 4, so the sixth DI port and later ones are dropped
                                // while the count keeps rising.
                                parametersDI.ElementAtOrDefault(diCount++)?.ChangeFrom(sender, devicePort.AvatarPortLabel, true);
                                // The flag is set from the second counted DI port onward, for the
                                // device owning that port. For example, a first DI on device A
                                // gives count 1 and no flag, and a second DI on device B gives
                                // count 2 and flags B.
                                if (diCount >= 2)
                                {
                                    UpdatePVDeviceFlag(systemDeviceBrick, sender, avatarInfo, deviceInfo);
                                }
                            }
                            else if (devicePort.DevicePortName.StartsWith("AnalogInput"))
                            {
                                parametersAI.ElementAtOrDefault(aiCount++)?.ChangeFrom(sender, devicePort.AvatarPortLabel, true);
                                // Every counted AI port flags its device, whatever the count.
                                UpdatePVDeviceFlag(systemDeviceBrick, sender, avatarInfo, deviceInfo);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// PV device flag update in Systemdevice brick.
        /// </summary>
        /// <param name="systemDeviceBrick"></param>
        /// <param name="sender"></param>
        /// <param name="avatarInfo"></param>
        /// <param name="avatarDevice"></param>
        private static void UpdatePVDeviceFlag(IDeviceBrick systemDeviceBrick, object sender, AvatarInfo avatarInfo, AvatarDevice avatarDevice)
        {
            // When avatarDevice is null, the lifted comparison is false for every device, so
            // nothing is written.
            AvatarDevice topologyDeviceInfo = avatarInfo?.Devices?.Find((d => d.Position == avatarDevice?.Position));
            if (topologyDeviceInfo != null)
            {
                string[] slotIdArray  = topologyDeviceInfo.SlotId?.Split('#');
                if (slotIdArray != null && slotIdArray.Length > 0)
                {
                    // The key is the last '#'-separated part of SlotId. For example, "DEV#Slot3"
                    // gives the attribute path ending
                    // "CFG#Slot3_Temp|PRM#Slot3_Identification|ATB#Slot3_IsPvDevice".
                    string key = slotIdArray[(slotIdArray.Length - 1)];
                    string temperatureParameterIsPvKey = string.Format("MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#{0}_Temp|PRM#{0}_Identification|ATB#{0}_IsPvDevice", key);
                    var pvDeviceIsPvDevice = systemDeviceBrick?.ParametersManager?.GetElement(temperatureParameterIsPvKey) as IAttribute;
                    pvDeviceIsPvDevice?.ChangeFrom(sender, true, true);
                }
            }
        }

        /// <summary>
        /// An avatar already in the list causes no changes, so repeated calls are no-ops. Contains
        /// falls back to reference equality here, because AvatarInfo only adds a position
        /// comparison.
        /// </summary>
        public static void UpdateVIMTopology(AvatarTopology avatarTopology, object sender, IModel deviceModel, AvatarInfo avatarInfo)
        {
            if (deviceModel != null && avatarInfo != null && !avatarTopology.VimLinkedAvatars.Contains(avatarInfo))
            {
                avatarTopology.VimLinkedAvatars.Add(avatarInfo);
                // Sort uses AvatarInfo.CompareTo, so index 0 is the avatar with the lowest
                // Position.
                avatarTopology.VimLinkedAvatars.Sort();
                for (int i = 0; i < avatarTopology.VimLinkedAvatars.Count; i++)
                {
                    IAttribute vimEnabled = deviceModel.GetChild("CFG#AvatarModules|ATB#vimEnabled") as IAttribute;
                    IAttribute vimLinked = deviceModel.GetChild("CFG#AvatarModules|ATB#vimLinked") as IAttribute;
                    // Only the lowest-position avatar keeps VimEnabled set to true. For example,
                    // with [3] in the list, adding position 1 gives [1, 3]: avatar 1 becomes
                    // enabled and avatar 3 is disabled in memory. Only the passed avatar's own
                    // model attribute is written here.
                    if (i == 0)
                    {
                        avatarTopology.VimLinkedAvatars[i].VimEnabled = true;
                        if (vimEnabled != null && ReferenceEquals(avatarTopology.VimLinkedAvatars[i], avatarInfo))
                        {
                            vimEnabled.ChangeFrom(sender, true, true);
                        }

                    }
                    else
                    {
                        avatarTopology.VimLinkedAvatars[i].VimEnabled = false;
                        if (vimEnabled != null && ReferenceEquals(avatarTopology.VimLinkedAvatars[i], avatarInfo))
                        {
                            vimEnabled.ChangeFrom(sender, false, true);
                        }
                    }

                    if (vimLinked != null)
                    {
                        vimLinked.ChangeFrom(sender, true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Get the version folder for logicalimage and setting file for avatars.
        /// </summary>
        /// <param name="tagID"></param>
        /// <param name="avatarId"></param>
        /// <returns></returns>
        public static string GetFileVersion(string tagID, string avatarId)
        {
            // Any other tag, including null, and any other avatar id yields "V1". Both recognized
            // tags switch to "V2" for the same six ids.
            string version = "V1";
            if ("AvatarParameters".Equals(tagID))
            {
                if (avatarId == "L003" || avatarId == "L006" || avatarId == "L009"
                                       || avatarId == "L010" || avatarId == "L011" || avatarId == "L014")
                {
                    version = "V2";
                }
            }
            else if ("AvatarSettings".Equals(tagID))
            {
                if (avatarId == "L003" || avatarId == "L006" || avatarId == "L009"
                                       || avatarId == "L010" || avatarId == "L011" || avatarId == "L014")
                {
                    version = "V2";
                }
            }

            return version;
        }
    }
}
