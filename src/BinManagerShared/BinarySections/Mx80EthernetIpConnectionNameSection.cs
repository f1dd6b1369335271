/*
 * Decodes a connection name. Byte 0 is the character count, byte 1 is reserved, and the UTF-16
 * text follows at two bytes per character, so a count of 4 copies 8 bytes from offsets 2 through
 * 9.
 */
namespace BinManagerShared.BinarySections
{
    using System;
    using BinManagerShared.FieldAttributes;



    public class Mx80EthernetIpConnectionNameSection : Mx80BinarySection
    {
        public Mx80EthernetIpConnectionNameSection(byte[] data, ulong offset)
            : base(data, offset)
        {
        }

        private Byte byConnectionNameSize = new Byte();

        [ReservedArea]
        private Byte reserved = new Byte();
        [DecodeAsUTF16String]
        private Byte[] Connection_Name;

        public override void Decode(byte[] data)
        {
            base.Decode(data);
            byConnectionNameSize = data[0];
            Connection_Name = new Byte[byConnectionNameSize*2];
            Array.Copy(data, 2, Connection_Name, 0, byConnectionNameSize*2);
        }

    }

}
