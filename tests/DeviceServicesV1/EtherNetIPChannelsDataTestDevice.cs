using System.Xml;
using AladdinDeviceServicesV1.ProcessChannels;
using ArchitectureLayer.Architecture.Attributes;
using RENLAVO.SysDev.Architecture;

namespace DriveDtm.Tests.DeviceServicesV1
{
    /// <summary>
    /// A device of the topology ("Drive") owning the EtherNet/IP channels data service (041) its configuration gives it.
    /// </summary>
    public class EtherNetIPChannelsDataTestDevice : DeviceBrick
    {
        [ProvidedService]
        private AladdinSetEtherNetIPChannelsData setEtherNetIPChannelsData;

        protected override void Loading(XmlDocument architectureElementConfiguration)
        {
            this.deviceId = "Drive";
            base.Loading(architectureElementConfiguration);
            this.setEtherNetIPChannelsData = new AladdinSetEtherNetIPChannelsData(this);
        }
    }
}
