/*
 * Decodes the Modbus scanner block: a 16-byte header of sizes, first read and write addresses,
 * scan-line count and options, followed by that many 40-byte scan lines. Each scan line is copied
 * into a buffer, turned into an Mx80ModbusScanlineSection and added to ScanLines. ScanLines.Size
 * is set to the size of the whole scan-line area.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80ModbusSection : Mx80BinarySection
    {
        private UInt16 wInputSizeInWord;
        private UInt16 wOutputSizeInWord;
        private UInt32 dwFirstReadAddress;
        private UInt32 dwFirstWriteAddress;
        private UInt16 wNumberofScanLine;
        private UInt16 wMBScannerOptions;
        [NonBinaryMember] private const ushort MODBUS_SCANLINE_AREA_LENGTH = 40;
        [DecodeAsSubSection]  public readonly BinaryList<Mx80ModbusScanlineSection> ScanLines = new BinaryList<Mx80ModbusScanlineSection>();
        [ReservedArea] private byte[] reserved = new byte[16];


        public Mx80ModbusSection(byte[] data, ulong offset) : base(data, offset)
        {
            BinSectionName = "ST_MBTCPDEVICES";
        }
        public override void Decode(byte[] data)
        {
            ushort index = 0;
            wInputSizeInWord = BitConverter.ToUInt16(data, index);
            index += 2;
            wOutputSizeInWord = BitConverter.ToUInt16(data, index);
            index += 2;
            dwFirstReadAddress = BitConverter.ToUInt32(data, index);
            index += 4;
            dwFirstWriteAddress = BitConverter.ToUInt32(data, index);
            index += 4;
            wNumberofScanLine = BitConverter.ToUInt16(data, index);
            index += 2;
            wMBScannerOptions = BitConverter.ToUInt16(data, index);
            index += 2;
            // Scan lines start at offset 16. With wNumberofScanLine 3, the 120 bytes at 16–135 are
            // copied. A block too short for the stated count throws.
            byte[] scanLineData = new byte[wNumberofScanLine * MODBUS_SCANLINE_AREA_LENGTH];
            Array.Copy(data, index, scanLineData, 0, scanLineData.Length);
            ParseModbusScanLines(wNumberofScanLine, scanLineData);
        }

        private void ParseModbusScanLines(ushort scanLinesCount, byte[] scanData)
        {
            ScanLines.Size = (ulong)scanData.Length;
            // One 40-byte buffer is refilled on each pass and handed to every scan line's
            // constructor. Offsets are relative to the scan-line area (0, 40, 80, …), and names
            // are zero-based, starting with "Scanline-0".
            byte[] sectionData = new byte[MODBUS_SCANLINE_AREA_LENGTH];
            for (int i = 0; i < scanLinesCount; i++)
            {
                Array.Copy(scanData, i * MODBUS_SCANLINE_AREA_LENGTH, sectionData, 0, sectionData.Length);
                Mx80ModbusScanlineSection scanLine = new Mx80ModbusScanlineSection(sectionData, (ulong)(i * MODBUS_SCANLINE_AREA_LENGTH))
                {
                    BinSectionName = "Scanline-" + i
                };
                ScanLines.Add(scanLine);
            }
        }

    }
}
