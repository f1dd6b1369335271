/*
 * Decodes the RSTP section: a 32-bit instance count, then instances of varying length. Each
 * instance is sized from its own port count and handed to Mx80RstpInstanceSection.
 */
using BinManagerShared.FieldAttributes;
using System;

namespace BinManagerShared.BinarySections
{
    public class Mx80RstpSection : Mx80BinarySection
    {
        uint dwRstpInstanceCount;
        [DecodeAsSubSection]
        public BinaryList<Mx80RstpInstanceSection> RstpInstances = new BinaryList<Mx80RstpInstanceSection>();
        [ReservedArea]
        byte[] reserved = new byte[16];
        public Mx80RstpSection(byte[] data, ulong offset) : base(data, offset)
        {
            this.BinSectionName = "ST_RSTP";
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            dwRstpInstanceCount = BitConverter.ToUInt32(data, index);
            index += 4;
            // The instance area leaves out the four count bytes at the front and the last 16
            // bytes, the size of the reserved field.
            byte[] rstpInstanceData = new byte[data.Length - 20];
            Array.Copy(data, index, rstpInstanceData, 0, rstpInstanceData.Length);
            ParseRstpInstanceSections(dwRstpInstanceCount, rstpInstanceData);
        }

        private void ParseRstpInstanceSections(uint instanceCount, byte[] data)
        {
            RstpInstances.Size = (ulong)data.Length;
            int index = 0;
            for (uint i = 0; i < instanceCount; i++)
            {
                // Only the single byte at offset 20 of each instance is taken as its port count.
                // An instance spans 28 + count × 16 bytes, so 2 ports give 60 bytes and the next
                // instance starts 60 bytes later.
                ushort portCount = data[index + 20];
                byte[] rstpPortData = new byte[28 + (portCount * 16)];
                Array.Copy(data, index, rstpPortData, 0, rstpPortData.Length);
                Mx80RstpInstanceSection section = new Mx80RstpInstanceSection(rstpPortData, (ulong)index);
                section.BinSectionName = "RSTP Instance -" + i;
                RstpInstances.Add(section);
                index += 28 + (portCount * 16);
            }
        }
    }
}
