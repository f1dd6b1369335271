/*
 * Opens the device view offline, with the D001 and L003 avatars and the switch in the topology,
 * inside a shown form. It checks what the drive's and the avatars' screens show and save. xUnit
 * builds a new instance for each test, so the constructor creates a fresh DTM, topology and screen
 * for every test, and Dispose closes them. Controls are looked up anew and polled with WaitFor,
 * because the panels fill in asynchronously.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DriveDtm.Tests.CommonPresenters;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonPanels.Common;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.DtmCommonPanels
{
    /// <summary>
    /// What the drive's and the avatars' screens show offline, the island's avatars D001 and L003 with the switch in the
    /// topology.
    /// </summary>
    public sealed class DriveAndAvatarScreensOfflineTests : IDisposable
    {
        private readonly ProductDtm dtm = DtmWrapperTests.StartedDtm();
        private readonly HMIActiveX screen;
        /// <summary>
        /// A fixed client size, with the screen docked to fill it, gives the panels room to lay out
        /// their controls; the last test draws a label at the size it gets.
        /// </summary>
        private readonly Form window = new Form { ClientSize = new System.Drawing.Size(900, 700) };

        public DriveAndAvatarScreensOfflineTests()
        {
            TopologyTests.CreateTopology(dtm, "D001", "L003", "Switch");
            screen = OpenDeviceView(dtm);
            screen.Dock = DockStyle.Fill;
            window.Controls.Add(screen);
            window.Show();
        }

        public void Dispose()
        {
            // The answer "No" is set before Close, which comes after it here.
            DtmWrapperTests.AnswerTheMessage("No");
            Close(dtm, screen);
            window.Close();
        }

        [Fact]
        public void TheDrivesSystemStatusIsOfflineOnceTheControlScreenWasOpened()
        {
            // The control screen is shown first; the status is read only after that, as the test's
            // name requires.
            DriveAndAvatarScreensTests.ShowFunction<global::DtmCommonPanels.ControlPanel.ControlPanel>(dtm, screen, "Drive", "Control");
            DtmParameterUserControl status = Find<DtmParameterUserControl>(DriveAndAvatarScreensTests.ShowFunction<global::DtmCommonPanels.Diagnostics.SystemAvatarStatus>(
                dtm, screen, "Drive", "Status")).Single(control => control.LinkedParameterName == "D_SystemStatus");
            // Waits until the value becomes "Offline"; the assert after it reports a wrong value
            // if the wait ends without that.
            WaitFor(() => status.Value == "Offline");
            Assert.Equal("Offline", status.Value);
        }

        [Fact]
        public void TheShortCircuitProtectionOffersItsChoicesAndThePickedOneIsSaved()
        {
            // Opens the My Avatars tab through the kernel's internal service rather than by
            // clicking.
            Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "MyAvatarTab");
            Control page = screen.Controls.Find("tabControl", true).OfType<TabControl>().First().TabPages.Cast<TabPage>().First(tab => tab.Text == "My Avatars");
            WaitFor(() => Find<GarneVik.CustomControls.AvatarInfoTile>(page).Any(tile => tile.AvatarName == "D001"));
            Find<GarneVik.CustomControls.AvatarInfoTile>(page).First(tile => tile.AvatarName == "D001").SelectAvatar();
            // Kept as delegates so that each call finds the controls again, since the description
            // controls are made anew when an avatar is picked.
            Func<DtmParameterUserControl> protection = () => Find<DtmParameterUserControl>(page).FirstOrDefault(control => control.LinkedParameterName == "D425");
            Func<ComboBox> choices = () => protection() == null ? null : Find<ComboBox>(protection()).FirstOrDefault();
            // Waits for all three choices, not just for the combo box to exist.
            WaitFor(() => choices() != null && choices().Items.Count == 3);

            // The drive's motor rating in kW: no protection or a coordination type.
            Assert.Equal(new[] { "No", "Coordination Type 1", "Coordination Type 2" }, choices().Items.Cast<string>());
            // Setting SelectedItem in code does not raise the commit a user's pick would.
            choices().SelectedItem = "Coordination Type 1";
            // Calls the control's non-public OnValueEdited through reflection, which makes the
            // programmatic choice count as an edit.
            typeof(DtmParameterUserControl).GetMethod("OnValueEdited", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(protection(), null);
            // D001 is the first avatar in the topology, and its value is read from the Slot1
            // device's configuration attribute.
            Assert.Equal("Coordination Type 1", TopologyTests.System(dtm).SubDevices["DEV#Drive"].SubDevices["DEV#Drive$DEV#Slot1"].ParametersManager
                .GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D425|ATB#Value").AsString());
        }

        [Fact]
        public void TheCommandPanelsSpeedReferenceShowsItsLimits()
        {
            // Turns on the command panel display function, so the panel appears and fills in its
            // labels.
            Kernel(dtm).ElementsProvider.GetElements<RENLAVO.FM.Architecture.FunctionsManagerBrick>()[0]
                .ChangeFunctionState("SystemFunctions", "CommandPanelDisplay", "Status.checked", "true");
            Control commandPanel = screen.Controls.Find("commandPanelContainer", true)[0];
            // Waits for both the panel to be visible and its 65535 label to exist, because the
            // labels are filled in after the panel appears.
            WaitFor(() => commandPanel.Visible && Find<Label>(commandPanel).Any(label => label.Text == "65535"));
            Assert.Contains(Find<Label>(commandPanel), label => label.Text == "0");
            Assert.Contains(Find<Label>(commandPanel), label => label.Text == "65535");

            // Drawn: a label too low for its font shows nothing.
            Label maximum = Find<Label>(commandPanel).First(label => label.Text == "65535");
            using (System.Drawing.Bitmap drawn = new System.Drawing.Bitmap(maximum.Width, maximum.Height))
            {
                maximum.DrawToBitmap(drawn, maximum.ClientRectangle);
                // Pixel index i maps to x = i % width and y = i / width (width 40, index 85 gives
                // 5, 2). The test passes if any pixel differs from the top-left corner, meaning
                // the text was drawn.
                Assert.Contains(Enumerable.Range(0, drawn.Width * drawn.Height), pixel => drawn.GetPixel(pixel % drawn.Width, pixel / drawn.Width) != drawn.GetPixel(0, 0));
            }
        }
    }
}
