/*
 * Decodes one fixed-layout device record from a byte block into the fields below, reading them in
 * declaration order with BitConverter, which uses the host's byte order. Each offset comes only
 * from the running index, so the reads must stay in this sequence and each step must match its
 * field's width. The constructor only passes the block and its offset on to the shared base
 * section.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80EthernetIpDeviceSection : Mx80BinarySection
    {
        //ST_EIP_DEVICE
        public ushort wDeviceNumber;
        [DecodeAsIPAddress] public UInt32 dwIPAddr;
        [DecodeAsHexString] private UInt32 dwRIOSignature;
        [DecodeAsHexString] private UInt16 wCCOTFCounter;
        [DecodeAsHexString] private UInt16 bHSBYState;
        private byte byConnPrioTick;
        private byte byConnTimeOut;
        private UInt16 wVendorId;
        private UInt32 dwOriSerialNum;
        private UInt32 dwRPIOT;
        private UInt32 dwNetOTConnId;
        private UInt16 wNetOTConnParam;
        private UInt32 dwRPITO;
        private UInt32 dwNetTOConnId;
        private UInt16 wNetTOConnParam;
        private byte byConnTimeOutX;
        private byte byTransClass;
        private UInt16 wPathByteSize;
        private byte[] byPath = new byte[4];
        [ReservedArea] private byte[] bySpare = new byte[3];
        private byte bySignatureLength;
        
        public Mx80EthernetIpDeviceSection(byte[] data, ulong offset) : base(data, offset)
        {
            
        }

        /// <summary>
        /// Reads bytes 0 through 50 of data, and anything past byte 50 is ignored. A shorter block
        /// throws from BitConverter, the indexer or Array.Copy. For example, dwRPIOT sits at 22–25,
        /// wPathByteSize at 44–45 and bySignatureLength at 50.
        /// </summary>
        public override void Decode(byte[] data)
        {
            ushort index = 0;
            wDeviceNumber = BitConverter.ToUInt16(data, index);
            index += 2;
            dwIPAddr = BitConverter.ToUInt32(data, index);
            index += 4;
            dwRIOSignature = BitConverter.ToUInt32(data, index);
            index += 4;
            wCCOTFCounter = BitConverter.ToUInt16(data, index);
            index += 2;
            bHSBYState = BitConverter.ToUInt16(data, index);
            index += 2;
            byConnPrioTick = data[index++];
            byConnTimeOut = data[index++];
            wVendorId = BitConverter.ToUInt16(data, index);
            index += 2;
            dwOriSerialNum = BitConverter.ToUInt32(data, index);
            index += 4;
            dwRPIOT = BitConverter.ToUInt32(data, index);
            index += 4;
            dwNetOTConnId = BitConverter.ToUInt32(data, index);
            index += 4;
            wNetOTConnParam = BitConverter.ToUInt16(data, index);
            index += 2;
            dwRPITO = BitConverter.ToUInt32(data, index);
            index += 4;
            dwNetTOConnId = BitConverter.ToUInt32(data, index);
            index += 4;
            wNetTOConnParam = BitConverter.ToUInt16(data, index);
            index += 2;
            byConnTimeOutX = data[index++];
            byTransClass = data[index++];
            wPathByteSize = BitConverter.ToUInt16(data, index);
            index += 2;
            // Copies byPath.Length (4) bytes into the existing array, covering offsets 46–49. The
            // step below is a literal 4, so resizing byPath means changing both lines together.
            Array.Copy(data, index, byPath, 0, byPath.Length);
            index += 4;
            bySignatureLength = data[index++];
        }
    }
}
