/*
 * Decodes the ST_EIPDEVICES block: a 40-byte header of counts and timing values, followed by four
 * back-to-back regions holding devices, connections, local slave assemblies and dynamic CIP
 * objects. Decode reads the header field by field. It then cuts each region out of the data and
 * passes it to a private parser, which splits it into item sections added to the matching public
 * BinaryList. Devices have a fixed 54-byte size, while each connection's length is found by
 * walking length fields inside it. The connection region's length is what remains after the other
 * regions, sized from the header counts, are subtracted from the total.
 */
using System;
using BinManagerShared.BinarySections;
using BinManagerShared;
using BinManager;
using BinManagerShared.FieldAttributes;

namespace BinManager.IPCLNG.BinarySections
{
    public class EthernetIpSection : Mx80BinarySection
    {
        [ReservedArea]
        private byte[] byReserved1 = new byte[6];
        [ReservedArea]
        private byte[] byReserved2 = new byte[6];

        /// <summary>
        /// Length of every device record; Decode multiplies it by wDeviceCount to size the device
        /// region, so 3 devices take 162 bytes.
        /// </summary>
        [NonBinaryMember]
        const ushort DEVICE_SECTION_SIZE = 54;

        /// <summary>
        /// Header values in the order Decode reads them; the four counts decide how many items each
        /// list receives and, for devices, assemblies and dynamic objects, how many bytes their
        /// regions span.
        /// </summary>
        UInt16 wDeviceCount;
        UInt16 wIOConnCount;
        UInt16 wAssembliesCount;
        UInt16 wBuild;
        UInt16 wDynamicCIPObjCount;
        Byte byIOConnPrioTick;
        Byte byIOConnTimeout;
        UInt16 wEMReqTimeout;
        Byte byEMConnPrioTick;
        Byte byEMConnTimeout;
        UInt16 wFirstId_LocalSlave;
        UInt16 wFirstId_Connection;
        UInt32 dwMaxExplConnectionsToCPU;
        UInt32 dwEmConnectedRPI;

        /// <summary>
        /// Filled by Decode in this order; each entry's offset is relative to the start of its own
        /// region, not to the whole section.
        /// </summary>
        [DecodeAsSubSection]
        public BinaryList<EthernetIpDeviceSection> Devices = new BinaryList<EthernetIpDeviceSection>();

        [DecodeAsSubSection]
        public BinaryList<EthernetIpConnectionSection> Connections = new BinaryList<EthernetIpConnectionSection>();

        [DecodeAsSubSection]
        public BinaryList<LocalSlavesAssemblySection> Assemblies = new BinaryList<LocalSlavesAssemblySection>();

        [DecodeAsSubSection]
        public BinaryList<EIPDynamicCIPObjectSection> DynamicCIPObjects = new BinaryList<EIPDynamicCIPObjectSection>();

        public EthernetIpSection(byte[] data, UInt64 offset)
            : base(data, offset)
        {
            // Child sections are named "Device - n", "Connection - n", "Assembly - n" and
            // "DynamicCIPObject - n" beneath this one.
            BinSectionName = "ST_EIPDEVICES";
        }

