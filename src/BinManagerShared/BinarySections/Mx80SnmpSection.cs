/*
 * Decodes SNMP settings: two 32-bit manager addresses, five fixed-width text fields and a 32-bit
 * configuration word. The two lowest bits of that word are also exposed as booleans.
 */
using BinManagerShared.FieldAttributes;
using System;

namespace BinManagerShared.BinarySections
{
    public class Mx80SnmpSection : Mx80BinarySection
    {
        [DecodeAsIPAddress]
        public uint dwIPAddressManager1;
        [DecodeAsIPAddress]
        public uint dwIPAddressManager2;
        [DecodeAsAsciiString]
        public byte[] szSetCommunityName = new byte[16];
        [DecodeAsAsciiString]
        public byte[] szGetCommunityName = new byte[16];
        [DecodeAsAsciiString]
        public byte[] szTrapCommunityName = new byte[16];
        [DecodeAsAsciiString]
        public byte[] szSysLocation = new byte[32];
        [DecodeAsAsciiString]
        public byte[] szSysContact = new byte[32];
        public uint dwGeneralSNMPConfiguration;
        public bool authenticationFailureTrap;
        public bool allowOIDModification;
        [ReservedArea]
        public byte[] reserved = new byte[16];

        public Mx80SnmpSection(byte[] data, ulong offset) : base(data, offset)
        {
            this.BinSectionName = "ST_SNMP";
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            dwIPAddressManager1 = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddressManager2 = BitConverter.ToUInt32(data, index);
            index += 4;
            // The text fields start at bytes 8, 24, 40, 56 and 88 and take 112 bytes in all, so
            // the configuration word starts at byte 120.
            Array.Copy(data, index, szSetCommunityName, 0, 16);
            index += 16;
            Array.Copy(data, index, szGetCommunityName, 0, 16);
            index += 16;
            Array.Copy(data, index, szTrapCommunityName, 0, 16);
            index += 16;
            Array.Copy(data, index, szSysLocation, 0, 32);
            index += 32;
            Array.Copy(data, index, szSysContact, 0, 32);
            index += 32;
            // The configuration word is read in the machine's byte order; the 16 reserved bytes
            // after it are not read.
            dwGeneralSNMPConfiguration = BitConverter.ToUInt32(data, index);
            const byte snmpAuthenticationFailureBit = 1 << 0;
            const byte onlineAccessCannotBeUsedToModifySnmpOidBit = 1 << 1;
            // Bit 0 sets authenticationFailureTrap and bit 1 sets allowOIDModification. For
            // example, a word of 3 sets both, and 2 sets only allowOIDModification.
            authenticationFailureTrap = (dwGeneralSNMPConfiguration & snmpAuthenticationFailureBit) != 0;
            allowOIDModification = (dwGeneralSNMPConfiguration & onlineAccessCannotBeUsedToModifySnmpOidBit) != 0;

        }
    }
}
