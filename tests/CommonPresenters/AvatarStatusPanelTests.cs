/*
 * Checks that picking an avatar on the Diagnostics tab's Avatar sub-tab shows the status panel of
 * that avatar's kind, bound to that avatar's slot. A started DTM gets a D001 and an L003 avatar,
 * its device view is hosted in a shown form, the Diagnostics tab is activated through the kernel's
 * internal service, and each avatar tile is then picked in turn while the test polls for its
 * panel. The finally block releases the control and the DTM before closing the form, so a failing
 * assertion still releases them.
 */
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using GarneVik.CustomControls;
using Jigfdt.Fdt100;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// The Status function of an avatar on the Diagnostics tab's Avatar sub-tab (016 Diagnostics.AvatarInfoPresenter, the
    /// panel its status group names): each avatar kind's own status panel, the one its module's model gives it.
    /// </summary>
    public class AvatarStatusPanelTests
    {
        [Fact]
        public void EachAvatarShowsTheStatusPanelOfItsKind()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            // The owners asserted below show that D001 ends up in Slot1 and L003 in Slot2.
            TopologyTests.CreateTopology(dtm, "D001", "L003");
            HMIActiveX screen = OpenDeviceView(dtm);
            // The form is sized and the screen docked to fill it, so the nested panels get a real
            // client area to lay out in.
            Form window = new Form { ClientSize = new System.Drawing.Size(900, 600) };
            screen.Dock = DockStyle.Fill;
            window.Controls.Add(screen);
            window.Show();
            try
            {
                TopologyTests.Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "DiagnosticsTab");
                // The sub-tabs are looked up only once the diagnostics panel exists, since
                // activating the tab does not guarantee its content is already there.
                WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.DiagnosticsPanel>(screen).Any());
                TabControl subTabs = Find<TabControl>(screen).First(tabs => tabs.Name == "subTabs");
                subTabs.SelectedTab = subTabs.TabPages["Avatar"];

                WaitFor(() => Find<AvatarInfoTile>(subTabs.SelectedTab).Any(tile => tile.AvatarName == "L003"));
                Find<AvatarInfoTile>(subTabs.SelectedTab).First(tile => tile.AvatarName == "L003").SelectAvatar();
                WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.L003AvatarStatus>(screen).Any());
                // CLIENT_OWNER_ID ties the panel to the selected avatar's slot, not just to its
                // kind.
                Assert.Equal("DEV#Drive$DEV#Slot2", Find<global::DtmCommonPanels.Diagnostics.L003AvatarStatus>(screen).Single().GetPropertyValue("CLIENT_OWNER_ID"));
                // While L003 is picked, no D001 panel may be present, so the panel is replaced and
                // not added beside another.
                Assert.Empty(Find<global::DtmCommonPanels.Diagnostics.D001AvatarStatus>(screen));

                Find<AvatarInfoTile>(subTabs.SelectedTab).First(tile => tile.AvatarName == "D001").SelectAvatar();
                WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.D001AvatarStatus>(screen).Any());
                Assert.Equal("DEV#Drive$DEV#Slot1", Find<global::DtmCommonPanels.Diagnostics.D001AvatarStatus>(screen).Single().GetPropertyValue("CLIENT_OWNER_ID"));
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
