/*
 * Reads two bytes from the section start: bySrvPortNoAndPortMode at byte 0 and
 * bySwitchPortsMirrored at byte 1. The 14 reserved bytes after them bring the record to 16 bytes,
 * and they are not read.
 */
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80ServicePortSection : Mx80BinarySection
    {
        byte bySrvPortNoAndPortMode;
        byte bySwitchPortsMirrored;
        [ReservedArea]
        private byte[] reserved = new byte[14];

        public Mx80ServicePortSection(byte[] data, ulong offset) : base(data, offset)
        {
            this.BinSectionName = "ST_SRVPORT";
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            bySrvPortNoAndPortMode = data[index++];
            bySwitchPortsMirrored = data[index];
        }
    }
}
