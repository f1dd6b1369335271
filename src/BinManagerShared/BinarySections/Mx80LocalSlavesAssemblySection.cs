/*
 * Decodes an 18-byte record made of nine consecutive 16-bit values in host byte order, at offsets
 * 0 through 16. Nothing else in the block is read.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80LocalSlavesAssemblySection : Mx80BinarySection
    {
        [DecodeAsHexString] private UInt16 wInputObjectID;
        [DecodeAsHexString] private UInt16 wOutputObjectID;
        private UInt16 wInstance;
        private UInt16 wAssemblyType;
        private UInt16 wRealTimeFormat;
        private UInt16 wDataSize;
        private UInt16 wLocalSlaveID;
        private UInt16 wLSCnxID;
        private UInt16 wOffset;

        public Mx80LocalSlavesAssemblySection(byte[] data, ulong offset) : base(data, offset)
        {

        }

        /// <summary>
        /// Field order fixes the offsets: wInputObjectID at 0, wOutputObjectID at 2, wInstance at
        /// 4, and so on up to wOffset at 16–17. A block shorter than 18 bytes throws.
        /// </summary>
        public override void Decode(byte[] data)
        {
            ushort index = 0;
            wInputObjectID = BitConverter.ToUInt16(data, index);
            index += 2;
            wOutputObjectID = BitConverter.ToUInt16(data, index);
            index += 2;
            wInstance = BitConverter.ToUInt16(data, index);
            index += 2;
            wAssemblyType = BitConverter.ToUInt16(data, index);
            index += 2;
            wRealTimeFormat = BitConverter.ToUInt16(data, index);
            index += 2;
            wDataSize = BitConverter.ToUInt16(data, index);
            index += 2;
            wLocalSlaveID = BitConverter.ToUInt16(data, index);
            index += 2;
            wLSCnxID = BitConverter.ToUInt16(data, index);
            index += 2;
            wOffset = BitConverter.ToUInt16(data, index);
        }
    }
}