        public override void Decode(byte[] data)
        {
            // Each read advances this by the width of the value, so it reaches 40 at the end of
            // the header.
            ushort position = 0;

            wDeviceCount = BitConverter.ToUInt16(data, position); position += 2; 

            wIOConnCount = BitConverter.ToUInt16(data, position); position += 2; 

            wAssembliesCount = BitConverter.ToUInt16(data, position); position += 2; 

            wBuild = BitConverter.ToUInt16(data, position); position += 2; 

            wDynamicCIPObjCount = BitConverter.ToUInt16(data, position); position += 2; 

            // Six bytes between the count fields and the timing fields are skipped, the same
            // length as byReserved1.
            position += 6; //SKIP RESERVED 

            byIOConnPrioTick = data[position++];

            byIOConnTimeout = data[position++];

            wEMReqTimeout = BitConverter.ToUInt16(data, position); position += 2; 

            byEMConnPrioTick = data[position++];

            byEMConnTimeout = data[position++];

            wFirstId_LocalSlave = BitConverter.ToUInt16(data, position); position += 2; 

            wFirstId_Connection = BitConverter.ToUInt16(data, position); position += 2; 

            dwMaxExplConnectionsToCPU = BitConverter.ToUInt32(data, position); position += 4; 

            dwEmConnectedRPI = BitConverter.ToUInt32(data, position); position += 4; 

            // The second six-byte gap ends the header at offset 40, the value hard-coded in the
            // connection offset below.
            position += 6; //SKIP RESERVED

            //DEVICES
            //*******************************
            byte[] devicesTotalData = new byte[wDeviceCount * DEVICE_SECTION_SIZE];
            // Throws if data is shorter than the header plus wDeviceCount records; with zero
            // devices an empty array is copied and no device is added.
            Array.Copy(data, position, devicesTotalData, 0, devicesTotalData.Length);

            ParseDevicesSections(wDeviceCount, devicesTotalData);
            position += (ushort)(wDeviceCount * DEVICE_SECTION_SIZE);
            //*******************************

            //CONNECTIONS
            //*******************************
            ushort localSlaveAssembliesPositionIndex = (ushort)(40 + wDeviceCount * DEVICE_SECTION_SIZE);

            // Connections start right after the devices, at 40 + wDeviceCount * 54 (148 for two
            // devices); their length is whatever remains once the assembly and dynamic CIP object
            // regions, sized from their counts and constants, are taken off the end.
            byte[] connectionsData = new byte[data.Length - localSlaveAssembliesPositionIndex - (wAssembliesCount * Constants.LOCALSLAVE_ASSEMBLY_SIZE) - wDynamicCIPObjCount * Constants.DYNAMIC_CIPOBJECT_SIZE];
            Array.Copy(data, position, connectionsData, 0, connectionsData.Length);

            ParseConnectionsSections(wIOConnCount, connectionsData);
            position += (ushort)connectionsData.Length;
            //*******************************

            //LOCAL SLAVE ASSEMBLIES
            //*******************************
            byte[] assembliesData = new byte[data.Length 
                - localSlaveAssembliesPositionIndex 
                - connectionsData.Length
                - wDynamicCIPObjCount * Constants.DYNAMIC_CIPOBJECT_SIZE];
            // What is left after the header, devices, connections and dynamic objects comes to
            // wAssembliesCount * Constants.LOCALSLAVE_ASSEMBLY_SIZE bytes.
            Array.Copy(data, position, assembliesData, 0, assembliesData.Length);

            ParseAssemblySections(wAssembliesCount, assembliesData);
            position += (ushort)assembliesData.Length;
            //******************************

            //DYNAMIC CIP OBJECTS
            //*******************************
            byte[] dynamicCIPObjectsData = new byte[data.Length 
                - localSlaveAssembliesPositionIndex 
                - connectionsData.Length
                - assembliesData.Length];
            // Dynamic CIP objects take the tail of data; ParseDynamicCIPObjects adds nothing
            // unless this is exactly wDynamicCIPObjCount * 8 bytes.
            Array.Copy(data, position, dynamicCIPObjectsData, 0, dynamicCIPObjectsData.Length);

            ParseDynamicCIPObjects(wDynamicCIPObjCount, dynamicCIPObjectsData);
            //******************************
        }

        /// <summary>
        /// Splits the connection region into connectionCount variable-length records, measuring
        /// each with GetNextConnectionSize before copying it; the list Size is set to the whole
        /// region even when the count is zero.
        /// </summary>
        private void ParseConnectionsSections(ushort connectionCount, byte[] connData)
        {
            Connections.Size = (ulong)connData.Length;

            if (connectionCount == 0)
                return;

            uint nextConnectionIndex = 0;

            // Each record starts where the previous one ended, so one wrong length shifts every
            // following connection.
            for (byte connIndex = 0; connIndex < connectionCount; connIndex++)
            {
                uint nextConnectionSize = GetNextConnectionSize(connData, nextConnectionIndex);

                byte[] nextConnData = new byte[nextConnectionSize];
                Array.Copy(connData, nextConnectionIndex, nextConnData, 0, nextConnData.Length);

                // The offset given is relative to the start of the connection region.
                EthernetIpConnectionSection section = new EthernetIpConnectionSection(nextConnData, nextConnectionIndex) { BinSectionName = "Connection - " + connIndex };
                Connections.Add(section);

                nextConnectionIndex += nextConnectionSize;
            }
        }

