/*
 * Adds to D001AvatarStatusPresenter a local-control flag read from parameter D1194, plus three
 * more status bits sent to the HMI. Initialize runs the base first, then subscribes to D1194 and
 * pushes its state. It then registers D1043, D1042 and D1110 in the inherited bitParameterMapping
 * and change handler, pushing each current value right away.
 */
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using System.Collections.Generic;

namespace DtmCommonPresenter.Diagnostics
{
    public class L003AvatarStatusPresenter : D001AvatarStatusPresenter
    {
        private IAttribute atb_LocalControlEnabled;

        public override bool Initialize(Dictionary<string, DtmCommonShared.Common.ParameterControlInfo> controlsInfo)
        {
            bool result = base.Initialize(controlsInfo);

            // The null-conditional tolerates a missing avatarDeviceModel, and the flag is then
            // never subscribed.
            atb_LocalControlEnabled = avatarDeviceModel?.GetChild("CFG#CONFIGURATION|PRM#D1194|ATB#Value") as IAttribute;
            if (atb_LocalControlEnabled != null)
            {
                atb_LocalControlEnabled.ValueChanged += this.Atb_LocalControlEnabledValueChanged;
                this.UpdateUiForLocalControlMode();
            }

            // all the bit parameters ready to handle events
            if (avatarDeviceModel != null)
            {
                var attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D1043|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D1043";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    SendInfoToHmi("D1043", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D1042|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D1042";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    this.SendInfoToHmi("D1042", attribute.AsBoolean());
                }

                attribute = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D1110|ATB#Value") as IAttribute;
                if (attribute != null)
                {
                    bitParameterMapping[attribute] = "D1110";
                    attribute.ValueChanged += this.OnAttribute_ValueChanged;
                    SendInfoToHmi("D1110", attribute.AsBoolean());
                }
            }

            return result;
        }

        /// <summary>
        /// Only the local-control subscription is removed here before the base unlinks.
        /// </summary>
        protected override void UnlinkDeviceParameters()
        {
            if(atb_LocalControlEnabled != null)
            {
                atb_LocalControlEnabled.ValueChanged -= this.Atb_LocalControlEnabledValueChanged;
            }
            base.UnlinkDeviceParameters();
        }

        /// <summary>
        /// The changed attribute is ignored, because the update reads the stored field directly.
        /// </summary>
        private void Atb_LocalControlEnabledValueChanged(object sender, IAttribute notUsed)
        {
            this.UpdateUiForLocalControlMode();
        }

        private void UpdateUiForLocalControlMode()
        {
            // Only the exact string "Yes" gives true. A null attribute or any other text sends
            // false.
            bool value = "Yes".Equals(atb_LocalControlEnabled?.AsString());
            this.SendInfoToHmi("LOCAL_CONTROL_MODE_UPDATED", value);
        }
    }
}
