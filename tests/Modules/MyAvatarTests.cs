using System;
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.AladdinDriveFunctionServices;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonPanels;
using DtmCommonPanels.Common;
using GarneVik.CustomControls;
using Jigfdt.Fdt100;
using MelvoVex.MyAvatar;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.Modules
{
    /// <summary>The avatars tab's presenter (003 MyAvatarPresenter) while the device view is open.</summary>
    public class MyAvatarTests
    {
        /// <summary>
        /// The pump's process variable inputs typed on its description: the analog I/O device they need is placed in the island's
        /// first free slot and loaded with the topology applied, so the pump's description, shown again, lists its devices; with
        /// its switches' digital I/O device too, each I/O panel (015 AnalogIoPanel, their controls named alike) shows its own
        /// device, not the last one.
        /// </summary>
        [Fact]
        public void APumpsProcessVariableInputsAddTheirIoDeviceToTheIsland()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "L003", "A001");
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
            Assert.Contains("DEV#Drive$DEV#Slot4", TopologyTests.System(dtm).SubDevices["DEV#Drive"].SubDevices.Keys);
            Edit(control("D1083"), "2");
            select("L003", "D67");
            select("A001", "D1072");
            Assert.Equal("2", control("D1072").Value);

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

        /// <summary>
        /// An avatar removed with its tile's remove button, the question answered Yes: its tile leaves My Avatars, and it and
        /// its device (the switch in the slot after it) leave the island, their slots free.
        /// </summary>
        [Fact]
        public void AnAvatarIsRemovedWithItsTilesRemoveButton()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "L006", "Switch", "L003");
            HMIActiveX screen = OpenDeviceView(dtm);
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "MyAvatarTab");
            TabPage page = Tab(screen, "My Avatars");
            Func<bool> shown = () => Find<AvatarInfoTile>(page).Any(tile => tile.AvatarName == "L006");
            WaitFor(shown);
            Button remove = Find<Button>(Find<AvatarInfoTile>(page).First(tile => tile.AvatarName == "L006")).First();
            Assert.True(remove.Visible);
            new System.Threading.Thread(() => FunctionServicesTests.Answer("Remove avatar", "Yes")) { IsBackground = true }.Start();
            remove.PerformClick();
            WaitFor(() => !shown());
            Assert.False(shown());
            Assert.Equal(new[] { "DEV#Drive$DEV#Slot0", "DEV#Drive$DEV#Slot1", "DEV#Drive$DEV#Slot4" },
                TopologyTests.System(dtm).SubDevices["DEV#Drive"].SubDevices.Keys.OrderBy(slot => slot));
            DtmWrapperTests.AnswerTheMessage("No");
            Close(dtm, screen);
            window.Close();
        }

        /// <summary>
        /// An avatar dragged onto D001 (no device of its own), as the tab sends it on the drop: L003 (none either) from below L006
        /// and its switch, or L006 from below L003: it takes the first place, D001 and the avatar between follow, each avatar's
        /// position once (2, 3, 1 in slot order), L003 following too though it has no device to renumber.
        /// </summary>
        [Theory]
        [InlineData("L003", "D001", "L006", "Switch", "L003")]
        [InlineData("L006", "D001", "L003", "L006", "Switch")]
        public void AnAvatarDraggedUpTakesTheTargetsPlace(string dragged, params string[] topology)
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, topology);
            HMIActiveX screen = OpenDeviceView(dtm);
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "MyAvatarTab");
            TabPage page = Tab(screen, "My Avatars");
            Func<string, AvatarInfoTile> tile = name => Find<AvatarInfoTile>(page).FirstOrDefault(t => t.AvatarName == name);
            WaitFor(() => tile(dragged) != null);
            Find<MyAvatarTab>(page).First().ReorderAvatar(new[] { tile("D001"), tile(dragged) });
            Assert.Equal(new[] { "2", "3", "1" }, new[] { 1, 2, Array.IndexOf(topology, dragged) + 1 }.Select(i => "DEV#Drive$DEV#Slot" + i)
                .Select(slot => (Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#" + slot + "#DeviceModule.CD.ParameterModel")
                .GetElement("MDL#DeviceParameters|CFG#AvatarModules|ATB#AvatarPosition") as IAttribute).AsString()).ToArray());
            DtmWrapperTests.AnswerTheMessage("No");
            Close(dtm, screen);
            window.Close();
        }

        /// <summary>
        /// The avatar's energy management (D162) turned on once the device view was opened, closed and opened again, L006 shown on
        /// each opening: the avatar is VIM-enabled, as on a first opening, its D162 joined to the presenter once however often the
        /// presenter started; its presenter, released and its panel initialized again, follows its energy management
        /// (the VIM's panel joins and leaves its Characteristics) and its ratings (its motor current rating D526 computed).
        /// </summary>
        [Fact]
        public void EnergyManagementTurnedOnAfterTheDeviceViewOpenedAgainMakesTheAvatarVimEnabledAndFollowed()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "L006", "D002");
            Form window = new Form();
            window.Show();
            Func<HMIActiveX> open = () =>
            {
                HMIActiveX shown = OpenDeviceView(dtm);
                window.Controls.Add(shown);
                Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "MyAvatarTab");
                WaitFor(() => Find<AvatarInfoTile>(Tab(shown, "My Avatars")).Any(tile => tile.AvatarName == "L006"));
                Find<AvatarInfoTile>(Tab(shown, "My Avatars")).First(tile => tile.AvatarName == "L006").SelectAvatar();
                WaitFor(() => Find<DtmParameterUserControl>(Tab(shown, "My Avatars")).Any(control => control.LinkedParameterName == "D524"
                    && control.LinkedParameterFullPath.Contains("Slot1")));
                return shown;
            };
            HMIActiveX screen = open();
            // Closed as the frame closes it, the DTM kept, and opened again.
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            screen.OnReadyToRelease();
            window.Controls.Clear();
            screen = open();
            IParametersManagerPort avatar = Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot1#DeviceModule.CD.ParameterModel").parameterManagerPort;
            Func<bool> vimShown = () => Find<DtmCommonPanel>(Tab(screen, "My Avatars")).Any(panel => panel.Name.Contains("VIMCharacterisiticPanel"));
            avatar.GetAttribute("MDL#DeviceParameters|CFG#ENERGYMANAGEMENT|PRM#D162|ATB#Value").ChangeFromDisplayedString(this, "Yes");
            Assert.True(avatar.GetAttribute("MDL#DeviceParameters|CFG#AvatarModules|ATB#vimEnabled").AsBoolean());
            WaitFor(vimShown);
            Assert.True(vimShown());
            avatar.GetAttribute("MDL#DeviceParameters|CFG#ENERGYMANAGEMENT|PRM#D162|ATB#Value").ChangeFromDisplayedString(this, "No");
            WaitFor(() => !vimShown());
            Assert.False(vimShown());

            // A 7.50 kW motor at 500 V, coordination type 1: 12.40 A.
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
