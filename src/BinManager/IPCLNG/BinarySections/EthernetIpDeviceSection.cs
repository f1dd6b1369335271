/*
 * Decodes one fixed-layout device record from a byte buffer into fields. Decode reads each value
 * in turn from index 0, moving a running position forward as it goes. Multi-byte values come from
 * BitConverter, so they are read in the machine's byte order. The attributes on the fields tag
 * some of them as IP addresses, hex strings or a reserved area.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class EthernetIpDeviceSection : Mx80BinarySection
    {
        public UInt16 wDeviceNumber;

        [DecodeAsIPAddress]
        public UInt32 dwIPAddr;

        [DecodeAsHexString]
        UInt32 dwRIOSignature;

        [DecodeAsHexString]
        UInt16 wCCOTFCounter;

        [DecodeAsHexString]
        UInt16 bHSBYState;

        Byte byConnPrioTick;
        Byte byConnTimeOut;
        UInt16 wVendorId;
        UInt32 dwOriSerialNum;
        UInt32 dwRPIOT;
        UInt32 dwNetOTConnId;
        UInt16 wNetOTConnParam;
        UInt32 dwRPITO;
        UInt32 dwNetTOConnId;
        UInt16 wNetTOConnParam;
        Byte byConnTimeOutX;
        Byte byTransClass;
        UInt16 wPathByteSize;
        /// <summary>
        /// byPath covers offsets 46 to 49. Its fixed length of four sets how many bytes Decode
        /// copies, whatever value wPathByteSize holds.
        /// </summary>
        byte[] byPath = new byte[4];
        Byte bySignatureLength;
        /// <summary>
        /// These spare bytes sit at offsets 51 to 53 and complete a 54-byte record. Decode does not
        /// read them.
        /// </summary>
        [ReservedArea]
        byte[] bySpare = new byte[3];

        public EthernetIpDeviceSection(byte[] data, UInt64 offset)
            : base(data, offset)
        {
            
        }

        /// <summary>
        /// Offsets run as follows: device number 0–1, IP address 2–5, signature 6–9, and so on up
        /// to the signature length at 50. Data shorter than 51 bytes makes BitConverter or the
        /// array indexer throw.
        /// </summary>
        public override void Decode(byte[] data)
        {
            ushort position = 0;

            wDeviceNumber = BitConverter.ToUInt16(data, position);     position += 2;

            dwIPAddr = BitConverter.ToUInt32(data, position);           position += 4; 

            dwRIOSignature = BitConverter.ToUInt32(data, position);     position += 4; 

            wCCOTFCounter = BitConverter.ToUInt16(data, position);      position += 2; 

            bHSBYState = BitConverter.ToUInt16(data, position);         position += 2; 

            byConnPrioTick = data[position++];

            byConnTimeOut = data[position++];

            wVendorId = BitConverter.ToUInt16(data, position);          position += 2; 

            dwOriSerialNum = BitConverter.ToUInt32(data, position);     position += 4; 

            dwRPIOT = BitConverter.ToUInt32(data, position);            position += 4; 

            dwNetOTConnId = BitConverter.ToUInt32(data, position);      position += 4; 

            wNetOTConnParam = BitConverter.ToUInt16(data, position);    position += 2; 

            dwRPITO = BitConverter.ToUInt32(data, position);            position += 4; 

            dwNetTOConnId = BitConverter.ToUInt32(data, position);      position += 4; 

            wNetTOConnParam = BitConverter.ToUInt16(data, position);    position += 2; 

            byConnTimeOutX = data[position++];

            byTransClass = data[position++];

            wPathByteSize = BitConverter.ToUInt16(data, position);      position += 2; 

            // The position advances by 4, which matches byPath.Length, so the signature length
            // that follows is read from offset 50.
            Array.Copy(data, position, byPath, 0, byPath.Length);       position += 4; 

            bySignatureLength = data[position++];
        }
    }
}
