/*
 * Decodes a connection name stored as a character count in byte 0 and a reserved byte, followed by
 * that many UTF-16 code units of two bytes each.
 */
using BinManagerShared.BinarySections;using BinManagerShared.FieldAttributes;using System;
namespace BinManager.IPCLNG.BinarySections
{
    public class EthernetIpConnectionNameSection : Mx80BinarySection
    {
        byte byConnectionNameSize;
        [ReservedArea]
        byte reserved;
        [DecodeAsUTF16String]
        byte[] Connection_Name;


        public EthernetIpConnectionNameSection(byte[] data, ulong offset)
            : base(data, offset)
        {

        }

        public override void Decode(byte[] data)
        {
            base.Decode(data);
            byConnectionNameSize = data[0];
            Connection_Name = new byte[byConnectionNameSize * 2];
            // A count of 5 copies ten bytes from offsets 2-11, so the whole record is 12 bytes,
            // the same size EthernetIpConnectionSection computes.
            Array.Copy(data, 2, Connection_Name, 0, byConnectionNameSize * 2);
        }
    }
}
