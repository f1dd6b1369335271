using System;
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonPanels;
using DtmCommonPanels.Common;
using GarneVik.CustomControls;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.DtmCommonPanels
{
    /// <summary>
    /// A pump's I/O device panels on My Avatars (015 AnalogIoPanel in AvatarInfoViewPanel, their controls named alike): its view
    /// built again, each panel shows its own device, not the last one (issue 108).
    /// </summary>
    public class IoDevicePanelsTests
    {
        [Fact]
        public void EachIoPanelShowsItsOwnDeviceOnceThePumpIsShownAgain()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "A001");
            HMIActiveX screen = OpenDeviceView(dtm);
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "MyAvatarTab");
            TabPage page = Tab(screen, "My Avatars");
            Func<string, DtmParameterUserControl> control = id => Find<DtmParameterUserControl>(page).FirstOrDefault(c => c.LinkedParameterName == id);
            Action<string, string> select = (avatar, shown) =>
            {
                WaitFor(() => Find<AvatarInfoTile>(page).Any(tile => tile.AvatarName == avatar));
                Find<AvatarInfoTile>(page).First(tile => tile.AvatarName == avatar).SelectAvatar();
                WaitFor(() => control(shown) != null && control(shown).Value != string.Empty);
            };
            select("A001", "D1072");
            Edit(control("D1072"), "2");
            Edit(control("D1083"), "2");
            select("D001", "D67");
            select("A001", "D1072");

            // Each I/O panel's reference D11 shows the value of the parameter it is linked to: TPRAN2X1 and TPRDG4X2
            var references = Find<AnalogIoPanel>(page).SelectMany(panel => panel.SketchviewControls).Where(c => c.LinkedParameterName == "D11").ToList();
            Func<DtmParameterUserControl, string> modelValue = reference => (Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>(
                reference.LinkedParameterFullPath.Split('|')[0]).GetElement(reference.LinkedParameterFullPath.Substring(
                reference.LinkedParameterFullPath.IndexOf('|') + 1) + "|ATB#Value") as IAttribute).AsString();
            Assert.Equal(new[] { "TPRAN2X1", "TPRDG4X2" }, references.Select(modelValue).OrderBy(value => value));
            Assert.All(references, reference => Assert.Equal(modelValue(reference), reference.Value));
            DtmWrapperTests.AnswerTheMessage("No");
            Close(dtm, screen);
            window.Close();
        }
    }
}
