/*
 * Priority and queue values, each with its own validity flag, for one PTP traffic class.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class PTPPriority
    {
        public QOSValue Priority = new QOSValue();
        public QOSValue Queue = new QOSValue();
    }
}
