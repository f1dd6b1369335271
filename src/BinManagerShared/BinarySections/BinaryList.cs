/*
 * A section list that also reports a name, size and offset, so a group of entries can stand where
 * one section's layout is expected.
 */
namespace BinManagerShared.BinarySections
{
    using System.Collections.Generic;
    using BinManagerShared.Interfaces;

    public class BinaryList<T> : List<T>, IBinaryLayoutInfo where T : Mx80BinarySection
    {
        public BinaryList()
        {
        }

        public string BinSectionName { get; set; }

        public ulong Size { get; set; }

        public ulong Offset { get; set; }
    }
}
