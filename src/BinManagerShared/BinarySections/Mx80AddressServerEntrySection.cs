/*
 * Decodes one 40-byte address-server entry into a client identifier, IP address, subnet mask,
 * gateway and flags.
 */
namespace BinManagerShared.BinarySections
{
    using System;
    using BinManagerShared.FieldAttributes;
    public class Mx80AddressServerEntrySection : Mx80BinarySection
    {
        public Mx80AddressServerEntrySection(byte[] data, ulong offset)
            : base(data, offset)
        {
        }
        [DecodeAsIPAddress]
        private UInt32 dwIPAddress = new UInt32();
        [DecodeAsIPAddress]
        private UInt32 dwSubnetMask = new UInt32();
        [DecodeAsIPAddress]
        private UInt32 dwIPGatewayAddress;
        private UInt32 dwFlags = new UInt32();
        /// <summary>
        /// The 16 identifier bytes are copied verbatim and tagged for display as a MAC-style name.
        /// </summary>
        [DecodeAsMacName]
        private Byte[] byClientIdentifier = new Byte[16];
        [ReservedArea]
        private Byte[] byReserved = new Byte[8];

        /// <summary>
        /// Layout: identifier 0-15, address 16-19, mask 20-23, gateway 24-27, flags 28-31. Bytes
        /// 32-39 are not read; they match the 8-byte reserved field.
        /// </summary>
        public override void Decode(byte[] data)
        {
            base.Decode(data);
            UInt16 index = 0;
            Array.Copy(data, index, byClientIdentifier, 0, 16);
            index += 16;
            dwIPAddress = BitConverter.ToUInt32(data, index);
            index += 4;
            dwSubnetMask = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIPGatewayAddress =
                BitConverter.ToUInt32(data, index);
            index += 4;
            dwFlags = BitConverter.ToUInt32(data, index);

        }

    }

 
}
