/*
 * Decodes a fixed-layout SNTP settings block into public fields and labels the section ST_SNTP.
 * The constructor passes the raw bytes and offset to the base class. Decode then walks the array
 * it is given from index 0, reading 30 bytes in order with BitConverter in the platform's byte
 * order. Each of the two daylight-saving day bytes is also split into a week number and an
 * occurrence.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80SntpSection : Mx80BinarySection
    {
        #region Fields
        [DecodeAsIPAddress] public UInt32 dwIPAddressA;
        [DecodeAsIPAddress] public UInt32 dwIPAddressB;
        public byte byPeriod;
        public byte byCPUClock;
        public UInt32 dwTimeZone;
        public Int16 wOffset;
        public byte byBias;
        public byte byDayLightSavingStartMonth;
        public byte byDayLightSavingStartDay;
        public UInt32 dwDayLightSavingStartTime;
        public byte byDayLightSavingEndMonth;
        public byte byDayLightSavingEndDay;
        public UInt32 dwDayLightSavingEndTime;
        public byte bySNTPMode;
        /// <summary>
        /// These four fields are not read from the data; Decode derives them from the two day
        /// bytes.
        /// </summary>
        public byte startDateOccurrence;
        public byte startDateWeekNo;
        public byte endDateOccurrence;
        public byte endDateWeekNo;
        /// <summary>
        /// Sized to 14 bytes; Decode never reads or fills it.
        /// </summary>
        [ReservedArea]
        private byte[] reserved = new byte[14];
        #endregion // Fields

        #region Constructor
        public Mx80SntpSection(byte[] data, UInt64 offset) : base(data, offset)
        {
            BinSectionName = "ST_SNTP";
        }
        #endregion // Constructor

        #region Methods
        public override void Decode(byte[] data)
        {
            // Reads run from index 0 to 29, so data must hold at least 30 bytes or an exception is
            // thrown.
            UInt16 offset = 0;

            dwIPAddressA = BitConverter.ToUInt32(data, offset); offset += sizeof(UInt32);
            dwIPAddressB = BitConverter.ToUInt32(data, offset); offset += sizeof(UInt32);
            byPeriod = data[offset++];
            byCPUClock = data[offset++];
            dwTimeZone = BitConverter.ToUInt32(data, offset); offset += sizeof(UInt32);
            wOffset = BitConverter.ToInt16(data, offset); offset += sizeof(Int16);
            byBias = data[offset++];
            byDayLightSavingStartMonth = data[offset++];
            byDayLightSavingStartDay = data[offset++];

            // Also process the Day and Occurence fields
            startDateWeekNo = (byte)(byDayLightSavingStartDay & 0x0F);
            startDateOccurrence = (byte)((byDayLightSavingStartDay & 0xF0) >> 4);


            dwDayLightSavingStartTime = BitConverter.ToUInt32(data, offset); offset += sizeof(UInt32);
            byDayLightSavingEndMonth = data[offset++];
            byDayLightSavingEndDay = data[offset++];

            // Also process the Day and Occurence fields
            endDateWeekNo = (byte)(byDayLightSavingEndDay & 0x0F);
            endDateOccurrence = (byte)((byDayLightSavingEndDay & 0xF0) >> 4);

            dwDayLightSavingEndTime = BitConverter.ToUInt32(data, offset); offset += sizeof(UInt32);
            // This is the last byte read, at index 29, so offset is not advanced after it.
            bySNTPMode = data[offset];
        }
        #endregion // Methods
    }
}
