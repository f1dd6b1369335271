/*
 * Parses the output half of an object list. Decode steps over the input block using its object
 * count, then reads the output type, the output count and the reserved bytes. It copies the output
 * objects that follow into one slice. ParseObjectListSection splits that slice into eight-byte
 * Mx80ObjectSection entries held in a BinaryList.
 */
using BinManagerShared;
using BinManagerShared.FieldAttributes;
using System;

namespace BinManagerShared.BinarySections
{
    public class Mx80OuputObjects : Mx80BinarySection
    {
        public byte byType;
        public ushort wOutputObjectCount;
        [ReservedArea]
        byte[] Reserved;
        [DecodeAsSubSection]
        BinaryList<Mx80ObjectSection> Objects = new BinaryList<Mx80ObjectSection>();
        public Mx80OuputObjects(byte[] data, ulong offset) : base(data, offset)
        {

        }

        public override void Decode(byte[] data)
        {
            int index = 0;
            ushort inputObjectCount = BitConverter.ToUInt16(data, index);
            index += 2;//total objects
            byte inputReserved = data[index];
            index += 1;//reserved
            ushort inputLength = BitConverter.ToUInt16(data, index); //input objects count
            index += 2;
            Reserved = new byte[4]; //reserved
            index += 4;
            // The input block is a nine-byte header (2 + 1 + 2 + 4) plus eight bytes per input
            // object. For example, 2 input objects put the output type at 9 + 16 = 25, its count
            // at 26 and the first output object at 32.
            index = 9 + (inputLength * 8);//next block
            byType = data[index]; //output type
            index += 1;
            wOutputObjectCount = BitConverter.ToUInt16(data, index);//out objects count
            index += 2;//count
            Reserved = new byte[4]; //reserved
            index += 4;//reserved
            // Copying exactly count × 8 bytes means a buffer shorter than the declared objects
            // makes Array.Copy throw an ArgumentException.
            byte[] outputData = new byte[wOutputObjectCount * 8];
            Array.Copy(data, index, outputData, 0, outputData.Length);
            ParseObjectListSection(wOutputObjectCount, outputData);
        }
        public void ParseObjectListSection(ushort wOutPutObjectCount, byte[] objectTotalData)
        {
            Objects.Size = (ulong)objectTotalData.Length;
            Objects.BinSectionName = "Objects :" + wOutputObjectCount;
            const byte sectionSize = 8;
            for (int i = 0; i < wOutPutObjectCount; i++)
            {
                byte[] objectData = new byte[sectionSize];
                // Each entry gets its own eight-byte copy. Its offset is measured from the start
                // of the output objects, not the whole buffer, and names count from 1.
                Array.Copy(objectTotalData, (i * sectionSize), objectData, 0, objectData.Length);
                Mx80ObjectSection objectSection = new Mx80ObjectSection(objectData, (ulong)(i * sectionSize));
                int count = i + 1;
                objectSection.BinSectionName = "Object : " + count;
                Objects.Add(objectSection);
            }
            Objects.Size = (ulong)(wOutPutObjectCount * 8);

        }
    }
}
