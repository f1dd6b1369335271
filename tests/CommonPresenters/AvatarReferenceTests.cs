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
    /// takes the value written (the control's RawValue) for the oversizing check and the accessories, which it reads in the
    /// avatar's model (its motor rating a power of the rating tables; L006's Accessories and AccessoryWidth); the ratings
    /// changed give its switch the reference they ask.
    /// </summary>
    public class AvatarReferenceTests
    {
        [Fact]
        public void AReferenceTypedIsCheckedForOversizingAndSetsTheAccessories()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm, "D001", "L006", "Switch");
            HMIActiveX screen = OpenDeviceView(dtm);
            Form window = new Form();
            window.Controls.Add(screen);
            window.Show();
            Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "MyAvatarTab");
            TabPage page = Tab(screen, "My Avatars");
            WaitFor(() => Find<GarneVik.CustomControls.AvatarInfoTile>(page).Any(tile => tile.AvatarName == "L006"));
            Find<GarneVik.CustomControls.AvatarInfoTile>(page).First(tile => tile.AvatarName == "L006").SelectAvatar();
            Func<DtmParameterUserControl> reference = () => Find<DtmParameterUserControl>(page).FirstOrDefault(control => control.LinkedParameterName == "D11");
            WaitFor(() => reference() != null && reference().LinkedParameterFullPath.Contains("Slot3"));

            // The avatar holds the override of a 25 A reference (the oversizing dialog's); the user types a 65 A one for its switch.
            var avatar = Kernel(dtm).ElementsProvider.GetElement<ParametersManagerBrick>("ALADDIN#DEV#Drive$DEV#Slot2#DeviceModule.CD.ParameterModel").parameterManagerPort;
            IAttribute overridden = avatar.GetAttribute("MDL#DeviceParameters|CFG#AvatarModules|ATB#OVC_Reference");
            Func<string> accessories = () => avatar.GetAttribute("MDL#DeviceParameters|CFG#Accessories|PRM#MOD_EXT|ATB#Value").AsString() + " "
                + avatar.GetAttribute("MDL#DeviceParameters|CFG#AccessoryWidth|PRM#MOD_EXT_Width|ATB#Value").AsString();
            overridden.ChangeFrom(this, "TPRST025");
            Edit(reference(), "TPRST065");

            Assert.Equal("TPRST065", TopologyTests.System(dtm).SubDevices["DEV#Drive"].SubDevices["DEV#Drive$DEV#Slot3"].ParametersManager
                .GetAttribute("MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value").AsString());
            Assert.Equal(string.Empty, overridden.AsString());
            Assert.Equal("Yes 20", accessories());

            // A 7.50 kW motor at 500 V, coordination type 1, asks a 25 A reference, which the ratings give the switch (its D11 of the
            // type EDT_SREFERENCE) with the oversizing message; a 38 A one typed is recorded as its override, with the
            // information message, and clears the accessories.
            DtmWrapperTests.AnswerTheMessage("OK");
            foreach (var setting in new[] { "D425:Coordination Type 1", "D414:500", "D524:7.50" })
            {
                avatar.GetAttribute("MDL#DeviceParameters|CFG#CONFIGURATION|PRM#" + setting.Split(':')[0] + "|ATB#Value").ChangeFromString(this, setting.Split(':')[1]);
            }

            Assert.Equal("TPRST025", TopologyTests.System(dtm).SubDevices["DEV#Drive"].SubDevices["DEV#Drive$DEV#Slot3"].ParametersManager
                .GetAttribute("MDL#DeviceParameters|CFG#INFORMATION|PRM#D11|ATB#Value").AsString());
            DtmWrapperTests.AnswerTheMessage("OK");
            Edit(reference(), "TPRST038");
            Assert.Equal("TPRST038", overridden.AsString());
            Assert.Equal("No 0", accessories());
            DtmWrapperTests.AnswerTheMessage("No");
            Close(dtm, screen);
            window.Close();
        }
    }
}
