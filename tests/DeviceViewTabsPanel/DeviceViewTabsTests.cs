using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using Jigfdt.Fdt100;
using ParametersManager.Architecture;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;

namespace DriveDtm.Tests.DeviceViewTabsPanel
{
    /// <summary>The device's screens in the device view's tabs, as the Configuration function opens them after a topology.</summary>
    public class DeviceViewTabsTests
    {
        private readonly Xunit.Abstractions.ITestOutputHelper output;
        public DeviceViewTabsTests(Xunit.Abstractions.ITestOutputHelper output) { this.output = output; }
        private const string DtmStatePath = "MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#DTM_STATE";

        internal static IKernel Kernel(ProductDtm dtm)
        {
            return (IKernel)typeof(DtmWrapper).GetField("archiLayer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dtm);
        }

        internal static IParametersManagerPort ExtraData(ProductDtm dtm)
        {
            return Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#SystemDeviceModule#SystemDeviceModule.CD.ExtraData.ParameterModel").parameterManagerPort;
        }

        /// <summary>The Configuration function's screen, in the DTM's ActiveX as the frame shows it.</summary>
        /// <summary>The call of the DTM's function Configuration (the device view), as GetFunctions lists it.</summary>
        internal static string ConfigurationCall(ProductDtm dtm)
        {
            string functionId = Regex.Match(dtm.GetFunctions(""), "functionId=\"(\\d+)\" name=\"Configuration\"").Groups[1].Value;
            return "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall fct:functionId=\"" + functionId + "\"/></FDT>";
        }

        internal static HMIActiveX OpenDeviceView(ProductDtm dtm)
        {
            HMIActiveX screen = new HMIActiveX();
            Assert.True(((IDtmActiveXControl)screen).Init("invoke1", ConfigurationCall(dtm), dtm));
            return screen;
        }

        /// <summary>The user types a value into a parameter control, which then tells its panel the value edited.</summary>
        internal static void Edit(global::DtmCommonPanels.Common.DtmParameterUserControl control, string text)
        {
            Find<TextBox>(control).First().Text = text;
            typeof(global::DtmCommonPanels.Common.DtmParameterUserControl).GetMethod("OnValueEdited", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, null);
        }

        internal static void Close(ProductDtm dtm, HMIActiveX screen)
        {
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            screen.OnReadyToRelease();
            Assert.True(dtm.PrepareToRelease());
        }

        internal static TabPage Tab(HMIActiveX screen, string title)
        {
            TabControl tabs = screen.Controls.Find("tabControl", true).OfType<TabControl>().First();
            return tabs.TabPages.Cast<TabPage>().First(page => page.Text == title);
        }

        internal static void WaitFor(Func<bool> condition)
        {
            for (int wait = 0; wait < 250 && !condition(); wait++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void TheTabsAreEnabledByTheDtmStateWhenTheDeviceViewOpensAndWhenTheStateChanges()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            // The state changes before the device view exists: its tabs take it when it opens.
            ExtraData(dtm).GetAttribute(DtmStatePath).ChangeFromString(this, "ISLAND_CONFIGURED");
            HMIActiveX screen = OpenDeviceView(dtm);

            Func<string, bool> enabled = title => Tab(screen, title).Enabled;
            WaitFor(() => !enabled("Diagnostics"));
            Assert.Equal(new[] { true, true, false, false, false },
                new[] { "My Island", "My Avatars", "Diagnostics", "Settings", "Energy Monitoring" }.Select(enabled));

            // The avatars configured: diagnostics and settings too, energy monitoring only once the VIM is set up and online.
            ExtraData(dtm).GetAttribute(DtmStatePath).ChangeFromString(this, "ISLAND_AVATAR_CONFIGURED");
            WaitFor(() => enabled("Diagnostics"));
            Assert.Equal(new[] { true, true, true, true, false },
                new[] { "My Island", "My Avatars", "Diagnostics", "Settings", "Energy Monitoring" }.Select(enabled));

            // The island edited: only its tab.
            ExtraData(dtm).GetAttribute(DtmStatePath).ChangeFromString(this, "EDIT_ISLAND");
            WaitFor(() => !enabled("My Avatars"));
            Assert.Equal(new[] { true, false, false, false, false },
                new[] { "My Island", "My Avatars", "Diagnostics", "Settings", "Energy Monitoring" }.Select(enabled));
            Close(dtm, screen);
        }
        private static bool Holds(Control control, Type type)
        {
            return control.Controls.Cast<Control>().Any(child => type.IsInstanceOfType(child) || Holds(child, type));
        }

        /// <summary>Each tab the device view opens with shows its screen once picked (the first one at once), with what its presenter sends.</summary>
        [Theory]
        [InlineData("TopologyTabPage", "My Island", typeof(MelvoVex.MyIsland.MyIslandPanel))]
        [InlineData("MyAvatarTab", "My Avatars", typeof(MelvoVex.MyAvatar.MyAvatarTab))]
        [InlineData("DiagnosticsTab", "Diagnostics", typeof(global::DtmCommonPanels.Diagnostics.DiagnosticsPanel))]
        [InlineData("SettingsTab", "Settings", typeof(global::DtmCommonPanels.AvatarListTab))]
        [InlineData("MyDashboardTab", "My Dashboard", typeof(MelvoVex.MyDashboard.MyDashboardPanel), "Offline")]
        public void EachTabShowsItsScreen(string tabPageId, string title, Type panel, string shown = null)
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            HMIActiveX screen = OpenDeviceView(dtm);

            TabPage page = Tab(screen, title);
            Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", tabPageId);
            WaitFor(() => Holds(page, panel));
            Assert.True(Holds(page, panel));
            // What its presenter sends (the dashboard: the DTM's online state).
            WaitFor(() => shown == null || Find<Label>(page).Any(label => label.Text == shown));
            Assert.True(shown == null || Find<Label>(page).Any(label => label.Text == shown));
            Close(dtm, screen);
        }
        internal static System.Collections.Generic.IEnumerable<T> Find<T>(Control control) where T : Control
        {
            foreach (Control child in control.Controls)
            {
                if (child is T) yield return (T)child;
                foreach (T found in Find<T>(child)) yield return found;
            }
        }

        /// <summary>The settings tab of the device view shown in a window, an avatar picked and one of its groups.</summary>
        private static TabPage ShowSettingsGroup(ProductDtm dtm, HMIActiveX screen, string avatarName, string groupPanelId)
        {
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "SettingsTab");
            TabPage page = Tab(screen, "Settings");
            WaitFor(() => Find<GarneVik.CustomControls.AvatarInfoTile>(page).Any(tile => tile.AvatarName == avatarName));
            Find<GarneVik.CustomControls.AvatarInfoTile>(page).First(tile => tile.AvatarName == avatarName).SelectAvatar();
            WaitFor(() => Find<GarneVik.CustomControls.ListViewControl>(page).Any(group => group.PanelID == groupPanelId));
            Find<GarneVik.CustomControls.ListViewControl>(page).First(group => group.PanelID == groupPanelId).SelectControl();
            return page;
        }

