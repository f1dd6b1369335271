/*
 * Decodes one 20-byte IP table entry. Four 32-bit address values sit at offsets 0, 4, 8 and 12,
 * and a network id byte sits at 16. Three trailing bytes at 17–19 are not read. IPTableSection
 * cuts its data into entries of this size.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class IPTableIPInfoSection : Mx80BinarySection
    {
        [DecodeAsIPAddress]
        public UInt32 dwIPAddress;

        [DecodeAsIPAddress]
        public UInt32 dwSubnetMask;              /* mask for the IP address  */

        [DecodeAsIPAddress]
        public UInt32 dwFallbackAddress;         /* fallback address          */

        [DecodeAsIPAddress]
        public UInt32 dwFallbackAddressMask;     /* mask for the fallback address  */

        public byte netId;

        public byte[] reserved = new byte[3];

        public IPTableIPInfoSection(byte[] data, UInt64 offset)
            : base(data, offset)
        {

        }

        public override void Decode(byte[] data)
        {
            ushort position = 0;

            // Each 32-bit value is read with BitConverter in the machine's byte order. netId at
            // index 16 is the last read, so data needs at least 17 bytes.
            dwIPAddress = BitConverter.ToUInt32(data, position);            position += 4; 

            dwSubnetMask = BitConverter.ToUInt32(data, position);           position += 4; 

            dwFallbackAddress = BitConverter.ToUInt32(data, position);      position += 4; 

            dwFallbackAddressMask = BitConverter.ToUInt32(data, position);  position += 4; 

            netId = data[position];
        }
    }
}
