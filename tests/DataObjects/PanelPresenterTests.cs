/*
 * Checks both directions of a panel's HMI presenter without a kernel. A synchronous request goes
 * out through the SendSyncUIRequestHandler delegate, which the test fills in place of the HMI
 * manager. An event message handed in from outside changes the panel itself.
 */
using System.Linq;
using GUILibraryInterfaces.BaseClassContainer;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.DataObjects
{
    /// <summary>
    /// A panel talks to its business presenter through the HMI presenter it creates, the HMI manager wiring the
    /// presenter's request handler to the UI messaging (as HMIManager.InitializeNewMultiProcPanel does).
    /// </summary>
    public class PanelPresenterTests
    {
        [Fact]
        public void PanelGetsTheInfoItsBusinessPresenterAnswers()
        {
            var panel = new PanelContainer();
            var presenter = panel.CreateHMIPresenter("DeviceView.ActionArea");
            UiRequestMessage[] received = null;
            // The handler stands in for the business side: it records the requests and answers the
            // first one, echoing its panel and info ids, so the assertions can tell what GetInfo
            // sent apart from what it returned.
            presenter.SendSyncUIRequestHandler += (sender, requests) =>
            {
                received = requests;
                var request = (GetInfoRqst)requests[0];
                return new UiResponseMessage[] { new GetInfoRsp(request.PanelId) { InfoId = request.InfoId, Value = "Offline" } };
            };

            var value = presenter.GetInfo("ConnectionState");

            Assert.Equal("Offline", value);
            var sent = Assert.IsType<GetInfoRqst>(received.Single());
            Assert.Equal("DeviceView.ActionArea", sent.PanelId);
            Assert.Equal("ConnectionState", sent.InfoId);
        }

        [Fact]
        public void EnabledEventFromThePresenterDisablesThePanel()
        {
            var panel = new PanelContainer();
            var presenter = panel.CreateHMIPresenter("DeviceView.ActionArea");

            presenter.SetMessagesFromExternal(new UiEventMessage[] { new HMIEventMessage("DeviceView.ActionArea", HMIEventMessage.HMI_ENABLED, false) });

            Assert.False(panel.Enabled);
        }
    }
}
