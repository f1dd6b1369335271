/*
 * Decodes one 16-byte memory record: six 16-bit address and size values at offsets 0–11 in host
 * byte order, then a 4-byte reserved area that is not read. Mx80ModuleSection cuts its data into
 * 16-byte slices and builds one of these per slice. The constructor names each one "Memory Area".
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80MemorySection : Mx80BinarySection
    {
        private UInt16 wAddressStatus;
        private UInt16 wAddressCtrl;
        private UInt16 wAddressIn;
        private UInt16 wAddressOut;
        private UInt16 wTotalInDataSize;
        private UInt16 wTotalOutDataSize;
        [ReservedArea] public byte[] Reserved = new byte[4];
        
        public Mx80MemorySection(byte[] data, ulong offset) : base(data, offset)
        {
            BinSectionName = "Memory Area";
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            wAddressStatus = BitConverter.ToUInt16(data, index);
            index += 2;
            wAddressCtrl = BitConverter.ToUInt16(data, index);
            index += 2;
            wAddressIn = BitConverter.ToUInt16(data, index);
            index += 2;
            wAddressOut = BitConverter.ToUInt16(data, index);
            index += 2;
            wTotalInDataSize = BitConverter.ToUInt16(data, index);
            index += 2;
            wTotalOutDataSize = BitConverter.ToUInt16(data, index);
        }
    }
}
