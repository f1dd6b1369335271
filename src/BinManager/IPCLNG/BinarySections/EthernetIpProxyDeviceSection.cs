/*
 * Decodes an eight-byte record: three 16-bit values at offsets 0, 2 and 4, then two single bytes
 * at 6 and 7. The section is named "ProxyDevice".
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class EthernetIpProxyDeviceSection : Mx80BinarySection
    {
        UInt16 vendor_id;
        UInt16 product_type;
        UInt16 product_code;
        Byte major_rev;
        Byte minor_rev;

        public EthernetIpProxyDeviceSection(byte[] data, UInt64 offset) : base (data, offset)
        {
            BinSectionName = "ProxyDevice";
        }

        public override void Decode(byte[] data)
        {
            ushort position = 0;

            vendor_id = BitConverter.ToUInt16(data, position); position += 2;

            product_type = BitConverter.ToUInt16(data, position); position += 2;

            product_code = BitConverter.ToUInt16(data, position); position += 2;

            major_rev = data[position++];

            // The last byte is read from index 7 with no increment after it, so data must be at
            // least 8 bytes long.
            minor_rev = data[position];
        }
    }
}
