/*
 * Decodes a second length-prefixed block: the first two bytes give the count, and that many raw
 * bytes follow at offset 2. A count of 0 leaves an empty array.
 */
namespace BinManagerShared.BinarySections
{
    using System;
    using BinManagerShared.FieldAttributes;

    public class Mx80EthernetIpConfig2DataSection : Mx80BinarySection
    {
        public Mx80EthernetIpConfig2DataSection(byte[] data, ulong offset)
            : base(data, offset)
        {
            BinSectionName = "Config2Data";
        }

        private UInt16 wConfig2DataSize = new UInt16();

        [DecodeAsHexString]
        private Byte[] byConfig2Data;

        public override void Decode(byte[] data)
        {
            base.Decode(data);
            wConfig2DataSize = BitConverter.ToUInt16(data, 0);
            byConfig2Data = new Byte[wConfig2DataSize];
            Array.Copy(data, 2, byConfig2Data, 0, wConfig2DataSize);
        }

    }

}
