/*
 * Decodes the module block: a count byte, the 16-bit wModBehavior and one reserved byte, then
 * count memory records of 16 bytes each. Each record is parsed into an Mx80MemorySection entry and
 * added to MemorySections.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    //ST_MODULE
    public class Mx80ModuleSection : Mx80BinarySection
    {
        public byte byModuleCount;
        public UInt16 wModBehavior;
        [ReservedArea] public byte Reserved1;
        [DecodeAsSubSection] public BinaryList<Mx80MemorySection> MemorySections = new BinaryList<Mx80MemorySection>();
        [ReservedArea] public byte[] Reserved2 = new byte[8];

        
        public Mx80ModuleSection(byte[] data, ulong offset) : base(data, offset)
        {
            BinSectionName = "ST_MODULE";
        }
        
        public override void Decode(byte[] data)
        {
            ushort index = 0;
            byModuleCount = data[index];
            index++;
            wModBehavior = BitConverter.ToUInt16(data, index);
            index += 2;
            Reserved1 = data[index];

            var sectionData = new byte[byModuleCount * 16];
            // The literal 4 is where the records begin, right after the reserved byte at offset 3.
            // With byModuleCount 2, the 32 bytes at 4–35 are copied; the most this can be is 255 ×
            // 16 = 4080 bytes.
            Array.Copy(data, 4, sectionData, 0, sectionData.Length);
            ParseMemorySections(byModuleCount, sectionData);
        }
        private void ParseMemorySections(ushort sectionCount, byte[] data)
        {
            // Size is set before the zero check, so an empty module list still reports Size 0. One
            // 16-byte buffer is reused for every record, and each record's offset is i × 16 within
            // the record area.
            MemorySections.Size = (ulong)data.Length;
            if (sectionCount == 0)
            {
                return;
            }
            byte[] sectionData = new byte[16];
            for (int i = 0; i < sectionCount; i++)
            {
                Array.Copy(data, i*16, sectionData, 0, sectionData.Length);
                Mx80MemorySection ms = new Mx80MemorySection(sectionData, ((ulong)i*16));
                MemorySections.Add(ms);
            }
        }
    }
}
