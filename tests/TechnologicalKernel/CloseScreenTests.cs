using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DriveDtm.Tests.SystemDevice;
using FdtFrame;
using Jigfdt.COMInterop;
using TechnologicalKernel.DtmCore;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.TechnologicalKernel
{
    /// <summary>
    /// The device view in the frame stand-in's window, closed by its Cancel: 064 FunctionsManager.CloseHMI asks the frame to close it
    /// from a thread of its own (CloseActiveXControlRequest).
    /// </summary>
    public class CloseScreenTests
    {
        private const string DeviceType =
            "<FDT xmlns=\"x-schema:DTMDeviceTypesSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmDeviceType>" +
            "<fdt:VersionInformation name=\"Drive\" vendor=\"Zallanex Electric\" version=\"1.0\" date=\"2026-12-10\"/></DtmDeviceType></FDT>";

        private static void Cancel(Frame frame)
        {
            ((Button)((Control)frame.Screen).Controls.Find("btnCancel", true).Single()).PerformClick();
            WaitFor(() => frame.Screen == null);
            Assert.Null(frame.Screen);
        }

        [Fact]
        public void TheDeviceViewClosedFromTheDtmsThreadIsReleasedOnTheWindowsThreadAndOpensAgain()
        {
            using (Form window = new Form())
            {
                ProductDtm dtm = new ProductDtm();
                Frame frame = new Frame(dtm, window);
                ((UCOMIPersistPropertyBag)dtm).InitNew();
                Assert.True(dtm.Environment("DTM1", frame));
                Assert.True(dtm.InitNew(DeviceType));
                TopologyTests.CreateTopology(dtm);
                // The topology dialog's invoke id, whose close the DTM asks for on its thread.
                frame.NextInvokeId();
                window.Show();
                string functionCall = ConfigurationCall(dtm);
                Assert.True(frame.ShowDtmScreen(functionCall));
                Thread released = null;
                ((Control)frame.Screen).Controls.Find("tabControl", true).Single().Disposed += delegate { released = Thread.CurrentThread; };

                Cancel(frame);
                Assert.Same(Thread.CurrentThread, released);

                // Opened again, and again while it is shown (as the Functions menu opens it): the drive's identification, and its
                // Cancel closes it.
                Assert.True(frame.ShowDtmScreen(functionCall));
                Assert.True(frame.ShowDtmScreen(functionCall));
                Control reference = ((Control)frame.Screen).Controls.Find("psDeviceReference", true).Single();
                WaitFor(() => reference.Text == "TPRBCEIP");
                Assert.Equal("TPRBCEIP", reference.Text);
                Cancel(frame);
                Assert.True(dtm.PrepareToRelease());
            }
        }
    }
}
