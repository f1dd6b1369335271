/*
 * Decides whether the system restart and download services may run, by registering per-service
 * authorization callbacks with the inherited authorization service in the constructor. Each
 * callback inspects device state, shows a modal message through a functions manager when it
 * refuses, and returns a ServiceResult. The download check reads three sources lazily: an avatar
 * topology element, an available-space attribute reached through a parameters manager port, and an
 * editing flag from the system device's extra-data parameters. The lazy properties cache an
 * element only once it is found, so a lookup that fails is tried again on the next check.
 */
using System.Collections.Generic;
using AladdinParametersManager;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using RENLAVO.FM;
using RENLAVO.FM.Architecture;
using RENLAVO.SysDev.System;
using DtmCommonShared;
using ParametersManager.Valorizations.Attributes;
using AladdinSystemServices.Properties;

namespace AladdinSystemServices.Common
{
    /// <summary>
    /// service CheckIsServiceAuthorized
    /// </summary>
    public class CheckIsServiceAuthorized : RENLAVO.SysDev.System.CheckIsServiceAuthorized, ArchitectureLayer.Services.IAsynchronousServiceLauncher
    {

        #region Defines

        /// <summary>
        /// Attribute path read through the parameters manager port; the value "NOK" makes the
        /// download check refuse.
        /// </summary>
        private const string ISLAND_AVAILABLE_SPACE_STATE_PATH = "MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D_AvailableSpaceState|ATB#Value";
        /// <summary>
        /// Attribute path looked up in the system device's extra-data parameters; a true value
        /// refuses the download and asks the user to apply first.
        /// </summary>
        private const string IS_EDITING_ATTR_PATH = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#IsEditing";
        /// <summary>
        /// Element key for the functions manager that shows the download dialogs.
        /// </summary>
        private const string FUNCTION_BRICK = "ALADDIN#FunctionModule#FunctionModule.DD.UserFunctions";

        #endregion

        #region Fields

        private readonly FunctionsManagerBrick functionManager;

        private IDtmCommonParametersManagerPort aladdinParameterManagerPort;
        private IAttribute islandAvailableSpaceState;
        private AvatarTopology avatarTopology;
        #endregion

        /// <summary>
        /// CheckIsServiceAuthorized constructor
        /// </summary>
        public CheckIsServiceAuthorized(ArchitectureLayer.Architecture.IArchitectureElement serviceOwner)
            : base(serviceOwner)
        {
            // Resolved once here; if it is absent, the null-conditional calls skip the download
            // dialogs but the Refused results are still returned.
            this.functionManager = systemDevice.Kernel.ElementsProvider.GetElement<FunctionsManagerBrick>(FUNCTION_BRICK);

            // Each registration maps a service id to the callback that decides its result.
            this.AddCustomizedServiceAutorization("SystemRestartService", SystemRestartServiceAuthorization);
            this.AddCustomizedServiceAutorization("Download", DownloadAuthorization);
        }

        private ServiceResult SystemRestartServiceAuthorization(string serviceId, object[] serviceArgs)
        {
            ServiceResult result;
            // In synchro mode the result is Refused and the user sees an information dialog;
            // otherwise RefusedByAutodetection is returned with no dialog.
            if (systemDevice.IsInSynchroMode)
            {
                result = ServiceResult.Refused;
                {
                    // Resource strings are read under Resources.Culture, so it is set from the
                    // kernel's UI culture before the first message and kept for later calls.
                    if (Resources.Culture == null)
                    {
                        Resources.Culture = this.kernel.ServicesManager.GetUICulture();
                    }

                    // This dialog goes through the system device's own functions manager, not the
                    // one resolved in the constructor.
                    systemDevice.functionManager.DisplayMessageDialogBox(
                        new MsgConf(MsgIco.Information, MsgStyle.System_Modal, MsgBt.OK, Resources.AUTHORIZED_OPERATION_HEADER),
                        new List<string>() { Resources.AUTHORIZED_OPERATION_TEXT });
                }
            }
            else
            {
                result = ServiceResult.RefusedByAutodetection;
            }

            return result;
        }

