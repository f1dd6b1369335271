using System;
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonPanels.Common;
using GarneVik.CustomControls;
using ParametersManager.Architecture;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// An avatar's Power and Voltage screens on the Energy Monitoring tab (015 PowerMonitorPanel with 016
    /// PowerMonitorPresenter, GUIViews PowerMonitorPanel and VoltageMonitorPanel), online with the device stand-in once the
    /// island's VIM is placed: the values the device reports, and their Reset written to the avatar's command register.
    /// </summary>
    public sealed class PowerMonitorTests : OnlineDeviceViewTests
    {
        public PowerMonitorTests() : base("D001", "L003")
        {
        }

        private Control ShowEntry(string title)
        {
            Find<ListViewControl>(screen).First(node => node.Title == title).SelectControl();
            WaitFor(() => Find<global::DtmCommonPanels.EnergyMonitor.PowerMonitorPanel>(screen).Any(panel => panel.Visible && Find<Button>(panel).Any()));
            return Find<global::DtmCommonPanels.EnergyMonitor.PowerMonitorPanel>(screen).Single(panel => panel.Visible && Find<Button>(panel).Any());
        }

        private ushort WrittenCommand(ushort register)
        {
            ushort[] command = { 0 };
            WaitFor(() => registers.Read(this, register, 1, out command) && command[0] != 0);
            return command[0];
        }

        [Fact]
        public void PowerShowsWhatTheDeviceReportsAndThePowerAndVoltageResetsWriteTheirCommands()
        {
            // The user turns the avatar's energy management on (My Avatars), which places the VIM and enables Energy Monitoring.
            TabControl tabs = Find<TabControl>(screen).First(control => control.Name == "tabControl");
            tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(tab => tab.Text == "My Avatars");
            WaitFor(() => Find<AvatarInfoTile>(screen).Any(tile => tile.AvatarName == "L003" && tile.Visible));
            Find<AvatarInfoTile>(screen).First(tile => tile.AvatarName == "L003" && tile.Visible).SelectAvatar();
            WaitFor(() => Find<DtmParameterUserControl>(screen).Any(control => control.LinkedParameterName == "D162" && control.LinkedParameterFullPath.Contains("Slot2")));
            TopologyTests.Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot2#DeviceModule.CD.ParameterModel").parameterManagerPort
                .GetAttribute("MDL#DeviceParameters|CFG#ENERGYMANAGEMENT|PRM#D162|ATB#Value").ChangeFromDisplayedString(this, "Yes");
            TabPage energyMonitoring = tabs.TabPages.Cast<TabPage>().First(tab => tab.Text == "Energy Monitoring");
            WaitFor(() => energyMonitoring.Enabled);
            tabs.SelectedTab = energyMonitoring;
            WaitFor(() => Find<AvatarInfoTile>(energyMonitoring).Any(tile => tile.AvatarName == "L003" && tile.Visible));
            Find<AvatarInfoTile>(energyMonitoring).First(tile => tile.AvatarName == "L003").SelectAvatar();
            WaitFor(() => Find<ListViewControl>(screen).Any(node => node.Title == "Power" && node.Visible));

            // Power: the device's max total active power D139 (register 1475) shown; its Reset writes the power command 712.
            Control power = ShowEntry("Power");
            Assert.True(registers.Write(this, 1475, new ushort[] { 1234 }));
            Func<DtmParameterUserControl> maxActivePower = () => Find<DtmParameterUserControl>(power).Single(control => control.LinkedParameterName == "D139");
            WaitFor(() => maxActivePower().Value == "1234");
            Assert.Equal("1234", maxActivePower().Value);
            Button reset = Find<Button>(power).Single(button => "D139".Equals(button.Tag));
            WaitFor(() => reset.Enabled);
            reset.PerformClick();
            Assert.Equal((ushort)DtmCommonShared.Commands.PowerManagement.RESET_MAX_TOTAL_ACTIVE_POWER, WrittenCommand(712));

            // Voltage: the swell counter D623's Reset writes the voltage command 711.
            Control voltage = ShowEntry("Voltage");
            reset = Find<Button>(voltage).Single(button => "D623".Equals(button.Tag));
            WaitFor(() => reset.Enabled);
            reset.PerformClick();
            Assert.Equal((ushort)DtmCommonShared.Commands.VoltageManagement.VOLTAGE_SWELL_COUNTER_RESET, WrittenCommand(711));
            // The energy management edited is not applied when the screen closes.
            DtmWrapperTests.AnswerTheMessage("No");
        }
    }
}
