/*
 * Decodes a binary block made of a fixed 40-byte header followed by three runs of subsections:
 * 54-byte device records, variable-length connection records and 18-byte assembly records. Decode
 * reads the header first because its counts size each run: the device run is the device count
 * times 54, the assembly run is taken from the end of the data, and whatever lies between belongs
 * to connections. Each run is copied into its own buffer and handed to a parse helper, which
 * slices it into records, names them by index and adds them to the matching public list along with
 * the run's byte size.
 */
using System;
using BinManagerShared.FieldAttributes;

namespace BinManagerShared.BinarySections
{
    //ST_EIP
    public class Mx80EthernetIpSection : Mx80BinarySection
    {
        /// <summary>
        /// Header counts read first by Decode; they set how many records each parse helper creates
        /// and how many bytes belong to devices and assemblies.
        /// </summary>
        private UInt16 wDeviceCount;
        private UInt16 wIOConnCount;
        private UInt16 wAssembliesCount;
        private UInt16 wBuild;
        /// <summary>
        /// Decode skips these 8 bytes without reading them, between the build word and the I/O
        /// connection tick.
        /// </summary>
        [ReservedArea] private byte[] byReserved1 = new byte[8];
        private byte byIOConnPrioTick;
        private byte byIOConnTimeout;
        private UInt16 wEMReqTimeout;
        private byte byEMConnPrioTick;
        private byte byEMConnTimeout;
        private UInt16 wFirstId_LocalSlave;
        private UInt16 wFirstId_Connection;
        private UInt32 dwMaxExplConnectionsToCPU;
        private UInt32 dwEmConnectedRPI;

        /// <summary>
        /// Byte length of one device record; the device run is this times the device count, e.g. 3
        /// devices take 162 bytes.
        /// </summary>
        [NonBinaryMember] private const ushort DEVICE_SECTION_SIZE = 54;
        /// <summary>
        /// Six bytes Decode skips just before the device records, ending the 40-byte header.
        /// </summary>
        [ReservedArea] private byte[] byReserved2 = new byte[6];

        /// <summary>
        /// Filled by Decode in data order; each list's Size is set to its run's byte count, except
        /// Assemblies when its length check fails.
        /// </summary>
        [DecodeAsSubSection] public BinaryList<Mx80EthernetIpDeviceSection> Devices = new BinaryList<Mx80EthernetIpDeviceSection>();
        [DecodeAsSubSection] public BinaryList<Mx80EthernetIpConnectionSection> Connections = new BinaryList<Mx80EthernetIpConnectionSection>();
        [DecodeAsSubSection] public BinaryList<Mx80LocalSlavesAssemblySection> Assemblies = new BinaryList<Mx80LocalSlavesAssemblySection>();

        public Mx80EthernetIpSection(byte[] data, ulong offset) : base(data, offset)
        {
            
        }

        public override void Decode(byte[] data)
        {
            // Running read position; header fields are read in declaration order, so a field added
            // or moved above must also be read at the matching position here.
            ushort index = 0;
            wDeviceCount = BitConverter.ToUInt16(data, index);
            index += 2;
            wIOConnCount = BitConverter.ToUInt16(data, index);
            index += 2;
            wAssembliesCount = BitConverter.ToUInt16(data, index);
            index += 2;
            wBuild = BitConverter.ToUInt16(data, index);
            index += 2;
            index += 8;
            byIOConnPrioTick = data[index++];
            byIOConnTimeout = data[index++];
            wEMReqTimeout = BitConverter.ToUInt16(data, index);
            index += 2;
            byEMConnPrioTick = data[index++];
            byEMConnTimeout = data[index++];
            wFirstId_LocalSlave = BitConverter.ToUInt16(data, index);
            index += 2;
            wFirstId_Connection = BitConverter.ToUInt16(data, index);
            index += 2;
            dwMaxExplConnectionsToCPU = BitConverter.ToUInt32(data, index);
            index += 4;
            dwEmConnectedRPI = BitConverter.ToUInt32(data, index);
            index += 4;
            index += 6;
            // The header ends at byte 40, so with 2 devices the device run covers 108 bytes, from
            // 40 up to 147.
            var deviceDataTotal = new byte[wDeviceCount * DEVICE_SECTION_SIZE];
            Array.Copy(data, index, deviceDataTotal, 0, deviceDataTotal.Length);
            ParseDevicesSections(wDeviceCount, deviceDataTotal);
            index += (ushort)(wDeviceCount * DEVICE_SECTION_SIZE);

            // Start of everything after the devices; both the connection and the assembly lengths
            // are measured from it.
            ushort unparsedDataOffset = index;
            // Connections get all remaining bytes except the trailing assembly block, whose length
            // follows from the assembly count; e.g. 300 bytes of data, offset 148 and a 36-byte
            // assembly block leave 116 connection bytes.
            byte[] connectionsDataTotal = new byte[data.Length - unparsedDataOffset - (wAssembliesCount * Constants.LOCALSLAVE_ASSEMBLY_SIZE)];
            Array.Copy(data, index, connectionsDataTotal, 0, connectionsDataTotal.Length);
            ParseConnectionsSections(wIOConnCount, connectionsDataTotal);
            index += (ushort)connectionsDataTotal.Length;

            // This is the trailing assembly block, the data left after the connection run.
            byte[] assembliesDataTotal = new byte[data.Length - unparsedDataOffset - connectionsDataTotal.Length];
            Array.Copy(data, index, assembliesDataTotal, 0, assembliesDataTotal.Length);
            ParseAssemblySections(wAssembliesCount, assembliesDataTotal);
        }

