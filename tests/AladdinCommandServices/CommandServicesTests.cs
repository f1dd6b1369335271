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
    /// The force command (049) online, run as an avatar's status panel runs it (the kernel's internal service): the user
    /// confirms its warning dialog, the drive enters its forced mode and the forced value is written to the avatar.
    /// </summary>
    public class CommandServicesTests
    {
        [Fact]
        public void OnlineTheFirstAvatarsForceTheUserConfirmsEntersTheForcedModeAndWritesTheValue()
        {
            // The island's registers, as the device stand-in serves them from its models.
            RegisterTable registers = new RegisterTable();
            foreach (string model in Directory.GetFiles(Path.Combine(Path.GetDirectoryName(typeof(CommandServicesTests).Assembly.Location), "../../../../src/AladdinSystemServices/data/Models"), "*.PM.xml"))
            {
                registers.Seed(model);
            }
            string files = Path.Combine(Path.GetTempPath(), "CommandServicesTests-" + Guid.NewGuid().ToString("N"));
            using (ModbusServer device = new ModbusServer(registers, new Dictionary<byte, string> { { 0x00, "Zallanex Electric" }, { 0x01, "TPRBCEIP" }, { 0x02, "V1.0" } },
                files, 0, TextWriter.Null))
            {
                FunctionServicesTests.FrameAnsweringOk frame = new FunctionServicesTests.FrameAnsweringOk();
                ProductDtm dtm = frame.Dtm = DtmWrapperTests.StartedDtm(frame);
                Assert.True(dtm.SetCommunication(new CommunicationChannel(device.Port)));
                // Connected, the drive checks its firmware (reading the device's identification): the user acts once it has.
                TopologyTests.WaitForTheFirmwareCheck(TopologyTests.Kernel(dtm));
                // The user adds the island's avatars online: the D001 avatar of slot 2, the island's first (unit 0), with the switch of slot 1.
                TopologyTests.EditTopology(dtm, "Switch", "D001");
                Assert.True(registers.Write(this, 18501, new ushort[] { 1 }));

                object[] result = TopologyTests.Kernel(dtm).ServicesManager.ExecuteInternalService("ForceCommandService", new ExecuteServiceArgs
                {
                    ServiceId = "ForceCommandService", OwnerId = "DEV#Drive$DEV#Slot2", Address = 18501, StartingBit = 0, ForceCommand = ToggleState.FORCED_ON
                });

                Assert.Equal(new object[] { true }, result);
                ushort[] status, command, forced;
                Assert.True(registers.Read(this, RegisterTable.StatusWord, 1, out status));
                Assert.True(registers.Read(this, RegisterTable.CommandWord, 1, out command));
                Assert.True(registers.Read(this, 18501, 1, out forced));
                Assert.Equal(0x40, command[0] & 0x40);
                Assert.Equal(0x04, status[0] & 0x04);
                Assert.Equal(2, forced[0]);

                // A force the device refuses (a register it does not hold): the service reports its failure.
                Assert.Equal(new object[] { false }, TopologyTests.Kernel(dtm).ServicesManager.ExecuteInternalService("ForceCommandService", new ExecuteServiceArgs
                {
                    ServiceId = "ForceCommandService", OwnerId = "DEV#Drive$DEV#Slot2", Address = 18599, StartingBit = 0, ForceCommand = ToggleState.FORCED_ON
                }));

                // The first avatar's test command (unit 0) sets the test bit (bit 8) of its 8501.
                Assert.Equal(new object[] { true }, TopologyTests.Kernel(dtm).ServicesManager.ExecuteInternalService("TestCommandService", new ExecuteServiceArgs
                {
                    ServiceId = "TestCommandService", OwnerId = "DEV#Drive$DEV#Slot2", CommandType = CommandType.TEST, Command = "SET"
                }));
                ushort[] test;
                Assert.True(registers.Read(this, 8501, 1, out test));
                Assert.Equal(0x100, test[0] & 0x100);

                DtmWrapperTests.ReleaseOnline(dtm, frame.Offline);
            }
        }
    }
}
