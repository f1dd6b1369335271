/*
 * Decodes the FDR client block. A 20-byte device name, an interface count and three reserved bytes
 * form a 24-byte header, and the count says how many 44-byte interface entries follow it. Each
 * entry is copied into a buffer and wrapped in an FDRClientInterfaceSection. That section is added
 * to Interfaces with its offset measured from the start of the list.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared.FieldAttributes;
using BinManagerShared;
using BinManager;

namespace BinManager.IPCLNG.BinarySections
{
    public class FDRClientSection : Mx80BinarySection
    {
        [DecodeAsAsciiString]
        public byte[] deviceName = new byte[20];
        public byte byNoOfInterfaces;
        [ReservedArea]
        private byte[] Reserved1 = new byte[3];
        [DecodeAsSubSection]
        public BinaryList<FDRClientInterfaceSection> Interfaces = new BinaryList<FDRClientInterfaceSection>();
        [ReservedArea]
        private byte[] Reserved2 = new byte[4];

        public FDRClientSection(byte[] data, UInt64 offset)
            : base(data, offset)
        {
            BinSectionName = "ST_FDRCLIENT";
        }

        public override void Decode(byte[] data)
        {
            ushort position = 0;

            Array.Copy(data, position, deviceName, 0, 20);      position += 20; 

            byNoOfInterfaces = data[position++];

            //RESERVED
            position += 3;

            //INTERFACES SIZE HARDCODED TO 44 BYTES
            byte[] interfacesData = new byte[44];
            // With two interfaces, Size is 2 * 44 = 88. With zero interfaces, Size is 0 and the
            // loop is skipped.
            Interfaces.Size = (ulong)(byNoOfInterfaces * interfacesData.Length);

            for (byte interfaceIndex = 0; interfaceIndex < byNoOfInterfaces; interfaceIndex++)
            {
                Array.Copy(data, position, interfacesData, 0, interfacesData.Length);

                // The offset is index * 44, so entries sit at 0, 44 and 88 within the list. Their
                // bytes come from data offsets 24, 68 and 112.
                var section = new FDRClientInterfaceSection(interfacesData, (ulong)(interfaceIndex * interfacesData.Length)) { BinSectionName = "Interface - " + interfaceIndex };
                position += 44; //SIZE OF EACH INTERFACE
                Interfaces.Add(section);
            }
        }
    }
}
