using System;
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.Modules
{
    /// <summary>The island tab's presenter (003 MyIslandBusinessPresenter) while the device view is open.</summary>
    public class MyIslandTests
    {
        /// <summary>
        /// The switch moved from the first avatar to the second in the topology dialog while the device view is open: the device
        /// modules loaded join the device view once the topology is applied, when the avatar topology (005) describes their slots
        /// again (they joined it as they loaded, the avatar now in the switch's slot taken for a device, whose missing reference
        /// ended the modules' initialization), so the island tab lists the switch under the second avatar.
        /// </summary>
        [Fact]
        public void ATopologyAppliedWhileTheDeviceViewIsOpenIsLoadedWhole()
        {
            DtmWrapperTests.Frame frame = new DtmWrapperTests.Frame();
            ProductDtm dtm = DtmWrapperTests.StartedDtm(frame);
            TopologyTests.CreateTopology(dtm, "D001", "Switch", "L003");
            HMIActiveX screen = OpenDeviceView(dtm);
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            TopologyTests.EditTopology(dtm, "D001", "L003", "Switch");
            TabControl tabs = screen.Controls.Find("tabControl", true).OfType<TabControl>().First();
            DataGridView grid = Find<DataGridView>(tabs.SelectedTab).First(control => control.Name == "billOfMaterialGridView");
            Func<string[]> listed = () => grid.Rows.Cast<DataGridViewRow>()
                .Select(row => ((DtmCommonShared.BillOfMaterial)row.DataBoundItem).AvatarLocation + " " + ((DtmCommonShared.BillOfMaterial)row.DataBoundItem).SlotId).OrderBy(row => row).ToArray();
            WaitFor(() => listed().Contains("A2 DEV#Drive$DEV#Slot3"));
            Assert.DoesNotContain(frame.Errors, error => error.StartsWith("FatalError"));
            Assert.Equal(new[] { "A0 ", "A2 DEV#Drive$DEV#Slot3" }, listed());
            Close(dtm, screen);
            window.Close();
        }

        /// <summary>
        /// The island tab, shown first when the device view opens, shows the island's width (D416: the drive's 40 mm and the
        /// switch's 20 mm) once shown, with no later change of it.
        /// </summary>
        [Fact]
        public void TheIslandTabShowsTheIslandsWidthOnceShown()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "Switch");
            HMIActiveX screen = OpenDeviceView(dtm);
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            Label width = Find<Label>(Tab(screen, "My Island")).First(label => label.Name == "lblWidth");
            WaitFor(() => width.Text != string.Empty);
            string shown = width.Text;
            Close(dtm, screen);
            window.Close();
            Assert.Equal("60 mm", shown);
        }
    }
}
