/*
 * Adds the D1043 and D1042 status bits to the L006 presenter's initialization once the base has
 * run. For each bit present in the device model, the attribute is mapped to its id in
 * bitParameterMapping and subscribed to the shared change handler. Its current boolean is sent to
 * the HMI immediately, so the panel starts in step with the device.
 */
using System.Collections.Generic;
using DtmCommonShared;
using DtmCommonShared.Common;
using ParametersManager.Valorizations.Attributes;
using ParametersManager.Valorizations.Configurations;
using ParametersManager.Valorizations.Parameters;

namespace DtmCommonPresenter.Diagnostics
{
    public class A007AvatarStatusPresenter : L006AvatarStatusPresenter
    {
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            bool initialized = base.Initialize(controlsInfo);
            GetPropertyValue("CLIENT_OWNER_ID");

            if (avatarDeviceModel != null)
            {
                IAttribute D1042Parameter = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D1043|ATB#Value") as IAttribute;
                // Each lookup has its own null check, so one absent bit does not stop the other
                // from being linked.
                if (D1042Parameter != null)
                {
                    bitParameterMapping[D1042Parameter] = "D1043";
                    D1042Parameter.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D1043", D1042Parameter.AsBoolean());
                }
                D1042Parameter = avatarDeviceModel.GetChild("CFG#STATUS|PRM#D1042|ATB#Value") as IAttribute;
                if (D1042Parameter != null)
                {
                    bitParameterMapping[D1042Parameter] = "D1042";
                    D1042Parameter.ValueChanged += OnAttribute_ValueChanged;
                    SendInfoToHmi("D1042", D1042Parameter.AsBoolean());
                }
            }
            return initialized;
        }
        
    }
}
