/*
 * Decodes a safety section made of a 4-byte header, whose first word is the connection count,
 * followed by that many 64-byte records. Each record is copied out, wrapped as a
 * CIPSafetyConnection named "Connection - i" and added to the Connections list.
 */
using BinManagerShared.BinarySections;using BinManagerShared.FieldAttributes;using System;
namespace BinManager.IPCLNG.BinarySections
{
    public class CIPSafetySection : Mx80BinarySection
    {
        ushort wConnectionsCount;
        [ReservedArea]
        byte[] wReserved = new byte[2];

        [DecodeAsSubSection]
        BinaryList<CIPSafetyConnection> Connections = new BinaryList<CIPSafetyConnection>();

        public CIPSafetySection(byte[] data, ulong offset)
            : base(data, offset)
        {
            BinSectionName = "ST_CIPSAFETY";
        }

        public override void Decode(byte[] data)
        {
            ushort pos = 0;
            wConnectionsCount = BitConverter.ToUInt16(data, pos);
            pos += 2;
            pos += 2;

            byte[] buff = new byte[64]; //size of a connection

            // The list size is the total number of record bytes; for 3 connections it is 192.
            Connections.Size = (ulong)(wConnectionsCount * 64);

            //decoding each connection
            for (byte i = 0; i < wConnectionsCount; i++)
            {
                // pos starts at 4, past the header. Connection 1 is therefore copied from
                // data[68..131] and given offset 64, which is relative to the list start rather
                // than to the section.
                Array.Copy(data, pos, buff, 0, buff.Length);
                var conn = new CIPSafetyConnection(buff, (ulong)(i * buff.Length))
                { BinSectionName = "Connection - " + i };
                pos += 64;

                Connections.Add(conn);
            }

        }
    }
}
