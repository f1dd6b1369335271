/*
 * Copies three fixed-width fields tagged DecodeAsAsciiString into preallocated arrays: sender at
 * bytes 0–63, receivers at 64–191 and subject at 192–223. Eight reserved bytes end the 232-byte
 * layout.
 */
using BinManagerShared.FieldAttributes;
using System;

namespace BinManagerShared.BinarySections
{
    public class Mx80SmtpHeaderSection : Mx80BinarySection
    {
        [DecodeAsAsciiString]
        byte[] szSMTPSenderAddress = new byte[64];
        [DecodeAsAsciiString]
        byte[] szSMTPReceiversAddress = new byte[128];
        [DecodeAsAsciiString]

        byte[] szSMTPMailSubject = new byte[32];
        [ReservedArea]
        private byte[] reserved = new byte[8];

        public Mx80SmtpHeaderSection(byte[] data, ulong offset) : base(data, offset)
        {
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            // The fields are raw byte copies of their full width, so any padding after the text is
            // kept as it is.
            Array.Copy(data, index, szSMTPSenderAddress, 0, 64);
            index += 64;
            Array.Copy(data, index, szSMTPReceiversAddress, 0, 128);
            index += 128;
            Array.Copy(data, index, szSMTPMailSubject, 0, 32);
        }
    }
}
