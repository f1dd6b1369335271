/*
 * Connection parameter flags: a transfer format plus byte flags for sizing, priority and
 * connection type.
 */
namespace BinManager.IPCLNG.EthernetIPModels
{
    public class ConnectionParameters
    {
        public ushort realTimeTransferFormat;
        public byte variableSizeSupported, priorityLow, priorityHigh, priorityScheduled, connectionTypeNULL, connectionTypeMulticast;
    }
}
