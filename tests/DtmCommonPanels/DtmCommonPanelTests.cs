/*
 * Builds panels directly, each with the presenter it creates, and stands in for the business side
 * by answering the presenter's synchronous requests in SendSyncUIRequestHandler. It then pushes
 * events with SetMessagesFromExternal and checks what the panel shows. BuildLayout is what sends
 * the requests, so each handler is attached before it is called. The last test uses a parameter
 * control on its own to check how it filters characters.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DtmCommonPanels.Common;
using DtmCommonPanels.Diagnostics;
using DtmCommonPanels.Settings;
using DtmCommonShared;
using DtmCommonShared.Common;
using DtmCommonShared.Model;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.DtmCommonPanels
{
    /// <summary>
    /// A DTM common panel built with the presenter it creates links its parameter controls through the business
    /// presenter and shows the value the business presenter then sends (the HMI manager wiring the presenter's
    /// request handler to the UI messaging, as 031's panel tests do).
    /// </summary>
    public class DtmCommonPanelTests
    {
        /// <summary>
        /// The full path the business presenter gives the D11 control, and later uses to address it
        /// in the value event.
        /// </summary>
        private const string Voltage = "ALADDIN#1#DeviceModule.CD.ParameterModel|MDL#DeviceParameters|CFG#Settings|PRM#D11";

        [Fact]
        public void SettingsGroupShowsTheParameterValueItsBusinessPresenterSends()
        {
            var panel = new SettingsGroupInfoView();
            var presenter = panel.CreateHMIPresenter("Settings.GroupInfo");
            Dictionary<string, ParameterControlInfo> linked = null;
            // BuildLayout sends its requests through this handler. A GetInfo request returns a
            // group with one visible D11 control, and the Initialize action captures the
            // dictionary of controls the panel linked.
            presenter.SendSyncUIRequestHandler += (sender, requests) =>
            {
                var getInfo = requests[0] as GetInfoRqst;
                var performAction = requests[0] as PerformActionRqst;
                if (getInfo != null)
                {
                    var group = new List<ParameterControlInfo> { new ParameterControlInfo { ParameterCode = "D11", FullPath = Voltage, ValueControlVisible = true } };
                    return new UiResponseMessage[] { new GetInfoRsp(getInfo.PanelId) { InfoId = getInfo.InfoId, Value = group } };
                }

                if (performAction != null && performAction.ActionId == MessageIds.PerformAction.Initialize)
                    linked = (Dictionary<string, ParameterControlInfo>)performAction.Arguments;
                return new UiResponseMessage[] { new PerformActionRspExt(requests[0].PanelId) { ActionId = performAction.ActionId, Success = true } };
            };

            panel.BuildLayout(string.Empty);
            // Single means the panel linked exactly the one control it was given. Its Id, assigned
            // by the panel, addresses the value event.
            ParameterControlInfo controlInfo = linked.Values.Single();
            presenter.SetMessagesFromExternal(new UiEventMessage[]
            {
                new EventInfo("Settings.GroupInfo") { InfoId = MessageIds.Event.SetControlValue, Value = new ParameterControlInfo { Id = controlInfo.Id, FullPath = Voltage, Value = "400 V" } }
            });

            Assert.Equal(Voltage, controlInfo.FullPath);
            Assert.Equal("D11", controlInfo.ParameterCode);
            // The value reaches the control only if the event's Id matches the linked control's.
            Assert.Equal("400 V", panel.SketchviewControls.Single().Value);
        }

        [Fact]
        public void TripRecordRegisterUpdatesTheRecordItsBusinessPresenterSends()
        {
            var panel = new TripRecordRegisterPanel();
            var presenter = panel.CreateHMIPresenter("Diagnostics.TripRecordRegister");
            presenter.SendSyncUIRequestHandler += (sender, requests) =>
            {
                // The second record starts out empty, so the event below can update it.
                var records = new List<TripEventRecord>
                {
                    new TripEventRecord { ParameterID = "D600", DateTimeStamp = "2026-12-01 10:00", TripId = "Overload" },
                    new TripEventRecord { ParameterID = "D601", DateTimeStamp = string.Empty, TripId = string.Empty }
                };
                return new UiResponseMessage[] { new GetInfoRsp(requests[0].PanelId) { Value = records } };
            };
            panel.BuildLayout(string.Empty);

            presenter.SetMessagesFromExternal(new UiEventMessage[]
            {
                new EventInfo("Diagnostics.TripRecordRegister") { InfoId = "UpdateTripRecord", Value = new TripEventRecord { ParameterID = "D601", DateTimeStamp = "2026-12-02 08:30", TripId = "Ground fault" } }
            });

            var grid = panel.Controls.OfType<DataGridView>().Single();
            // Still two rows after the event: the record for D601 is replaced in place, not added.
            Assert.Equal(2, grid.Rows.Count);
            // Cell 1 shows the TripId.
            Assert.Equal("Overload", grid.Rows[0].Cells[1].Value);
            Assert.Equal("Ground fault", grid.Rows[1].Cells[1].Value);
        }

        [Fact]
        public void TimeOfUseTakesAnEnergyValueSentBeforeTheDeviceGaveThemAll()
        {
            var panel = new global::DtmCommonPanels.EnergyMonitor.TimeofusePanel();
            var presenter = panel.CreateHMIPresenter("EnergyMonitoring.Timeofuse");
            // The device has not given every channel's energies yet: the business presenter has no energy info.
            presenter.SendSyncUIRequestHandler += (sender, requests) => new UiResponseMessage[]
            {
                requests[0] is GetInfoRqst ? new GetInfoRsp(requests[0].PanelId) : (UiResponseMessage)new PerformActionRspExt(requests[0].PanelId) { Success = true }
            };
            // Reading Handle creates the panel's window handle before the layout is built and the
            // event arrives.
            Assert.NotEqual(System.IntPtr.Zero, panel.Handle);
            panel.BuildLayout(string.Empty);

            // The only check is that handling an energy value the panel got no info for throws
            // nothing.
            Assert.Null(Record.Exception(() => presenter.SetMessagesFromExternal(new UiEventMessage[]
            {
                new EventInfo("EnergyMonitoring.Timeofuse") { InfoId = "ActiveEnergyChannel1", Value = 12.5 }
            })));
        }

        [Fact]
        public void ParameterControlRefusesTheSpecialCharactersWhenAsked()
        {
            var nameControl = new DtmParameterUserControl { ExcludeSpecialChars = true };
            var valueControl = new DtmParameterUserControl();

            // The same text goes to a control with ExcludeSpecialChars and one without it.
            nameControl.Value = "Pump#1 <main>";
            valueControl.Value = "Pump#1 <main>";

            // "#", "<" and ">" are removed while letters, digits and spaces stay, so "Pump#1
            // <main>" becomes "Pump1 main".
            Assert.Equal("Pump1 main", nameControl.Value);
            Assert.Equal("Pump#1 <main>", valueControl.Value);
        }
    }
}
