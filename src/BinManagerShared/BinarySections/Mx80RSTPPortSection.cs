/*
 * Decodes one 16-byte RSTP port record: a 16-bit port index and logical port number, then a 32-bit
 * path cost at byte 4 and identifier priority at byte 8. The last four bytes are reserved and left
 * unread.
 */
using BinManagerShared.FieldAttributes;
using System;

namespace BinManagerShared.BinarySections
{
    public class Mx80RstpPortSection : Mx80BinarySection
    {
        public ushort wPortIndex;
        public ushort wLogicalPortNo;
        public uint dwPathCost;
        public uint dwIdentifierPriority;
        [ReservedArea]
        byte[] Reserved = new byte[4];

        public Mx80RstpPortSection(byte[] data, ulong offset) : base(data, offset)
        {
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            wPortIndex = BitConverter.ToUInt16(data, index);
            index += 2;
            wLogicalPortNo = BitConverter.ToUInt16(data, index);
            index += 2;
            dwPathCost = BitConverter.ToUInt32(data, index);
            index += 4;
            dwIdentifierPriority = BitConverter.ToUInt32(data, index);

        }

    }
}
