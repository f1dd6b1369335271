/*
 * Describes one eight-byte object entry: a 16-bit object id, a 16-bit assembly size and four
 * reserved bytes, read in that order from the start of the buffer given to Decode.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80ObjectSection : Mx80BinarySection
    {
        ushort wObjectId;

        ushort wAssemblySize;

        [ReservedArea]
        byte[] Reserved;
        public Mx80ObjectSection(byte[] data, ulong offset) : base(data, offset)
        {
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            wObjectId = System.BitConverter.ToUInt16(data, index);
            index += 2;
            wAssemblySize = System.BitConverter.ToUInt16(data, index);
            index += 2;
            Reserved = new byte[4];
            index += 4;

        }
    }
}
