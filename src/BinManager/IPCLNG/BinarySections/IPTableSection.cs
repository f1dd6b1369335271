/*
 * Decodes the IP table block. It reads one count byte and skips three reserved bytes. It then
 * reads that many 20-byte entries, wraps each in an IPTableIPInfoSection and adds them all to
 * IPAddresses.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class IPTableSection : Mx80BinarySection
    {
        public Byte byNumberofIP;
        [ReservedArea]
        public byte[] reserved1 = new byte[3];

        [DecodeAsSubSection]
        public BinaryList<IPTableIPInfoSection> IPAddresses = new BinaryList<IPTableIPInfoSection>();

        public IPTableSection(byte[] data, UInt64 offset)
            : base(data, offset)
        {
            BinSectionName = "ST_IPTABLE";
        }

        public override void Decode(byte[] data)
        {
            ushort position = 0;

            byNumberofIP = data[position++];

            //SKIP RESERVED
            position += 3;

            byte[] ipInfoData = new byte[20];
            // With three entries, Size is 60. The entries are read from data offsets 4, 24 and 44,
            // and they get list offsets 0, 20 and 40.
            IPAddresses.Size = (ulong)(byNumberofIP * ipInfoData.Length);

            for (byte infoIndex = 0; infoIndex < byNumberofIP; infoIndex++)
            {
                Array.Copy(data, position, ipInfoData, 0, ipInfoData.Length);

                var section = new IPTableIPInfoSection(ipInfoData, (ulong)(infoIndex * ipInfoData.Length)) { BinSectionName = "IPAddressInfo - " + infoIndex };

                // The count is a byte, so at most 255 * 20 + 4 = 5104 bytes are walked, which
                // stays within the ushort position.
                position += (ushort)ipInfoData.Length;

                IPAddresses.Add(section);
            }
        }
    }
}
