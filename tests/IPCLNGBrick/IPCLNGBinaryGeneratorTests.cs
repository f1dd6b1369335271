/*
 * Round-trip tests for the IPCLNG binary. Each test fills a Configuration object model,
 * IPCLNGBinaryGenerator turns it into bytes, and IPCLNGBinaryParser loads them back. The test then
 * compares the decoded sections with the values it set. Each section a test expects to find is
 * first named, versioned and enabled through Enabled. Parse sets the module name and fails the
 * test if the generated bytes do not load.
 */
using System;
using System.Net;
using BinManager.IPCLNG;
using BinManager.IPCLNG.BinarySections;
using BinManager.IPCLNG.EtherNetIPScannerBrick;
using BinManager.IPCLNG.Generic;
using BinManager.IPCLNG.NetworkBrick;
using Xunit;

namespace DriveDtm.Tests.IPCLNGBrick
{
    public class IPCLNGBinaryGeneratorTests
    {
        /// <summary>
        /// Returns the same section, so the caller can go on setting its members in one expression.
        /// </summary>
        private static T Enabled<T>(T section, string name) where T : Section
        {
            section.name = name;
            section.version = 1.0;
            section.enabled = true;
            return section;
        }

        private static IPCLNGBinaryParser Parse(Configuration configuration)
        {
            // Every configuration gets the same module name just before generation.
            configuration.Module.name = "ST_MODULE";
            IPCLNGBinaryParser parser = new IPCLNGBinaryParser();
            Assert.True(parser.Load(new IPCLNGBinaryGenerator().GenerateBinaryFromObjectModel(configuration)));
            return parser;
        }

        private static uint Address(string address)
        {
            return BitConverter.ToUInt32(IPAddress.Parse(address).GetAddressBytes(), 0);
        }

        [Fact]
        public void AGeneratedBinaryParsesBackToTheConfigurationsValues()
        {
            Configuration configuration = new Configuration();
            Enabled(configuration.IPTable, "ST_IPTABLE").IPSettings.IPSetting.Add(new IPSetting
            {
                ipAddress = "192.168.1.10", subnetMask = "255.255.255.0", fallbackAddress = "10.0.0.1", fallbackAddressMask = "255.0.0.0", netID = 3
            });
            Enabled(configuration.ModbusServer, "ST_MBSERVER").ModbusServerSettings.maxConnections = 8;
            configuration.ModbusServer.ModbusServerSettings.maxTransactions = 16;
            EIPDevice device = new EIPDevice { deviceNumber = 5, ipAddress = "192.168.1.20", signature = "0x12", ccotfCounter = "0x0", originatorSerialNum = "0x1", path = "" };
            // Input and output object ids 0x101 and 0x102 and task 2 come back in the decoded
            // connection, as checked below.
            Connection connection = new Connection { connectionID = 7, inputObjectID = 0x101, outputObjectID = 0x102, attachedTask = 2, ePath = "20042401", connectionNameString = "In" };
            connection.Originator2TargetParameters.Size.constant = 12;
            connection.Target2OriginatorParameters.Size.constant = 20;
            connection.Config1.value = "0102";
            connection.Config2.value = "";
            device.ConnectionList.Connection.Add(connection);
            Enabled(configuration.EthernetIP, "ST_EIPDEVICES").EthernetIPDevices.EIPDevice.Add(device);

            IPCLNGBinaryParser parser = Parse(configuration);

            IPTableIPInfoSection ip = ((IPTableSection)parser.GetDecodedSection("ST_IPTABLE")).IPAddresses[0];
            Assert.Equal(new[] { Address("192.168.1.10"), Address("255.255.255.0"), Address("10.0.0.1"), Address("255.0.0.0") },
                new[] { ip.dwIPAddress, ip.dwSubnetMask, ip.dwFallbackAddress, ip.dwFallbackAddressMask });
            Assert.Equal(3, ip.netId);
            ModbusServerSection modbus = (ModbusServerSection)parser.GetDecodedSection("ST_MBSERVER");
            Assert.Equal(new byte[] { 8, 16 }, new[] { modbus.byMaxConnections, modbus.byMaxTransactions });
            EthernetIpSection eip = (EthernetIpSection)parser.GetDecodedSection("ST_EIPDEVICES");
            Assert.Equal(5, eip.Devices[0].wDeviceNumber);
            Assert.Equal(Address("192.168.1.20"), eip.Devices[0].dwIPAddr);
            // Assert.Single also fails if the device's one connection decodes into more than one
            // entry.
            EthernetIpConnectionSection decoded = Assert.Single(eip.Connections);
            Assert.Equal(new ushort[] { 0x101, 0x102, 2 }, new ushort[] { decoded.wInputObjectID, decoded.wOutputObjectID, decoded.byTaskAttached });
            // The decoded specific data repeats the device number 5 from the connection's device,
            // with 12 from the originator-to-target size and 20 from the target-to-originator
            // size.
            Assert.Equal(new ushort[] { 7, 5, 12, 20 }, new[] { decoded.SpecificData.wConnectionID, decoded.SpecificData.wDeviceNumber, decoded.SpecificData.wSizeIn, decoded.SpecificData.wSizeOut });
        }

        [Fact]
        public void BothEventsOfASysLogSectionAreDecoded()
        {
            Configuration configuration = new Configuration();
            SysLog sysLog = Enabled(configuration.SysLog, "ST_SYSLOG");
            sysLog.ConfigurationSettings.iPAddressOfSysLogServer = "192.168.1.30";
            sysLog.ConfigurationSettings.cataloguePath = "0.0.0.0";
            // Event i gets i SD elements mapped to 10*i + j: event 1 gets {10} and event 2 gets
            // {20, 21}, so each event is shown to decode its own list.
            for (byte i = 1; i <= 2; i++)
            {
                Event syslogEvent = new Event { eventType = "E" + i, sysLogServices = "", szMessageContent = "" };
                for (byte j = 0; j < i; j++)
                    syslogEvent.SdElementList.SdElement.Add(new SdElement { mapToSdDataElement = (byte)(10 * i + j) });
                sysLog.EventList.Event.Add(syslogEvent);
            }

            SysLogSection section = (SysLogSection)Parse(configuration).GetDecodedSection("ST_SYSLOG");

            Assert.Equal(new byte[] { 10 }, section.EventList[0].SdElements);
            Assert.Equal(new byte[] { 20, 21 }, section.EventList[1].SdElements);
        }

        [Fact]
        public void AQosSectionIsNamedAfterItsSection()
        {
            Configuration configuration = new Configuration();
            Enabled(configuration.QOS, "ST_QOS").QOSSettings.Add(new QOSSetting { enabled = true, networkId = 1 });

            // Checks that the decoded section carries the name its section was given.
            Assert.Equal("ST_QOS", Parse(configuration).GetDecodedSection("ST_QOS").BinSectionName);
        }
    }
}
