/*
 * Decodes the router settings: a default gateway followed by three groups of two address pairs
 * (A/B and C/D), with a subnet mask after each pair. All are 32-bit values tagged
 * DecodeAsIPAddress, and Decode reads them in declaration order, four bytes apiece.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80RouterSection : Mx80BinarySection
    {
        /// <summary>
        /// Each value is stored as BitConverter reads it, in the machine's byte order, with no
        /// conversion to dotted form in this class.
        /// </summary>
        [DecodeAsIPAddress]
        uint dwDefaultGateway;
        [DecodeAsIPAddress]
        uint dwIPAddress1A;
        [DecodeAsIPAddress]
        uint dwIPAddress1B;
        [DecodeAsIPAddress]
        uint dwSubnetMask1AB;
        [DecodeAsIPAddress]
        uint dwIPAddress1C;
        [DecodeAsIPAddress]
        uint dwIPAddress1D;
        [DecodeAsIPAddress]
        uint dwSubnetMask1CD;
        [DecodeAsIPAddress]
        uint dwIPAddress2A;
        [DecodeAsIPAddress]
        uint dwIPAddress2B;
        [DecodeAsIPAddress]
        uint dwSubnetMask2AB;
        [DecodeAsIPAddress]
        uint dwIPAddress2C;
        [DecodeAsIPAddress]
        uint dwIPAddress2D;
        [DecodeAsIPAddress]
        uint dwSubnetMask2CD;
        [DecodeAsIPAddress]
        uint dwIPAddress3A;
        [DecodeAsIPAddress]
        uint dwIPAddress3B;
        [DecodeAsIPAddress]
        uint dwSubnetMask3AB;
        [DecodeAsIPAddress]
        uint dwIPAddress3C;
        [DecodeAsIPAddress]
        uint dwIPAddress3D;
        [DecodeAsIPAddress]
        uint dwSubnetMask3CD;
        /// <summary>
        /// The 12 reserved bytes follow the 76 decoded bytes, giving an 88-byte layout.
        /// </summary>
        [ReservedArea]
        private byte[] reserved = new byte[12];
        public Mx80RouterSection(byte[] data, ulong offset) : base(data, offset)
        {
            this.BinSectionName = "ST_ROUTER";
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            // The gateway sits at byte 0, group 1 at bytes 4–27, group 2 at 28–51 and group 3 at
            // 52–75. Each group is IP A, IP B, mask AB, IP C, IP D, mask CD.
            dwDefaultGateway = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddress1A = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddress1B = BitConverter.ToUInt32(data, index);
            index += 4;
            dwSubnetMask1AB = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddress1C = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddress1D = BitConverter.ToUInt32(data, index);
            index += 4;
            dwSubnetMask1CD = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddress2A = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddress2B = BitConverter.ToUInt32(data, index);
            index += 4;
            dwSubnetMask2AB = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddress2C = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddress2D = BitConverter.ToUInt32(data, index);
            index += 4;
            dwSubnetMask2CD = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddress3A = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddress3B = BitConverter.ToUInt32(data, index);
            index += 4;
            dwSubnetMask3AB = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddress3C = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPAddress3D = BitConverter.ToUInt32(data, index);
            index += 4;
            dwSubnetMask3CD = BitConverter.ToUInt32(data, index);
            // Index ends at 76; the reserved bytes after it are not read.
            index += 4;

        }
    }
}
