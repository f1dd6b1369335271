/*
 * Decodes an 18-byte assembly record: three 16-bit values, then two single bytes, then five more
 * 16-bit values. Each multi-byte value is read with BitConverter in the machine's byte order. The
 * two object ids are tagged for hex display.
 */
using System;
using BinManagerShared.FieldAttributes;
using BinManagerShared.BinarySections;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class LocalSlavesAssemblySection : Mx80BinarySection
    {
        [DecodeAsHexString]
        UInt16 wInputObjectID;

        [DecodeAsHexString]
        UInt16 wOutputObjectID;
        UInt16 wInstance;
        Byte bAssemblyType;
        Byte byEventOnUpdate;
        UInt16 wRealTimeFormat;
        UInt16 wDataSize;
        UInt16 wLocalSlaveID;
        UInt16 wLSCnxID;
        UInt16 wOffset;

        public LocalSlavesAssemblySection(byte[] data, UInt64 offset)
            : base(data, offset)
        {
            
        }

        /// <summary>
        /// Offsets run as follows: the ids at 0–1 and 2–3, the instance at 4–5, the assembly type
        /// at 6 and the event byte at 7. The format, size, slave id, connection id and offset
        /// follow at 8, 10, 12, 14 and 16, so data must be at least 18 bytes long.
        /// </summary>
        public override void Decode(byte[] data)
        {
            ushort position = 0;
            wInputObjectID = BitConverter.ToUInt16(data, position); position += 2; 
            wOutputObjectID = BitConverter.ToUInt16(data, position); position += 2; 
            wInstance = BitConverter.ToUInt16(data, position); position += 2;
            bAssemblyType = data[position++];
            byEventOnUpdate = data[position++];
            wRealTimeFormat = BitConverter.ToUInt16(data, position); position += 2; 
            wDataSize = BitConverter.ToUInt16(data, position); position += 2; 
            wLocalSlaveID = BitConverter.ToUInt16(data, position); position += 2; 
            wLSCnxID = BitConverter.ToUInt16(data, position); position += 2; 
            wOffset = BitConverter.ToUInt16(data, position); 
        }
    }
}
