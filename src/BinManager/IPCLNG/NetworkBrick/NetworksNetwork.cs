/*
 * One VLAN network: VLAN and forwarding table IDs, behavior and QOS override bytes, and its own
 * logical port list.
 */
namespace BinManager.IPCLNG.NetworkBrick
{
    public class NetworksNetwork
    {
        public ushort vlanID, fwTableId;
        public byte portBehavior, egressBehavior, qosPriorityOverride, qosQueueOverride, secureEgress;
        public LogicalPorts LogicalPorts = new LogicalPorts();
    }
}
