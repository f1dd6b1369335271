/*
 * Decodes a length-prefixed opaque block: a 2-byte size, then that many bytes kept for hex
 * display. For size 5 the data runs from offset 2 to 6, so the slice needs at least 7 bytes.
 */
namespace BinManagerShared.BinarySections
{
    using System;
    using BinManagerShared.FieldAttributes;

    public class Mx80EthernetIpConfig1DataSection : Mx80BinarySection
    {
        public Mx80EthernetIpConfig1DataSection(byte[] data, ulong offset)
            : base(data, offset)
        {
            BinSectionName = "Config1Data";
        }

        private UInt16 wConfig1DataSize = new UInt16();

        [DecodeAsHexString]
        private Byte[] byConfig1Data;

        public override void Decode(byte[] data)
        {
            base.Decode(data);
            wConfig1DataSize = BitConverter.ToUInt16(data, 0);
            byConfig1Data = new Byte[wConfig1DataSize];
            Array.Copy(data, 2, byConfig1Data, 0, wConfig1DataSize);
        }

    }
}