        /// <summary>
        /// Computes one connection's length from fields past its start: a byte at 50 giving a
        /// number of 2-byte entries, a 16-bit length after those entries, another entry count, then
        /// 22 bytes further a second 16-bit length; each part adds 2 bytes for its own count or
        /// length field.
        /// </summary>
        private ushort GetNextConnectionSize(byte[] connData, UInt32 nextConnectionIndex)
        {
            int configReportDataSizeInBytes = connData[50 + nextConnectionIndex] * 2;
            const int configReportDataSizesLengthInBytes = 2;
            configReportDataSizeInBytes += configReportDataSizesLengthInBytes;

            int configReportDataLengthInBytes = BitConverter.ToUInt16(connData, (int)(50 + nextConnectionIndex + configReportDataSizeInBytes));
            const int configReportDataLengthLengthInBytes = 2;
            configReportDataLengthInBytes += configReportDataLengthLengthInBytes;

            int configOutputDataSizeInBytes = connData[50 + nextConnectionIndex + configReportDataSizeInBytes + configReportDataLengthInBytes] * 2;
            const int configOutputDataSizesLengthInBytes = 2;
            configOutputDataSizeInBytes += configOutputDataSizesLengthInBytes;

            const int configOutputDataLengthLengthInBytes = 22;
            int configOutputDataLengthInBytes = BitConverter.ToUInt16(connData, (int)(50 + nextConnectionIndex + configReportDataSizeInBytes + configReportDataLengthInBytes + configOutputDataSizeInBytes + configOutputDataLengthLengthInBytes));
            const int configOutputDataLengthLengthLengthInBytes = 2;
            configOutputDataLengthInBytes += configOutputDataLengthLengthLengthInBytes;

            //CONN CONFIG SIZES HAVE ALREADY BEEN COUNTED
            const int specificConnInfoSize = 22;

            // Example: counts and lengths of 1, 4, 0 and 0 give 50 + 4 + 6 + 2 + 2 + 22 + 8 = 94
            // bytes.
            return (ushort)(50
                + configReportDataSizeInBytes
                + configReportDataLengthInBytes
                + configOutputDataSizeInBytes
                + configOutputDataLengthInBytes
                + specificConnInfoSize
                + 8);//PADDING
        }

        /// <summary>
        /// Cuts devicesTotalData into deviceCount slices of 54 bytes, giving each its offset inside
        /// the device region.
        /// </summary>
        private void ParseDevicesSections(ushort deviceCount, byte[] devicesTotalData)
        {
            Devices.Size = (ulong)devicesTotalData.Length;

            byte[] singleDeviceData = new byte[DEVICE_SECTION_SIZE];

            for (byte deviceIndex = 0; deviceIndex < deviceCount; deviceIndex++ )
            {
                Array.Copy(devicesTotalData, deviceIndex * DEVICE_SECTION_SIZE, singleDeviceData, 0, singleDeviceData.Length);

                var section = new EthernetIpDeviceSection(singleDeviceData, (ulong)(deviceIndex * DEVICE_SECTION_SIZE)) { BinSectionName = "Device - " + deviceIndex };
                Devices.Add(section);
            }
        }


        /// <summary>
        /// Builds assembly sections only when the region is exactly assemblyCount * 18 bytes;
        /// otherwise it returns with Assemblies empty and its Size unset.
        /// </summary>
        private void ParseAssemblySections(ushort assemblyCount, byte[] assembliesData)
        {
            const ushort LOCAL_ASSEMBLY_SIZE = 18;
            var expectedSize = assemblyCount * LOCAL_ASSEMBLY_SIZE;
            if (expectedSize != assembliesData.Length)
                return;

            Assemblies.Size = (ulong)assembliesData.Length;

            byte[] singleAssemblyData = new byte[LOCAL_ASSEMBLY_SIZE];

            for (byte assemblyIndex = 0; assemblyIndex < assemblyCount; assemblyIndex++)
            {
                Array.Copy(assembliesData, assemblyIndex * LOCAL_ASSEMBLY_SIZE, singleAssemblyData, 0, singleAssemblyData.Length);

                var section = new LocalSlavesAssemblySection(singleAssemblyData, (ulong)(assemblyIndex * LOCAL_ASSEMBLY_SIZE)) { BinSectionName = "Assembly - " + assemblyIndex };
                Assemblies.Add(section);
            }
        }

        /// <summary>
        /// Three objects need exactly 24 bytes; any other region length returns early and leaves
        /// DynamicCIPObjects empty with its Size unset.
        /// </summary>
        private void ParseDynamicCIPObjects(ushort objectCount, byte[] objectsData)
        {
            const ushort DYNAMIC_CIP_OBJECT_SIZE = 8;
            var expectedSize = objectCount * DYNAMIC_CIP_OBJECT_SIZE;
            if (expectedSize != objectsData.Length)
                return;

            DynamicCIPObjects.Size = (ulong)objectsData.Length;

            byte[] singleObjectData = new byte[DYNAMIC_CIP_OBJECT_SIZE];

            for (byte objectIndex = 0; objectIndex < objectCount; objectIndex++)
            {
                Array.Copy(objectsData, objectIndex * DYNAMIC_CIP_OBJECT_SIZE, singleObjectData, 0, singleObjectData.Length);

                var section = new EIPDynamicCIPObjectSection(singleObjectData, (ulong)(objectIndex * DYNAMIC_CIP_OBJECT_SIZE)) { BinSectionName = "DynamicCIPObject - " + objectIndex };
                DynamicCIPObjects.Add(section);
            }
        }
    }


}
