using System.Collections.Generic;
using System.Linq;
using ArchitectureLayer.Architecture;
using DriveDtm.Tests.HelpManager;
using DtmCommonPresenter;
using DtmCommonPresenter.Ethernet;
using DtmCommonShared;
using DtmCommonShared.Common;
using KernelInterfaces.Techno;
using ParametersManager.Architecture;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// Business presenters of the DTM common panels (DtmCommonBusinessPresenter) in a kernel whose parameters manager
    /// holds the drive's device parameters: the SNTP panel's presenter answers its panel's requests, and a presenter
    /// links the panel's controls to their parameters.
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
        public void AnInfoTheSimPanelsPresenterDoesNotTreatIsAnsweredByTheCommonPresenter()
        {
            var presenter = new SIMCharBusinessPresenter();
            Assert.True(presenter.InitializePresenter("SIMCharacterisiticPanel"));

            var response = presenter.TreatCurrentRequest(new SetInfoRqst("SIMCharacterisiticPanel") { InfoId = "CLIENT_OWNER_ID", Value = "DEV#Drive$DEV#Slot3" });

            Assert.Equal("CLIENT_OWNER_ID", Assert.IsType<SetInfoRsp>(response).InfoId);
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
                kernel.ParametersManager.GetAttribute(parameterPath + "|ATB#Value").ChangeFrom(this, false);

                Assert.True(Assert.IsType<PerformActionRspExt>(response).Success);
                Assert.Equal(new object[] { true, false }, sentValues);
            }
        }
    }
}
