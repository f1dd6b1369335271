/*
 * Decodes one 16-byte access-control entry into remote address, subnet mask, configuration flags
 * and services, each read with BitConverter at a fixed offset of the slice.
 */
namespace BinManagerShared.BinarySections
{
    using System;
    using BinManagerShared.FieldAttributes;

    public class Mx80AclEntrySection : Mx80BinarySection
    {
        public Mx80AclEntrySection(byte[] data, ulong offset)
            : base(data, offset)
        {
        }
        [DecodeAsIPAddress]
        private UInt32 dwRemoteIPAddress = new UInt32();
        [DecodeAsIPAddress]
        private UInt32 dwSubnetMask = new UInt32();
        private UInt16 wConfigurationFlags = new UInt16();
        private UInt32 dwACLServices = new UInt32();
        [ReservedArea]
        private Byte[] reserved = new Byte[2];

        /// <summary>
        /// Offsets: address 0-3, mask 4-7, flags 8-9, bytes 10-11 skipped, services 12-15. The
        /// slice must hold at least 16 bytes or BitConverter throws.
        /// </summary>
        public override void Decode(byte[] data)
        {
            UInt16 index = 0;
            this.dwRemoteIPAddress = BitConverter.ToUInt32(data, index);
            index += 4;
            this.dwSubnetMask = BitConverter.ToUInt32(data, index);
            index += 4;
            this.wConfigurationFlags = BitConverter.ToUInt16(data, index);
            index += 2;
            index += 2;
            this.dwACLServices = BitConverter.ToUInt32(data, index);
        }

    }

    
 

}
