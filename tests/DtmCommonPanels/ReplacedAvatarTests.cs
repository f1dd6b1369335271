using System;
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonPanels.Common;
using GarneVik.CustomControls;
using ParametersManager.Valorizations.Attributes;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.DtmCommonPanels
{
    /// <summary>
    /// The avatar My Avatars shows (015 AvatarListView) replaced by function 2, as the device view joins it: its slot's device
    /// unregisters from the list, which falls back to its first avatar, and the new device registers under the same id, which
    /// selects it; the list settles on the new avatar, its panel shown and the active avatar node its own, and each avatar
    /// picked then shows its own panel.
    /// </summary>
    public class ReplacedAvatarTests
    {
        [Fact]
        public void TheShownAvatarReplacedByFunction2IsShownOnceTheSelectionSettles()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "A004");
            HMIActiveX screen = OpenDeviceView(dtm);
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "MyAvatarTab");
            Control page = Tab(screen, "My Avatars");
            Func<string, AvatarInfoTile> tile = kind => Find<AvatarInfoTile>(page).FirstOrDefault(shown => shown.AvatarName == kind);
            // The avatar name (D67) the panel shown holds, e.g. A00402 for the A004 avatar at position 2.
            Func<string> shownName = () => Find<DtmParameterUserControl>(page).Where(control => control.LinkedParameterName == "D67")
                .SelectMany(control => Find<TextBox>(control)).Select(box => box.Text).FirstOrDefault() ?? string.Empty;
            WaitFor(() => tile("A004") != null);
            tile("A004").SelectAvatar();
            WaitFor(() => shownName().StartsWith("A004"));

            // The selections the list sends, as the active avatar node changes; past 20 the list is made to stop selecting, so a
            // selection going round fails the test instead of holding its thread.
            IAttribute activeNode = ExtraData(dtm).GetAttribute("MDL#Environment|CFG#States|CFG#ApplicativeStates|ATB#ActiveNode");
            FlowLayoutPanel list = Find<FlowLayoutPanel>(page).First(panel => panel.Controls.OfType<AvatarInfoTile>().Any());
            int changes = 0;
            activeNode.ValueChanged += (sender, attribute) =>
            {
                if (++changes > 20)
                {
                    list.Controls.OfType<AvatarInfoTile>().ToList().ForEach(stuck => stuck.IsSelectable = false);
                }
            };

            TopologyTests.EditTopology(dtm, "D001", "A005");
            WaitFor(() => tile("A005") != null && tile("A005").IsSelected && activeNode.AsString() == "DEV#Drive$DEV#Slot2" && shownName().StartsWith("A005"));
            for (int echo = 0; echo < 25; echo++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            Assert.InRange(changes, 0, 20);
            Assert.True(tile("A005").IsSelected);
            Assert.Equal("DEV#Drive$DEV#Slot2", activeNode.AsString());
            Assert.StartsWith("A005", shownName());

            tile("D001").SelectAvatar();
            WaitFor(() => shownName().StartsWith("D001"));
            Assert.StartsWith("D001", shownName());
            tile("A005").SelectAvatar();
            WaitFor(() => shownName().StartsWith("A005"));
            Assert.StartsWith("A005", shownName());
            Close(dtm, screen);
            window.Close();
        }
    }
}
