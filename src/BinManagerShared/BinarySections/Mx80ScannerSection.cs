/*
 * Decodes a fixed layout of scanner settings into eight 16-bit fields. Decode reads them in order
 * from the start of the buffer with a running index, and the constructor passes the buffer and its
 * offset to the base section.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80ScannerSection : Mx80BinarySection
    {
        ushort wIOEnableDisable;
        ushort wModbusConnectionCount;
        ushort wEIPConnectionCount;
        ushort wInputObjectID;
        ushort wOutputObjectID;
        ushort wInputErioHbObjectID;
        ushort wOutputErioHbObjectID;
        ushort wdeviceNoOffsetLocalSlave;
        [ReservedArea]
        private byte[] wReserved = new byte[2];
        [ReservedArea]
        private byte[] reserved = new byte[6];
        public Mx80ScannerSection(byte[] data, ulong offset) : base(data, offset)
        {
        }
        public override void Decode(byte[] data)
        {
            ushort index = 0;
            // BitConverter reads each value in the machine's byte order.
            wIOEnableDisable = BitConverter.ToUInt16(data, index);
            index += 2;
            // The two bytes at offset 2 are passed over, so wModbusConnectionCount is read from
            // offset 4.
            index += 2;
            wModbusConnectionCount = BitConverter.ToUInt16(data, index);
            index += 2;
            wEIPConnectionCount = BitConverter.ToUInt16(data, index);
            index += 2;
            wInputObjectID = BitConverter.ToUInt16(data, index);
            index += 2;
            wOutputObjectID = BitConverter.ToUInt16(data, index);
            index += 2;
            wInputErioHbObjectID = BitConverter.ToUInt16(data, index);
            index += 2;
            wOutputErioHbObjectID = BitConverter.ToUInt16(data, index);
            index += 2;
            // This last field sits at offset 18, so data must hold at least 20 bytes or
            // BitConverter throws.
            wdeviceNoOffsetLocalSlave = BitConverter.ToUInt16(data, index);
        }
    }
}
