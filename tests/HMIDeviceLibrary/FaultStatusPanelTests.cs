using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.DeviceViewTabsPanel;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;

namespace DriveDtm.Tests.HMIDeviceLibrary
{
    /// <summary>
    /// The island's fault status in the device view's alarm and fault status, as the Configuration function opens it after
    /// a topology: the counts of trips and warnings of the drive and the avatars (003 FaultStatusPresenter) and the notice
    /// of a newer firmware.
    /// </summary>
    public class FaultStatusPanelTests
    {
        [Fact]
        public void TheDeviceViewShowsTheCountsOfTheIslandsTripsAndWarningsAndTheNewFirmwareNotice()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            HMIActiveX screen = DeviceViewTabsTests.OpenDeviceView(dtm);
            Control critical = screen.Controls.Find("criticalLabel", true).Single();
            Control newFirmware = screen.Controls.Find("newFirmwareLink", true).Single();
            // Offline the avatar's status word (3201) has its bit 0 cleared: one critical.
            DeviceViewTabsTests.WaitFor(() => critical.Text == "Critical: 1");
            Assert.Equal("Critical: 1", critical.Text);
            Assert.Equal("Non critical: 0", screen.Controls.Find("nonCriticalLabel", true).Single().Text);
            Assert.False(newFirmware.Visible);

            // Two trip bits of the avatar of slot 2, then the firmware check's result.
            TopologyTests.System(dtm).SubDevices["DEV#Drive"].SubDevices["DEV#Drive$DEV#Slot2"].ParametersManager
                .GetAttribute("MDL#DeviceParameters|CFG#RegParamConfig|PRM#Parameter_452|ATB#Value").ChangeFromString(null, "3", true);
            DeviceViewTabsTests.ExtraData(dtm).GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#NewFirmwareAvailable").ChangeFromString(null, "True", true);
            DeviceViewTabsTests.WaitFor(() => critical.Text == "Critical: 3" && newFirmware.Visible);
            Assert.Equal("Critical: 3", critical.Text);
            Assert.True(newFirmware.Visible);
            DeviceViewTabsTests.Close(dtm, screen);
        }
    }
}
