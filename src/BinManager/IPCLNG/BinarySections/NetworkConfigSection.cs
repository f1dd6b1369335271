/*
 * Decodes the network configuration block. A 32-bit default gateway, an interface count and three
 * reserved bytes make an 8-byte header, and the remaining bytes hold interface records of varying
 * length. GetNextInterface works out each record's length from the network count stored inside it.
 * Decode uses that to walk the records one after another, wrapping each in a
 * NetworkInterfaceSection that is added to NetworkInterfaces.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class NetworkConfigSection : Mx80BinarySection
    {
        [DecodeAsIPAddress]
        public UInt32 dwDefaultGateway;
        byte byNumberOfInterfaces;
        [ReservedArea]
        byte[] Reserved = new byte[3];

        [DecodeAsSubSection]
        BinaryList<NetworkInterfaceSection> NetworkInterfaces = new BinaryList<NetworkInterfaceSection>();

        public NetworkConfigSection(byte[] data, UInt64 offset)
            : base(data, offset)
        {
            BinSectionName = "ST_NETCFG";
        }

        public override void Decode(byte[] data)
        {
            ushort position = 0;

            dwDefaultGateway = BitConverter.ToUInt32(data, position);       position += 4; 

            byNumberOfInterfaces = data[position++];

            //SKIP RESERVED
            position += 3;

            //get the interfaces data
            byte[] interfacesData = new byte[data.Length - 8];
            // Everything from offset 8 to the end is copied. Data shorter than 8 bytes gives a
            // negative array size and throws.
            Array.Copy(data, position, interfacesData, 0, interfacesData.Length);

            //reset position for parsing interfaces
            position = 0;
            // Size counts every byte after the header, including any bytes that follow the last
            // interface.
            NetworkInterfaces.Size = (ushort)interfacesData.Length;

            for (byte interfaceCounter = 0; interfaceCounter < byNumberOfInterfaces; interfaceCounter++)
            {
                byte[] singleInterfaceData = GetNextInterface(interfacesData, position);

                // position now counts from the start of interfacesData, so the offset passed in is
                // where the record starts within the list.
                var section = new NetworkInterfaceSection(singleInterfaceData, (ulong)position) { BinSectionName = "Interface - " + interfaceCounter };
                position += (ushort)singleInterfaceData.Length;
                NetworkInterfaces.Add(section);
            }
        }

        /// <summary>
        /// The network count byte sits at index + 32, just after the 32-byte interface name. Each
        /// record is 36 header bytes plus 8 per network, so a count of 2 gives 2 * 8 + 36 = 52
        /// bytes. A record running past the end of interfacesData throws from the indexer or
        /// Array.Copy.
        /// </summary>
        private byte[] GetNextInterface(byte[] interfacesData, UInt16 index)
        {
            ushort expectedInterfaceSize = (ushort)(interfacesData[index + 32] * 8 + 36);

            byte[] networkInterfaceData = new byte[expectedInterfaceSize];
            Array.Copy(interfacesData, index, networkInterfaceData, 0, expectedInterfaceSize);

            return networkInterfaceData;
        }
    }
}
