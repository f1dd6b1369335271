using System;
using System.Collections.Generic;
using System.IO;
using Device;
using DriveDtm.Tests.AladdinDriveFunctionServices;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using DtmCommonShared.Common;
using DtmCommonShared.Diagnostics;
using FdtFrame;
using TechnologicalKernel.DtmCore;
using Xunit;

namespace DriveDtm.Tests.AladdinCommandServices
{
    /// <summary>
    /// The drive's force command (049) online, run as a diagnostics presenter runs it (the kernel's internal service): the
    /// user confirms its warning dialog, the drive enters its forced mode and the forced value is written.
    /// </summary>
    public class CommandServicesTests
    {
        [Fact]
        public void OnlineTheForceTheUserConfirmsEntersTheForcedModeAndWritesTheValue()
        {
            // The drive's registers, as the device stand-in serves them from its model.
            RegisterTable registers = new RegisterTable();
            registers.Seed(Path.Combine(Path.GetDirectoryName(typeof(CommandServicesTests).Assembly.Location), "../../../../007_StandardDevice/data/Models/Drive.PM.xml"));
            string files = Path.Combine(Path.GetTempPath(), "CommandServicesTests-" + Guid.NewGuid().ToString("N"));
            using (ModbusServer device = new ModbusServer(registers, new Dictionary<byte, string> { { 0x00, "Zallanex Electric" }, { 0x01, "TPRBCEIP" }, { 0x02, "V1.0" } },
                files, 0, TextWriter.Null))
            {
                FunctionServicesTests.FrameAnsweringOk frame = new FunctionServicesTests.FrameAnsweringOk();
                ProductDtm dtm = frame.Dtm = DtmWrapperTests.StartedDtm(frame);
                Assert.True(dtm.SetCommunication(new CommunicationChannel(device.Port)));
                // Connected, the drive checks its firmware (reading the device's identification): the user acts once it has.
                TopologyTests.WaitForTheFirmwareCheck(TopologyTests.Kernel(dtm));
                Assert.True(registers.Write(this, 454, new ushort[] { 1 }));

                object[] result = TopologyTests.Kernel(dtm).ServicesManager.ExecuteInternalService("ForceCommandService", new ExecuteServiceArgs
                {
                    ServiceId = "ForceCommandService", OwnerId = "DEV#Drive", Address = 454, StartingBit = 0, ForceCommand = ToggleState.FORCED_ON
                });

                Assert.Equal(new object[] { true }, result);
                ushort[] status, command, forced;
                Assert.True(registers.Read(this, 3201, 1, out status));
                Assert.True(registers.Read(this, 8503, 1, out command));
                Assert.True(registers.Read(this, 454, 1, out forced));
                Assert.Equal(0x40, command[0] & 0x40);
                Assert.Equal(0x04, status[0] & 0x04);
                Assert.Equal(2, forced[0]);

                DtmWrapperTests.ReleaseOnline(dtm, frame.Offline);
            }
        }
    }
}
