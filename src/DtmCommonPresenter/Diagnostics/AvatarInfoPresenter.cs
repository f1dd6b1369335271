/*
 * Serves the avatar's diagnostics summary and its active-function setting to the HMI. An
 * AVATAR_INFORMATION request finds the parameters brick of the panel's owner client, reads the
 * device name and the subgroups of the panel's data-source group from its device model, and
 * returns them as a DiagInfo. The name attribute stays subscribed so later renames are pushed as
 * AVATAR_NAME. SetActiveFunction writes to an attribute from the system device's extra data,
 * resolved once at initialization, and other requests and info ids fall through to the base.
 */
#region Using directives

using System;
using System.Collections.Generic;
using UIMessagesLibrary.UISpecificMessages;
using KernelInterfaces.Techno;
using DtmCommonPresenter.Common;
using DtmCommonShared;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Groups;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Parameters;
using ParametersManager.Valorizations.Model;

#endregion

namespace DtmCommonPresenter.Diagnostics
{
    public class AvatarInfoPresenter : DtmCommonBusinessPresenter
    {
        #region Private fields

        private const string Panel = "Panel";
        private const string PanelId = "PanelId";
        /// <summary>
        /// Resolved in the system device's extra data parameters manager. The attribute is only
        /// written here; no handler is attached to it.
        /// </summary>
        private const string ActiveFunctionAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveFunction";
        private IAttribute avatarNameAttr;
        private IAttribute activeFunctionAttr;

        #endregion

        #region Overrides methods

        public override bool InitializePresenter(string id)
        {
            // activeFunctionAttr is null when systemDevice or its extra data manager is missing,
            // and SetActiveFunction then falls through to the base.
            bool ret = base.InitializePresenter(id);
            // Wait element initialization completed before gathering it
            activeFunctionAttr = (systemDevice?.ExtraDataParametersManager?.GetAttribute(ActiveFunctionAttrPath)
                );

            return ret;
        }

        /// <summary>
        /// Method allowing the presenter to treat a request message.
        /// </summary>
        /// <param name="request">The request to treat.</param>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage ret = null;

            // Only a GetInfoRqst for AVATAR_INFORMATION is answered here, and the info is built
            // again on each request.
            if (request is GetInfoRqst getInfoRqst)
            {
                string info = getInfoRqst.InfoId;

                switch (info)
                {
                    case "AVATAR_INFORMATION":
                        DiagInfo deviceDiagnosticInformation = GetAvatarDiagnosticInformation();
                        ret = new GetInfoRsp(panelId) { Value = deviceDiagnosticInformation };
                        break;

                    default:
                        ret = base.TreatCurrentRequest(request);
                        break;
                }

            }
            else
            {
                ret = base.TreatCurrentRequest(request);
            }
            return ret;
        }

        protected override UiResponseMessage SetInfoIdValue(string infoId, object newValue)
        {
            UiResponseMessage ret = null;
            // Returns null for a handled SetActiveFunction, and the write passes forceChange as
            // true.
            if ("SetActiveFunction".Equals(infoId) && activeFunctionAttr != null)
            {
                activeFunctionAttr.ChangeFrom(this, newValue, forceChange: true);
            }
            else
            {
                ret = base.SetInfoIdValue(infoId, newValue);
            }

            return ret;
        }

        protected override void UnlinkDeviceParameters()
        {
            // Removes the only handler this class attaches. avatarNameAttr is set by
            // GetAvatarDiagnosticInformation, so it is still null if no request was served.
            if (avatarNameAttr != null)
            {
                avatarNameAttr.ValueChanged -= OnAvatarNameChanged;
            }

            base.UnlinkDeviceParameters();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Retrieves diagnostic information
        /// </summary>
        /// <returns>Diagnostic information</returns>
        private DiagInfo GetAvatarDiagnosticInformation()
        {
            var diagDeviceInfo = new DiagInfo();
            List<DiagGroupInfo> diagGroupInfoList = new List<DiagGroupInfo>();

            // get common owner client id and source id from panel properties
            var clientOwnerId = GetPropertyValue("CLIENT_OWNER_ID") as string;
            var groupId = GetPropertyValue("DATA_SOURCE_ID") as string;

            // If the owner id, data source id, kernel, brick or model is missing, the result is a
            // DiagInfo with no Name and an empty group list rather than null.
            if (!string.IsNullOrEmpty(clientOwnerId) && !string.IsNullOrEmpty(groupId) && kernel != null)
            {
                var parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, clientOwnerId);
                var parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);
                if (parameterBrick != null)
                {
                    IModel deviceModel = parameterBrick.GetModel(DeviceParameters);
                    if (deviceModel != null)
                    {
                        //Extract name and model from the current configuration
                        if (avatarNameAttr != null)
                        {
                            // Detaching from the previous attribute before the new lookup keeps
                            // repeated requests from stacking OnAvatarNameChanged handlers.
                            avatarNameAttr.ValueChanged -= OnAvatarNameChanged;
                        }
                        avatarNameAttr = deviceModel.GetChild("CFG#IDENTIFICATION|PRM#D67|ATB#Value") as IAttribute;
                        if (avatarNameAttr != null)
                        {
                            avatarNameAttr.ValueChanged += OnAvatarNameChanged;
                            diagDeviceInfo.Name = avatarNameAttr.AsString();
                        }
                        IGroup group = deviceModel.GetGroup(groupId);

                        // A missing group gives an empty loop. Each subgroup's PanelId and Name
                        // are null when the subgroup lacks that attribute.
                        foreach (IGroup subgroup in group?.GetSubgroups() ?? new List<IGroup>())
                        {
                            diagGroupInfoList.Add(new DiagGroupInfo
                            {
                                PanelId = subgroup.GetAttribute(PanelId)?.AsString(),
                                Id = subgroup.Id,
                                Name = subgroup.GetAttribute("GroupName")?.AsString()
                            });
                        }
                    }
                }
            }

            diagDeviceInfo.DiagGroupInfoList = diagGroupInfoList;
            return diagDeviceInfo;
        }

        private void OnAvatarNameChanged(object sender, IAttribute attribute)
        {
            SendInfoToHmi("AVATAR_NAME", attribute.AsString());
        }

        #endregion
    }
}
