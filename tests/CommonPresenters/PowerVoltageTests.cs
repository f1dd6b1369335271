/*
 * Opens the drive's power voltage screen with the device online and checks it end to end. The test
 * opens the Diagnostics tab, picks the Drive tile on the Avatar sub-tab and checks that the Power
 * voltage entry stays hidden until slot 0's VIM gets a position. It then writes a dip record into
 * the device registers from 1204 and reads it back from the dip grid. Last, it clicks the dip
 * counter's Reset and reads the command from register 711. The base class's Dispose does the
 * closing and cleanup, so the test body does none.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Device;
using DriveDtm.Tests.AladdinDriveFunctionServices;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using FdtFrame;
using GarneVik.CustomControls;
using Jigfdt.Fdt100;
using ParametersManager.Architecture;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// The drive's power voltage screen on the Diagnostics tab (015 SystemAvatarPowerVoltage, its panels with 016
    /// PowerVoltageStatusPresenter and PowerVoltageDipSwellPresenter), online with the device stand-in: offered once the island
    /// has its VIM (016 EnergyMonInfoViewPresenter answers VIM_ENABLED and sends VIM_PRESENCE).
    /// </summary>
    public sealed class PowerVoltageTests : OnlineDeviceViewTests
    {
        /// <summary>
        /// The base constructor connects the DTM to the Modbus server and edits the topology to
        /// these names before the test body runs.
        /// </summary>
        public PowerVoltageTests() : base("Switch", "D001")
        {
        }

        /// <summary>
        /// Calls WaitFor up to five times so that a slow condition gets several rounds of waiting.
        /// The condition is checked before each round, so the calls stop as soon as it holds.
        /// </summary>
        private static void WaitLonger(Func<bool> condition)
        {
            for (int wait = 0; wait < 5 && !condition(); wait++)
            {
                WaitFor(condition);
            }
        }

        [Fact]
        public void WithAVimTheDrivesPowerVoltageShowsTheDipsTheDeviceRecordsAndResetsTheirCounter()
        {
            // The tab is opened through the kernel's internal service, the same way the other
            // device view tests open theirs.
            TopologyTests.Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "DiagnosticsTab");
            WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.DiagnosticsPanel>(screen).Any());
            TabControl subTabs = Find<TabControl>(screen).First(tabs => tabs.Name == "subTabs");
            subTabs.SelectedTab = subTabs.TabPages["Avatar"];
            WaitFor(() => Find<AvatarInfoTile>(subTabs.SelectedTab).Any(tile => tile.AvatarName == "Drive"));
            Find<AvatarInfoTile>(subTabs.SelectedTab).First(tile => tile.AvatarName == "Drive").SelectAvatar();
            WaitFor(() => Find<ListViewControl>(subTabs.SelectedTab).Any(node => node.Title == "Status"));
            // The Func looks the node up again on each call, because the entry can be redrawn.
            // Single throws if no node, or more than one, has this title.
            Func<ListViewControl> powerVoltage = () => Find<ListViewControl>(subTabs.SelectedTab).Single(node => node.Title == "Power voltage");

            // The VIM of slot 0 not placed on the island (its position 0): the entry is not offered; placed, it is.
            Assert.False(powerVoltage().Visible);
            // Writing 2 to slot 0's DevicePosition places the VIM on the island. The entry should
            // show only after this write.
            TopologyTests.Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel").parameterManagerPort
                .GetAttribute("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition").ChangeFrom(this, 2, true);
            WaitFor(() => powerVoltage().Visible);
            powerVoltage().SelectControl();
            WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.PowerVoltageDipSwell>(screen).Any());
            global::DtmCommonPanels.Diagnostics.PowerVoltageDipSwell dipSwell = Find<global::DtmCommonPanels.Diagnostics.PowerVoltageDipSwell>(screen).Single();
            DataGridView dips = (DataGridView)dipSwell.Controls.Find("DipRecords", true).Single();

            // The device records a dip, the screen open: 72 % from 2 December 2026 08:46:30 to 08:46:31.50 (year, month and day,
            // hour and minute, second and hundredths).
            Assert.True(registers.Write(this, 1204, new ushort[] { 72, 2026, 0x0C02, 0x082E, 0x1E00, 2026, 0x0C02, 0x082E, 0x1F32 }));
            // Waits for both Magnitude and Stop, so the asserts below run only once the whole row
            // is filled from the registers.
            WaitLonger(() => "72 %".Equals(dips.Rows[0].Cells["Magnitude"].Value) && dips.Rows[0].Cells["Stop"].Value != null);
            Assert.Equal("72 %", dips.Rows[0].Cells["Magnitude"].Value);
            // StartsWith is used because the cell text may go on past the seconds, for example
            // with the hundredths.
            Assert.StartsWith("02/12/2026 08:46:30", (string)dips.Rows[0].Cells["Start"].Value);
            Assert.StartsWith("02/12/2026 08:46:31", (string)dips.Rows[0].Cells["Stop"].Value);

            // The reset button is found by its Tag, which names the counter it resets.
            Button reset = Find<Button>(dipSwell).Single(button => "D607".Equals(button.Tag));
            WaitFor(() => reset.Enabled);
            reset.PerformClick();
            // The value starts at 0, so only a nonzero value written by the click ends the wait.
            ushort[] command = { 0 };
            WaitFor(() => registers.Read(this, 711, 1, out command) && command[0] != 0);
            Assert.Equal((ushort)DtmCommonShared.Commands.VoltageManagement.VOLT_MNTRG_CNTR_DIP_RESET_CMD, command[0]);
        }
    }
}
