/*
 * Reads one 32-bit security options word from the start of the data, in the machine's byte order.
 * The 16 reserved bytes that follow are left unread.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80SecuritySection : Mx80BinarySection
    {
        uint dwSecurityOptions;
        [ReservedArea]
        byte[] reserved = new byte[16];

        public Mx80SecuritySection(byte[] data, ulong offset) : base(data, offset)
        {
            this.BinSectionName = "ST_SECURITY";
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            dwSecurityOptions = BitConverter.ToUInt32(data, index);
        }
    }
}
