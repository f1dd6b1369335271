/*
 * Decodes an SMTP settings block: an IP address, a port, an authentication flag, 68-byte ASCII
 * login and password fields, then a count-prefixed run of 232-byte header records. Decode walks
 * the buffer with a running index and copies the header bytes out. It then hands them to
 * ParseSmtpHeaderSections, which slices them into Mx80SmtpHeaderSection objects added to Headers.
 */
using BinManagerShared.FieldAttributes;
using System;

namespace BinManagerShared.BinarySections
{
    public class Mx80SmtpSection : Mx80BinarySection
    {
        [DecodeAsIPAddress]
        uint dwIPAddress;
        ushort wSMTPPort;
        ushort wEnableAuthentication;
        [DecodeAsAsciiString]
        byte[] szSMTPLogin = new byte[68];
        [DecodeAsAsciiString]
        byte[] szSMTPPassword = new byte[68];
        byte byHeaderCount;
        [DecodeAsSubSection]
        BinaryList<Mx80SmtpHeaderSection> Headers = new BinaryList<Mx80SmtpHeaderSection>();
        [ReservedArea]
        private byte[] reserved = new byte[15];

        public Mx80SmtpSection(byte[] data, ulong offset) : base(data, offset)
        {
            this.BinSectionName = "ST_SMTP";
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            dwIPAddress = BitConverter.ToUInt32(data, index);
            index += 4;
            wSMTPPort = BitConverter.ToUInt16(data, index);
            index += 2;
            wEnableAuthentication = BitConverter.ToUInt16(data, index);
            index += 2;
            Array.Copy(data, index, szSMTPLogin, 0, 68);
            index += 68;
            Array.Copy(data, index, szSMTPPassword, 0, 68);
            index += 68;
            // The count byte sits at offset 144 (4+2+2+68+68), so header records start at offset
            // 145.
            byHeaderCount = data[index];
            index += 1;
            // For example, 3 headers copy 696 bytes, so data must hold 145 + count*232 bytes or
            // Array.Copy throws.
            byte[] headerData = new byte[byHeaderCount * 232];
            Array.Copy(data, index, headerData, 0, headerData.Length);
            ParseSmtpHeaderSections(byHeaderCount, headerData);
        }

        private void ParseSmtpHeaderSections(byte headerCount, byte[] headersTotalData)
        {
            // Size is the byte length of the whole header run, not the record count.
            Headers.Size = (ulong)headersTotalData.Length;
            const ushort sectionSize = 232;
            // This one array is refilled on each pass and handed to each section constructor.
            byte[] sectionData = new byte[sectionSize];
            for (byte i = 0; i < headerCount; i++)
            {
                Array.Copy(headersTotalData, i * 232, sectionData, 0, sectionData.Length);
                // The offset is relative to the start of the header run, so record 2 gets 464.
                Mx80SmtpHeaderSection section = new Mx80SmtpHeaderSection(sectionData, (ulong)(i * 232));
                section.BinSectionName = "Header - " + i;
                Headers.Add(section);
            }
        }
    }
}
