/*
 * Decodes one RSTP instance: a 28-byte header of bridge settings ending in a 32-bit port count,
 * then that many 16-byte port records. Decode checks the port count against the bytes left before
 * slicing them out. ParseRstpPortsSections then turns the slice into named Mx80RstpPortSection
 * entries.
 */
using BinManagerShared.FieldAttributes;
using System;

namespace BinManagerShared.BinarySections
{
    public class Mx80RstpInstanceSection : Mx80BinarySection
    {
        public ushort wRstpInstanceId;
        public ushort wRstpInstanceFlags;
        public ushort wBridgeForceVersion;
        public ushort wBridgeForwardDelay;
        public ushort wBridgeMaxAge;
        public ushort wBridgeTransmitHoldCount;
        public uint dwBridgeIdentifierPriority;
        public uint dwBridgeHelloTime;
        public uint dwPortCount;
        [ReservedArea]
        byte[] reserved = new byte[4];
        [DecodeAsSubSection]
        public BinaryList<Mx80RstpPortSection> Ports = new BinaryList<Mx80RstpPortSection>();
        public Mx80RstpInstanceSection(byte[] data, ulong offset) : base(data, offset)
        {

        }

        public override void Decode(byte[] data)
        {
            // Six 16-bit fields fill bytes 0–11 and three 32-bit fields fill bytes 12–23, all read
            // by BitConverter in the machine's byte order.
            ushort index = 0;
            wRstpInstanceId = BitConverter.ToUInt16(data, index);
            index += 2;
            wRstpInstanceFlags = BitConverter.ToUInt16(data, index);
            index += 2;
            wBridgeForceVersion = BitConverter.ToUInt16(data, index);
            index += 2;
            wBridgeForwardDelay = BitConverter.ToUInt16(data, index);
            index += 2;
            wBridgeMaxAge = BitConverter.ToUInt16(data, index);
            index += 2;
            wBridgeTransmitHoldCount = BitConverter.ToUInt16(data, index);
            index += 2;
            dwBridgeIdentifierPriority = BitConverter.ToUInt32(data, index);
            index += 4;
            dwBridgeHelloTime = BitConverter.ToUInt32(data, index);
            index += 4;
            dwPortCount = BitConverter.ToUInt32(data, index);
            // Advancing by 8 steps over the port count and the four reserved bytes, so port
            // records start at byte 28.
            index += 8;
            // The long cast keeps count × 16 from wrapping in 32-bit arithmetic. For example, a
            // 60-byte buffer leaves 32 bytes, so a count of 2 passes and a count of 3 throws.
            if ((long)dwPortCount * 16 > data.Length - index)
                throw new ArgumentException("Port count exceeds the available section data.");
            byte[] rstpPortData = new byte[dwPortCount * 16];
            Array.Copy(data, index, rstpPortData, 0, rstpPortData.Length);
            ParseRstpPortsSections(dwPortCount, rstpPortData);

        }

        private void ParseRstpPortsSections(uint portCount, byte[] rsptPortsData)
        {

            Ports.Size = (ulong)rsptPortsData.Length;

            const ushort sectionSize = 16;
            // One 16-byte buffer is refilled for each port. Offsets are relative to the port
            // block, and names start at Port-0.
            byte[] sectionData = new byte[sectionSize];
            for (int i = 0; i < portCount; i++)
            {
                Array.Copy(rsptPortsData, i * 16, sectionData, 0, sectionData.Length);
                Mx80RstpPortSection section = new Mx80RstpPortSection(sectionData, (ulong)(i * 16));
                section.BinSectionName = "Port-" + i;
                Ports.Add(section);
            }
        }
    }
}
