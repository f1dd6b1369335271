/*
 * Decodes an 8-byte record holding a 32-bit dynamic object ID at offset 0, followed by four
 * reserved bytes that Decode leaves unread.
 */
using BinManagerShared.BinarySections;using BinManagerShared.FieldAttributes;using System;
namespace BinManager.IPCLNG.BinarySections
{
    public class EIPDynamicCIPObjectSection : Mx80BinarySection
    {
        uint dwEIPDynamicObjectID;
        [ReservedArea]
        byte[] Reserved = new byte[4];

        public EIPDynamicCIPObjectSection(byte[] data, ulong offset)
            : base(data, offset)
        {

        }

        public override void Decode(byte[] data)
        {
            ushort pos = 0;
            dwEIPDynamicObjectID = BitConverter.ToUInt32(data, pos);
            pos += 4;
        }
    }
}
