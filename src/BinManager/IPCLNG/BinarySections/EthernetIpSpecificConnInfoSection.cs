/*
 * Decodes a 22-byte connection record. A 4-byte header holds the format number and the data size,
 * and nine 16-bit values follow it. Each value is read with BitConverter in the machine's byte
 * order, and the position moves on by two after each read. Only the connection id, the device
 * number and the input and output sizes are public.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class EthernetIpSpecificConnInfoSection : Mx80BinarySection
    {
        UInt16 wFormatNumber;
        UInt16 wSpecificDataSize;
        /*Format Number == 0x2*/
        public UInt16 wConnectionID;
        public UInt16 wDeviceNumber;
        public UInt16 wSizeIn;
        UInt16 wOffsetIn;
        public UInt16 wSizeOut;
        UInt16 wOffsetOut;
        UInt16 wROType;
        UInt16 wROStatusBitOffset;
        UInt16 wROCidHeaderModule;

        public EthernetIpSpecificConnInfoSection(byte[] data, UInt64 offset)
            : base(data, offset)
        {
            
        }

        /// <summary>
        /// The body is read with the same layout whatever wFormatNumber holds, and
        /// wSpecificDataSize does not limit the reads. The last value sits at offsets 20–21, so
        /// data needs at least 22 bytes.
        /// </summary>
        public override void Decode(byte[] data)
        {
            UInt16 position = 0;

            wFormatNumber = BitConverter.ToUInt16(data, position); position += 2; 

            wSpecificDataSize = BitConverter.ToUInt16(data, position); position += 2; 
            /*End of Header.*/
            wConnectionID = BitConverter.ToUInt16(data, position); position += 2; 
            wDeviceNumber = BitConverter.ToUInt16(data, position); position += 2; 
            wSizeIn = BitConverter.ToUInt16(data, position); position += 2; 
            wOffsetIn = BitConverter.ToUInt16(data, position); position += 2; 
            wSizeOut = BitConverter.ToUInt16(data, position); position += 2; 
            wOffsetOut = BitConverter.ToUInt16(data, position); position += 2; 
            wROType = BitConverter.ToUInt16(data, position); position += 2; 
            wROStatusBitOffset = BitConverter.ToUInt16(data, position); position += 2; 
            wROCidHeaderModule = BitConverter.ToUInt16(data, position); position += 2; 
        }
    }
}
