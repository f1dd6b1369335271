using System;
using System.Linq;
using System.Windows.Forms;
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
    /// The avatar's name D67 on the My Avatars tab (015 AvatarInfoViewPanel, whose description controls are made anew for
    /// each avatar picked), as the device view joins it: the name typed is the picked avatar's.
    /// </summary>
    public class AvatarNameTests
    {
        [Fact]
        public void TheNameTypedAfterAnotherAvatarWasShownIsThePickedAvatars()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "L003");
            HMIActiveX screen = OpenDeviceView(dtm);
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "MyAvatarTab");
            Control page = Tab(screen, "My Avatars");
            Func<string, DtmParameterUserControl> pick = kind =>
            {
                WaitFor(() => Find<GarneVik.CustomControls.AvatarInfoTile>(page).Any(tile => tile.AvatarName == kind));
                Find<GarneVik.CustomControls.AvatarInfoTile>(page).First(tile => tile.AvatarName == kind).SelectAvatar();
                Func<DtmParameterUserControl> name = () => Find<DtmParameterUserControl>(page).FirstOrDefault(control => control.LinkedParameterName == "D67");
                WaitFor(() => name() != null && name().LinkedParameterFullPath.Contains(kind == "D001" ? "Slot1" : "Slot2"));
                // The selection comes back from the list's presenter (ActiveAvatarNode) before a user's next click
                for (int echo = 0; echo < 25; echo++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                return name();
            };
            pick("D001");
            DtmParameterUserControl avatarName = pick("L003");

            Edit(avatarName, "Pump1");
            Assert.Equal("Pump1", TopologyTests.System(dtm).SubDevices["DEV#Drive"].SubDevices["DEV#Drive$DEV#Slot2"].ParametersManager
                .GetAttribute("MDL#DeviceParameters|CFG#IDENTIFICATION|PRM#D67|ATB#Value").AsString());
            DtmWrapperTests.AnswerTheMessage("No");
            Close(dtm, screen);
            window.Close();
        }
    }
}
