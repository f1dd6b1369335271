using System.Collections.Generic;
using System.Linq;
using AladdinSystemServices.Common;
using ArchitectureLayer.Architecture;
using DtmCommonShared;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Valorizations.Parameters;

namespace AladdinProtocolServices.Common
{
    /// <summary>
    /// Helpers shared by the upload services.
    /// </summary>
    public static class Utils
    {
        /// <summary>Short name of the parameters brick of a slot</summary>
        private const string PARAMETER_BRICK_PATH = "ALADDIN#{0}#DeviceModule.CD.ParameterModel";

        /// <summary>Group of the parameters whose values the upload does not bring and that are read from the drive</summary>
        private const string PARAMETER_VALUES_TO_UPDATE_FROM_DRIVE_GROUP = "ParameterValuesToUpdateFromDrive";

        /// <summary>
        /// After an upload, reads from the device the parameters of each avatar that the uploaded files do not hold
        /// (group ParameterValuesToUpdateFromDrive of each avatar's model) and updates them.
        /// </summary>
        /// <param name="kernel">The kernel</param>
        /// <param name="communicationProvider">The connection to the device</param>
        /// <returns>True if the parameters were read</returns>
        public static bool UpdatePostUploadParamteres(IKernel kernel, CommunicationProvider communicationProvider)
        {
            bool result = false;
            if (kernel != null && communicationProvider != null && !communicationProvider.IsInTimeout()
                && kernel.ElementsProvider.ContainsElement("AvatarTopology"))
            {
                AvatarTopology avatarTopology = kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                var parameters = new List<IParameter>();
                foreach (AvatarInfo avatar in avatarTopology.Avatars)
                {
                    string brickPath = string.Format(PARAMETER_BRICK_PATH, avatar.SlotId);
                    IGroup group = kernel.ElementsProvider.ContainsElement(brickPath)
                        ? kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath)?.GetModel("DeviceParameters")?.GetGroup(PARAMETER_VALUES_TO_UPDATE_FROM_DRIVE_GROUP)
                        : null;
                    if (group != null)
                    {
                        parameters.AddRange(group.GetParameters().Where(p => !parameters.Contains(p)));
                    }
                }

                result = parameters.Count == 0 || communicationProvider.ReadParameterAndUpdate(parameters);
            }

            return result;
        }
    }
}
