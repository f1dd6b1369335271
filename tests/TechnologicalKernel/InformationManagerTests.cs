/*
 * Tests InformationManager against a fake CET frame, which also serves as a subscriber that
 * records events. Before a frame callback is set, the FDT domain answers "False" for IsPS3Fdt and
 * frame properties are null. After SetFrameCallback, properties are fetched from the frame and the
 * DTM id becomes the one the frame gave. NotifyInformationChanged then reaches only the current
 * subscribers of that information, with that id as the event's source.
 */
using System.Collections.Generic;
using JaldeMex.Cet.FrameDtm;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Information;
using Xunit;

namespace DriveDtm.Tests.TechnologicalKernel
{
    public class InformationManagerTests
    {
        /// <summary>The company's CET frame as the DTM sees it: it offers its properties and receives events.</summary>
        private class CetFrame : ICetFrame, ICetPropertyServer, ICetEventable
        {
            /// <summary>
            /// Each Event call is stored as "source event value", so a test can compare the exact
            /// sequence of notifications received.
            /// </summary>
            public readonly List<string> Events = new List<string>();
            /// <summary>
            /// No presenter is ever offered: both outputs are null and the result is NOT_FOUND.
            /// </summary>
            public int GetActiveXPresenter(string dtmID, string functionID, ICetPropertyServer activeX, out string propertyList, out ICetFrameActiveXPresenter presenter)
            {
                propertyList = null;
                presenter = null;
                return (int)ICetLayerError.CET_FRM_ERR_NOT_FOUND;
            }
            public int GetProperty(string propID, out string value)
            {
                // Only ToolIdentification has a value; any other property id gets null, and the
                // next line turns that null into NOT_FOUND.
                value = propID == "ToolIdentification" ? "<Tool><Name value=\"CET frame\"/></Tool>" : null;
                return value == null ? (int)ICetLayerError.CET_FRM_ERR_NOT_FOUND : (int)ICetLayerError.CET_FRM_ERR_OK;
            }
            /// <summary>
            /// Subscriptions made on the fake frame are accepted with 0 and nothing is kept.
            /// </summary>
            public int Subscribe(string targetID, string propID, ICetEventable target) { return 0; }
            public int Unsubscribe(string targetID, string propID) { return 0; }
            public int Event(string sourceID, string eventID, string value) { Events.Add(sourceID + " " + eventID + " " + value); return 0; }
        }

        private static InformationManager NewManager()
        {
            // Each test builds its own manager with the id "DTM1" and version 1.2.1.0.
            return new InformationManager(null, "DTM1", new FdtDtmVersion(1, 2, 1, 0), null);
        }

        [Fact]
        public void TheFdtDomainTellsWhetherTheFrameIsTheCetFrame()
        {
            InformationManager information = NewManager();
            // With no frame yet, IsPS3Fdt is "False" and the frame domain gives no value for
            // ToolIdentification.
            Assert.Equal("False", information.GetRemoteInformation("FDT", "IsPS3Fdt"));
            Assert.Null(information.GetRemoteInformation("Cet.FrameDtm", "ToolIdentification"));

            // The frame's id "42" replaces "DTM1" as the id GetDtmID reports.
            Assert.Equal((int)ICetLayerError.CET_FRM_ERR_OK, information.SetFrameCallback("42", new CetFrame()));

            Assert.Equal("True", information.GetRemoteInformation("FDT", "IsPS3Fdt"));
            Assert.Equal("<Tool><Name value=\"CET frame\"/></Tool>", information.GetRemoteInformation("Cet.FrameDtm", "ToolIdentification"));
            Assert.Equal("42", information.GetDtmID());
            // The property list of the frame domain names ToolIdentification as an id attribute.
            Assert.Contains("id=\"ToolIdentification\"", information.GetRemoteInformationList("Cet.FrameDtm"));
        }

        [Fact]
        public void OnlyTheSubscribersOfAnInformationAreToldItChanged()
        {
            InformationManager information = NewManager();
            information.SetFrameCallback("42", new CetFrame());
            CetFrame subscriber = new CetFrame();
            // The subscriber asks only for ShowArea, under the target id "presenter".
            information.Subscribe("presenter", "ShowArea", subscriber);

            information.NotifyInformationChanged("ShowArea", "false");
            // OtherInfo has no subscriber, so this notification must reach no one.
            information.NotifyInformationChanged("OtherInfo", "1");
            Assert.Equal((int)ICetLayerError.CET_FRM_ERR_OK, information.Unsubscribe("presenter", "ShowArea"));
            // Sent after the unsubscription, this change must not reach the subscriber.
            information.NotifyInformationChanged("ShowArea", "true");

            // Only the first ShowArea change arrives, and its source is "42" (the frame's id), not
            // "DTM1".
            Assert.Equal(new[] { "42 ShowArea false" }, subscriber.Events);
            // A second Unsubscribe gives NOT_FOUND because the subscription was already removed.
            Assert.Equal((int)ICetLayerError.CET_FRM_ERR_NOT_FOUND, information.Unsubscribe("presenter", "ShowArea"));
        }
    }
}
