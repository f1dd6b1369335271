/*
 * Decodes one network interface record. A 32-byte name, a network count and three reserved bytes
 * form a 36-byte header, and that many 8-byte entries follow. Each entry is wrapped in a
 * NetworkInfoSection and added to Networks. The record's length, 36 plus 8 per network, is the
 * same length that NetworkConfigSection.GetNextInterface computes for it.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class NetworkInterfaceSection : Mx80BinarySection
    {
        [DecodeAsAsciiString]
        byte[] szInterfaceName = new byte[32];
        byte byNetworkCount;
        [ReservedArea]
        byte[] reserved = new byte[3];
        [DecodeAsSubSection]
        BinaryList<NetworkInfoSection> Networks = new BinaryList<NetworkInfoSection>();

        public NetworkInterfaceSection(byte[] data, UInt64 offset)
            : base(data, offset)
        {

        }

        public override void Decode(byte[] data)
        {
            ushort position = 0;

            Array.Copy(data, position, szInterfaceName, 0, 32);     position += 32; 

            byNetworkCount = data[position++];

            //SKIP RESERVED
            position += 3;
            byte[] networksData = new byte[8];

            // With two networks, Size is 16. The entries are read from data offsets 36 and 44 and
            // get list offsets 0 and 8.
            Networks.Size = (ulong)(byNetworkCount * 8);
            for (byte networkCounter = 0; networkCounter < byNetworkCount; networkCounter++)
            {
                Array.Copy(data, position, networksData, 0, networksData.Length);

                var section = new NetworkInfoSection(networksData, (ulong)(networkCounter * networksData.Length)) { BinSectionName = "Network - " + networkCounter };
                position += 8;

                Networks.Add(section);
            }
        }

    }
}
