/*
 * Looks up per-device parameter bricks through the kernel's elements provider, addressing each
 * brick by formatting a slot id into PARAMETER_BRICK_PATH. GetDeviceReference reads one attribute
 * from a single device brick. CheckWarningForIncorrectConfiguration walks every slot of the island
 * topology and scans the required parameters of each brick for a nonzero warning. It then writes
 * the outcome into the system device's action-area message attribute. Both methods return quietly
 * when the kernel, the provider or a looked-up element is absent.
 */
using System.Collections.Generic;
using AladdinParametersManager;
using ArchitectureLayer.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Parameters;
using RENLAVO.SysDev.Architecture;

namespace DtmCommonShared
{
    /// <summary>
    /// Helper class for island information
    /// </summary>
    public static class IslandInformationHelper
    {
        /// <summary>
        /// Attribute path that receives the warning text. It is resolved against the system
        /// device's extra-data parameters manager.
        /// </summary>
        private const string DTM_ACTION_AREA_MESSAGE_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmActionAreaMessage";

        private const string _SYSTEM_DEVICE_MODULE = "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";

        /// <summary>
        /// {0} is replaced by a slot id, e.g. "DEV#Drive$DEV#Slot0" gives
        /// "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel".
        /// </summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

        private const string INCORRECT_CONFIGURATION_MESSAGE = "Incorrect configuration: required parameters of the island are missing or wrong.";

        /// <summary>
        /// device reference
        /// </summary>
        /// <param name="deviceSlotId">device slot address</param>
        /// <param name="kernel">Kernel</param>
        /// <returns>device reference</returns>
        public static string GetDeviceReference(string deviceSlotId, IKernel kernel)
        {
            string deviceReference = string.Empty;
            // A null kernel or an empty slot id returns the empty string, as does a brick path the
            // provider does not contain.
            if (kernel == null || string.IsNullOrEmpty(deviceSlotId)) return deviceReference;

            string devicemoduleBrickReference = string.Format(PARAMETER_BRICK_PATH,
                                                            deviceSlotId);

            if (kernel.ElementsProvider != null && kernel.ElementsProvider.ContainsElement(devicemoduleBrickReference))
            {
                var deviceModuleBrick =
                    kernel.ElementsProvider.GetElement<ParametersManagerBrick>(devicemoduleBrickReference);

                var virtualOffset = deviceModuleBrick == null
                                        ? null
                                        : deviceModuleBrick.GetElement(
                                                    "MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value") as IAttribute;

                // Once the path is known to the provider, a null brick or a missing attribute
                // gives null rather than the empty string, so callers can receive either result.
                deviceReference = virtualOffset == null ? null : virtualOffset.AsString();
            }
            return deviceReference;
        }

        /// <summary>
        /// Publishes on the DTM action area a warning when a required parameter of the island (of an avatar, of one of
        /// its devices, or of the system avatar when avatars are linked to the VIM) is in warning, and clears it otherwise.
        /// </summary>
        /// <param name="avatarTopology">Topology of the island</param>
        /// <param name="kernel">Kernel</param>
        public static void CheckWarningForIncorrectConfiguration(AvatarTopology avatarTopology, IKernel kernel)
        {
            if (avatarTopology == null || kernel == null || kernel.ElementsProvider == null) return;

            var slotIds = new List<string>();
            // The fixed drive slot is added only when at least one avatar is linked to the VIM.
            // Its required parameters then count toward the warning.
            if (avatarTopology.VimLinkedAvatars.Count > 0)
            {
                slotIds.Add("DEV#Drive$DEV#Slot0");
            }
            foreach (var avatar in avatarTopology.Avatars)
            {
                slotIds.Add(avatar.SlotId);
                foreach (var device in avatar.Devices)
                {
                    slotIds.Add(device.SlotId);
                }
            }

            // Accumulated with |= so a single warning anywhere sets it. Slots listed twice, or
            // bricks without a port or required parameters, leave it unchanged.
            bool warningFound = false;
            foreach (string slotId in slotIds)
            {
                string brickPath = string.Format(PARAMETER_BRICK_PATH, slotId);
                if (!kernel.ElementsProvider.ContainsElement(brickPath)) continue;

                var parametersManagerPort = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath)?.parameterManagerPort as IDtmCommonParametersManagerPort;
                List<IParameter> requiredParameters = parametersManagerPort?.GetRequiredParameters();
                if (requiredParameters == null) continue;

                foreach (IParameter parameter in requiredParameters)
                {
                    var warningAttribute = parameter.GetAttribute("Warning");
                    if (warningAttribute != null)
                    {
                        // The boxed value is unboxed as ushort, so the attribute must hold exactly
                        // that type; any nonzero value counts as a warning.
                        warningFound |= (ushort)warningAttribute.AsObject() != 0;
                    }
                }
            }

            // The system device is addressed under the kernel's domain id; without it nothing is
            // written.
            string systemDevicePath = kernel.DomainId + _SYSTEM_DEVICE_MODULE;
            if (!kernel.ElementsProvider.ContainsElement(systemDevicePath)) return;

            var systemDevice = kernel.ElementsProvider.GetElement<DeviceBrick>(systemDevicePath);
            IAttribute actionAreaMessage = systemDevice?.ExtraDataParametersManager?.GetAttribute(DTM_ACTION_AREA_MESSAGE_PATH);
            // Writes on every call, using the empty string when no warning was found, so a message
            // set by an earlier call is replaced.
            actionAreaMessage?.ChangeFrom(null, warningFound ? INCORRECT_CONFIGURATION_MESSAGE : string.Empty);
        }

  
    }
}