        private ServiceResult DownloadAuthorization(string serviceId, object[] serviceArgs)
        {
            ServiceResult serviceResult;

            // Checks run in order and the first match wins. With no topology the ?. yields null
            // and null == 1 is false, so only the space state can refuse here; a null space-state
            // attribute lets this check pass.
            if (this.AvatarTopology?.Avatars.Count == 1 || (this.IslandAvailableSpaceState != null && "NOK".Equals(this.IslandAvailableSpaceState.AsString())))
            {
                this.functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.Error, MsgStyle.System_Modal, MsgBt.OK, Resources.Message_Title_Download), new List<string>
                {
                    Resources.Message_Download_Not_Possible
                });

                serviceResult = ServiceResult.Refused;
            }
            else if (systemDevice?.extraDataParametersManager?.GetAttribute(IS_EDITING_ATTR_PATH)?.AsBoolean() == true)
            {
                // Reached only when the space checks pass; any null along the IsEditing lookup
                // makes the comparison with true false, so the download is then authorized.
                this.functionManager?.DisplayMessageDialogBox(new MsgConf(MsgIco.Information, MsgStyle.System_Modal, MsgBt.OK, Resources.Message_Title_Download), new List<string>
                {
                    Resources.Message_Apply_Before_Download
                });

                serviceResult = ServiceResult.Refused;
            }
            else
            {
                serviceResult = ServiceResult.Authorized;
            }

            return serviceResult;
        }

        #region Properties

        private IAttribute IslandAvailableSpaceState
        {
            get
            {
                // Reading the AladdinParameterManagerPort property first fills the port field,
                // which the next line then reads directly; the attribute stays null and is looked
                // up again if the element is missing or is not an IAttribute.
                if (this.islandAvailableSpaceState == null && this.AladdinParameterManagerPort != null)
                {
                    this.islandAvailableSpaceState = this.aladdinParameterManagerPort.GetElement(ISLAND_AVAILABLE_SPACE_STATE_PATH) as IAttribute;
                }

                return this.islandAvailableSpaceState;
            }
        }

        private IDtmCommonParametersManagerPort AladdinParameterManagerPort
        {
            get
            {
                // ContainsElement is checked before GetElement so a missing drive module leaves
                // the port null instead of failing; the key is the kernel's domain id followed by
                // the module constant.
                if (this.aladdinParameterManagerPort == null && this.kernel != null && this.kernel.ElementsProvider.ContainsElement(this.kernel.DomainId + SystemDeviceAladdinConstants.FUNCTION_DRIVE_MODULE))
                {
                    // The cast yields null when the brick's port does not implement
                    // IDtmCommonParametersManagerPort, and the lookup then repeats on the next
                    // access.
                    this.aladdinParameterManagerPort = this.kernel.ElementsProvider.GetElement<ParametersManager.Architecture.ParametersManagerBrick>(this.kernel.DomainId + SystemDeviceAladdinConstants.FUNCTION_DRIVE_MODULE).parameterManagerPort as IDtmCommonParametersManagerPort;
                }

                return this.aladdinParameterManagerPort;
            }
        }

        #endregion

        public void NotifyAsynchronousServiceExecutionFinished(string serviceId, ArchitectureLayer.Services.IServiceOwner serviceOwner, object[] result)
        {

        }

        private AvatarTopology AvatarTopology
        {
            get
            {
                // Same find-then-cache pattern as the other properties; the download check uses
                // only the avatar count.
                if (this.avatarTopology == null && this.kernel != null && this.kernel.ElementsProvider.ContainsElement("AvatarTopology"))
                {
                    this.avatarTopology = this.kernel.ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                }

                return this.avatarTopology;
            }
        }
    }
}
