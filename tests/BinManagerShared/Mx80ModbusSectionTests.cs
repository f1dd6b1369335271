/*
 * Builds the raw bytes of an ST_MBTCPDEVICES section in memory and checks how Mx80ModbusSection
 * decodes them. BuildSection writes the head with a chosen scan line count, then one scan line for
 * each address given. A test can therefore make the declared count match the lines written, or
 * exceed them. The first test traces the field values of the second line, and the second checks
 * that a buffer too short for its declared count fails with a wrapped exception.
 */
using System;
using System.IO;
using BinManager.Helpers;
using BinManagerShared.BinarySections;
using Xunit;

namespace DriveDtm.Tests.BinManagerShared
{
    public class Mx80ModbusSectionTests
    {
        // ST_MBTCPDEVICES: a 16-byte head (sizes, addresses, scan line count, options) followed by 40 bytes a scan line.
        private static byte[] BuildSection(ushort declaredScanLines, params string[] scanLineIpAddresses)
        {
            // Each scan line's fields are derived from its index i so decoded lines can be told
            // apart: index 1 gives connection 0x1001, objects 301 and 401, read count 6 and write
            // count 7.
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write((ushort)10);      // wInputSizeInWord
            writer.Write((ushort)20);      // wOutputSizeInWord
            writer.Write(100u);            // dwFirstReadAddress
            writer.Write(200u);            // dwFirstWriteAddress
            // The count is written as given, not taken from the number of addresses, which is what
            // lets the second test declare more lines than the buffer holds.
            writer.Write(declaredScanLines);
            writer.Write((ushort)0);       // wMBScannerOptions
            for (int i = 0; i < scanLineIpAddresses.Length; i++)
            {
                writer.Write(0x1000u + (uint)i);      // dwConnectionID
                writer.Write((ushort)(300 + i));      // wInputObjectID
                writer.Write((ushort)(400 + i));      // wOutputObjectID
                writer.Write((byte)1);                // byMBIOScanningPriority
                writer.Write((ushort)i);              // wDeviceNumber
                writer.Write((byte)0);                // reserved
                // Twelve bytes of fields come before the address and 24 after it, so a line is 40
                // bytes when the address takes four.
                writer.Write(BinaryHelper.GetBytesFromIPAddress(scanLineIpAddresses[i]));
                writer.Write(new byte[14]);           // unit id .. write slave address
                writer.Write((byte)(5 + i));          // byReadCount
                writer.Write((byte)(6 + i));          // byWriteCount
                writer.Write(new byte[8]);            // health timeout, repetitive rate, reserved
            }
            return stream.ToArray();
        }

        [Fact]
        public void ModbusSectionIsDecodedWithItsScanLines()
        {
            byte[] data = BuildSection(2, "192.168.1.20", "192.168.1.21");

            // 0x200 becomes the section's own offset, while each scan line's offset is counted
            // from the start of the scan line block, as the 40 asserted below for index 1 shows.
            Mx80ModbusSection section = new Mx80ModbusSection(data, 0x200);

            Assert.Equal("ST_MBTCPDEVICES", section.BinSectionName);
            // Two lines give 16 + 2 × 40 = 96 bytes, the whole buffer.
            Assert.Equal((ulong)data.Length, section.Size);
            Assert.Equal(0x200UL, section.Offset);
            Assert.Equal(2, section.ScanLines.Count);
            Assert.Equal(80UL, section.ScanLines.Size);

            Mx80ModbusScanlineSection second = section.ScanLines[1];
            Assert.Equal("Scanline-1", second.BinSectionName);
            Assert.Equal(40UL, second.Offset);
            Assert.Equal(0x1001u, second.dwConnectionID);
            Assert.Equal(301, second.wInputObjectID);
            Assert.Equal(401, second.wOutputObjectID);
            // The decoded address is held as a uint, and BitConverter turns it back into bytes in
            // the machine's byte order before it is compared as a string.
            Assert.Equal("192.168.1.21", BinaryHelper.GetIPAddressFromBytes(BitConverter.GetBytes(second.dwIPAddress)));
            Assert.Equal(6, second.byReadCount);
            Assert.Equal(7, second.byWriteCount);
        }

        [Fact]
        public void SectionShorterThanItsScanLineCountFailsWithBinManagerException()
        {
            // Three lines are declared but two are written, so the buffer has 96 bytes where 16 +
            // 3 × 40 = 136 are needed.
            byte[] data = BuildSection(3, "192.168.1.20", "192.168.1.21");

            BinManagerException exception = Assert.Throws<BinManagerException>(() => new Mx80ModbusSection(data, 0));

            Assert.StartsWith("Error during Decode of Section: ", exception.Message);
            // The decoder's own ArgumentException survives as the inner exception of the
            // BinManagerException that wraps it.
            Assert.IsType<ArgumentException>(exception.InnerException);
        }
    }
}
