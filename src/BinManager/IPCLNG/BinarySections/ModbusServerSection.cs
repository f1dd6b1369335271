/*
 * Decodes the 20-byte block named ST_MBSERVER. The first two bytes hold the maximum connections
 * and the maximum transactions. The 18 reserved bytes after them are not read.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class ModbusServerSection : Mx80BinarySection
    {
        public byte byMaxConnections;

        public byte byMaxTransactions;

        [ReservedArea]
        private byte[] Reserved2 = new byte[18];

        public ModbusServerSection(byte[] data, UInt64 offset)
            : base(data, offset)
        {
            BinSectionName = "ST_MBSERVER";
        }

        /// <summary>
        /// Only indices 0 and 1 are read, so any data of two or more bytes decodes.
        /// </summary>
        public override void Decode(byte[] data)
        {
            ushort position = 0;

            byMaxConnections = data[position++];

            byMaxTransactions = data[position++];
        }
    }
}
