/*
 * Decodes a switch record made of a 32-bit flags word, a one-byte port count, and then that many
 * 4-byte port records, each wrapped as a named port subsection in Ports.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80SwitchSection : Mx80BinarySection
    {
        #region Fields
        private UInt32 dwServiceFlags;
        private byte byPortCount;

        [DecodeAsSubSection]
        private BinaryList<Mx80SwitchPortSection> Ports = new BinaryList<Mx80SwitchPortSection>();

        [ReservedArea]
        private byte[] reserved = new byte[15];
        #endregion // Fields

        #region Constructor
        public Mx80SwitchSection(byte[] data, UInt64 offset) : base(data, offset)
        {
            BinSectionName = "ST_SWITCH";
        }
        #endregion // Constructor

        #region Methods
        public override void Decode(byte[] data)
        {
            UInt16 offset = 0;

            dwServiceFlags = BitConverter.ToUInt32(data, offset); offset += sizeof(UInt32);
            // Being a single byte, the count limits a record to at most 255 ports.
            byPortCount = data[offset++];

            // Decode subsections...
            byte[] portsData = new byte[byPortCount * 4];
            // The fixed 5 is the position just past the flags and the count, so with 3 ports this
            // copies bytes 5 through 16.
            Array.Copy(data, 5, portsData, 0, portsData.Length);
            ParsePortSections(byPortCount, portsData);
        }

        private void ParsePortSections(byte portCount, byte[] data)
        {
            // Size counts bytes, not ports, so 3 ports give 12.
            Ports.Size = (UInt64)data.Length;
            byte[] dest = new byte[4];

            for (byte i = 0; i < portCount; ++i)
            {
                Array.Copy(data, i * 4, dest, 0, dest.Length);

                // The offset is relative to the port block, so port 2 starts at 8.
                Mx80SwitchPortSection ps = new Mx80SwitchPortSection(dest, (UInt64)i * (UInt64)4);
                ps.BinSectionName = "Port-" + i;
                Ports.Add(ps);
            }
        }
        #endregion // Methods
    }
}
