using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Device;
using DriveDtm.Tests.AladdinDriveFunctionServices;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using FdtFrame;
using Jigfdt.Fdt100;
using TechnologicalKernel.DtmCore;
using TechnologicalKernel.Functions;
using Xunit;
using static DriveDtm.Tests.DeviceViewTabsPanel.DeviceViewTabsTests;

namespace DriveDtm.Tests.CommonPresenters
{
    /// <summary>
    /// The device view online with the device stand-in (seeded with the register table of the device models, its files in a
    /// folder of the test's own) and the island's avatars the test names in the topology, shown in a window: the fixture of
    /// the tests of the device view's screens online.
    /// </summary>
    public abstract class OnlineDeviceViewTests : IDisposable
    {
        protected readonly string files;
        protected readonly RegisterTable registers = new RegisterTable();
        protected readonly ModbusServer device;
        private readonly FunctionServicesTests.FrameAnsweringOk frame;
        protected readonly ProductDtm dtm;
        protected readonly HMIActiveX screen;
        protected readonly Form window = new Form { ClientSize = new System.Drawing.Size(900, 700) };

        protected OnlineDeviceViewTests(params string[] topology) : this(new FunctionServicesTests.FrameAnsweringOk(), topology)
        {
        }

        /// <summary>The fixture with a frame of the test's own (which answers the DTM's dialogs its way).</summary>
        private protected OnlineDeviceViewTests(FunctionServicesTests.FrameAnsweringOk frame, params string[] topology)
        {
            this.frame = frame;
            files = Path.Combine(Path.GetTempPath(), GetType().Name + "-" + Guid.NewGuid().ToString("N"));
            foreach (string model in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(typeof(OnlineDeviceViewTests).Assembly.Location), "../../../../src/AladdinSystemServices/data/Models"), "*.PM.xml"))
            {
                registers.Seed(model);
            }
            device = new ModbusServer(registers, new Dictionary<byte, string> { { 0x00, "Zallanex Electric" }, { 0x01, "TPRBCEIP" }, { 0x02, "V1.0" } }, files, 0, TextWriter.Null);
            dtm = frame.Dtm = DtmWrapperTests.StartedDtm(frame);
            // Handed its channel, the DTM identifies the drive and creates its topology; the user adds the island's avatars
            // online (function 2).
            Assert.True(dtm.SetCommunication(new CommunicationChannel(device.Port)));
            TopologyTests.WaitForTheFirmwareCheck(TopologyTests.Kernel(dtm));
            TopologyTests.EditTopology(dtm, topology);
            screen = OpenDeviceView(dtm);
            screen.Dock = DockStyle.Fill;
            window.Controls.Add(screen);
            window.Show();
        }

        public void Dispose()
        {
            ((IDtmActiveXControl)screen).PrepareToRelease();
            screen.OnReadyToRelease();
            Assert.True(dtm.PrepareToReleaseCommunication());
            Assert.True(frame.Offline.Wait(5000));
            Assert.True(dtm.ReleaseCommunication());
            dtm.PrepareToRelease();
            window.Close();
            device.Dispose();
            if (Directory.Exists(files))
            {
                Directory.Delete(files, true);
            }
        }
    }
}
