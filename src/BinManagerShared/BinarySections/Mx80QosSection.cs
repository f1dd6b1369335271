/*
 * Decodes the QoS section: a one-byte network count followed by that many 36-byte network records.
 * Each record is copied out and wrapped as a named Mx80QosNetworksection in the Networks list.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80QosSection : Mx80BinarySection
    {
        byte byNetworkCount;
        [DecodeAsSubSection]
        BinaryList<Mx80QosNetworksection> Networks = new BinaryList<Mx80QosNetworksection>();
        [ReservedArea]
        private byte[] reserved = new byte[7];

        public Mx80QosSection(byte[] data, ulong offset) : base(data, offset)
        {
            this.BinSectionName = "ST_QOS";
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            byNetworkCount = data[index++];
            // A count of 3 copies bytes 1 to 108 (3 × 36); a buffer shorter than that makes
            // Array.Copy throw. A count of 0 gives an empty list.
            byte[] networkSectionData = new byte[byNetworkCount * 36];
            Array.Copy(data, index, networkSectionData, 0, networkSectionData.Length);
            ParseQosNetworkSections(byNetworkCount, networkSectionData);
        }

        private void ParseQosNetworkSections(byte networkCount, byte[] data)
        {
            Networks.Size = (ulong)data.Length;
            const ushort sectionSize = 36;
            // One 36-byte buffer is allocated once and refilled for each network before the next
            // constructor call. Offsets are relative to the network block, and names run from
            // Network-0.
            byte[] sectionData = new byte[sectionSize];
            for (byte i = 0; i < networkCount; i++)
            {
                Array.Copy(data, i * 36, sectionData, 0, sectionData.Length);
                Mx80QosNetworksection section = new Mx80QosNetworksection(sectionData, (ulong)(i * 36));
                section.BinSectionName = "Network-" + i;
                Networks.Add(section);

            }
        }
    }
}
