using System.Linq;
using System.Windows.Forms;
using GeneratedPanels;
using GUILibraryInterfaces.BaseClassContainer;
using Xunit;

namespace DriveDtm.Tests.GeneratedPanels
{
    /// <summary>
    /// The device view's identification panel: the two logos on either side of the referenced description panel,
    /// whose labels show the device reference and type linked to the system device's localizable datas.
    /// </summary>
    public class IdentificationPanelTests
    {
        [Fact]
        public void TheIdentificationPanelLaysOutItsLogosAroundTheDescription()
        {
            using (DeviceView_IdentificationPanel panel = new DeviceView_IdentificationPanel())
            using (DeviceView_IdentificationPanel_Description description = new DeviceView_IdentificationPanel_Description())
            {
                ReferencedPanelContainer reference = panel.Controls.OfType<ReferencedPanelContainer>().Single();
                Assert.Equal("DeviceView.IdentificationPanel.Description", reference.PSReferencedPanelId.identifierPanel);
                Control manufacturerLogo = panel.Controls["psManufacturerLogo"];
                Control deviceLogo = panel.Controls["psDeviceLogo"];
                Assert.True(manufacturerLogo.Right <= reference.Left && reference.Right <= deviceLogo.Left);

                Control deviceType = description.Controls["psDeviceType"];
                Assert.Equal("Device type", deviceType.Text);
                Assert.True(description.Controls["psDeviceReference"].Bottom <= deviceType.Top);
                Assert.EndsWith("ATB#identificationPanel.deviceType",
                    ((GUILibrary.Controls.WindowsForms.PSLabel)deviceType).PSText.AttributeName);
            }
        }
    }
}
