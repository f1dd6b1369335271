/*
 * Decodes a block made only of 18-byte local slave assembly records. It derives their number from
 * the data length and stores each as a LocalSlavesAssemblySection named "Assembly - n" in a
 * private list.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class LocalSlavesSection : Mx80BinarySection
    {
        const ushort LOCAL_ASSEMBLY_SIZE = 18;

        BinaryList<LocalSlavesAssemblySection> Assemblies = new BinaryList<LocalSlavesAssemblySection>();

        public LocalSlavesSection(byte[] data, UInt64 offset)
            : base(data, offset)
        {
            
        }

        public override void Decode(byte[] data)
        {
            // Integer division drops a partial trailing record: 40 bytes give 2 assemblies, and
            // the last 4 bytes are not copied.
            ushort assemblyCount = (ushort)(data.Length / LOCAL_ASSEMBLY_SIZE);

            byte[] assembliesData = new byte[assemblyCount * LOCAL_ASSEMBLY_SIZE];
            Array.Copy(data, 0, assembliesData, 0, assembliesData.Length);

            ParseAssemblySections(assemblyCount, assembliesData);
        }

        private void ParseAssemblySections(ushort assemblyCount, byte[] assembliesData)
        {
            // Size covers only the whole records, not any dropped remainder.
            Assemblies.Size = (ulong)assembliesData.Length;

            byte[] singleAssemblyData = new byte[LOCAL_ASSEMBLY_SIZE];

            for (byte assemblyIndex = 0; assemblyIndex < assemblyCount; assemblyIndex++)
            {
                Array.Copy(assembliesData, assemblyIndex * LOCAL_ASSEMBLY_SIZE, singleAssemblyData, 0, singleAssemblyData.Length);

                var section = new LocalSlavesAssemblySection(singleAssemblyData, (ulong)(assemblyIndex * LOCAL_ASSEMBLY_SIZE)) { BinSectionName = "Assembly - " + assemblyIndex };
                Assemblies.Add(section);
            }
        }
    }
}
