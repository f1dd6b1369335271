using DtmCommonShared.Common;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using System.Collections.Generic;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Handles the Avatar Status view and its datasets for Motor Overheat Fault page.
    /// </summary>
    public class MotorOverheatAvatarStatusPresenter : AvatarStatusPresenter
    {
        private IAttribute motorTemperatureAttribute;
        private IAttribute atb_TemperatureSensor;

        /// <summary>
        /// Provides primitive initialization for the presenter business logic.
        /// </summary>
        /// <param name="controlsInfo">Information containing the list of data sets that need to be bound to the presenter.</param>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            var baseSuccess = base.Initialize(controlsInfo);

            if (avatarDeviceModel != null)
            {
                this.motorTemperatureAttribute = avatarDeviceModel.GetChild("CFG#MONITORING|PRM#D336|ATB#Value") as IAttribute;

                if (this.motorTemperatureAttribute != null)
                {
                    this.motorTemperatureAttribute.ValueChanged += MotorTemperatureAttribute_ValueChanged;
                    // process device value for the first time when the view is loaded
                    this.SendInfoToHmi("D336", GetProgressValue(this.motorTemperatureAttribute));
                }

                this.atb_TemperatureSensor = avatarDeviceModel.GetChild("CFG#LPROVERHEAT|PRM#D426|ATB#Value") as IAttribute;

                if (this.atb_TemperatureSensor != null)
                {
                    this.atb_TemperatureSensor.ValueChanged += Atb_TemperatureSensor_ValueChanged;
                    // process device value for the first time when the view is loaded
                    var isPTCBinaryUsed = "PTC Binary".Equals(this.atb_TemperatureSensor?.AsString());
                    this.SendInfoToHmi("TemperatureSensorUpdated", isPTCBinaryUsed);
                }
            }

            return baseSuccess;
        }

        protected override void UnlinkDeviceParameters()
        {
            if (this.motorTemperatureAttribute != null)
            {
                this.motorTemperatureAttribute.ValueChanged -= MotorTemperatureAttribute_ValueChanged;
            }

            if (this.atb_TemperatureSensor != null)
            {
                this.atb_TemperatureSensor.ValueChanged -= Atb_TemperatureSensor_ValueChanged;
            }

            base.UnlinkDeviceParameters();
        }

        private void MotorTemperatureAttribute_ValueChanged(object sender, IAttribute attribute)
        {
            int motorTemperatureValue = GetProgressValue(attribute);
            this.SendInfoToHmi("D336", motorTemperatureValue);
        }

        private void Atb_TemperatureSensor_ValueChanged(object sender, IAttribute attribute)
        {
            var isPTCBinaryUsed = "PTC Binary".Equals(this.atb_TemperatureSensor?.AsString());
            this.SendInfoToHmi("TemperatureSensorUpdated", isPTCBinaryUsed);
        }

        private int GetProgressValue(IAttribute attribute)
        {
            int progressValue = 0;
            int.TryParse(attribute?.AsString(), out progressValue);
            return progressValue;
        }
    }
}
