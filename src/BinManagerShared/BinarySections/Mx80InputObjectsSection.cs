/*
 * Decodes an input object list: a short header holding a type byte and an object count, then that
 * many 8-byte records. Each record is wrapped in its own Mx80ObjectSection and appended to
 * Objects.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    public class Mx80InputObjects : Mx80BinarySection
    {
        public byte byType;
        public UInt16 wInputObjectCount;
        [ReservedArea] public byte[] Reserved = new byte[4];
        [DecodeAsSubSection] public BinaryList<Mx80ObjectSection> Objects = new BinaryList<Mx80ObjectSection>();
        
        public Mx80InputObjects(byte[] data, ulong offset) : base(data, offset)
        {
            
        }
        public override void Decode(byte[] data)
        {
            // Starts at offset 2, so the first two bytes are skipped. byType is cleared and then
            // OR-ed with byte 2, which leaves a plain copy. The count comes from bytes 3–4, and
            // bytes 5–8 are stepped over.
            ushort index = 2;
            byType = 0;
            byType |= data[index++];
            wInputObjectCount = BitConverter.ToUInt16(data, index);
            index += 2;
            index += 4;
            // Objects begin at offset 9. With wInputObjectCount 3, the 24 bytes at 9–32 are copied
            // out.
            var objectTotalData = new byte[wInputObjectCount * 8];
            Array.Copy(data, index, objectTotalData, 0, objectTotalData.Length);
            ParseObjectListSection(wInputObjectCount, objectTotalData);
        }

        public void ParseObjectListSection(ushort objCount, byte[] objectTotalData)
        {
            // Each record gets a fresh 8-byte buffer, an offset relative to the object block (0,
            // 8, 16, …), Size 8 and a 1-based name. Objects is never cleared here, so every call
            // appends to it.
            Objects.Size = (ulong)objectTotalData.Length;
            for (int i = 0; i < objCount; i++)
            {
                var sectionData = new byte[8];
                Array.Copy(objectTotalData, i * 8, sectionData, 0, sectionData.Length);
                var target = new Mx80ObjectSection(sectionData, (ulong)(i*8));
                target.Size = 8;
                target.BinSectionName = "Object : " + (i+1);
                Objects.Add(target);
            }
            Objects.Size = (ulong)(objCount * 8);
        }
    }
}
