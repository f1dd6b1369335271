using System.IO;
using System.Xml;
using ArchitectureLayer.Architecture;
using ArchitectureLayer.Services;
using DriveDtm.Tests.HelpManager;
using RENLAVO.SysDev.Architecture;
using RENLAVO.SysDev.DeviceServices;
using Xunit;

namespace DriveDtm.Tests.SystemDevice
{
    /// <summary>
    /// The services a device's configuration names (DeviceServices) come from a services assembly; one that is not
    /// signed with the architecture layer's key is refused, so the device gets none of its services.
    /// </summary>
    public class DeviceServicesTests
    {
        public class ServicesTestDevice : DeviceBrick
        {
        }

        public class UnsignedTestService : SynchronousService
        {
            public UnsignedTestService(IDeviceBrick device)
                : base("UnsignedTestService", device)
            {
            }

            protected override object[] DoExecute(params object[] arguments)
            {
                return new object[] { true };
            }
        }

        [Fact]
        public void AServicesAssemblyThatIsNotSignedGivesTheDeviceNoService()
        {
            using (PmTestKernel kernel = new PmTestKernel("Drive", typeof(ServicesTestDevice), "ParametersManager"))
            {
                ServicesTestDevice device = kernel.Brick<ServicesTestDevice>("Drive");
                // The test assembly (not signed), named from the kernel's bin folder as a brick configuration names it.
                string servicesAssembly = "../" + Path.GetFileName(typeof(DeviceServicesTests).Assembly.Location);
                XmlDocument definition = new XmlDocument();
                definition.LoadXml("<DeviceServices><NotProtocol><Service serviceId='UnsignedTestService' assemblyPath='" +
                    servicesAssembly + "'/></NotProtocol></DeviceServices>");

                new DeviceServicesManager((IKernel)kernel.Kernel, device).LoadDeviceServicesDefinition(definition.DocumentElement, "Drive");

                Assert.False(device.SynchronousServiceExists("UnsignedTestService"));
            }
        }
    }
}
