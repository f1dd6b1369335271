/*
 * Decodes the general settings block: two single-byte settings, a 20-byte device name, then seven
 * 32-bit addresses and masks, 50 bytes in all. The 14-byte reserved array follows this layout, and
 * Decode never fills it.
 */
using System;
using BinManagerShared.FieldAttributes;


namespace BinManagerShared.BinarySections
{
    //ST_GENERAL
    public class Mx80GeneralSettingsSection : Mx80BinarySection
    {
        public byte byEthFrameType;
        public byte byConfigurationType;
        [DecodeAsAsciiString] public byte[] byDeviceName = new byte[20];
        [DecodeAsIPAddress] public UInt32 dwIPAddressA;
        [DecodeAsIPAddress] public UInt32 dwIPAddressB;
        [DecodeAsIPAddress] public UInt32 dwSubnetMaskAB;
        [DecodeAsIPAddress] public UInt32 dwGatewayAddress;
        [DecodeAsIPAddress] public UInt32 dwIPAddressC;
        [DecodeAsIPAddress] public UInt32 dwIPAddressD;
        [DecodeAsIPAddress] public UInt32 dwSubnetMaskCD;
        [ReservedArea] private byte[] reserved = new byte[14];

        public Mx80GeneralSettingsSection(byte[] data, ulong offset) : base(data, offset)
        {
            BinSectionName = "ST_GENERAL";
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            byEthFrameType = data[index++];
            byConfigurationType = data[index++];
            // The 20 here is a literal that must match byDeviceName's length. The name's raw
            // bytes, at offsets 2–21, are kept exactly as stored, including any padding.
            Array.Copy(data, index, byDeviceName, 0, 20);
            index += 20;
            dwIPAddressA = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddressB = BitConverter.ToUInt32(data, index);
            index += 4;
            dwSubnetMaskAB = BitConverter.ToUInt32(data, index);
            index += 4;
            dwGatewayAddress = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddressC = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddressD = BitConverter.ToUInt32(data, index);
            index += 4;
            // The seven 32-bit values sit at offsets 22, 26, …, 46, so the last one ends at byte
            // 49. Each is kept in host byte order as read.
            dwSubnetMaskCD = BitConverter.ToUInt32(data, index);
        }
    }
}
