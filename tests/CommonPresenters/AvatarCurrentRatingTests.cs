using System;
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonPanels.Common;
using ParametersManager.Architecture;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// The avatars picked one after the other on My Avatars: 016 DtmCommonBusinessPresenter drops what the avatar info presenter
    /// linked for the avatar shown (its rating handlers, its avatar) when another avatar is handed, so the next one's description
    /// computes its motor current rating D526.
    /// </summary>
    public class AvatarCurrentRatingTests
    {
        [Fact]
        public void TheSecondAvatarShownComputesItsMotorCurrentRating()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "L006", "Switch", "L003", "Switch");
            HMIActiveX screen = OpenDeviceView(dtm);
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "MyAvatarTab");
            TabPage page = Tab(screen, "My Avatars");
            Func<string, bool> shown = slot => Find<DtmParameterUserControl>(page).Any(control => control.LinkedParameterName == "D524"
                && control.LinkedParameterFullPath.Contains(slot));
            WaitFor(() => Find<GarneVik.CustomControls.AvatarInfoTile>(page).Any(tile => tile.AvatarName == "L003"));
            Find<GarneVik.CustomControls.AvatarInfoTile>(page).First(tile => tile.AvatarName == "L006").SelectAvatar();
            WaitFor(() => shown("Slot2"));
            // The active avatar node's echo handled before the next pick (as a user's picks are apart)
            for (int echo = 0; echo < 25; echo++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
            Find<GarneVik.CustomControls.AvatarInfoTile>(page).First(tile => tile.AvatarName == "L003").SelectAvatar();
            WaitFor(() => shown("Slot4"));

            // A 7.50 kW motor at 500 V, coordination type 1: 12.40 A (its switch's 25 A reference shows the oversizing message).
            DtmWrapperTests.AnswerTheMessage("OK");
            var avatar = Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot4#DeviceModule.CD.ParameterModel").parameterManagerPort;
            foreach (var setting in new[] { "D425:Coordination Type 1", "D414:500", "D524:7.50" })
            {
                avatar.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#" + setting.Split(':')[0] + "|ATB#Value").ChangeFromString(this, setting.Split(':')[1]);
            }

            Assert.Equal("1240", avatar.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#D526|ATB#Value").AsString());
            DtmWrapperTests.AnswerTheMessage("No");
            Close(dtm, screen);
            window.Close();
        }
    }
}
