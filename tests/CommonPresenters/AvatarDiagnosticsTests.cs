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
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// The functions of an avatar on the Diagnostics tab of the device view, online with the device stand-in (seeded with the
    /// register table of the device models) and the island's avatars in the topology: the avatar's counters (016
    /// AvatarCountersPresenter), its event log (016 EventLogsPresenter) and the island's control panel (016 ControlPanelPresenter).
    /// </summary>
    public sealed class AvatarDiagnosticsTests : OnlineDeviceViewTests
    {
        // The user adds the island's avatars online: the D001 avatar of slot 2, with the switch of slot 1.
        public AvatarDiagnosticsTests() : base("Switch", "D001")
        {
        }

        private ushort Register(ushort address)
        {
            ushort[] values;
            Assert.True(registers.Read(this, address, 1, out values));
            return values[0];
        }

        /// <summary>The Diagnostics tab's Avatar sub-tab, the avatar named picked and its function of that title.</summary>
        private T ShowFunction<T>(string avatarName, string title) where T : Control
        {
            TopologyTests.Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "DiagnosticsTab");
            WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.DiagnosticsPanel>(screen).Any());
            TabControl subTabs = Find<TabControl>(screen).First(tabs => tabs.Name == "subTabs");
            subTabs.SelectedTab = subTabs.TabPages["Avatar"];
            WaitFor(() => Find<AvatarInfoTile>(subTabs.SelectedTab).Any(tile => tile.AvatarName == avatarName));
            Find<AvatarInfoTile>(subTabs.SelectedTab).First(tile => tile.AvatarName == avatarName).SelectAvatar();
            WaitFor(() => Find<ListViewControl>(subTabs.SelectedTab).Any(node => node.Title == title));
            Find<ListViewControl>(subTabs.SelectedTab).First(node => node.Title == title).SelectControl();
            WaitFor(() => Find<T>(screen).Any());
            return Find<T>(screen).Single();
        }

        [Fact]
        public void TheAvatarsCountersAreReadFromTheDeviceAndTheirResetIsWritten()
        {
            global::DtmCommonPanels.Diagnostics.DeviceAvatarCounters counters = ShowFunction<global::DtmCommonPanels.Diagnostics.DeviceAvatarCounters>("D001", "Counters");
            global::DtmCommonPanels.Common.DtmParameterUserControl trips = Find<global::DtmCommonPanels.Common.DtmParameterUserControl>(counters).Single(control => control.LinkedParameterName == "TripCounter");

            // The device counts a trip of the avatar: its counter shows it.
            Assert.True(registers.Write(this, 1194, new ushort[] { 7 }));
            WaitFor(() => trips.Value == "7");
            Assert.Equal("7", trips.Value);

            Button reset = (Button)counters.Controls.Find("btnResetTrip", true).Single();
            WaitFor(() => reset.Enabled);
            reset.PerformClick();
            WaitFor(() => Register(1188) != 0);
            Assert.Equal((ushort)DtmCommonShared.Commands.RstCmd.TRP, Register(1188));
        }

        [Fact]
        public void TheDrivesTripRecordShowsTheDateAndEventTheDeviceRecords()
        {
            DataGridView records = Find<DataGridView>(ShowFunction<global::DtmCommonPanels.Diagnostics.SystemAvatarCounter>("Drive", "Counters")).Single();

            // The device records a minor fault, the screen open: 2 December 2026 08:46:30, event 5 (year, month and day, hour
            // and minute, second and hundredths, event).
            Assert.True(registers.Write(this, 1198, new ushort[] { 2026, 0x0C02, 0x082E, 0x1E00, 5 }));
            WaitFor(() => "5".Equals(records.Rows[0].Cells["TripId"].Value));
            Assert.Equal("5", records.Rows[0].Cells["TripId"].Value);
            Assert.StartsWith("02/12/2026 08:46:30", (string)records.Rows[0].Cells["DateTimeStamp"].Value);
        }

        [Fact]
        public void TheAvatarsEventLogListsTheDevicesEventsOfTheAvatar()
        {
            Directory.CreateDirectory(Path.Combine(files, "usr/active/log"));
            File.WriteAllText(Path.Combine(files, "usr/active/log/EventLog.csv"),
                "2026-12-01 10:00:00;Pump 1;Switch;Trip;Overload\n2026-12-02 11:00:00;Fan 2;Switch;Warning;Phase loss\n");
            // The avatar's name tag, by which the device's events name it.
            TopologyTests.System(dtm).SubDevices["DEV#Drive"].SubDevices["DEV#Drive$DEV#Slot2"].ParametersManager
                .GetAttribute("MDL#DeviceParameters|CFG#IDENTIFICATION|PRM#D67|ATB#Value").ChangeFromString(null, "Pump 1", true);
            global::DtmCommonPanels.Diagnostics.EventLogPanel log = ShowFunction<global::DtmCommonPanels.Diagnostics.EventLogPanel>("D001", "Event log");
            DataGridView events = (DataGridView)log.Controls.Find("eventLogs", true).Single();

            ((Button)log.Controls.Find("refresh", true).Single()).PerformClick();
            Assert.Equal(new[] { "Overload" }, events.Rows.Cast<DataGridViewRow>().Select(row => row.Cells["Description"].Value));
        }

        [Fact]
        public void TheEventLogsDatesAreTheDevicesOnAHostOfAnotherCalendar()
        {
            Directory.CreateDirectory(Path.Combine(files, "usr/active/log"));
            File.WriteAllText(Path.Combine(files, "usr/active/log/EventLog.csv"),
                "2026-12-01 10:00:00;Pump 1;Switch;Trip;Overload\n2026-12-02 11:00:00;Pump 1;Switch;Warning;Phase loss\n");
            TopologyTests.System(dtm).SubDevices["DEV#Drive"].SubDevices["DEV#Drive$DEV#Slot2"].ParametersManager
                .GetAttribute("MDL#DeviceParameters|CFG#IDENTIFICATION|PRM#D67|ATB#Value").ChangeFromString(null, "Pump 1", true);
            global::DtmCommonPanels.Diagnostics.EventLogPanel log = ShowFunction<global::DtmCommonPanels.Diagnostics.EventLogPanel>("D001", "Event log");
            DataGridView events = (DataGridView)log.Controls.Find("eventLogs", true).Single();

            System.Globalization.CultureInfo hostCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("th-TH");
            try
            {
                ((Button)log.Controls.Find("refresh", true).Single()).PerformClick();
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = hostCulture;
            }
            Assert.Equal(new object[] { new DateTime(2026, 12, 2, 11, 0, 0), new DateTime(2026, 12, 1, 10, 0, 0) },
                events.Rows.Cast<DataGridViewRow>().Select(row => row.Cells["DateTimeInfo"].Value));
        }

        [Fact]
        public void TheCompareListsTheAvatarOfTheSlotTheDevicesTopologyHoldsOtherwise()
        {
            // The island's second avatar, of another kind (L003), added online; the device's context file: the project's, its
            // avatar A1 another one (D002).
            TopologyTests.EditTopology(dtm, "Switch", "D001", "L003");
            string hash;
            string context = new DtmCommonShared.Common.ContextFileHelper(TopologyTests.Kernel(dtm)).CreateContextFile(out hash);
            Directory.CreateDirectory(Path.Combine(files, "usr/active/config"));
            File.WriteAllText(Path.Combine(files, "usr/active/config/Context.xml"), context.Replace("avatarNumber=\"1\" type=\"D001\"", "avatarNumber=\"1\" type=\"D002\""));
            TopologyTests.Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "DiagnosticsTab");
            WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.DiagnosticsPanel>(screen).Any());
            TabControl subTabs = Find<TabControl>(screen).First(tabs => tabs.Name == "subTabs");
            subTabs.SelectedTab = subTabs.TabPages["Compare"];

            WaitFor(() => Find<DataGridView>(subTabs.SelectedTab).Any(grid => grid.Rows.Count > 0));
            DataGridView mismatches = Find<DataGridView>(subTabs.SelectedTab).Single(grid => grid.Name == "misMatchDetailsGrid");
            // Its row: the avatar number, the mismatch, the project's avatar and the device's.
            Assert.Equal(new[] { "A1|Avatar mismatch|D001|D002" },
                mismatches.Rows.Cast<DataGridViewRow>().Select(row => string.Join("|", row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value))));

            // The device's topology the project's own: no row.
            File.WriteAllText(Path.Combine(files, "usr/active/config/Context.xml"), context);
            Find<global::DtmCommonPanels.Diagnostics.CompareAvatarView>(screen).Single().RefreshTopology();
            WaitFor(() => mismatches.Rows.Count == 0);
            Assert.Equal(0, mismatches.Rows.Count);
        }

        [Fact]
        public void TheCompareListsTheDevicesAvatarOfANumberTheProjectHasNot()
        {
            // The device's context file: the project's, its avatar numbered 2 instead of 1.
            string hash;
            string context = new DtmCommonShared.Common.ContextFileHelper(TopologyTests.Kernel(dtm)).CreateContextFile(out hash);
            Directory.CreateDirectory(Path.Combine(files, "usr/active/config"));
            File.WriteAllText(Path.Combine(files, "usr/active/config/Context.xml"), context.Replace("avatarNumber=\"1\" type=\"D001\"", "avatarNumber=\"2\" type=\"D001\""));
            TopologyTests.Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "DiagnosticsTab");
            WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.DiagnosticsPanel>(screen).Any());
            TabControl subTabs = Find<TabControl>(screen).First(tabs => tabs.Name == "subTabs");
            subTabs.SelectedTab = subTabs.TabPages["Compare"];

            WaitFor(() => Find<DataGridView>(subTabs.SelectedTab).Any(grid => grid.Rows.Count > 0));
            DataGridView mismatches = Find<DataGridView>(subTabs.SelectedTab).Single(grid => grid.Name == "misMatchDetailsGrid");
            // The project's A1 missing on the device, and the device's A2 missing in the project.
            Assert.Equal(new[] { "A1|Avatar missing|D001|Avatar not found", "A2|Avatar missing|Avatar not found|D001" },
                mismatches.Rows.Cast<DataGridViewRow>().Select(row => string.Join("|", row.Cells.Cast<DataGridViewCell>().Select(cell => cell.Value))));
        }

        [Fact]
        public void TheL017AvatarsPhaseCurrentsFollowTheDevice()
        {
            // The island's L017 avatar added online; its Status shows the three phase currents D505-D507 the device reports.
            TopologyTests.EditTopology(dtm, "Switch", "D001", "L017");
            // As a DTM loaded leaves it (005 ResetAnyPesistedAttributes): no sub tab named active, the Avatar sub tab shown is.
            ExtraData(dtm).GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveSubTab").ChangeFromString(null, string.Empty, true);
            global::DtmCommonPanels.Diagnostics.L017AvatarStatus status = ShowFunction<global::DtmCommonPanels.Diagnostics.L017AvatarStatus>("L017", "Status");
            Func<string> currents = () => string.Join("|", new[] { "lbl_IL1Rms", "lbl_IL2Rms", "lbl_IL3Rms" }.Select(name => status.Controls.Find(name, true).Single().Text));

            Assert.True(registers.Write(this, 1095, new ushort[] { 12, 13, 14 }));
            WaitFor(() => currents() == "12 A|13 A|14 A");
            Assert.Equal("12 A|13 A|14 A", currents());
        }

        [Fact]
        public void TheAvatarsLineStatusShowsTheTripTheDeviceReports()
        {
            global::DtmCommonPanels.Diagnostics.D001AvatarStatus status = ShowFunction<global::DtmCommonPanels.Diagnostics.D001AvatarStatus>("D001", "Status");
            Func<string> line = () => status.Controls.Find("lblElecLineStatus1", true).Single().Text + "|" + status.Controls.Find("lblElecLineStatus2", true).Single().Text.Trim();

            // The device reports a phase loss (D118) with the avatar's trip bit (D80).
            Assert.True(registers.Write(this, 1114, new ushort[] { 1 }));
            Assert.True(registers.Write(this, 1016, new ushort[] { 1 }));
            WaitFor(() => line() == "Tripped|Phase loss trip");
            Assert.Equal("Tripped|Phase loss trip", line());
        }

        [Fact]
        public void ResetTripsWritesTheAvatarsCommandRegister()
        {
            global::DtmCommonPanels.ControlPanel.ControlPanel control = ShowFunction<global::DtmCommonPanels.ControlPanel.ControlPanel>("Drive", "Control");
            Button resetTrips = (Button)control.Controls.Find("btn_ResetTrips", true).Single();
            WaitFor(() => resetTrips.Enabled);

            resetTrips.PerformClick();
            Assert.Equal(0x08, Register(8501) & 0x08);
        }
    }
}
