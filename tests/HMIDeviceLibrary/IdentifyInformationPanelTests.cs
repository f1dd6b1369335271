/*
 * Checks the device identification panel in two ways. The first test drives the panel alone by
 * handing its HMI presenter EventInfo messages and reading the range label. The second test opens
 * the HMIActiveX screen on a started DTM with a topology; the screen's Init call, given a function
 * call XML, loads the panel into it. The reference field is filled only after Init returns, so the
 * test polls it before asserting. The second test then releases the screen and after it the DTM.
 */
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using GUILibraryInterfaces.UIPresenter;
using HMIDeviceLibrary.IdentifyPanel;
using KernelInterfaces.Techno;
using Jigfdt.Fdt100;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.HMIDeviceLibrary
{
    /// <summary>
    /// The device identification dialog: the product range its business presenter sends (an EventInfo message)
    /// is shown on the panel; an info the panel does not know changes nothing.
    /// </summary>
    public class IdentifyInformationPanelTests
    {
        [Fact]
        public void TheProductRangeSentByTheBusinessPresenterIsShown()
        {
            using (IdentifyInformationPanel panel = new IdentifyInformationPanel())
            {
                // The same id is given to each EventInfo below as its panel id.
                HMIPresenter presenter = panel.CreateHMIPresenter("DeviceView.IdentifyPanel");
                // Find with true searches nested controls, and [0] throws at once if the label is
                // absent.
                Label range = (Label)panel.Controls.Find("lblDTMRange", true)[0];

                // Both infos arrive in one batch with the unknown one last, so the assertion shows
                // that it left the label as the known info set it.
                presenter.SetMessagesFromExternal(new UiEventMessage[]
                {
                    new EventInfo("DeviceView.IdentifyPanel") { InfoId = "Product_Range_Name", Value = "Altivar Process" },
                    new EventInfo("DeviceView.IdentifyPanel") { InfoId = "Unknown_Info", Value = "ignored" }
                });

                Assert.Equal("Altivar Process", range.Text);
            }
        }

        [Fact]
        public void FunctionIdentifyInformationShowsTheDrivesIdentificationAsTheIdentificationAreaShowsIt()
        {
            ProductDtm dtm = DtmWrapperTests.StartedDtm();
            TopologyTests.CreateTopology(dtm);
            HMIActiveX screen = new HMIActiveX();
            Assert.True(((IDtmActiveXControl)screen).Init("invoke1",
                "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\"><FDTFunctionCall fct:functionId=\"10\"/></FDT>", dtm));

            // Its first referenced panel (TopologyInformationPanel) is the identification area: the drive's reference and type.
            IdentifyInformationPanel dialog = (IdentifyInformationPanel)screen.Controls.Find("IdentifyInformationPanel", true).Single();
            Control reference = dialog.Controls.Find("psDeviceReference", true).Single();
            // Polls, because the identification reaches the panel after Init has already returned.
            DeviceViewTabsPanel.DeviceViewTabsTests.WaitFor(() => reference.Text == "TPRBCEIP");
            Assert.Equal("TPRBCEIP", reference.Text);
            Assert.Equal("Drive", dialog.Controls.Find("psDeviceType", true).Single().Text);

            // Release order: the screen's PrepareToRelease, then OnReadyToRelease, then the DTM,
            // each of the two prepare calls reporting true.
            Assert.True(((IDtmActiveXControl)screen).PrepareToRelease());
            screen.OnReadyToRelease();
            Assert.True(dtm.PrepareToRelease());
        }
    }
}
