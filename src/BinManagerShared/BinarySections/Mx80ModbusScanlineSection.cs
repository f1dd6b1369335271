/*
 * Decodes one 40-byte scan line record: connection and object IDs, device and addressing settings,
 * read and write addresses and counts, and two timing values. Mx80ModbusSection cuts its scan-line
 * area into 40-byte pieces and builds one of these per piece.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80ModbusScanlineSection : Mx80BinarySection
    {
        public UInt32 dwConnectionID;
        public UInt16 wInputObjectID;
        public UInt16 wOutputObjectID;
        private byte byMBIOScanningPriority;
        private UInt16 wDeviceNumber;
        [ReservedArea] private byte reserved;
        [DecodeAsIPAddress] public UInt32 dwIPAddress;
        private byte byUnitID;
        private byte byInputFallbackMode;
        private UInt16 wMBFunctionCode;
        private UInt16 wConnectionRetries;
        private UInt16 wReadMasterAddressInWord;
        private UInt16 wReadSlaveAddressInWord;
        private UInt16 wWriteMasterAddressInWord;
        private UInt16 wWriteSlaveAddressInWord;
        public byte byReadCount;
        public byte byWriteCount;
        private UInt16 wHealthTimeout;
        private UInt16 wRepetitiveRate;       
        [ReservedArea]  private byte[] reserved2 = new byte[4];

        public Mx80ModbusScanlineSection(byte[] data, ulong offset) : base(data, offset)
        {
            
        }

        /// <summary>
        /// Offsets: connection ID 0–3, object IDs 4–7, priority 8, device number 9–10, IP address
        /// 12–15, and the unit and fallback bytes 16–17. Then come six 16-bit values at 18–29, the
        /// read and write counts at 30 and 31, and two 16-bit values at 32–35. Bytes 36–39 are
        /// reserved and not read.
        /// </summary>
        public override void Decode(byte[] data)
        {
            ushort index = 0;
            dwConnectionID = BitConverter.ToUInt32(data, index);
            index += 4;
            wInputObjectID = BitConverter.ToUInt16(data, index);
            index += 2;
            wOutputObjectID = BitConverter.ToUInt16(data, index);
            index += 2;
            byMBIOScanningPriority = data[index++];
            wDeviceNumber = BitConverter.ToUInt16(data, index);
            index += 2;
            // Byte 11 is skipped without being stored. Without this step, the IP address and every
            // later field would be read one byte too early.
            index++; //reserved
            dwIPAddress = BitConverter.ToUInt32(data, index);
            index += 4;
            byUnitID = data[index++];
            byInputFallbackMode = data[index++];
            wMBFunctionCode = BitConverter.ToUInt16(data, index);
            index += 2;
            wConnectionRetries = BitConverter.ToUInt16(data, index);
            index += 2;
            wReadMasterAddressInWord = BitConverter.ToUInt16(data, index);
            index += 2;
            wReadSlaveAddressInWord = BitConverter.ToUInt16(data, index);
            index += 2;
            wWriteMasterAddressInWord = BitConverter.ToUInt16(data, index);
            index += 2;
            wWriteSlaveAddressInWord = BitConverter.ToUInt16(data, index);
            index += 2;
            byReadCount = data[index++];
            byWriteCount = data[index++];
            wHealthTimeout = BitConverter.ToUInt16(data, index);
            index += 2;
            wRepetitiveRate = BitConverter.ToUInt16(data, index);
        }
    }
}
