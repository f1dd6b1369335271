/*
 * Decodes the configuration file header: identifier, version, date and time stamps, two product
 * type bytes, file size, section count, extended header size, checksum and one trailing byte.
 * These fields fill bytes 0–28 in order. The 27-byte reserved array after them is not read, so the
 * declared layout spans 56 bytes.
 */
using System;
using BinManagerShared.FieldAttributes;


namespace BinManagerShared.BinarySections
{
    //HEADER_LARGE_T
    public class Mx80HeaderSection : Mx80BinarySection
    {
        [DecodeAsAsciiString] public UInt32 dwFileIdentifier;
        [DecodeAsMinMaxVersion] public UInt16 wConfigVersion;
        [DecodeAsDate] public UInt32 dwConfigDate;
        [DecodeAsTime] public UInt32 dwConfigTime;
        public byte byProductType;
        public byte byProductSubType;
        public UInt32 dwConfigFileSize;
        public UInt16 wSectionCount;
        public UInt16 wExtHeaderSize;
        [DecodeAsHexString] public UInt32 dwCheckSum;
        public byte byHsbyOrStandalon;
        [ReservedArea] private byte[] reserved = new byte[27];
        
        public Mx80HeaderSection(byte[] data, ulong offset) : base(data, offset)
        {
            BinSectionName = "ST_HEADER";
        }

        /// <summary>
        /// Offsets run 0–3, 4–5, 6–9, 10–13, 14, 15, 16–19, 20–21, 22–23, 24–27 and 28. Values such
        /// as wSectionCount and dwConfigFileSize are stored without any check against the data
        /// length.
        /// </summary>
        public override void Decode(byte[] data)
        {
            ushort index = 0;
            dwFileIdentifier = BitConverter.ToUInt32(data, index);
            index += 4;
            wConfigVersion = BitConverter.ToUInt16(data, index);
            index += 2;
            dwConfigDate = BitConverter.ToUInt32(data, index);
            index += 4;
            dwConfigTime = BitConverter.ToUInt32(data, index);
            index += 4;
            byProductType = data[index++];
            byProductSubType = data[index++];
            dwConfigFileSize = BitConverter.ToUInt32(data, index);
            index += 4;
            wSectionCount = BitConverter.ToUInt16(data, index);
            index += 2;
            wExtHeaderSize = BitConverter.ToUInt16(data, index);
            index += 2;
            dwCheckSum = BitConverter.ToUInt32(data, index);
            index += 4;
            byHsbyOrStandalon = data[index++];
        }
    }
}
