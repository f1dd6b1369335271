using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonShared;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// My Avatars' Add avatar, as the device view joins it: its dialog (015 AddAvatarDialog, 016 AddAvatarDialogPresenter)
    /// lists the custom avatars of the custom avatars folder, and the one picked joins the island in the next empty slot with
    /// its devices and the file's values (003 MyAvatarPresenter.AddAvatar, UpdateCustomerAvatarData).
    /// </summary>
    public class AddAvatarDialogTests
    {
        /// <summary>The frame, which shows the dialog the DTM opens (the add avatar dialog), where the user picks the custom avatar on
        /// its Custom tab and presses Add Avatar; the dialog's screen then released, as the frame does.</summary>
        private class DialogFrame : DtmWrapperTests.Frame, IFdtActiveX2
        {
            public ProductDtm Dtm;
            public string CustomAvatarId;

            public bool OpenDialogActiveXControlRequest(string systemTag, string functionCall)
            {
                HMIActiveX screen = new HMIActiveX();
                if (!((IDtmActiveXControl)screen).Init("dialog1", functionCall, Dtm))
                {
                    return false;
                }
                using (Form dialog = new Form())
                {
                    dialog.Controls.Add(screen);
                    dialog.Show();
                    TabControl tabs = (TabControl)screen.Controls.Find("avatarTabControl", true)[0];
                    tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(tab => "CUSTOM".Equals(tab.Tag));
                    Find<GarneVik.CustomControls.AvatarInfoTile>(tabs).First(tile => tile.CustomAvatarID == CustomAvatarId).SelectAvatar();
                    ((Button)screen.Controls.Find("addAvatarButton", true)[0]).PerformClick();
                    Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
                    screen.OnReadyToRelease();
                }
                return true;
            }
        }

        [Fact]
        public void ACustomAvatarPickedInTheDialogJoinsTheIslandWithItsFilesValues()
        {
            string id = "Test" + Guid.NewGuid().ToString("N");
            string file = Path.Combine(CustomAvatarHelper.GetCustomAvatarsFilePath(), id + ".xml");
            File.WriteAllText(file,
                "<?xml version='1.0' encoding='utf-8'?>" +
                "<CustomAvatar version='0.1' custom_avatar_id='" + id + "' id='L003' type='NA'>" +
                "<Parameters><Parameter id='D67' value='PumpA'/><Parameter id='D425' value='1'/><Parameter id='D414' value='2'/><Parameter id='D524' value='15'/></Parameters>" +
                "<DeviceList><Device deviceNumber='4' tag='Device3' comRef='TPRST009' IsOptionalDevice='False' IsPvDevice='False'/></DeviceList></CustomAvatar>");
            try
            {
                DialogFrame frame = new DialogFrame();
                ProductDtm dtm = DtmWrapperTests.StartedDtm(frame);
                frame.Dtm = dtm;
                frame.CustomAvatarId = id;
                TopologyTests.CreateTopology(dtm, "D001", "Switch", "L003", "Switch");
                HMIActiveX screen = OpenDeviceView(dtm);
                Form window = new Form();
                window.Controls.Add(screen);
                window.Show();
                Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "MyAvatarTab");
                TabPage page = Tab(screen, "My Avatars");
                WaitFor(() => Find<GarneVik.CustomControls.AvatarInfoTile>(page).Any(tile => tile.AvatarName == "L003"));

                Find<Button>(page).First(button => button.Name == "btnAddAvatar").PerformClick();

                AvatarTopology topology = Kernel(dtm).ElementsProvider.GetElement<AvatarTopology>("AvatarTopology");
                AvatarInfo added = topology.Avatars.Last();
                Assert.Equal(new[] { "L003", "DEV#Drive$DEV#Slot5" }, new[] { added.ID, added.SlotId });
                Assert.Equal(new[] { "Switch", "DEV#Drive$DEV#Slot6" }, new[] { added.Devices.Single().Id, added.Devices.Single().SlotId });
                IParametersManagerPort avatar = Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot5#DeviceModule.CD.ParameterModel").parameterManagerPort;
                Func<string, string> value = parameter => avatar.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#" + parameter + "|ATB#Value").AsString();
                Assert.Equal(new[] { "Coordination Type 1", "440", "5.50" }, new[] { value("D425"), value("D414"), value("D524") });
                DtmWrapperTests.AnswerTheMessage("No");
                Close(dtm, screen);
                window.Close();
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TheListedAvatarAddedAfterItsCustomOneWasRefusedIsTheListedOne()
        {
            // The island has room for one device: the custom L003 (three devices) is refused, the listed L003 (one) fits.
            var listed = new Avatar { id = "L003", Name = "Pump", type = "Device", isEnabled = "true", ImagePath = string.Empty, Devices = { new Devices() } };
            var custom = new Avatar { id = "L003", Name = "Pump", type = "Device", isEnabled = "true", ImagePath = string.Empty, IsCustomAvatar = true, CustomAvatarID = "PumpA", CustomAvatarLocation = "PumpA.xml", Devices = { new Devices(), new Devices(), new Devices() } };
            var dialog = new global::DtmCommonPanels.AddAvatarDialog();
            int warnings = 0;
            dialog.CreateHMIPresenter("AddAvatarDialog").SendSyncUIRequestHandler += (sender, requests) =>
            {
                var getInfo = requests[0] as GetInfoRqst;
                object value = null;
                if (getInfo?.InfoId == "GET_AVATAR_LIST")
                    value = new object[] { new AvatarInformationCollection { AvatarInformation = { listed } }, string.Empty };
                else if (getInfo?.InfoId == "GET_CUSTOM_AVATAR_LIST")
                    value = new AvatarInformationCollection { AvatarInformation = { custom } };
                else if (getInfo?.InfoId == "GET_AVAILABLE_SPACE_DETAILS")
                    value = new object[] { 1, 100, 100, false, 0 };
                else if ((requests[0] as SetInfoRqst)?.InfoId == "ShowAvailableSpace_Warning")
                    warnings++;
                return new KernelInterfaces.Techno.UiResponseMessage[] { new GetInfoRsp(requests[0].PanelId) { Value = value } };
            };
            using (Form window = new Form())
            {
                window.Controls.Add(dialog);
                window.Show();
                dialog.BuildLayout(string.Empty);
                TabControl tabs = (TabControl)dialog.Controls.Find("avatarTabControl", true)[0];
                Button add = (Button)dialog.Controls.Find("addAvatarButton", true)[0];

                tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(tab => "CUSTOM".Equals(tab.Tag));
                Find<GarneVik.CustomControls.AvatarInfoTile>(tabs.SelectedTab).Single().SelectAvatar();
                add.PerformClick();
                tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().First(tab => "Device".Equals(tab.Tag));
                Find<GarneVik.CustomControls.AvatarInfoTile>(tabs.SelectedTab).Single().SelectAvatar();
                add.PerformClick();

                Assert.Equal(1, warnings);
                Avatar picked = Assert.IsType<Avatar>(dialog.Result[0]);
                Assert.False(picked.IsCustomAvatar);
                Assert.Single(picked.Devices);
            }
        }
    }
}