        private void ParseConnectionsSections(ushort connectionCount, byte[] connData)
        {
            // Size is set before the zero-count return, so an empty connection list still reports
            // the run's byte length.
            Connections.Size = (ulong)connData.Length;
            if (connectionCount == 0)
            {
                return;
            }

            // Offset of the current record within connData; it locates each slice and is passed as
            // the record's offset, so offsets are relative to the connection run, not the whole
            // section.
            uint nextConnectionIndex = 0;
            for (int i = 0; i < connectionCount; i++)
            {
                ushort connectionSize = GetNextConnectionSize(connData, nextConnectionIndex);
                byte[] sectionData = new byte[connectionSize];
                Array.Copy(connData, nextConnectionIndex, sectionData, 0, sectionData.Length);
                Mx80EthernetIpConnectionSection connection = new Mx80EthernetIpConnectionSection(sectionData, nextConnectionIndex);
                connection.BinSectionName = "Connection - " + i;
                Connections.Add(connection);
                nextConnectionIndex += connectionSize;
            }
        }

        /// <summary>
        /// Gets a connection record's length by walking its length fields from the record start: a
        /// count byte at 50 giving 2-byte items plus 2, a UInt16 length plus 2, another count byte
        /// giving 2-byte items plus 2, 22 fixed bytes, a last UInt16 length plus 2, then 8 trailing
        /// bytes. E.g. count 3, length 10, count 1, length 6 gives 50+8+12+4+22+8+8 = 112.
        /// </summary>
        private ushort GetNextConnectionSize(byte[] connData, uint nextConnectionIndex)
        {
            const int openPathSizeOffset = 50;
            //number of I/O modules time two bytes, plus 2 bytes
            int IoModuleSection = (ushort)(connData[openPathSizeOffset + nextConnectionIndex] * 2 + 2);

            //size of Program name
            ushort ProgramNameSection = (ushort)(BitConverter.ToUInt16(connData, (int)(openPathSizeOffset + nextConnectionIndex + IoModuleSection)) + 2);

            //Number of required connection path, time two bytes plus two bytes 
            ushort conPoint = (ushort)(connData[openPathSizeOffset + nextConnectionIndex + IoModuleSection + ProgramNameSection] * 2 + 2);

            // Fixed Size data
            const int specificConnInfoSize = 22;
            
            ushort connSection = (ushort)(BitConverter.ToUInt16(connData, (int)(openPathSizeOffset + nextConnectionIndex + IoModuleSection + ProgramNameSection + conPoint + specificConnInfoSize)) + 2);

            // Total from the record start, including the 50 bytes before the first count and the 8
            // fixed bytes after the last block.
            return (ushort)(openPathSizeOffset + IoModuleSection + ProgramNameSection + conPoint + connSection + specificConnInfoSize + 8);
        }

        private void ParseDevicesSections(ushort deviceCount, byte[] devicesTotalData)
        {
            Devices.Size = (ulong)devicesTotalData.Length;
            // One buffer serves every device; each iteration overwrites it before building the
            // next section.
            byte[] sectionData = new byte[DEVICE_SECTION_SIZE];
            for (int i = 0; i < deviceCount; i++)
            {
                Array.Copy(devicesTotalData, i * DEVICE_SECTION_SIZE, sectionData, 0, sectionData.Length);
                // Offset is the record's position within the device run, i times 54.
                Mx80EthernetIpDeviceSection device = new Mx80EthernetIpDeviceSection(sectionData, (ulong)(i * DEVICE_SECTION_SIZE))
                {
                    BinSectionName = "Device - " + i
                };
                Devices.Add(device);
            }
        }

        private void ParseAssemblySections(ushort assemblyCount, byte[] assembliesData)
        {
            const int assembleSectionSize = 18;
            // When the run is not exactly count times 18 bytes, no assemblies are added and Size
            // is not assigned.
            if (assemblyCount * assembleSectionSize != assembliesData.Length)
            {
                return;
            }

            Assemblies.Size = (ulong)assembliesData.Length;
            byte[] sectionData = new byte[assembleSectionSize];
            for (int i = 0; i < assemblyCount; i++)
            {
                Array.Copy(assembliesData, i * assembleSectionSize, sectionData, 0, sectionData.Length);
                Mx80LocalSlavesAssemblySection assemblySection = new Mx80LocalSlavesAssemblySection(sectionData,
                    (ulong) (i * assembleSectionSize))
                {
                    BinSectionName = "Assembly - " + i
                };
                Assemblies.Add(assemblySection);
            }
        }
    }
}
