/*
 * Names itself ST_PTP and sets aside a 64-byte reserved area; Decode reads nothing, so the section
 * carries no decoded field values.
 */
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80PrpSection : Mx80BinarySection
    {
        [ReservedArea]
        private byte[] reserved = new byte[64];

        public Mx80PrpSection(byte[] data, ulong offset) : base(data, offset)
        {
            this.BinSectionName = "ST_PTP";
        }

        public override void Decode(byte[] data)
        {
        }
    }
}
