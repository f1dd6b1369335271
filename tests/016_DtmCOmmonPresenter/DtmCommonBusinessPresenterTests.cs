using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ArchitectureLayer.Architecture;
using DriveDtm.Tests.HelpManager;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonPresenter;
using DtmCommonPresenter.Ethernet;
using DtmCommonShared;
using DtmCommonShared.Common;
using Jigfdt.Fdt100;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using ParametersManager.Valorizations.Attributes;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// Business presenters of the DTM common panels (DtmCommonBusinessPresenter) in a kernel whose parameters manager
    /// holds the drive's device parameters: the SNTP panel's presenter answers its panel's requests, and a presenter
    /// links the panel's controls to their parameters; in the device view, a presenter released links again when it opens again.
    /// </summary>
    public class DtmCommonBusinessPresenterTests
    {
        private const string PanelId = "Ethernet.Sntp";

        private const string DeviceParameters =
            "<Model id='DeviceParameters'><Attributes><Attribute id='Value' dataTypeId='Boolean' defaultValue='false'/></Attributes>" +
            "<Parameters><Parameter id='SntpEnable'><Attribute attributeId='Value' defaultValue='true'/></Parameter></Parameters>" +
            "<Configurations><Configuration id='FieldbusSntp'><Parameter parameterId='SntpEnable'/></Configuration></Configurations></Model>";

        private static SntpPresenter StartPresenter(PmTestKernel kernel)
        {
            kernel.ParametersManager.LoadModelFromResource(DeviceParameters, null);
            ((IKernel)kernel.Kernel).ElementsProvider.RegisterElement("ALADDIN#DEV#Drive#DeviceModule.CD.ParameterModel",
                kernel.Brick<ParametersManagerBrick>(PmTestKernel.PmBrickId));
            var presenter = new SntpPresenter();
            presenter.SetKernel((IKernel)kernel.Kernel);
            Assert.True(presenter.InitializePresenter(PanelId));
            return presenter;
        }

        [Fact]
        public void ThePanelGetsTheDevicesSntpSetting()
        {
            using (var kernel = new PmTestKernel(null, null, null))
            {
                var response = StartPresenter(kernel).TreatCurrentRequest(new GetInfoRqst(PanelId) { InfoId = "SntpDefaultSettings" });

                var settings = Assert.IsType<Dictionary<string, bool>>(Assert.IsType<GetInfoRsp>(response).Value);
                Assert.True(settings["SntpEnable"]);
            }
        }

        [Fact]
        public void ASettingChangedByThePanelIsWrittenToTheDevicesParameter()
        {
            using (var kernel = new PmTestKernel(null, null, null))
            {
                SntpPresenter presenter = StartPresenter(kernel);

                var response = presenter.TreatCurrentRequest(new SetInfoRqst(PanelId) { InfoId = "SntpEnable", Value = false });

                Assert.True(Assert.IsType<SetInfoRsp>(response).Success);
                var read = presenter.TreatCurrentRequest(new GetInfoRqst(PanelId) { InfoId = "SntpDefaultSettings" });
                Assert.False(((Dictionary<string, bool>)((GetInfoRsp)read).Value)["SntpEnable"]);
            }
        }

        [Fact]
        public void AnActionThePresenterDoesNotKnowIsRefused()
        {
            using (var kernel = new PmTestKernel(null, null, null))
            {
                var response = StartPresenter(kernel).TreatCurrentRequest(new PerformActionRqst(PanelId) { ActionId = "FormatDevice" });

                var refused = Assert.IsType<PerformActionRspExt>(response);
                Assert.False(refused.Success);
                Assert.Equal("FormatDevice", refused.ActionId);
            }
        }

        [Fact]
        public void APanelControlLinkedToAParameterGetsItsValueAndItsChanges()
        {
            using (var kernel = new PmTestKernel(null, null, null))
            {
                kernel.ParametersManager.LoadModelFromResource(DeviceParameters, null);
                var presenter = new ReconcileDialogPresenter();
                presenter.SetKernel((IKernel)kernel.Kernel);
                presenter.InitializePresenter(PanelId);
                var sentValues = new List<object>();
                presenter.BusinessEventOccured += messages => sentValues.AddRange(messages.OfType<EventInfo>()
                    .Where(e => e.InfoId == MessageIds.Event.SetControlValue).Select(e => ((ParameterControlInfo)e.Value).RawValue));
                string parameterPath = "MDL#DeviceParameters|CFG#FieldbusSntp|PRM#SntpEnable";
                var controls = new Dictionary<string, ParameterControlInfo>
                {
                    { "sntpEnable", new ParameterControlInfo { Id = "sntpEnable", FullPath = kernel.ParametersManager.PMId + "|" + parameterPath } }
                };

                var response = presenter.TreatCurrentRequest(new PerformActionRqst(PanelId) { ActionId = MessageIds.PerformAction.Initialize, Arguments = controls });
                ((IAttribute)kernel.ParametersManager.GetAttribute(parameterPath + "|ATB#Value")).ChangeFrom(this, false);

                Assert.True(Assert.IsType<PerformActionRspExt>(response).Success);
                Assert.Equal(new object[] { true, false }, sentValues);
            }
        }

        /// <summary>
        /// My Avatars in the device view opened a third time (closed as the frame closes it, the DTM kept), L006 shown again as on
        /// the openings before: its presenter, released and its panel initialized again, follows its energy management (the VIM's
        /// panel joins and leaves its Characteristics) and its ratings (its motor current rating D526 computed), as on a first
        /// opening (issue 99).
        /// </summary>
        [Fact]
        public void TheAvatarShownFirstOnMyAvatarsOpenedAgainFollowsItsEnergyManagementAndItsRatings()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "L006", "D002");
            Form window = new Form();
            window.Show();
            HMIActiveX screen = null;
            TabPage page = null;
            for (int opening = 0; opening < 3; opening++)
            {
                if (screen != null)
                {
                    Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
                    screen.OnReadyToRelease();
                    window.Controls.Clear();
                }

                screen = OpenDeviceView(dtm);
                window.Controls.Add(screen);
                Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "MyAvatarTab");
                page = Tab(screen, "My Avatars");
                WaitFor(() => Find<GarneVik.CustomControls.AvatarInfoTile>(page).Any(tile => tile.AvatarName == "L006"));
                Find<GarneVik.CustomControls.AvatarInfoTile>(page).First(tile => tile.AvatarName == "L006").SelectAvatar();
                WaitFor(() => Find<global::DtmCommonPanels.Common.DtmParameterUserControl>(page).Any(control => control.LinkedParameterName == "D524"
                    && control.LinkedParameterFullPath.Contains("Slot1")));
            }

            IParametersManagerPort avatar = Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot1#DeviceModule.CD.ParameterModel").parameterManagerPort;
            Func<bool> vimShown = () => Find<global::DtmCommonPanels.Common.DtmCommonPanel>(page).Any(panel => panel.Name.Contains("VIMCharacterisiticPanel"));
            avatar.GetAttribute("MDL#DeviceParameters|CFG#ENERGYMANAGEMENT|PRM#D162|ATB#Value").ChangeFromDisplayedString(this, "Yes");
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
