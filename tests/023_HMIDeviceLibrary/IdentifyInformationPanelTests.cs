using System.Windows.Forms;
using GUILibraryInterfaces.UIPresenter;
using HMIDeviceLibrary.IdentifyPanel;
using KernelInterfaces.Techno;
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
                HMIPresenter presenter = panel.CreateHMIPresenter("DeviceView.IdentifyPanel");
                Label range = (Label)panel.Controls.Find("lblDTMRange", true)[0];

                presenter.SetMessagesFromExternal(new UiEventMessage[]
                {
                    new EventInfo("DeviceView.IdentifyPanel") { InfoId = "Product_Range_Name", Value = "Altivar Process" },
                    new EventInfo("DeviceView.IdentifyPanel") { InfoId = "Unknown_Info", Value = "ignored" }
                });

                Assert.Equal("Altivar Process", range.Text);
            }
        }
    }
}