        /// <summary>The drive's settings groups: the voltage and the Ethernet panels, each with its values.</summary>
        [Theory]
        [InlineData("PowerVoltageSettings", typeof(global::DtmCommonPanels.Settings.PowerVoltageSettings))]
        [InlineData("ProtocolSettings", typeof(global::DtmCommonPanels.Ethernet.ProtocolSettings))]
        [InlineData("FdrSettings", typeof(global::DtmCommonPanels.Ethernet.FdrSettings))]
        [InlineData("SntpSettings", typeof(global::DtmCommonPanels.Ethernet.SntpSettings))]
        [InlineData("SnmpSettings", typeof(global::DtmCommonPanels.Ethernet.SnmpSettings))]
        public void EachSettingsGroupOfTheDriveShowsItsPanel(string groupPanelId, Type panel)
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            HMIActiveX screen = OpenDeviceView(dtm);
            TabPage page = ShowSettingsGroup(dtm, screen, "Drive", groupPanelId);
            WaitFor(() => Holds(page, panel));
            Assert.True(Holds(page, panel));
            Form window = screen.FindForm();
            Close(dtm, screen);
            window.Close();
        }

        /// <summary>The drive's FDR settings: the auto synchronization is enabled by the FDR service (its IP assignment DHCP).</summary>
        [Fact]
        public void TheFdrServiceEnablesItsAutoSynchronization()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            HMIActiveX screen = OpenDeviceView(dtm);
            TabPage page = ShowSettingsGroup(dtm, screen, "Drive", "FdrSettings");
            Form window = screen.FindForm();
            Func<Control> autoSynchronization = () =>
                Find<global::DtmCommonPanels.Common.DtmParameterUserControl>(page).FirstOrDefault(control => control.LinkedParameterName == "D1014");
            WaitFor(() => autoSynchronization() != null && !autoSynchronization().Enabled);
            Assert.False(autoSynchronization().Enabled);

            Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel").parameterManagerPort
                .GetAttribute("MDL#DeviceParameters|CFG#FDR|PRM#D1011|ATB#Value").ChangeFromString(this, "Yes");
            WaitFor(() => autoSynchronization().Enabled);
            Assert.True(autoSynchronization().Enabled);
            DtmWrapperTests.AnswerTheMessage("No");
            Close(dtm, screen);
            window.Close();
        }

        [Fact]
        public void ASettingEditedOnTheSettingsTabIsWrittenToTheDevicesModelAndAValueOutOfItsRangeIsRefused()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            HMIActiveX screen = OpenDeviceView(dtm);
            // The avatar picked in the list, then its group CONFIGURATION: its parameters with their values.
            TabPage page = ShowSettingsGroup(dtm, screen, "D001", "Settings.Configuration");
            Form window = screen.FindForm();
            Func<global::DtmCommonPanels.Common.DtmParameterUserControl> voltage = () =>
                Find<global::DtmCommonPanels.Common.DtmParameterUserControl>(page).FirstOrDefault(control => control.LinkedParameterName == "D422");
            WaitFor(() => voltage() != null && voltage().Value == "0");
            Assert.Equal("0", voltage().Value);
            Assert.True(voltage().Visible);

            IParametersManagerPort avatar = Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot2#DeviceModule.CD.ParameterModel").parameterManagerPort;
            Edit(voltage(), "380");
            WaitFor(() => avatar.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D422|ATB#Value").AsString() == "380");
            Assert.Equal("380", avatar.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D422|ATB#Value").AsString());

            // Beyond its type (UInt16): refused, the value shown before comes back.
            Edit(voltage(), "70000");
            WaitFor(() => Find<TextBox>(voltage()).First().Text == "380");
            Assert.Equal("380", avatar.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D422|ATB#Value").AsString());
            Assert.Equal("380", Find<TextBox>(voltage()).First().Text);
            // Closed with the edit not applied: asked, the user drops it.
            DtmWrapperTests.AnswerTheMessage("No");
            Close(dtm, screen);
            window.Close();
        }

        /// <summary>
        /// The island tab lists the drive and the devices of the slots' avatars (here the switch and the digital I/O picked in
        /// the topology dialog in the slots after the avatar of slot 1, whose devices they become when it is applied) in its
        /// bill of materials and physical view, each with its picture; the VIM joins them once placed on the rail (its
        /// position no longer 0). Here the devices are added by function 2 to a topology of the drive alone; the drive's type
        /// and reference are those of the topology.
        /// </summary>
        [Fact]
        public void TheIslandTabListsTheDriveAndTheSlotsDevicesAndTheVimOncePlaced()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, (string)null);
            TopologyTests.EditTopology(dtm, "D001", "Switch", "DigitalIO");
            HMIActiveX screen = OpenDeviceView(dtm);
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            TabControl tabs = screen.Controls.Find("tabControl", true).OfType<TabControl>().First();
            Assert.Equal("My Island", tabs.SelectedTab.Text);
            // Its page alone is shown (not the page first added, under Mono, over it).
            Assert.Equal(new[] { tabs.SelectedTab }, tabs.TabPages.Cast<TabPage>().Where(tabPage => tabPage.Visible));
            DataGridView grid = Find<DataGridView>(tabs.SelectedTab).First(control => control.Name == "billOfMaterialGridView");
            Func<string[]> listed = () => grid.Rows.Cast<DataGridViewRow>()
                .Select(row => ((DtmCommonShared.BillOfMaterial)row.DataBoundItem).AvatarLocation + " " + ((DtmCommonShared.BillOfMaterial)row.DataBoundItem).SlotId).ToArray();
            WaitFor(() => listed().Length == 3);
            Assert.Equal(new[] { "A0 ", "A1 DEV#Drive$DEV#Slot2", "A1 DEV#Drive$DEV#Slot3" }, listed());
            // The drive's type and reference: those of the topology.
            DtmCommonShared.BillOfMaterial drive = (DtmCommonShared.BillOfMaterial)grid.Rows[0].DataBoundItem;
            Assert.Equal("TPRBCEIP TPRBCEIP", drive.Designation + " " + drive.Reference);
            Assert.All(Find<global::DtmCommonPanels.Utility.PhysicalView>(tabs.SelectedTab), view => Assert.NotNull(Find<PictureBox>(view).Single().Image));

            Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel").parameterManagerPort
                .GetAttribute("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition").ChangeFrom(this, 4, true);
            WaitFor(() => listed().Length == 4);
            Assert.Equal("DEV#Drive$DEV#Slot0", ((DtmCommonShared.BillOfMaterial)grid.Rows[3].DataBoundItem).SlotId);
            Close(dtm, screen);
            window.Close();
        }
    }
}
