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
    /// What the drive's and the avatars' screens show, online with the device stand-in (seeded with the register table of the
    /// device models) and the island's avatars D001 and L003 with the switch.
    /// </summary>
    public sealed class DriveAndAvatarScreensTests : OnlineDeviceViewTests
    {
        public DriveAndAvatarScreensTests() : base("D001", "L003", "Switch")
        {
        }

        /// <summary>The Diagnostics tab's sub-tab of that name.</summary>
        private TabPage DiagnosticsSubTab(string name)
        {
            return DiagnosticsSubTab(dtm, screen, name);
        }

        internal static TabPage DiagnosticsSubTab(ProductDtm dtm, HMIActiveX screen, string name)
        {
            TopologyTests.Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "DiagnosticsTab");
            WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.DiagnosticsPanel>(screen).Any());
            TabControl subTabs = Find<TabControl>(screen).First(tabs => tabs.Name == "subTabs");
            subTabs.SelectedTab = subTabs.TabPages[name];
            return subTabs.SelectedTab;
        }

        /// <summary>The Diagnostics tab's Avatar sub-tab, the avatar named picked and its function of that title.</summary>
        private T ShowFunction<T>(string avatarName, string title) where T : Control
        {
            return ShowFunction<T>(dtm, screen, avatarName, title);
        }

        internal static T ShowFunction<T>(ProductDtm dtm, HMIActiveX screen, string avatarName, string title) where T : Control
        {
            TabPage avatars = DiagnosticsSubTab(dtm, screen, "Avatar");
            WaitFor(() => Find<AvatarInfoTile>(avatars).Any(tile => tile.AvatarName == avatarName));
            Find<AvatarInfoTile>(avatars).First(tile => tile.AvatarName == avatarName).SelectAvatar();
            WaitFor(() => Find<ListViewControl>(avatars).Any(node => node.Title == title));
            Find<ListViewControl>(avatars).First(node => node.Title == title).SelectControl();
            WaitFor(() => Find<T>(screen).Any());
            return Find<T>(screen).Single();
        }

        [Fact]
        public void TheDrivesSystemStatusNamesTheStateOfTheStatusBitsTheDeviceSets()
        {
            // The device sets its warning bit D530 (register 117), which the drive's status screen reads.
            ShowFunction<global::DtmCommonPanels.Diagnostics.SystemAvatarStatus>("Drive", "Status");
            Assert.True(registers.Write(this, 117, new ushort[] { 1 }));
            var drive = TopologyTests.System(dtm).SubDevices["DEV#Drive"].ParametersManager;
            for (int wait = 0; wait < 5 && !drive.GetAttribute("MDL#DeviceParameters|CFG#STATUS|PRM#D530|ATB#Value").AsBoolean(); wait++)
            {
                WaitFor(() => drive.GetAttribute("MDL#DeviceParameters|CFG#STATUS|PRM#D530|ATB#Value").AsBoolean());
            }

            // The Control screen opened: its presenter names the drive's status from its status bits.
            ShowFunction<global::DtmCommonPanels.ControlPanel.ControlPanel>("Drive", "Control");
            global::DtmCommonPanels.Common.DtmParameterUserControl status = Find<global::DtmCommonPanels.Common.DtmParameterUserControl>(
                ShowFunction<global::DtmCommonPanels.Diagnostics.SystemAvatarStatus>("Drive", "Status")).Single(control => control.LinkedParameterName == "D_SystemStatus");
            WaitFor(() => status.Value == "Warning");
            Assert.Equal("Warning", status.Value);
        }

        [Fact]
        public void TheDrivesSystemStatusFollowsTheDeviceOnceControlHasOpened()
        {
            // Control opened once, then the status screen: the device's status bits change while it is shown.
            ShowFunction<global::DtmCommonPanels.ControlPanel.ControlPanel>("Drive", "Control");
            global::DtmCommonPanels.Common.DtmParameterUserControl status = Find<global::DtmCommonPanels.Common.DtmParameterUserControl>(
                ShowFunction<global::DtmCommonPanels.Diagnostics.SystemAvatarStatus>("Drive", "Status")).Single(control => control.LinkedParameterName == "D_SystemStatus");
            foreach (var step in new[] { (warning: 1, error: 0, shown: "Warning"), (warning: 0, error: 1, shown: "Error"), (warning: 1, error: 0, shown: "Warning") })
            {
                Assert.True(registers.Write(this, 117, new ushort[] { (ushort)step.warning }));
                Assert.True(registers.Write(this, 121, new ushort[] { (ushort)step.error }));
                for (int wait = 0; wait < 5 && status.Value != step.shown; wait++)
                {
                    WaitFor(() => status.Value == step.shown);
                }

                Assert.Equal(step.shown, status.Value);
            }
        }

        [Fact]
        public void TheAvatarsCurrentIsShownWithItsUnit()
        {
            Control irms = ShowFunction<global::DtmCommonPanels.Diagnostics.D001AvatarStatus>("D001", "Status").Controls.Find("lblIRMS", true).Single();
            WaitFor(() => irms.Text == "0 A");
            Assert.Equal("0 A", irms.Text);
        }

        [Fact]
        public void TheCompareHeadersAndTheDevicesStatesReadAsCaptions()
        {
            TabPage compare = DiagnosticsSubTab("Compare");
            WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.CompareDeviceView>(compare).Any());
            Assert.Equal(new[] { "Island", "Mismatches", "Project" }, Find<Label>(compare).Where(label => label.Name.StartsWith("lbl") && label.Name.EndsWith("eader")).Select(label => label.Text).Distinct().OrderBy(text => text));

            // The devices of the island (the Device sub-tab), each with its state: the drive's device (state 0) is offline.
            TabPage devices = DiagnosticsSubTab("Device");
            WaitFor(() => Find<global::GarneVik.DiagnosticPhysicalView>(devices).Any(view => view.DeviceStatus == "0"));
            Assert.Contains(Find<global::GarneVik.DiagnosticPhysicalView>(devices).Single(view => view.DeviceStatus == "0").Controls.OfType<Label>(), label => label.Text == "Offline");
        }

        [Fact]
        public void TheCompareDeviceViewShowsEachDevicesStateWithinItsTab()
        {
            // The device holds the project's topology (LocalTopology.tpl, as the context file function writes it): its devices are the project's.
            new global::DtmCommonShared.Common.ContextFileHelper(TopologyTests.Kernel(dtm)).BuildTopologyFileHash(out byte[] topology);
            Directory.CreateDirectory(Path.Combine(files, "usr/active/config"));
            File.WriteAllBytes(Path.Combine(files, "usr/active/config/LocalTopology.tpl"), topology);
            TabControl views = Find<TabControl>(DiagnosticsSubTab("Compare")).Single(tabs => tabs.Name == "tbCompareView");
            views.SelectedTab = views.TabPages["compareDeviceViewTabPage"];
            Func<global::GarneVik.DiagnosticPhysicalView[]> identical = () => Find<global::GarneVik.DiagnosticPhysicalView>(views.SelectedTab).Where(view => view.DeviceStatus == "NoMismatch").ToArray();
            for (int wait = 0; wait < 10 && identical().Length < 2; wait++)
            {
                WaitFor(() => identical().Length == 2);
            }

            // The drive, in the project's row and the island's: its state's caption fits its label, and its view its tab.
            Assert.Equal(2, identical().Length);
            foreach (global::GarneVik.DiagnosticPhysicalView view in identical())
            {
                Label state = view.Controls.OfType<Label>().Single(label => label.Text == "No mismatch");
                Assert.True(TextRenderer.MeasureText(state.Text, state.Font, new System.Drawing.Size(state.Width, 0), TextFormatFlags.WordBreak).Height <= state.Height);
                Assert.True(views.SelectedTab.RectangleToClient(view.RectangleToScreen(view.ClientRectangle)).Bottom <= views.SelectedTab.ClientSize.Height);
            }
        }
    }
}
