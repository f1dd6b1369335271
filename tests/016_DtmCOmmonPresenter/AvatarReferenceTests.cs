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
    /// A device reference typed on an avatar's description on My Avatars, as the device view joins it: 016 AvatarInfoPresenter
    /// takes the value written (the control's RawValue) for the oversizing check and the accessories (issue 71).
    /// </summary>
    public class AvatarReferenceTests
    {
        [Fact]
        public void AReferenceTypedDropsTheOversizingOverrideOfAnother()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "L003", "Switch");
            HMIActiveX screen = OpenDeviceView(dtm);
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "MyAvatarTab");
            TabPage page = Tab(screen, "My Avatars");
            WaitFor(() => Find<GarneVik.CustomControls.AvatarInfoTile>(page).Any(tile => tile.AvatarName == "L003"));
            Find<GarneVik.CustomControls.AvatarInfoTile>(page).First(tile => tile.AvatarName == "L003").SelectAvatar();
            Func<DtmParameterUserControl> reference = () => Find<DtmParameterUserControl>(page).FirstOrDefault(control => control.LinkedParameterName == "D11");
            WaitFor(() => reference() != null && reference().LinkedParameterFullPath.Contains("Slot3"));

            // The avatar holds the override of a 25 A reference (the oversizing dialog's); the user types a 65 A one for its switch.
            IAttribute overridden = Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot2#DeviceModule.CD.ParameterModel")
                .parameterManagerPort.GetAttribute("MDL#DeviceParameters|CFG#AvatarModules|ATB#OVC_Reference");
            overridden.ChangeFrom(this, "TPRST025");
            Edit(reference(), "TPRST065");

            Assert.Equal("TPRST065", TopologyTests.System(dtm).SubDevices["DEV#Drive"].SubDevices["DEV#Drive$DEV#Slot3"].ParametersManager
                .GetAttribute("MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value").AsString());
            Assert.Equal(string.Empty, overridden.AsString());
            DtmWrapperTests.AnswerTheMessage("No");
            Close(dtm, screen);
            window.Close();
        }
    }
}
