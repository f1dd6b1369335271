/*
 * Answers UI requests for avatar diagnostic information and for whether a VIM device position is
 * set, and writes the active function attribute on request. InitializePresenter resolves the
 * active function and device position attributes from kernel elements, and TreatCurrentRequest
 * dispatches GetInfoRqst messages by InfoId. Reading avatar information hooks the avatar name
 * attribute, and asking for VIM_ENABLED hooks the device position attribute, so later changes are
 * pushed to the HMI as AVATAR_NAME and VIM_PRESENCE. UnlinkDeviceParameters detaches both handlers
 * before the base unlinking runs.
 */
using DtmCommonPresenter.Common;
using DtmCommonShared;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using System.Collections.Generic;
using System.Linq;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.EnergyMonitor
{
    public class EnergyMonInfoViewPresenter : DtmCommonBusinessPresenter
    {
        #region Private Fields & constants
        /// <summary>
        /// Element path of the parameters manager brick whose device model supplies the
        /// DevicePosition attribute read in InitializePresenter.
        /// </summary>
        private const string VimModulePath = "ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel";
        private const string Panel = "Panel";
        private const string PanelId = "PanelId";
        /// <summary>
        /// Path inside the system device's extra-data parameters; the attribute found there is
        /// written by SetInfoIdValue for "SetActiveFunction".
        /// </summary>
        private const string ActiveFunctionAttrPath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveFunction";

        /// <summary>
        /// Set on each avatar information request and hooked to OnAvatarNameChanged; detached in
        /// UnlinkDeviceParameters.
        /// </summary>
        private IAttribute avatarNameAttr;
        private IAttribute activeFunctionAttr;
        /// <summary>
        /// Stays null when the brick, the port cast, the model, the configuration or the attribute
        /// is missing, and GetIsVimPresent then reports false.
        /// </summary>
        private IAttribute vimDeviceLocationAttr;

        #endregion

        #region Override methods

        /// <summary>
        /// Initialize presenter, retrieve the active function attribute
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public override bool InitializePresenter(string id)
        {
            // Every step is null-conditional, so a missing kernel or provider yields a null brick
            // instead of an exception.
            ParametersManagerBrick parameterManagerBrick = kernel?.
                ElementsProvider
                ?.GetElement<ParametersManagerBrick>(VimModulePath);

            // The as-cast yields null when the port does not implement the interface, which leaves
            // vimDeviceLocationAttr null.
            var parameterManager = (parameterManagerBrick)?.parameterManagerPort as AladdinParametersManager.IDtmCommonParametersManagerPort;

            bool result = base.InitializePresenter(id);

            activeFunctionAttr = systemDevice?.ExtraDataParametersManager?.GetAttribute(ActiveFunctionAttrPath);
            vimDeviceLocationAttr = parameterManager?.GetModel(DeviceParameters)?.GetConfiguration("DeviceModule")?.GetAttribute("DevicePosition");

            // The result comes only from the base initialization; attributes that cannot be found
            // do not make initialization fail.
            return result;
        }

        /// <summary>
        /// Treats request
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public override UiResponseMessage TreatCurrentRequest(UiRequestMessage request)
        {
            UiResponseMessage response = null;

            // Only GetInfoRqst with the two InfoIds below is handled here; other ids and other
            // request types go to the base presenter.
            if (request is GetInfoRqst getInfoRqst)
            {
                string infoId = getInfoRqst.InfoId;
                if (infoId == "AVATAR_INFORMATION")
                {
                    DiagInfo value = GetAvatarDiagnosticInformation();
                    // The DiagInfo always carries a non-null group list, empty when nothing could
                    // be resolved.
                    response = new GetInfoRsp(panelId) { Value = value };
                }
                else if (infoId == "VIM_ENABLED")
                {
                    // The value is a bool, and the call also hooks position changes so later
                    // VIM_PRESENCE pushes follow.
                    response = new GetInfoRsp(panelId) { Value = GetIsVimPresent() };
                }
                else
                {
                    response = base.TreatCurrentRequest(request);
                }
            }
            else
            {
                response = base.TreatCurrentRequest(request);
            }

            return response;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Sets the value for the given information identifier
        /// </summary>
        /// <param name="infoId">Information identifier</param>
        /// <param name="newValue">New value</param>
        /// <returns>Response message</returns>
        protected override UiResponseMessage SetInfoIdValue(string infoId, object newValue)
        {
            UiResponseMessage response = null;
            // If the attribute was not found, the request goes to the base instead of being
            // dropped; when it is handled here the response is null.
            if ("SetActiveFunction".Equals(infoId) && activeFunctionAttr != null)
            {
                activeFunctionAttr.ChangeFrom(this, newValue, true);
            }
            else
            {
                response = base.SetInfoIdValue(infoId, newValue);
            }

            return response;
        }

        /// <summary>
        /// Unlink device parameters
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            // Each field is set only when an earlier lookup found it, so either can be null here.
            if (avatarNameAttr != null)
            {
                avatarNameAttr.ValueChanged -= OnAvatarNameChanged;
            }

            if (vimDeviceLocationAttr != null)
            {
                vimDeviceLocationAttr.ValueChanged -= OnVimDeviceLocationChanged;
            }

            base.UnlinkDeviceParameters();
        }

        #endregion

        #region Private Method

        /// <summary>
        /// Get avatar diagnostics information
        /// </summary>
        /// <returns></returns>
        private DiagInfo GetAvatarDiagnosticInformation()
        {
            DiagInfo avatarInfo = new DiagInfo();

            List<DiagGroupInfo> diagAvatarInfoList = new List<DiagGroupInfo>();
            // Values that are not strings, or are empty, skip every lookup, and an empty group
            // list is returned.
            string ownerId = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
            string subModeId = this.GetPropertyValue("DATA_SOURCE_ID") as string;

            if (!string.IsNullOrEmpty(ownerId) && !string.IsNullOrEmpty(subModeId) && kernel != null)
            {
                // The owner id is substituted into the inherited brick path format.
                string  parameterBrickPath = string.Format(PARAMETER_BRICK_PATH, ownerId);
                ParametersManagerBrick parameterBrick = kernel.ElementsProvider.GetElement<ParametersManagerBrick>(parameterBrickPath);

                if (parameterBrick != null)
                {
                    var model = parameterBrick.GetModel(DeviceParameters);

                    if (model != null)
                    {
                        // Kept in a field so that later name changes are pushed as AVATAR_NAME and
                        // can be detached on unlink.
                        avatarNameAttr = model.GetChild("CFG#IDENTIFICATION|PRM#D67|ATB#Value") as IAttribute;
                        if (avatarNameAttr != null)
                        {
                            avatarNameAttr.ValueChanged += OnAvatarNameChanged;
                            avatarInfo.Name = avatarNameAttr.AsString();
                        }

                        // The group is selected by the data source id; each of its subgroups
                        // becomes one entry in the result.
                        var diagGroups = model.GetGroup(subModeId)?.GetSubgroups();

                        // A missing group still returns an empty list, though Name may already
                        // have been filled.
                        if (diagGroups == null)
                        {
                            avatarInfo.DiagGroupInfoList = diagAvatarInfoList;
                            return avatarInfo;
                        }

                        diagGroups.ToList()?.ForEach((subGroup) =>
                        {
                            // PanelId and Name are null when the subgroup lacks the PanelId or
                            // GroupName attribute.
                            diagAvatarInfoList.Add(new DiagGroupInfo
                            {
                                PanelId = ((IAttribute)subGroup.GetAttribute(PanelId))?.AsString(),
                                Id = subGroup.Id,
                                Name = ((IAttribute)subGroup.GetAttribute("GroupName"))?.AsString(),
                            });
                        });
                    }
                }
            }

            avatarInfo.DiagGroupInfoList = diagAvatarInfoList;
            return avatarInfo;
        }

        private void OnAvatarNameChanged(object sender, IAttribute attribute)
        {
            SendInfoToHmi("AVATAR_NAME", attribute.AsString());
        }

        /// <summary>
        /// Whether the island has its VIM (its device position is not 0); its position's changes are then sent as VIM_PRESENCE
        /// </summary>
        private bool GetIsVimPresent()
        {
            if (vimDeviceLocationAttr == null)
            {
                return false;
            }

            // Removing before adding keeps a single subscription, so repeated VIM_ENABLED requests
            // do not stack handlers.
            vimDeviceLocationAttr.ValueChanged -= OnVimDeviceLocationChanged;
            vimDeviceLocationAttr.ValueChanged += OnVimDeviceLocationChanged;
            // Position "0" gives false; any other string, such as "2", gives true.
            return !vimDeviceLocationAttr.AsString().Equals("0");
        }

        private void OnVimDeviceLocationChanged(object sender, IAttribute attribute)
        {
            // Uses the same "0" rule as GetIsVimPresent, so pushed and requested values agree.
            bool isVimPresent = attribute.AsString().Equals("0") ? false : true;
            SendInfoToHmi("VIM_PRESENCE", isVimPresent);
        }

        #endregion
    }
}
