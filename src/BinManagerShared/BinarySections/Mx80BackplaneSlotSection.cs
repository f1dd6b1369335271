/*
 * Decodes one 96-byte backplane slot record: QoS settings, two rate limits, and two fixed ASCII
 * fields copied verbatim.
 */
namespace BinManagerShared.BinarySections
{
    using System;
    using BinManagerShared.FieldAttributes;
    public class Mx80BackplaneSlotSection : Mx80BinarySection
    {
        public Mx80BackplaneSlotSection(byte[] data, ulong offset) : base(data, offset)
        {
        }

        private Byte byQOSSettings = new Byte();
        private UInt32 dwBroadcastRateLimit = new UInt32();
        private UInt32 dwMiscRateLimit = new UInt32();

        [DecodeAsAsciiString]
        private Byte[] szChassisId = new Byte[16];
        [DecodeAsAsciiString]
        private Byte[] szDescriptionTLV = new Byte[64];

        [ReservedArea]
        private Byte[] reserved = new Byte[7];

        /// <summary>
        /// Offsets: QoS 0, broadcast limit 1-4, misc limit 5-8, chassis id 9-24, description 25-88.
        /// Bytes 89-95 are the 7 reserved bytes and are not read. BitConverter accepts the
        /// unaligned multi-byte values.
        /// </summary>
        public override void Decode(byte[] data)
        {
            base.Decode(data);
            UInt16 index = 0;

            byQOSSettings = data[index++];
            dwBroadcastRateLimit = BitConverter.ToUInt32(data, index);
            index += 4;
            dwMiscRateLimit = BitConverter.ToUInt32(data, index);
            index += 4;

            Array.Copy(data, index, szChassisId, 0, 16);
            index += 16;

            Array.Copy(data, index, szDescriptionTLV, 0, 64);
            index += 64;

        }

    }
}
