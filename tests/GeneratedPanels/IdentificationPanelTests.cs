/*
 * Checks the device view's identification panel in two ways. One test constructs the generated
 * panel and its description panel directly, checking layout through control edges and the type
 * label's text and linked attribute. The other starts a DTM, creates a topology and opens the HMI
 * screen with a configuration call. It polls until the reference label shows the drive's
 * reference, then releases the screen before the DTM.
 */
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using GeneratedPanels;
using GUILibraryInterfaces.BaseClassContainer;
using Jigfdt.COMInterop;
using Jigfdt.Fdt100;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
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
                // Single() also asserts the panel holds exactly one referenced container.
                ReferencedPanelContainer reference = panel.Controls.OfType<ReferencedPanelContainer>().Single();
                Assert.Equal("DeviceView.IdentificationPanel.Description", reference.PSReferencedPanelId.identifierPanel);
                Control manufacturerLogo = panel.Controls["psManufacturerLogo"];
                Control deviceLogo = panel.Controls["psDeviceLogo"];
                // Edges may touch: manufacturer logo left of the description, device logo right of
                // it.
                Assert.True(manufacturerLogo.Right <= reference.Left && reference.Right <= deviceLogo.Left);

                Control deviceType = description.Controls["psDeviceType"];
                Assert.Equal("Device type", deviceType.Text);
                // The reference label must sit entirely above the type label.
                Assert.True(description.Controls["psDeviceReference"].Bottom <= deviceType.Top);
                Assert.EndsWith("ATB#identificationPanel.deviceType",
                    ((GUILibrary.Controls.WindowsForms.PSLabel)deviceType).PSText.AttributeName);
            }
        }

        [Fact]
        public void TheDeviceViewShowsTheDrivesReferenceAndTypeOnceTheTopologyIsCreated()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            string functionCall = global::DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests.ConfigurationCall(dtm);
            HMIActiveX screen = new HMIActiveX();
            Assert.True(((IDtmActiveXControl)screen).Init("invoke1", functionCall, dtm));

            // The description's labels linked to the system device's localizable datas: the drive's reference of the topology
            // (the drive's dependencies) and the DTM's device type.
            Control reference = screen.Controls.Find("psDeviceReference", true).Single();
            Control type = screen.Controls.Find("psDeviceType", true).Single();
            // Polls up to 50 times, 20 ms apart (about one second), pumping messages until the
            // reference text arrives. The type label is not polled and is read once afterwards.
            for (int wait = 0; wait < 50 && reference.Text != "TPRBCEIP"; wait++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.Equal("TPRBCEIP", reference.Text);
            Assert.Equal("Drive", type.Text);

            // The screen is released before the DTM it was initialized with.
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            screen.OnReadyToRelease();
            Assert.True(dtm.PrepareToRelease());
        }
    }
}
