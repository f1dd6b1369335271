using DtmCommonShared.Common;
using ParametersManager.Valorizations;
using ParametersManager.Valorizations.Attributes;
using System.Collections.Generic;

namespace DtmCommonPresenter.Diagnostics
{
    /// <summary>
    /// Handles the Avatar Status view and its datasets for DNR Fault page.
    /// </summary>
    public class L004AvatarStatusPresenter : L003AvatarStatusPresenter
    {
        private IAttribute d527Attr;
        private IAttribute safeStopStsAttribute;

        /// <summary>
        /// Provides primitive initialization for the presenter business logic.
        /// </summary>
        /// <param name="controlsInfo">Information containing the list of data sets that need to be bound to the presenter.</param>
        public override bool Initialize(Dictionary<string, ParameterControlInfo> controlsInfo)
        {
            var baseSuccess = base.Initialize(controlsInfo);
            this.InitializeSafeStopStatus();
            this.GetPropertyValue("CLIENT_OWNER_ID");

            if (this.avatarDeviceModel != null)
            {
                this.d527Attr = avatarDeviceModel.GetChild("CFG#CONFIGURATION|PRM#D527|ATB#Value") as IAttribute;
                if (this.d527Attr != null)
                {
                    this.d527Attr.ValueChanged += OnSafeGroup_ValueChanged;
                    var d527Value = this.d527Attr.AsString();
                    this.SendInfoToHmi("D527", d527Value);
                    if (this.safeStatusParameterMapping.ContainsKey(d527Value))
                    {
                        this.safeStopStsAttribute = this.safeStatusParameterMapping[d527Value];
                        // process device value for the first time when the view is loaded
                        this.safeStopStsAttribute.ValueChanged += OnSafeStopStatus_ValueChanged;
                        this.SendInfoToHmi("SafeStopStatus", this.safeStopStsAttribute.AsDisplayedValue());
                    }
                }
            }
            return baseSuccess;
        }

        protected override void UnlinkDeviceParameters()
        {
            if (this.d527Attr != null)
            {
                this.d527Attr.ValueChanged -= OnSafeGroup_ValueChanged;
            }

            if (this.safeStopStsAttribute != null)
            {
                this.safeStopStsAttribute.ValueChanged -= this.OnSafeStopStatus_ValueChanged;
            }

            base.UnlinkDeviceParameters();
        }

        protected override void SynchronizedAttributeValueChanged(object sender, IAttribute attribute)
        {
            base.SynchronizedAttributeValueChanged(sender, attribute);

            // on device connect/disconnect, when the SafeStop related parameters will be synchronized/unsynchronized, we must forcibly send all relevant values to HMI,
            // to render proper values on page load
            if (SynchronizedYes.Equals(attribute.AsString()))
            {
                if (this.d527Attr != null)
                {
                    this.OnSafeGroup_ValueChanged(this, this.d527Attr);
                }
                if (this.safeStopStsAttribute != null)
                {
                    this.OnSafeStopStatus_ValueChanged(this, this.safeStopStsAttribute);
                }
            }
        }

        private void OnSafeGroup_ValueChanged(object sender, IAttribute attribute)
        {
            var safeGroupValue = attribute.AsString();

            if (this.safeStatusParameterMapping.ContainsKey(safeGroupValue) && this.safeStopStsAttribute != this.safeStatusParameterMapping[safeGroupValue])
            {
                if (this.safeStopStsAttribute != null)
                {
                    this.safeStopStsAttribute.ValueChanged -= this.OnSafeStopStatus_ValueChanged;
                }
                this.safeStopStsAttribute = this.safeStatusParameterMapping[safeGroupValue];
                this.safeStopStsAttribute.ValueChanged += this.OnSafeStopStatus_ValueChanged;
                this.SendInfoToHmi("SafeStopStatus", this.safeStopStsAttribute.AsDisplayedValue());
            }
            this.SendInfoToHmi(attribute.Parent.Id, attribute.AsString());
        }

        private void OnSafeStopStatus_ValueChanged(object sender, IAttribute attribute)
        {
            this.SendInfoToHmi("SafeStopStatus", attribute.AsDisplayedValue());
        }
    }
}
