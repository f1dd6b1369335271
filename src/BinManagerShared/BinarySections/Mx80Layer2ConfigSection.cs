/*
 * Decodes the block by reading its first four bytes as one 32-bit value in host byte order. The 16
 * reserved bytes are not read.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    //ST_LAYER2CONFIG
    public class Mx80Layer2ConfigSection : Mx80BinarySection
    {
        private UInt32 dwLayer2Config;
        [ReservedArea] private byte[] reserved = new byte[16];

        public Mx80Layer2ConfigSection(byte[] data, ulong offset) : base(data, offset)
        {
            BinSectionName = "ST_LAYER2CONFIG";
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            dwLayer2Config = BitConverter.ToUInt32(data, index);
            index += 4;
        }
    }
}
