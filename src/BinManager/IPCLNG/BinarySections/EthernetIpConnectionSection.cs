/*
 * Decodes one EtherNet/IP connection record: a fixed 52-byte header of identity, timing and object
 * values, followed by a variable-length ePath and five subsections packed back to back. Each
 * subsection's start depends on the length of the one before it, so they must be read in this
 * order: Config1Data, the connection name, the 22-byte specific info, Config2Data and the 8-byte
 * proxy device block. Each subsection gets its own copied buffer and its offset within this
 * record.
 */
using BinManagerShared.BinarySections;using BinManagerShared.FieldAttributes;using System;
namespace BinManager.IPCLNG.BinarySections
{
    public class EthernetIpConnectionSection : Mx80BinarySection
    {
        #region Private Members
        ushort wConnectionFlags;
        byte byDSCPValue;
        public byte byTaskAttached;
        byte byCIPPriority;
        byte byRedundantAdapterStatus;
        byte byCPUStateBehavior;
        byte byInputFallbackMode;
        byte byScannerIPAddress;
        public ushort wInputObjectID;
        public ushort wOutputObjectID;
        ushort wVendorID;
        public ushort wProductType;
        ushort wProductCode;
        byte byMajorRev;
        byte byMinorRev;
        uint dwIndexNumber;
        byte byConnTimeout;
        byte byXPortClassAndTrig;
        uint dwRPI_OT;
        ushort wNet_OT;
        uint dwRPI_TO;
        ushort wNet_TO;
        byte byOpenPathSize;
        /// <summary>
        /// The reserved byte at offset 51, between the path size and the path itself.
        /// </summary>
        [ReservedArea]
        byte byReserved2;
        [DecodeAsHexString]
        byte[] ePath;
        EthernetIpConfig1DataSection Config1Data;
        EthernetIpConnectionNameSection ConnectionNameInfo;
        public EthernetIpSpecificConnInfoSection SpecificData;
        EthernetIpConfig2DataSection Config2Data;
        EthernetIpProxyDeviceSection ProxyDevice;
        /// <summary>
        /// The 11 reserved bytes at offsets 13-23, skipped in Decode after the output object ID.
        /// </summary>
        [ReservedArea]
        byte[] byReserved = new byte[11];
        #endregion

        public EthernetIpConnectionSection(byte[] data, ulong offset)
            : base(data, offset)
        {

        }

        public override void Decode(byte[] data)
        {
            ushort pos = 0;

            wConnectionFlags = BitConverter.ToUInt16(data, pos);
            pos += 2;
            byDSCPValue = data[pos++];
            byTaskAttached = data[pos++];
            byCIPPriority = data[pos++];
            byRedundantAdapterStatus = data[pos++];
            byCPUStateBehavior = data[pos++];
            byInputFallbackMode = data[pos++];
            byScannerIPAddress = data[pos++];
            wInputObjectID = BitConverter.ToUInt16(data, pos);
            pos += 2;
            wOutputObjectID = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // Skips the 11 reserved bytes at offsets 13-23, so the vendor ID is read from offset
            // 24.
            pos += 11;
            wVendorID = BitConverter.ToUInt16(data, pos);
            pos += 2;
            wProductType = BitConverter.ToUInt16(data, pos);
            pos += 2;
            wProductCode = BitConverter.ToUInt16(data, pos);
            pos += 2;
            byMajorRev = data[pos++];
            byMinorRev = data[pos++];
            dwIndexNumber = BitConverter.ToUInt32(data, pos);
            pos += 4;
            byConnTimeout = data[pos++];
            byXPortClassAndTrig = data[pos++];
            dwRPI_OT = BitConverter.ToUInt32(data, pos);
            pos += 4;
            wNet_OT = BitConverter.ToUInt16(data, pos);
            pos += 2;
            dwRPI_TO = BitConverter.ToUInt32(data, pos);
            pos += 4;
            wNet_TO = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // The path size, at offset 50, counts 16-bit words. Offset 51 is reserved, so the path
            // starts at 52.
            byOpenPathSize = data[pos++];
            pos++;
            // For a path size of 3, six bytes at 52-57 are copied and pos moves to 58.
            ePath = new byte[byOpenPathSize * 2];
            Array.Copy(data, pos, ePath, 0, byOpenPathSize * 2);
            pos += (ushort)(byOpenPathSize * 2);

            // Config1Data's length is its 16-bit prefix plus two for the prefix itself. Continuing
            // the example, a prefix of 4 gives a 6-byte buffer, so the name starts at 64.
            byte[] tmp2 = new byte[BitConverter.ToUInt16(data, pos) + 2];
            Array.Copy(data, pos, tmp2, 0, tmp2.Length);
            Config1Data = new EthernetIpConfig1DataSection(tmp2, pos);
            pos += (ushort)(tmp2.Length);

            // The name's first byte is its character count. Two characters give 2*2+2 = 6 bytes,
            // so the specific info starts at 70.
            byte[] tmp3 = new byte[data[pos] * 2 + 2];
            Array.Copy(data, pos, tmp3, 0, tmp3.Length);
            ConnectionNameInfo = new EthernetIpConnectionNameSection(tmp3, pos);
            pos += (ushort)(tmp3.Length);

            // The specific info block is a fixed 22 bytes, which places Config2Data at 92 in the
            // example.
            byte[] tmp4 = new byte[22];
            Array.Copy(data, pos, tmp4, 0, tmp4.Length);
            SpecificData = new EthernetIpSpecificConnInfoSection(tmp4, pos);
            pos += (ushort)(tmp4.Length);

            byte[] tmp5 = new byte[BitConverter.ToUInt16(data, pos) + 2];
            Array.Copy(data, pos, tmp5, 0, tmp5.Length);
            Config2Data = new EthernetIpConfig2DataSection(tmp5, pos);
            pos += (ushort)(tmp5.Length);

            // The proxy device block is a fixed 8 bytes and is the last item read; pos is not
            // advanced past it.
            byte[] tmp6 = new byte[8];
            Array.Copy(data, pos, tmp6, 0, tmp6.Length);
            ProxyDevice = new EthernetIpProxyDeviceSection(tmp6, pos);
        }
    }

}
