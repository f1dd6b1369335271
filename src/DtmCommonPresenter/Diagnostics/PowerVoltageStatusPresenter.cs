/*
 * Serves the voltage status diagnostic page. Two info requests each return the parameters of the
 * Diagnostic.VoltageStatusGroup1 or Diagnostic.VoltageStatusGroup2 group from the client owner's
 * device model. One action writes the fluctuation counter reset command to the device. Other info
 * and action ids go to the base presenter.
 */
using DtmCommonPresenter.Common;
using DtmCommonShared.Commands;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Model;
using ParametersManager.Valorizations.Parameters;
using System.Collections.Generic;
using UIMessagesLibrary.UISpecificMessages;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Handles the Voltage Status view and its datasets.
    /// </summary>
    public class PowerVoltageStatusPresenter : DtmCommonBusinessPresenter
    {
        private const string DiagnosticPrefix = "Diagnostic.";

        protected override UiResponseMessage GetInfoIdValue(string infoId)
        {
            UiResponseMessage rsp = null;

            if ("GetVoltageStatusGroup1".Equals(infoId))
            {
                rsp = new GetInfoRsp(this.panelId) { Value = this.GetParametersList("VoltageStatusGroup1") };
            }
            else if ("GetVoltageStatusGroup2".Equals(infoId))
            {
                rsp = new GetInfoRsp(this.panelId) { Value = this.GetParametersList("VoltageStatusGroup2") };
            }
            else
            {
                rsp = base.GetInfoIdValue(infoId);
            }

            return rsp;
        }

        /// <summary>
        /// The brick is chosen by the CLIENT_OWNER_ID property; null is returned when no brick
        /// exists at that path.
        /// </summary>
        private IModel GetDeviceModel()
        {
            var owner = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
            string brickPath = string.Format(PARAMETER_BRICK_PATH, owner);
            ParametersManagerBrick brick = this.kernel.ElementsProvider.GetElement<ParametersManagerBrick>(brickPath);

            if (brick != null)
            {
                return brick.GetModel(DeviceParameters);
            }

            return null;
        }

        private IList<ParameterControlInfo> GetParametersList(string groupName)
        {
            // The prefix plus the group name gives, for example, "Diagnostic.VoltageStatusGroup1";
            // a missing model or group passes null on to GetParameterControlInfo.
            var group = this.GetDeviceModel()?.GetGroup(DiagnosticPrefix + groupName);
            var parameters = group?.GetParameters();
            return this.GetParameterControlInfo(parameters);
        }

        /// <summary>
        /// Handles the action requests.
        /// </summary>
        /// <param name="actionId">The action id.</param>
        /// <param name="arguments">The arguments to be passed.</param>
        /// <returns>Returns UI response.</returns>
        public override UiResponseMessage PerformAction(string actionId, object arguments)
        {
            UiResponseMessage rsp = null;

            if ("VoltageFluctuationStsRstCmd".Equals(actionId))
            {
                // Success = true is returned even when the write below is skipped.
                rsp = new PerformActionRspExt(this.panelId) { Success = true };

                VoltageManagement resetCommand = VoltageManagement.VOLT_MNTRG_CNTR_FLUCT_RESET_CMD;

                var owner = this.GetPropertyValue("CLIENT_OWNER_ID") as string;
                ushort unitId;
                var brickPath = string.Format(PARAMETER_BRICK_PATH, owner);

                // Writes only when a unit id is mapped for the owner's brick path and the
                // communication provider is present and not in timeout.
                if (this.AvatarTopology != null && this.AvatarTopology.UnitIDMapping != null && this.AvatarTopology.UnitIDMapping.TryGetValue(brickPath, out unitId) && this.CommunicationProvider != null && !this.CommunicationProvider.IsInTimeout())
                {
                    this.CommunicationProvider.WriteParameter(unitId, 711, (ushort)resetCommand);
                }
            }
            else
            {
                rsp = base.PerformAction(actionId, arguments);
            }

            return rsp;
        }
    }
}
