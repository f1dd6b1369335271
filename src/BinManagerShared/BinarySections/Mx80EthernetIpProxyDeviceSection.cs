/*
 * Decodes an 8-byte record: three 16-bit values in host byte order at offsets 0, 2 and 4, then
 * single bytes at 6 and 7. The constructor sets the section name to "ProxyDevice" after the base
 * constructor has run.
 */
using System;

namespace BinManagerShared.BinarySections
{
    //ST_EIP_PROXYDEV
    public class Mx80EthernetIpProxyDeviceSection : Mx80BinarySection
    {
        private UInt16 vendor_id;
        private UInt16 product_type;
        private UInt16 product_code;
        private byte major_rev;
        private byte minor_rev;
        
        public Mx80EthernetIpProxyDeviceSection(byte[] data, ulong offset) : base(data, offset)
        {
            BinSectionName = "ProxyDevice";
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            vendor_id = BitConverter.ToUInt16(data, index);
            index += 2;
            product_type = BitConverter.ToUInt16(data, index);
            index += 2;
            product_code = BitConverter.ToUInt16(data, index);
            index += 2;
            major_rev = data[index++];
            minor_rev = data[index];
        }
    }
}
