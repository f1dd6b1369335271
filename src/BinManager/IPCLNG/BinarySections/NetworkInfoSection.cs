/*
 * Decodes one 8-byte network entry: a routable flag at 0, a reserved byte at 1, a 16-bit VLAN id
 * at 2–3 and a network id at 4. Three reserved bytes at 5–7 are not read. NetworkInterfaceSection
 * cuts its data into entries of this size.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class NetworkInfoSection : Mx80BinarySection
    {
        byte byIsRoutable;
        [ReservedArea]
        byte reserved1;
        UInt16 wVLANId;
        byte byNetworkId;
        [ReservedArea]
        byte[] reserved2 = new byte[3];

        public NetworkInfoSection(byte[] data, UInt64 offset)
            : base(data, offset)
        {

        }
        public override void Decode(byte[] data)
        {
            ushort position = 0;

            byIsRoutable = data[position++];

            //skip reserved
            ++position;

            wVLANId = BitConverter.ToUInt16(data, position);            position += 2; 

            byNetworkId = data[position++];
        }
    }
}
