/*
 * Decodes the DNS client section: a service count in byte 0 and three reserved bytes, then that
 * many 132-byte service records. Each record is handed to a DNSClientServiceSection named "Service
 * - i".
 */
using BinManagerShared.BinarySections;using BinManagerShared.FieldAttributes;using System;

namespace BinManager.IPCLNG.BinarySections
{
    public class DNSClientSection : Mx80BinarySection
    {
        public byte byNumberOfServices;
        [ReservedArea]
        byte[] Reserved = new byte[3];

        [DecodeAsSubSection]
        public BinaryList<DNSClientServiceSection> Services = new BinaryList<DNSClientServiceSection>();

        public DNSClientSection(byte[] data, ulong offset)
            : base(data, offset)
        {
            BinSectionName = "ST_DNSCLIENT";
        }

        public override void Decode(byte[] data)
        {
            ushort pos = 0;
            byNumberOfServices = data[pos++];
            pos += 3;

            // Each record is 132 bytes: a 4-byte header plus two 64-byte domain names, matching
            // the layout DNSClientServiceSection reads.
            byte[] buff = new byte[4 + 64 + 64];

            Services.Size = (ulong)(byNumberOfServices * 132);

            //decoding each section
            for (byte i = 0; i < byNumberOfServices; i++)
            {
                // With 2 services, Size is 264, and service 1 is copied from data[136..267] and
                // given offset 132.
                Array.Copy(data, pos, buff, 0, buff.Length);
                var conn = new DNSClientServiceSection(buff, (ulong)(i * buff.Length)) { BinSectionName = "Service - " + i };
                pos += 132;

                Services.Add(conn);
            }
        }
    }
}
