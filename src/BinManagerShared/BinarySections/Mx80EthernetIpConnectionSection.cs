/*
 * Decodes one EtherNet/IP connection record: a fixed header of flags, identity and timing fields,
 * then an open path and five nested sections laid out back to back. Three of those sections carry
 * their own length, so a running index walks past each one to find where the next starts. Each
 * section is built from a copied slice, decodes in its constructor, and gets an offset relative to
 * this record.
 */
namespace BinManagerShared.BinarySections
{
    using System;
    using BinManagerShared.FieldAttributes;

    public class Mx80EthernetIpConnectionSection : Mx80BinarySection
    {
        public Mx80EthernetIpConnectionSection(byte[] data, ulong offset)
            : base(data, offset)
        {
        }

        private ushort wConnectionFlags = new ushort();
        private byte byDSCPValue = new byte();
        public byte byTaskAttached = new byte();
        private byte byCIPPriority = new byte();
        private byte byRedundantAdapterStatus = new byte();
        private byte byCPUStateBehavior = new byte();
        private byte byInputFallbackMode = new byte();
        private byte byScannerIPAddress = new byte();
        public ushort wInputObjectID = new ushort();
        public ushort wOutputObjectID = new ushort();
        private ushort wVendorID = new ushort();
        public ushort wProductType = new ushort();
        private ushort wProductCode = new ushort();
        private byte byMajorRev = new byte();
        private byte byMinorRev = new byte();
        private uint dwIndexNumber = new uint();
        private byte byConnTimeout = new byte();
        private byte byXPortClassAndTrig = new byte();
        private uint dwRPI_OT = new uint();
        private ushort wNet_OT = new ushort();
        private uint dwRPI_TO = new uint();
        private ushort wNet_TO = new ushort();
        private byte byOpenPathSize = new byte();
        [ReservedArea]
        private byte byReserved2 = new byte();
        [DecodeAsHexString]
        private byte[] ePath;
        private Mx80EthernetIpConfig1DataSection Config1Data;
        private Mx80EthernetIpConnectionNameSection ConnectionNameInfo;
        public Mx80EthernetIpSpecificConnInfoSection SpecificData;
        private Mx80EthernetIpConfig2DataSection Config2Data;
        private Mx80EthernetIpProxyDeviceSection ProxyDevice;
        [ReservedArea]
        private byte[] byReserved = new byte[11];

        /// <summary>
        /// Fixed header offsets: flags 0-1, single-byte fields DSCP through scanner address at 2-8,
        /// input object 9-10, output object 11-12.
        /// </summary>
        public override void Decode(byte[] data)
        {
            var index = 0;
            wConnectionFlags = BitConverter.ToUInt16(data, index);
            index += 2;
            byDSCPValue = data[index++];
            byTaskAttached = data[index++];
            byCIPPriority = data[index++];
            byRedundantAdapterStatus =
                data[index++];
            byCPUStateBehavior = data[index++];
            byInputFallbackMode = data[index++];
            byScannerIPAddress = data[index++];
            wInputObjectID = BitConverter.ToUInt16(data, index);
            index += 2;
            wOutputObjectID = BitConverter.ToUInt16(data, index);
            index += 2;
            // Bytes 13-23 are skipped without being stored; the vendor ID follows at 24.
            index += 11;
            wVendorID = BitConverter.ToUInt16(data, index);
            index += 2;
            wProductType = BitConverter.ToUInt16(data, index);
            index += 2;
            wProductCode = BitConverter.ToUInt16(data, index);
            index += 2;
            // The revisions are at 30 and 31, the index number at 32-35, the timeout at 36 and the
            // transport class at 37. The O-T interval and size follow at 38-43, and the T-O pair
            // at 44-49.
            byMajorRev = data[index++];
            byMinorRev = data[index++];
            dwIndexNumber = BitConverter.ToUInt32(data, index);
            index += 4;
            byConnTimeout = data[index++];
            byXPortClassAndTrig = data[index++];
            dwRPI_OT = BitConverter.ToUInt32(data, index);
            index += 4;
            wNet_OT = BitConverter.ToUInt16(data, index);
            index += 2;
            dwRPI_TO = BitConverter.ToUInt32(data, index);
            index += 4;
            wNet_TO = BitConverter.ToUInt16(data, index);
            index += 2;
            byOpenPathSize = data[index++];
            // Byte 51, after the path size, is skipped. The path length is in 16-bit words, so a
            // size of 3 copies 6 bytes from 52 to 57.
            index++;
            ePath = new byte[byOpenPathSize * 2];
            Array.Copy(data, index, ePath, 0, byOpenPathSize * 2);
            index += byOpenPathSize * 2;
            // With a path size of 3, this first config block starts at 58. A length prefix of 4
            // makes it 6 bytes, so the name section starts at 64.
            ulong config1Offset = (ulong)index;
            // The slice includes the 2-byte prefix because the config section reads its own size
            // from offset 0.
            byte[] Config1bytes = new byte[BitConverter.ToUInt16(data, index) + 2];
            Array.Copy(data, index, Config1bytes, 0, Config1bytes.Length);
            Config1Data = new Mx80EthernetIpConfig1DataSection(Config1bytes, config1Offset);
            index += Config1bytes.Length;
            ulong connNameInfOffset = (ulong)index;
            // The leading byte counts UTF-16 characters. The slice is characters × 2 plus the
            // count and reserved bytes, so 5 characters take 12 bytes.
            byte[] ConnectionBytes = new byte[data[index] * 2 + 2];
            Array.Copy(data, index, ConnectionBytes, 0, ConnectionBytes.Length);
            ConnectionNameInfo = new Mx80EthernetIpConnectionNameSection(ConnectionBytes, connNameInfOffset);
            index += ConnectionBytes.Length;

            ulong specificDataOffset = (ulong)index;
            // The connection-specific info has a fixed size of 22 bytes.
            byte[] specificDataBytes = new byte[22];
            Array.Copy(data, index, specificDataBytes, 0, specificDataBytes.Length);
            SpecificData = new Mx80EthernetIpSpecificConnInfoSection(specificDataBytes, specificDataOffset);
            index += specificDataBytes.Length;

            ulong config2Offset = (ulong)index;
            // Sliced the same way as the first config block, with the prefix included.
            byte[] Config2bytes = new byte[BitConverter.ToUInt16(data, index) + 2];
            Array.Copy(data, index, Config2bytes, 0, Config2bytes.Length);
            Config2Data = new Mx80EthernetIpConfig2DataSection(Config2bytes, config2Offset);
            index += Config2bytes.Length;

            ulong proxyDeviceOffset = (ulong)index;
            // The proxy device data is the final fixed 8 bytes. The index is not advanced after
            // it, so any bytes beyond are ignored.
            byte[] ProxyBytes = new byte[8];
            Array.Copy(data, index, ProxyBytes, 0, ProxyBytes.Length);
            ProxyDevice = new Mx80EthernetIpProxyDeviceSection(ProxyBytes, proxyDeviceOffset);
        }
    }

}
