/*
 * Runs the service in a small kernel holding only the test device and a parameters manager, with a
 * device parameters model loaded from an inline XML string. The configuration id is the one thing
 * the two tests vary, so the refusal case differs from the working one only in the configuration's
 * name.
 */
using DriveDtm.Tests.HelpManager;
using ParametersManager.Valorizations.Configurations;
using Xunit;

namespace DriveDtm.Tests.DeviceServicesV1
{
    /// <summary>
    /// The EtherNet/IP channels data service, run by id through a device in a kernel: the requested packet intervals
    /// the PLC configuration gives (in microseconds) become the device's IO scanning RPI parameters (in milliseconds).
    /// </summary>
    public class EtherNetIPChannelsDataTests
    {
        private const string ServiceId = "SetEtherNetIPChannelsData";

        /// <summary>
        /// Builds a model whose two UInt16 parameters both default to 100, so any other value after
        /// the service shows it wrote them; configurationId names the configuration that groups
        /// them.
        /// </summary>
        private static string DeviceParametersModel(string configurationId)
        {
            return "<Model id='DeviceParameters'><Attributes><Attribute id='Value' dataTypeId='UInt16' defaultValue='0'/></Attributes>" +
                "<Parameters><Parameter id='IOScanning_RPI'><Attribute attributeId='Value' defaultValue='100'/></Parameter>" +
                "<Parameter id='IOScanning_RPI2'><Attribute attributeId='Value' defaultValue='100'/></Parameter></Parameters>" +
                "<Configurations><Configuration id='" + configurationId + "'><Parameter parameterId='IOScanning_RPI'/>" +
                "<Parameter parameterId='IOScanning_RPI2'/></Configuration></Configurations></Model>";
        }

        [Fact]
        public void TheRequestedPacketIntervalsBecomeTheIOScanningParameters()
        {
            using (PmTestKernel kernel = new PmTestKernel("Drive", typeof(EtherNetIPChannelsDataTestDevice), "ParametersManager"))
            {
                kernel.ParametersManager.LoadModelFromResource(DeviceParametersModel("IOScanningConfiguration"), null);
                EtherNetIPChannelsDataTestDevice device = kernel.Brick<EtherNetIPChannelsDataTestDevice>("Drive");

                Assert.True(device.InitSynchronousDeviceService(ServiceId));
                // The single argument is an array of interval strings in microseconds, in the
                // order of the two parameters: 20000 and 50000 are expected back as 20 and 50,
                // each divided by 1000.
                object[] result = device.ExecuteSynchronousDeviceService(ServiceId, new object[] { new[] { "20000", "50000" } });

                Assert.Equal("true", result[0]);
                IConfiguration ioScanning = kernel.ParametersManager.GetModel("DeviceParameters").GetConfiguration("IOScanningConfiguration");
                Assert.Equal("20", ioScanning.GetParameter("IOScanning_RPI").GetAttributeValue("Value"));
                Assert.Equal("50", ioScanning.GetParameter("IOScanning_RPI2").GetAttributeValue("Value"));
            }
        }

        [Fact]
        public void ADeviceWithoutIOScanningConfigurationRefusesTheService()
        {
            using (PmTestKernel kernel = new PmTestKernel("Drive", typeof(EtherNetIPChannelsDataTestDevice), "ParametersManager"))
            {
                kernel.ParametersManager.LoadModelFromResource(DeviceParametersModel("OtherConfiguration"), null);

                // Initialization alone fails here, before any execution, because the model lacks a
                // configuration named IOScanningConfiguration.
                Assert.False(kernel.Brick<EtherNetIPChannelsDataTestDevice>("Drive").InitSynchronousDeviceService(ServiceId));
            }
        }
    }
}
