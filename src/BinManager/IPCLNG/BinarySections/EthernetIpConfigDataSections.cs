/*
 * Both sections decode the same length-prefixed blob: a 16-bit byte count at offset 0, followed by
 * that many bytes of configuration data. EthernetIpConnectionSection sizes the buffer it passes as
 * the prefix plus two, so each buffer holds exactly one blob.
 */
using BinManagerShared.BinarySections;using BinManagerShared.FieldAttributes;using System;
namespace BinManager.IPCLNG.BinarySections
{
    public class EthernetIpConfig1DataSection : Mx80BinarySection
    {
        ushort wConfig1DataSize;
        [DecodeAsHexString]
        byte[] byConfig1Data;



        public EthernetIpConfig1DataSection(byte[] data, ulong offset)
            : base(data, offset)
        {
            BinSectionName = "Config1Data";
        }

        public override void Decode(byte[] data)
        {
            base.Decode(data);
            wConfig1DataSize = BitConverter.ToUInt16(data, 0);
            byConfig1Data = new byte[wConfig1DataSize];
            // A prefix of 5 copies bytes 2-6 into a 5-byte array; a prefix of 0 gives an empty
            // array.
            Array.Copy(data, 2, byConfig1Data, 0, wConfig1DataSize);
        }
    }

    public class EthernetIpConfig2DataSection : Mx80BinarySection
    {
        ushort wConfig2DataSize;
        [DecodeAsHexString]
        byte[] byConfig2Data;


        public EthernetIpConfig2DataSection(byte[] data, ulong offset)
            : base(data, offset)
        {
            BinSectionName = "Config2Data";
        }

        public override void Decode(byte[] data)
        {
            base.Decode(data);
            // Same layout as Config1Data. The offset passed in is where this blob starts within
            // its connection record.
            wConfig2DataSize = BitConverter.ToUInt16(data, 0);
            byConfig2Data = new byte[wConfig2DataSize];
            Array.Copy(data, 2, byConfig2Data, 0, wConfig2DataSize);
        }
    }
}
