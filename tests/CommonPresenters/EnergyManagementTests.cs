using System;
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonPanels.Common;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// An avatar's energy management (D162) on the My Avatars tab, as the device view joins it (003 MyAvatarPresenter): offered
    /// to an avatar whose phases and main voltage match the island's supply, turned on it gives the VIM its position on the
    /// rail, which enables the Energy Monitoring tab; turned off, the VIM leaves the rail and the tab is disabled.
    /// </summary>
    public class EnergyManagementTests
    {
        [Fact]
        public void TurnedOnForAnAvatarMatchingTheIslandsSupplyItPlacesTheVimAndEnablesEnergyMonitoring()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "L003");
            HMIActiveX screen = OpenDeviceView(dtm);
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "MyAvatarTab");
            TabControl tabs = screen.Controls.Find("tabControl", true).OfType<TabControl>().First();
            TabPage page = tabs.TabPages.Cast<TabPage>().First(tab => tab.Text == "My Avatars");
            TabPage energyMonitoring = tabs.TabPages.Cast<TabPage>().First(tab => tab.Text == "Energy Monitoring");
            WaitFor(() => Find<GarneVik.CustomControls.AvatarInfoTile>(page).Any(tile => tile.AvatarName == "L003"));
            Find<GarneVik.CustomControls.AvatarInfoTile>(page).First(tile => tile.AvatarName == "L003").SelectAvatar();
            Func<DtmParameterUserControl> energyManagement = () => Find<DtmParameterUserControl>(page).FirstOrDefault(control => control.LinkedParameterName == "D162");
            WaitFor(() => energyManagement() != null && energyManagement().LinkedParameterFullPath.Contains("Slot2"));
            Assert.NotNull(energyManagement());
            IParametersManagerPort vim = Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot0#DeviceModule.CD.ParameterModel").parameterManagerPort;
            Func<string> vimPosition = () => vim.GetAttribute("MDL#DeviceParameters|CFG#DeviceModule|ATB#DevicePosition").AsString();
            Assert.Equal("0", vimPosition());
            Assert.False(energyMonitoring.Enabled);

            // The user turns it on, as the description's control writes it, then off.
            IAttribute onOff = Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot2#DeviceModule.CD.ParameterModel").parameterManagerPort
                .GetAttribute("MDL#DeviceParameters|CFG#ENERGYMANAGEMENT|PRM#D162|ATB#Value");
            onOff.ChangeFromDisplayedString(this, "Yes");
            WaitFor(() => energyMonitoring.Enabled);
            Assert.NotEqual("0", vimPosition());
            Assert.True(energyMonitoring.Enabled);

            onOff.ChangeFromDisplayedString(this, "No");
            WaitFor(() => !energyMonitoring.Enabled);
            Assert.Equal("0", vimPosition());
            Assert.False(energyMonitoring.Enabled);
            DtmWrapperTests.AnswerTheMessage("No");
            Close(dtm, screen);
            window.Close();
        }
    }
}
