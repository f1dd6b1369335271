/*
 * Names itself ST_PRP and sets aside a 16-byte reserved area; Decode is empty, so no field values
 * are read from the data.
 */
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80PtpSection : Mx80BinarySection
    {
        [ReservedArea]
        private byte[] reserved = new byte[16];

        public Mx80PtpSection(byte[] data, ulong offset) : base(data, offset)
        {
            this.BinSectionName = "ST_PRP";
        }

        public override void Decode(byte[] data)
        {
        }
    }
}
