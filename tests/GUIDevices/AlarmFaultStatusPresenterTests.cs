/*
 * Starts the alarm and fault status presenter on a GUI test kernel after loading two models into
 * its extra-data parameters manager. It then reads the panel's fault, alarm and synchronization
 * info, and watches the events raised when an attribute of the AlarmAndFaultStatus configuration
 * changes.
 */
using System.Collections.Generic;
using System.IO;
using ArchitectureLayer.Architecture;
using DriveDtm.Tests.GUIManager;
using GUIDeviceLibrary.AlarmAndFaultStatusPanel;
using KernelInterfaces.Techno;
using UIMessagesLibrary.UISpecificMessages;
using Xunit;

namespace DriveDtm.Tests.GUIDevices
{
    /// <summary>
    /// The alarm and fault status presenter, in a kernel holding the system device's extra-data parameters manager,
    /// answers its panel with the last fault and alarm and the synchronization state, and tells the panel when they change.
    /// </summary>
    public class AlarmFaultStatusPresenterTests
    {
        /// <summary>
        /// The fault attributes carry defaults so the presenter has a fault to report; AlarmLabel
        /// starts empty, so setting it is a visible change.
        /// </summary>
        private const string ExtraDataModel =
            "<Model id='ExtraDataPM'><Attributes>" +
            "<Attribute id='FaultLabel' dataTypeId='String' defaultValue='OHF'/><Attribute id='FaultTooltip' dataTypeId='String' defaultValue='Drive overheating'/>" +
            "<Attribute id='FaultNavigationUri' dataTypeId='String' defaultValue='Diagnostics'/><Attribute id='AlarmLabel' dataTypeId='String' defaultValue=''/>" +
            "</Attributes><Configurations><Configuration id='AlarmAndFaultStatus'>" +
            "<Attribute attributeId='FaultLabel'/><Attribute attributeId='FaultTooltip'/><Attribute attributeId='FaultNavigationUri'/><Attribute attributeId='AlarmLabel'/>" +
            "</Configuration></Configurations></Model>";

        [Fact]
        public void ThePresenterAnswersTheLastFaultAndAlarmAndTellsWhenTheyChange()
        {
            using (GuiTestKernel kernel = new GuiTestKernel(true))
            {
                kernel.ExtraDataParametersManager.LoadModelFromResource(ExtraDataModel, null);
                // A second model, read from the shipped architecture data, is loaded beside the
                // test model before the presenter starts.
                kernel.ExtraDataParametersManager.LoadModelFromResource(File.ReadAllText(Path.Combine(
                    GuiTestKernel.ShippedData, "../../ArchitectureLayer/data/Data/SystemDeviceModule/Environment.PM.xml")), null);
                AlarmFaultStatusBusinessPresenter presenter = new AlarmFaultStatusBusinessPresenter();
                presenter.SetKernel((IKernel)kernel.Kernel);
                List<EventInfo> events = new List<EventInfo>();
                // Only the first message of each notification is kept, cast to EventInfo.
                presenter.BusinessEventOccured += messages => events.Add((EventInfo)messages[0]);
                Assert.True(presenter.InitializePresenter("AlarmFaultStatusPanel"));

                GetInfoRsp info = (GetInfoRsp)presenter.TreatCurrentRequest(new GetInfoRqst("AlarmFaultStatusPanel") { InfoId = "AlarmFaultInfo" });
                GetInfoRsp sync = (GetInfoRsp)presenter.TreatCurrentRequest(new GetInfoRqst("AlarmFaultStatusPanel") { InfoId = "SyncStatus" });
                // The first three values are the fault attributes' defaults and the last three are
                // empty.
                Assert.Equal(new object[] { "OHF", "Drive overheating", "Diagnostics", "", "", "" }, (object[])info.Value);
                Assert.Equal("NO", ((object[])sync.Value)[0]);

                // Cleared so that only the events raised by the change below are counted; one
                // change to AlarmLabel raises its own event first, then OnSynchronizationChanged.
                events.Clear();
                Assert.True(kernel.ExtraDataParametersManager.GetAttribute("MDL#ExtraDataPM|CFG#AlarmAndFaultStatus|ATB#AlarmLabel").ChangeFromString(this, "CLI"));
                Assert.Equal("AlarmLabel", events[0].InfoId);
                Assert.Equal("CLI", events[0].Value);
                Assert.Equal("OnSynchronizationChanged", events[1].InfoId);
                // The presenter is released while the kernel is still open.
                Assert.True(presenter.ReleasePresenter());
            }
        }
    }
}
