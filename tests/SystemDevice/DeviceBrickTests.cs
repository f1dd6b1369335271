using DriveDtm.Tests.FactorySettings;
using DriveDtm.Tests.HelpManager;
using Xunit;

namespace DriveDtm.Tests.SystemDevice
{
    /// <summary>
    /// A device brick run by the kernel: the services it is asked for are its own, found by id; an unknown id or a
    /// service of another brick is refused.
    /// </summary>
    public class DeviceBrickTests
    {
        [Fact]
        public void TheDeviceRunsItsOwnServicesAndRefusesOthers()
        {
            using (PmTestKernel kernel = new PmTestKernel("Drive", typeof(FactorySettingsTestDevice), "ParametersManager"))
            {
                FactorySettingsTestDevice device = kernel.Brick<FactorySettingsTestDevice>("Drive");

                Assert.True(device.SynchronousServiceExists("ApplyFactorySettingsOnlineService"));
                Assert.False(device.SynchronousServiceExists("NoSuchService"));
                Assert.Null(device.ExecuteSynchronousDeviceService("NoSuchService"));
                // "Name" is a service of the host brick, not of the device.
                Assert.False(device.SynchronousServiceExists("Name"));
                Assert.Null(device.ExecuteSynchronousDeviceService("Name"));
                Assert.Same(device, device.GetRootDevice());
            }
        }
    }
}
