/*
 * Decodes the object-list header. Decode reads a 16-bit object count, then builds the input and
 * output object sub-sections from the same buffer at offset 7. It names each sub-section after its
 * count and sizes it as eight bytes per object plus a seven-byte header. For example, 3 objects
 * give 3 × 8 + 7 = 31 bytes.
 */
using BinManagerShared.FieldAttributes;
using System;

namespace BinManagerShared.BinarySections
{
    public class Mx80ObjectListSection : Mx80BinarySection
    {
        private ushort wObjectsCount;

        [DecodeAsSubSection]
        Mx80InputObjects InputObjects;
        [DecodeAsSubSection]
        Mx80OuputObjects OutputObjects;
        public Mx80ObjectListSection(byte[] data, ulong offset) : base(data, offset)
        {
            this.BinSectionName = "ST_OBJECTLIST";
        }

        public override void Decode(byte[] data)
        {
            ushort index = 0;
            wObjectsCount = System.BitConverter.ToUInt16(data, index);
            index += 2;
            InputObjects = new Mx80InputObjects(data,7);
            InputObjects.BinSectionName = "Objects :" + InputObjects.wInputObjectCount;
            InputObjects.Size = (ulong)((InputObjects.wInputObjectCount * 8) + 7);
            OutputObjects = new Mx80OuputObjects(data, 7);
            OutputObjects.BinSectionName = "Objects :" + OutputObjects.wOutputObjectCount;
            OutputObjects.Size = (ulong)((OutputObjects.wOutputObjectCount * 8) + 7);
        }

    }
}
