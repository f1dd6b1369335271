/*
 * Runs the device view online with a frame that answers OK, a switch and an L012 avatar. It shows
 * L012's Status on the Diagnostics Avatar sub-tab, then drives a disconnect and a reconnect
 * through FDT function calls while that panel stays open. It requires each call to be accepted and
 * its completion to be reported as successful. The frame is kept so its completion queue can be
 * read.
 */
using System.Linq;
using System.Windows.Forms;
using DriveDtm.Tests.AladdinDriveFunctionServices;
using DriveDtm.Tests.SystemDevice;
using GarneVik.CustomControls;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// An avatar kind's own status presenter (016 Diagnostics.L012AvatarStatusPresenter) while its Status is shown online
    /// with the device stand-in, the island's L012 avatar in the topology.
    /// </summary>
    public sealed class AvatarStatusPresentersTests : OnlineDeviceViewTests
    {
        /// <summary>
        /// This is the same instance handed to the base class, so completions reported to the frame
        /// are visible here.
        /// </summary>
        private readonly FunctionServicesTests.FrameAnsweringOk frame;

        /// <summary>
        /// The public constructor creates the frame, and the private one both passes it to the base
        /// and stores it. One object cannot be created inside a base call and also kept without
        /// this chaining.
        /// </summary>
        public AvatarStatusPresentersTests() : this(new FunctionServicesTests.FrameAnsweringOk())
        {
        }

        private AvatarStatusPresentersTests(FunctionServicesTests.FrameAnsweringOk frame) : base(frame, "Switch", "L012")
        {
            this.frame = frame;
        }

        /// <summary>
        /// Wraps one function id in an FDT function-call document; for example FunctionCall(6)
        /// yields an FDTFunctionCall element with fct:functionId="6".
        /// </summary>
        private static string FunctionCall(int functionId)
        {
            return "<FDT xmlns=\"x-schema:DTMFunctionCallSchema.xml\" xmlns:fct=\"x-schema:DTMFunctionsSchema.xml\">" +
                "<FDTFunctionCall fct:functionId=\"" + functionId + "\"/></FDT>";
        }

        [Fact]
        public void TheDtmConnectsAgainWhileTheStatusOfAnAvatarOfNoSafeGroupIsShown()
        {
            TopologyTests.Kernel(dtm).ServicesManager.ExecuteInternalService("DeviceView.TabsPanel.ActivateTab", "System", "DiagnosticsTab");
            WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.DiagnosticsPanel>(screen).Any());
            TabControl subTabs = Find<TabControl>(screen).First(tabs => tabs.Name == "subTabs");
            subTabs.SelectedTab = subTabs.TabPages["Avatar"];
            WaitFor(() => Find<AvatarInfoTile>(subTabs.SelectedTab).Any(tile => tile.AvatarName == "L012"));
            Find<AvatarInfoTile>(subTabs.SelectedTab).First(tile => tile.AvatarName == "L012").SelectAvatar();
            WaitFor(() => Find<ListViewControl>(subTabs.SelectedTab).Any(node => node.Title == "Status"));
            Find<ListViewControl>(subTabs.SelectedTab).First(node => node.Title == "Status").SelectControl();
            // The L012 status panel must exist before the connection changes, so that it is the
            // panel living through the reconnect.
            WaitFor(() => Find<global::DtmCommonPanels.Diagnostics.L012AvatarStatus>(screen).Any());

            // The frame's Disconnect (function 6), then its Connect (5): the avatar's safe group D527 (0 on the device) names
            // no safe stop status, and the DTM synchronizes again.
            bool success;
            // A true return only means the request was accepted. The result comes later through
            // the frame's FinishedFunctions.
            Assert.True(dtm.InvokeFunctionRequest("disconnect1", FunctionCall(6)));
            // This waits up to 10000 ms for the completion and requires its result to be true. It
            // also makes sure the disconnect has finished before the connect is issued.
            Assert.True(frame.FinishedFunctions.TryTake(out success, 10000) && success);
            Assert.True(dtm.InvokeFunctionRequest("connect1", FunctionCall(5)));
            Assert.True(frame.FinishedFunctions.TryTake(out success, 10000) && success);
        }
    }
}
