/*
 * Decodes the fixed scanner header: five 16-bit values at offsets 0, 4, 6, 8 and 10. Two reserved
 * bytes sit at 2-3, and a 12-byte reserved tail at 12-23 is not read by Decode, giving a 24-byte
 * section.
 */
using BinManagerShared.BinarySections;using BinManagerShared.FieldAttributes;using System;

namespace BinManager.IPCLNG.BinarySections
{
    public class CommonScannerSection : Mx80BinarySection
    {
        ushort wIOEnableDisable;
        ushort wModbusConnectionCount;
        ushort wEIPConnectionCount;
        ushort wInputObjectID;
        ushort wOutputObjectID;
        [ReservedArea]
        byte[] wReserved = new byte[2];
        [ReservedArea]
        byte[] reserved = new byte[12];

        public CommonScannerSection(byte[] data, ulong offset)
            : base(data, offset)
        {
            BinSectionName = "ST_COMM_SCANNER";
        }

        public override void Decode(byte[] data)
        {
            UInt16 pos = 0;
            wIOEnableDisable = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // Skips the reserved word so that the Modbus connection count is read from offset 4.
            pos += 2;
            wModbusConnectionCount = BitConverter.ToUInt16(data, pos);
            pos += 2;
            wEIPConnectionCount = BitConverter.ToUInt16(data, pos);
            pos += 2;
            wInputObjectID = BitConverter.ToUInt16(data, pos);
            pos += 2;
            wOutputObjectID = BitConverter.ToUInt16(data, pos);
        }
    }
}
