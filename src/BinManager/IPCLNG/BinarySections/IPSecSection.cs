/*
 * Decodes the block named ST_IPSEC. It copies 32 bytes into byEncryptedIPSecPSK and 28 bytes into
 * byInitVector, then reads two single-byte values.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class IPSecSection : Mx80BinarySection
    {
        [DecodeAsAsciiString]
        byte[] byEncryptedIPSecPSK = new byte[32];

        [DecodeAsAsciiString]
        byte[] byInitVector = new byte[28];

        [ReservedArea]
        byte[] Reserved = new byte[16];

        byte byIterationNumber;
        byte bySecurityOptions;

        public IPSecSection(byte[] data, UInt64 offset)
            : base(data, offset)
        {
            BinSectionName = "ST_IPSEC";
        }

        public override void Decode(byte[] data)
        {
            ushort position = 0;

            Array.Copy(data, position, byEncryptedIPSecPSK, 0, 32);

            position += 32;

            Array.Copy(data, position, byInitVector, 0, 28);

            position += 28;

            // Reading continues straight after the 60 bytes of key and vector. The iteration
            // number comes from offset 60 and the options from offset 61, so data needs at least
            // 62 bytes.
            byIterationNumber = data[position++];
            bySecurityOptions = data[position];
        }
    }
}
