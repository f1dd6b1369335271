/*
 * Decodes a block made only of 18-byte assembly records into a private list, naming each record by
 * its index and giving it an offset within the block.
 */
using System;

namespace BinManagerShared.BinarySections
{
    //ST_LOCALSLAVE
    public class Mx80LocalSlavesSection : Mx80BinarySection
    {
        private BinaryList<Mx80LocalSlavesAssemblySection> Assemblies = new BinaryList<Mx80LocalSlavesAssemblySection>();

        private const ushort LOCAL_ASSEMBLY_SIZE = 18;

        public Mx80LocalSlavesSection(byte[] data, ulong offset) : base(data, offset)
        {

        }

        public override void Decode(byte[] data)
        {
            // Count is the whole number of records that fit, so leftover bytes are dropped; e.g.
            // 40 bytes give 2 records covering 36 bytes, and the last 4 are ignored.
            ushort assemblyCount = (ushort)(data.Length / LOCAL_ASSEMBLY_SIZE);
            var totalData = new byte[assemblyCount*LOCAL_ASSEMBLY_SIZE];
            Array.Copy(data, 0, totalData, 0, totalData.Length);
            ParseAssemblySections(assemblyCount, totalData);

        }
        
        private void ParseAssemblySections(ushort assemblyCount, byte[] assembliesData)
        {
            // Size is the trimmed length, a multiple of 18, not the full input length.
            Assemblies.Size = (ulong)assembliesData.Length;
            var sectionData = new byte[LOCAL_ASSEMBLY_SIZE];
            for (int i = 0; i < assemblyCount; i++)
            {
                Array.Copy(assembliesData, i * LOCAL_ASSEMBLY_SIZE, sectionData, 0, sectionData.Length);
                // Offset is relative to this block, i times 18.
                Mx80LocalSlavesAssemblySection assemblySection = new Mx80LocalSlavesAssemblySection(sectionData, (ulong)(i* LOCAL_ASSEMBLY_SIZE));
                assemblySection.BinSectionName = "Assembly - " + i;
                Assemblies.Add(assemblySection);
            }
        }
    }
}
