/*
 * Decodes one 132-byte DNS service record: a section ID at byte 0, an enable flag at byte 1 and
 * two reserved bytes. Then come the primary and secondary domain names, 64 raw bytes each, at
 * offsets 4 and 68.
 */
using BinManagerShared.BinarySections;using BinManagerShared.FieldAttributes;using System;

namespace BinManager.IPCLNG.BinarySections
{
    public class DNSClientServiceSection : Mx80BinarySection
    {
        public byte bySectionID;
        public byte byEnableDNS;
        [ReservedArea]
        byte[] Reserved = new byte[2];
        [DecodeAsAsciiString]
        public byte[] szPrimaryDomainName = new byte[64];
        [DecodeAsAsciiString]
        public byte[] szSecondaryDomainName = new byte[64];

        public DNSClientServiceSection(byte[] data, ulong offset)
            : base(data, offset)
        {

        }

        public override void Decode(byte[] data)
        {
            ushort pos = 0;
            bySectionID = data[pos++];
            byEnableDNS = data[pos++];
            pos += 2;

            // The name bytes are copied exactly as stored, so any padding within the 64 bytes
            // stays in the array.
            Array.Copy(data, pos, szPrimaryDomainName, 0, 64);
            pos += 64;
            Array.Copy(data, pos, szSecondaryDomainName, 0, 64);
        }
    }
}
