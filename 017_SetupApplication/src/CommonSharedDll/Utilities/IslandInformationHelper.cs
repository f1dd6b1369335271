using ArchitectureLayer.Architecture;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;

namespace DtmCommonShared
{
    /// <summary>
    /// Helper class for island information
    /// </summary>
    public static class IslandInformationHelper
    {
        private const string DTM_ACTION_AREA_MESSAGE_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DtmActionAreaMessage";

        private const string _SYSTEM_DEVICE_MODULE = "#SystemDeviceModule#SystemDeviceModule.DD.SystemDevice";

        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

        /// <summary>
        /// device reference
        /// </summary>
        /// <param name="deviceSlotId">device slot address</param>
        /// <param name="kernel">Kernel</param>
        /// <returns>device reference</returns>
        public static string GetDeviceReference(string deviceSlotId, IKernel kernel)
        {
            string deviceReference = string.Empty;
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

                deviceReference = virtualOffset == null ? null : virtualOffset.AsString();
            }
            return deviceReference;
        }

  
    }
}
