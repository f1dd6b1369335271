/*
 * One local slave assembly: its object IDs, instance, type and event bytes, format, data size, and
 * slave and connection IDs.
 */
namespace BinManager.IPCLNG.EtherNetIPScannerBrick
{
    public class LocalSlaveAssembly
    {
        public ushort inputObjectID, outputObjectID, instance;
        public byte assemblyType, eventOnUpdate;
        public ushort realTimeFormat, dataSize, localSlaveID, connectionID;
    }
}
