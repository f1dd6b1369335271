using System;
using System.Collections.Generic;
using System.IO;
using Device;
using FdtFrame;
using Jigfdt.Fdt100;
using TechnologicalKernel.DtmCore;
using DriveDtm.Tests.SystemDevice;
using DriveDtm.Tests.TechnologicalKernel;
using Xunit;

namespace DriveDtm.Tests.DeviceServicesV1
{
    /// <summary>
    /// The process channels the frame reads from the DTM (GetChannels, 041 GetEtherNetIPChannels): a member for the input and
    /// output data of each avatar of the topology, sized by its model's InputParameters and OutputParameters byte counts.
    /// </summary>
    public class EtherNetIPChannelsTests
    {
        /// <summary>The EtherNet/IP protocol's id, which the frame asks the channels' parameters for.</summary>
        private const string ProtocolId = "6cd80f51-019d-4e60-aeac-b10144943b4b";

        [Fact]
        public void EachChannelListsTheAvatarsMembersAndTheirByteCount()
        {
            // The drive (system avatar S001) and two avatars in its slots, chosen in the topology dialog; the frame's channel.
            ReadChannels(CommunicationChannel.EtherNetIPId, new[] { "D001", "A001" }, channels =>
            {
                object output = "TeSys_island_OUTPUT_Channel", input = "TeSys_island_INPUT_Channel";
                string outputs = channels.get_Item(ref output).GetChannelParameters(string.Empty, ProtocolId);
                string inputs = channels.get_Item(ref input).GetChannelParameters(string.Empty, ProtocolId);

                Assert.Contains("assemblySize=\"3\"", outputs);
                Assert.Contains("<AssemblyMember memberPosition=\"16\" memberSize=\"8\">", outputs);
                Assert.Contains("fdt:idref=\"Avatar_2_Output_0\"", outputs);
                Assert.Contains("assemblySize=\"3\"", inputs);
                Assert.Contains("fdt:idref=\"Avatar_0_Input_0\"", inputs);
            });
        }

        [Fact]
        public void OverModbusTcpEachChannelCountsTheAvatarsRegisters()
        {
            // The drive and D001, L003, A001, a byte of input and output data each: 4 bytes, 2 registers (041 GetModbusTCPChannels).
            ReadChannels(CommunicationChannel.ModbusTCPId, new[] { "D001", "L003", "A001" }, channels =>
            {
                object input = "TESYS_ISLAND_INPUT", output = "TESYS_ISLAND_OUTPUT";
                Assert.Contains("quantity=\"2\"", channels.get_Item(ref input).GetChannelParameters(string.Empty, CommunicationChannel.ModbusTCPId));
                Assert.Contains("address=\"1300\" modbusDataTypes=\"holdingRegister\" quantity=\"2\"",
                    channels.get_Item(ref output).GetChannelParameters(string.Empty, CommunicationChannel.ModbusTCPId));
            });
        }

        /// <summary>
        /// The channels a DTM with the topology answers once the frame has handed it a channel of the protocol to the device
        /// and read its parameters, as a frame does.
        /// </summary>
        private static void ReadChannels(string protocolId, string[] topology, Action<IFdtChannelCollection> check)
        {
            string files = Path.Combine(Path.GetTempPath(), "EtherNetIPChannelsTests" + Guid.NewGuid().ToString("N"));
            using (ModbusServer device = new ModbusServer(new RegisterTable(),
                new Dictionary<byte, string> { { 0x00, "Zallanex Electric" }, { 0x01, "TPRBCEIP" }, { 0x02, "V1.0" } }, files, 0, TextWriter.Null))
            {
                DtmWrapperTests.Frame frame = new DtmWrapperTests.Frame();
                ProductDtm dtm = DtmWrapperTests.StartedDtm(frame);
                TopologyTests.CreateTopology(dtm, topology);
                Assert.True(dtm.SetCommunication(new CommunicationChannel(device.Port, protocolId)));

                dtm.GetParameters(string.Empty);
                check(dtm.GetChannels());
                TopologyTests.WaitForTheFirmwareCheck(TopologyTests.Kernel(dtm));
                DtmWrapperTests.ReleaseOnline(dtm, frame.Offline);
            }
            if (Directory.Exists(files))
            {
                Directory.Delete(files, true);
            }
        }
    }
}
