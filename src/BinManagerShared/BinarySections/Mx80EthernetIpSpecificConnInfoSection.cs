/*
 * Decodes a fixed 22-byte record made of eleven consecutive 16-bit values in host byte order, at
 * offsets 0, 2, … 20. Four of them are public fields: wConnectionID, wDeviceNumber, wSizeIn and
 * wSizeOut.
 */
using System;

namespace BinManagerShared.BinarySections
{
    //ST_EIP_SPECIFIC_CONN_INFO
    public class Mx80EthernetIpSpecificConnInfoSection : Mx80BinarySection
    {
        private UInt16 wFormatNumber;
        private UInt16 wSpecificDataSize;
        public UInt16 wConnectionID;
        public UInt16 wDeviceNumber;
        public UInt16 wSizeIn;
        private UInt16 wOffsetIn;
        public UInt16 wSizeOut;
        private UInt16 wOffsetOut;
        private UInt16 wROType;
        private UInt16 wROStatusBitOffset;
        private UInt16 wROCidHeaderModule;

        public Mx80EthernetIpSpecificConnInfoSection(byte[] data, ulong offset) : base(data, offset)
        {
          
        }
        /// <summary>
        /// The record is always read as 22 bytes. wSpecificDataSize is stored but neither limits
        /// nor extends what is read, and a block shorter than 22 bytes throws.
        /// </summary>
        public override void Decode(byte[] data)
        {
            ushort index = 0;
            wFormatNumber = BitConverter.ToUInt16(data, index);
            index += 2;
            wSpecificDataSize = BitConverter.ToUInt16(data, index);
            index += 2;
            wConnectionID = BitConverter.ToUInt16(data, index);
            index += 2;
            wDeviceNumber = BitConverter.ToUInt16(data, index);
            index += 2;
            wSizeIn = BitConverter.ToUInt16(data, index);
            index += 2;
            wOffsetIn = BitConverter.ToUInt16(data, index);
            index += 2;
            wSizeOut = BitConverter.ToUInt16(data, index);
            index += 2;
            wOffsetOut = BitConverter.ToUInt16(data, index);
            index += 2;
            wROType = BitConverter.ToUInt16(data, index);
            index += 2;
            wROStatusBitOffset = BitConverter.ToUInt16(data, index);
            index += 2;
            wROCidHeaderModule = BitConverter.ToUInt16(data, index);
            // Leaves index at 22, one past the last byte read.
            index += 2;
        }
    }
}
