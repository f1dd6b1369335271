/*
 * Builds an IPCLNG binary by hand, byte by byte, and checks that the parser decodes the IP table
 * and Modbus server sections from it. It also checks that a section missing from the table decodes
 * to null. The same layout is rejected when the identifier changes or when both identifier and
 * device type change.
 */
using System;
using System.Text;
using BinManager.Helpers;
using BinManager.IPCLNG;
using BinManager.IPCLNG.BinarySections;
using Xunit;

namespace DriveDtm.Tests.IPCLNGBrick
{
    public class IPCLNGBinaryParserTests
    {
        private static readonly byte[] Address = { 192, 168, 1, 10 };

        /// <summary>
        /// An IPCLNG configuration binary: the 56-byte header, the section table (28 bytes a section: id, name, version,
        /// offset after the table, size, flags), then the sections: ST_MBSERVER (20 bytes) and ST_IPTABLE with one address.
        /// </summary>
        private static byte[] Binary(string identifier, byte deviceType)
        {
            // 56 header bytes, two 28-byte table entries, 20 bytes of Modbus server and 24 of IP
            // table make 176 bytes.
            byte[] binary = new byte[56 + 2 * 28 + 20 + 24];
            Encoding.ASCII.GetBytes(identifier).CopyTo(binary, 0);
            binary[14] = deviceType;
            // 2 matches the number of entries written into the table.
            binary[20] = 2;
            Entry(binary, 0, "ST_MBSERVER", 0, 20);
            Entry(binary, 1, "ST_IPTABLE", 20, 24);
            // Section data begins right after the table, at byte 112. The entries' offsets count
            // from here, so the IP table starts at 112 + 20 = 132.
            int data = 56 + 2 * 28;
            binary[data] = 8; // max connections
            binary[data + 1] = 16; // max transactions
            binary[data + 20] = 1; // one address
            // Within the IP table the count is byte 0, the address starts at byte 4 and the
            // network id is byte 20.
            Address.CopyTo(binary, data + 24);
            binary[data + 24 + 16] = 3; // network id
            return binary;
        }

        private static void Entry(byte[] binary, int index, string name, ushort offset, ushort size)
        {
            // Entry 1 sits at 56 + 28 = 84. Its id byte is index + 1 and its name starts at +1.
            // Offset and size are written at +23 and +25 in machine byte order, and the flags byte
            // is at +27.
            int position = 56 + index * 28;
            binary[position] = (byte)(index + 1);
            Encoding.ASCII.GetBytes(name).CopyTo(binary, position + 1);
            BitConverter.GetBytes(offset).CopyTo(binary, position + 23);
            BitConverter.GetBytes(size).CopyTo(binary, position + 25);
            binary[position + 27] = 0x01;
        }

        [Fact]
        public void ASectionOfAnIpclngBinaryIsDecodedFromItsBytes()
        {
            IPCLNGBinaryParser parser = new IPCLNGBinaryParser();
            Assert.True(parser.Load(Binary("BFIX", (byte)DeviceTypes.IPCLNG_FIRMWARE)));

            IPTableSection table = (IPTableSection)parser.GetDecodedSection("ST_IPTABLE");
            Assert.Equal(1, table.byNumberofIP);
            Assert.Equal(BitConverter.ToUInt32(Address, 0), table.IPAddresses[0].dwIPAddress);
            Assert.Equal(3, table.IPAddresses[0].netId);
            Assert.Equal(8, ((ModbusServerSection)parser.GetDecodedSection("ST_MBSERVER")).byMaxConnections);
            Assert.Null(parser.GetDecodedSection("ST_VLAN"));
        }

        [Fact]
        public void OnlyIpclngAndM580ModuleBinariesAreLoaded()
        {
            // The first binary has the accepted layout and device type but a different identifier;
            // the second also changes the device type.
            Assert.False(new IPCLNGBinaryParser().Load(Binary("BFXX", (byte)DeviceTypes.IPCLNG_FIRMWARE)));
            Assert.False(new IPCLNGBinaryParser().Load(Binary("BFPX", (byte)DeviceTypes.Quantum_CRA)));
        }
    }
}
