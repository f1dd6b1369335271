using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using GarneVik;
using Jigfdt.Fdt100;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// The Diagnostics tab of the device view as the Configuration function opens it: its Device sub-tab lists the island's
    /// devices (016 DiagnosticDevicePresenter) and shows the one picked with its status panel (016 DeviceInfoPresenter);
    /// its Avatar sub-tab shows the status of an avatar that has a device.
    /// </summary>
    public class DeviceInfoPresenterTests
    {
        [Fact]
        public void TheDeviceSubTabListsTheDevicesAndShowsThePickedOneWithItsStatusPanel()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            // The digital I/O device of slot 1 is a device of the avatar of slot 2.
            TopologyTests.System(dtm).ParametersManager.GetAttribute(
                "MDL#Topology|CFG#System_Temp|CFG#Drive_Temp|CFG#Slot1_Temp|PRM#Slot1_Identification|ATB#Slot1_Parent").ChangeFrom(this, "DEV#Drive$DEV#Slot2", true);
            TopologyTests.CreateTopology(dtm, "DigitalIO", "D001");
            HMIActiveX screen = OpenDeviceView(dtm);
            Form window = new Form { ClientSize = new System.Drawing.Size(900, 600) };
            screen.Dock = DockStyle.Fill;
            window.Controls.Add(screen);
            window.Show();
            try
            {
                TopologyTests.Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "DiagnosticsTab");
                WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.DiagnosticsPanel>(screen).Any());
                TabControl subTabs = Find<TabControl>(screen).First(tabs => tabs.Name == "subTabs");
                subTabs.SelectedTab = subTabs.TabPages["Device"];
                WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.DigitalIODeviceStatus>(screen).Any());

                // The drive and the digital I/O device, each tile within the list; the first picked: the status panel of its kind, and
                // the device the diagnostics service reads.
                FlowLayoutPanel list = Find<FlowLayoutPanel>(Find<global::DtmCommonPanels.Diagnostics.DeviceView>(screen).Single()).First(panel => panel.Name == "flpnl_PhysicalView");
                List<DiagnosticPhysicalView> tiles = list.Controls.OfType<DiagnosticPhysicalView>().ToList();
                Assert.Equal(new[] { "DEV#Drive", "DEV#Drive$DEV#Slot1" }, tiles.Select(tile => ((DtmCommonShared.PhysicalViewInfo)tile.Tag).SlotId));
                Assert.All(tiles, tile => Assert.True(tile.Bottom <= list.ClientSize.Height, tile.Bounds + " in " + list.ClientSize));
                // The digital I/O device (position 2, after the drive's 1) picked.
                tiles[1].SelectDevice();
                WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.DigitalIODeviceStatus>(screen).Any());
                Assert.Equal("DEV#Drive$DEV#Slot1", Find<global::DtmCommonPanels.Diagnostics.DigitalIODeviceStatus>(screen).Single().GetPropertyValue("CLIENT_OWNER_ID"));
                Assert.Equal("DEV#Drive$DEV#Slot1", ExtraData(dtm).GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveDeviceNode").AsString());

                // The avatar of slot 2 (it has the switch): its status panel.
                subTabs.SelectedTab = subTabs.TabPages["Avatar"];
                WaitFor(() => Find<GarneVik.CustomControls.AvatarInfoTile>(subTabs.SelectedTab).Any(tile => tile.AvatarName == "D001"));
                Find<GarneVik.CustomControls.AvatarInfoTile>(subTabs.SelectedTab).First(tile => tile.AvatarName == "D001").SelectAvatar();
                WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.D001AvatarStatus>(screen).Any());
                Assert.Equal("DEV#Drive$DEV#Slot2", Find<global::DtmCommonPanels.Diagnostics.D001AvatarStatus>(screen).Single().GetPropertyValue("CLIENT_OWNER_ID"));
            }
            finally
            {
                ((IDtmActiveXControl)screen).PrepareToRelease();
                screen.OnReadyToRelease();
                dtm.PrepareToRelease();
                window.Close();
            }
        }
    }
}
