/*
 * Decodes one 64-byte safety connection record into fields by reading at fixed offsets. Integers
 * come from BitConverter in host byte order, which is little-endian on common platforms. The
 * connection ID sits at 0 and the configuration CRC at 4. Identity and timing values run up to
 * offset 42, the connection CRC sits at 44, and the 16 trailing reserved bytes are never read.
 */
using BinManagerShared.BinarySections;using BinManagerShared.FieldAttributes;using System;
namespace BinManager.IPCLNG.BinarySections
{
    public class CIPSafetyConnection : Mx80BinarySection
    {
        ushort wConnectionID;
        uint dwConfigurationCRC;
        uint dwConfigurationSoftTime;
        ushort wConfigurationSoftDate;
        ushort wTimeCorrectionConnParams;
        uint dwTimeCorrectionEPI;
        uint dwTunidNodeId;
        uint dwTunidTime;
        ushort wTunidDate;
        ushort wPingIntEPIMultiplier;
        ushort wTimeCoordMsgMinMultiplier;
        ushort wNetTimeExpMultiplier;
        byte byTimeoutMultiplier;
        byte byMaxConsumerNumber;
        byte byIdAllocation;
        byte byFormatType;
        ushort wMaxFaultNumber;
        byte bySupportType1;
        /// <summary>
        /// Marks the single pad byte at offset 43, between the support type and the connection CRC.
        /// </summary>
        [ReservedArea]
        byte Reserved2;
        uint dwConnectionCRC;
        /// <summary>
        /// Reserved1 covers offsets 2-3, which are skipped right after the connection ID. The order
        /// of the fields declared here does not follow the record's byte order; the offsets in
        /// Decode do.
        /// </summary>
        [ReservedArea]
        byte[] Reserved1 = new byte[2];
        /// <summary>
        /// Reserved3 fills offsets 48-63 and completes the 64-byte record size that
        /// CIPSafetySection steps by.
        /// </summary>
        [ReservedArea]
        byte[] Reserved3 = new byte[16];

        public CIPSafetyConnection(byte[] data, ulong offset)
            : base(data, offset)
        {

        }

        public override void Decode(byte[] data)
        {
            ushort pos = 0;
            wConnectionID = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // Skips the two reserved bytes so the configuration CRC is read from offsets 4-7.
            pos += 2;
            dwConfigurationCRC = BitConverter.ToUInt32(data, pos);
            pos += 4;
            dwConfigurationSoftTime = BitConverter.ToUInt32(data, pos);
            pos += 4;
            wConfigurationSoftDate = BitConverter.ToUInt16(data, pos);
            pos += 2;
            wTimeCorrectionConnParams = BitConverter.ToUInt16(data, pos);
            pos += 2;
            dwTimeCorrectionEPI = BitConverter.ToUInt32(data, pos);
            pos += 4;
            dwTunidNodeId = BitConverter.ToUInt32(data, pos);
            pos += 4;
            dwTunidTime = BitConverter.ToUInt32(data, pos);
            pos += 4;
            wTunidDate = BitConverter.ToUInt16(data, pos);
            pos += 2;
            wPingIntEPIMultiplier = BitConverter.ToUInt16(data, pos);
            pos += 2;
            wTimeCoordMsgMinMultiplier = BitConverter.ToUInt16(data, pos);
            pos += 2;
            wNetTimeExpMultiplier = BitConverter.ToUInt16(data, pos);
            pos += 2;
            // These four single-byte fields occupy offsets 36-39, in this order.
            byTimeoutMultiplier = data[pos++];
            byMaxConsumerNumber = data[pos++];
            byIdAllocation = data[pos++];
            byFormatType = data[pos++];
            wMaxFaultNumber = BitConverter.ToUInt16(data, pos);
            pos += 2;
            bySupportType1 = data[pos++];
            // Skips the pad byte at 43 so the connection CRC is read from offsets 44-47.
            pos++;
            dwConnectionCRC = BitConverter.ToUInt32(data, pos);
        }
    }
}
