/*
 * DSCP priority and queue values, each with its own validity flag, for one traffic class.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class TrafficPriority
    {
        public QOSValue DSCPPriority = new QOSValue();
        public QOSValue Queue = new QOSValue();
    }
}
